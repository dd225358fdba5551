/*
 * Configures the static RenlaNia connection before use. Connect copies API_ID into it, sets the
 * development flag from the environment and records whether the app runs offline.
 */
namespace Obdalix.Utilities.API
{
    public static class APIHandler
    {

        /// <summary>
        /// Read only inside Connect, so a change here takes effect on the next Connect call.
        /// </summary>
        public static string API_ID = "YOUR_API_ID";
        /// <summary>
        /// Assigned by Connect and false unless the caller passes true.
        /// </summary>
        public static bool myIsOfflineMode;

        public static void Connect(bool isOfflineMode = false)
        {
            // DORLENOR_DEV=1 points RenlaNia at the development server on localhost:81.
            RenlaNia.Connection.IS_DEV_ENVIRONMENT = System.Environment.GetEnvironmentVariable("DORLENOR_DEV") == "1";
            RenlaNia.Connection.API_ID = API_ID;
            myIsOfflineMode = isOfflineMode;
        }
    }
}
