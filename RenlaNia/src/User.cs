using RenlaNia.RequestObjects;
using RenlaNia.ResponseObjects;
using System.Net;

namespace RenlaNia
{
    /// <summary>
    /// Account calls go through GetConnectURL rather than GetURL.
    /// </summary>
    public class User : Connection
    {
        public static APIResponse<RegistrationUserResponse> CreateAccount(RegistrationUserRequest registrationuserrequest)
        {
            return MakeRequestPost<RegistrationUserResponse>(GetConnectURL("createaccount"), ToJson(registrationuserrequest));
        }

        /// <summary>
        /// Calls this endpoint when a user forgotted the password.A new password will be sent to the users email.
        /// Privilege required: "PRIVILEGE_API_ACCESS".
        /// </summary>
        /// Email: Required; The email for the user you want to send a new password to
        /// <returns></returns>
        public static APIResponse<ForgotPasswordResponse> ForgotPassword(string email)
        {
            // An empty object serializes to "{}", so the POST carries a body while the email
            // travels in the query.
            return MakeRequestPost<ForgotPasswordResponse>($"{GetConnectURL("forgotpassword")}?email={WebUtility.UrlEncode(email)}", ToJson(new object()));
        }
    }
}
