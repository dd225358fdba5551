// Stand-in for the DorleNor web API (see Program.cs): the connect calls that sign up users and
// create, list, activate and look up companies, and the keyed call company.
using RenlaNia.Enums;
using RenlaNia.Objects.ResponseObjects;
using RenlaNia.RequestObjects;
using RenlaNia.ResponseObjects;

namespace DorleNorServer;

public partial class Api
{
    /// <summary>A new user, who can then sign in with this email and password.</summary>
    [Endpoint("POST", "createaccount")]
    private static RegistrationUserResponse CreateAccount(Call aCall)
    {
        var request = aCall.Read<RegistrationUserRequest>();
        if (string.IsNullOrWhiteSpace(request.Name))
            throw new ApiError(400, ErrorResponseCode.InvalidRequestObject, "Name is required", "Name");
        if (string.IsNullOrWhiteSpace(request.Email) || !request.Email.Contains('@'))
            throw new ApiError(400, ErrorResponseCode.InvalidRequestObject, "Email is not a valid email address", "Email");
        if (string.IsNullOrEmpty(request.Password))
            throw new ApiError(400, ErrorResponseCode.InvalidRequestObject, "Password is required", "Password");
        if (aCall.Store.FindUser(request.Email) != null)
            throw new ApiError(400, ErrorResponseCode.RequestObjectExists, "There is already a user with this email", "Email");

        aCall.Store.Users.Add(new UserData { Email = request.Email, Password = request.Password });
        return new RegistrationUserResponse { Name = request.Name, Email = request.Email };
    }

    /// <summary>The choices a new company is made from.</summary>
    [Endpoint("GET", "createcompany")]
    private static CreateCompanyResponse CreateCompanyTemplate(Call aCall)
    {
        return Store.LoadData<CreateCompanyResponse>("company.json");
    }

    /// <summary>
    /// A new company with its own API key, Login and Password. With a Login the company belongs to
    /// that user and waits in its not activated list; without one it is a trial any user may activate.
    /// </summary>
    [Endpoint("POST", "createcompany")]
    private static CompanyResponse CreateCompany(Call aCall)
    {
        var request = aCall.Read<CompanyRequest>();
        UserData owner = request.Login == null ? null : aCall.Store.SignIn(request.Login);
        if (string.IsNullOrWhiteSpace(request.Name))
            throw new ApiError(400, ErrorResponseCode.InvalidRequestObject, "Name is required", "Name");
        OrgNumberDigits(request.OrgNumber, "OrgNumber");

        var company = new CompanyData
        {
            Id = (aCall.Store.Companies.Count + 1).ToString(),
            Name = request.Name,
            OrgNumber = request.OrgNumber,
            Address = RegisterRules.ToAddress(request.Address ?? new AddressRequest()),
            Owner = owner,
            APIKey = Guid.NewGuid().ToString("N"),
            Password = Guid.NewGuid().ToString("N").Substring(0, 16)
        };
        company.Login = "company" + company.Id;
        aCall.Store.Companies.Add(company);
        return company.ToResponse();
    }

    /// <summary>The signed-in user's companies, either the activated ones or the others.</summary>
    [Endpoint("POST", "selectcompany")]
    private static List<CompanyResponse> SelectCompany(Call aCall)
    {
        UserData user = aCall.Store.SignIn(aCall.Read<LoginRequest>());
        if (!bool.TryParse(aCall.Q("activated"), out bool activated))
            throw new ApiError(400, ErrorResponseCode.InvalidRequestParameter, "activated must be True or False", "activated");
        return aCall.Store.Companies.Where(c => c.Owner == user && c.Activated == activated).Select(c => c.ToResponse()).ToList();
    }

    /// <summary>Activates a company of the user, or a trial company that has no user yet, for the user.</summary>
    [Endpoint("POST", "activatecompany")]
    private static CompanyResponse ActivateCompany(Call aCall)
    {
        UserData user = aCall.Store.SignIn(aCall.Read<LoginRequest>());
        string id = aCall.Q("companyid") ?? throw new ApiError(400, ErrorResponseCode.InvalidRequestParameter, "companyid is required", "companyid");
        CompanyData company = ById(aCall.Store.Companies, c => c.Id, id, "company", "companyid");
        if (company.Owner != null && company.Owner != user)
            throw new ApiError(403, ErrorResponseCode.MethodNotAccessibleForUser, "The company belongs to another user", "companyid");
        company.Owner = user;
        company.Activated = true;
        return company.ToResponse();
    }

    /// <summary>The companies the server knows with this org number: their public details only.</summary>
    [Endpoint("POST", "searchcompanyinformation")]
    private static List<CompanyResponse> SearchCompanyInformation(Call aCall)
    {
        aCall.Store.SignIn(aCall.Read<LoginRequest>());
        string digits = OrgNumberDigits(aCall.Q("orgnumber"), "orgnumber");
        return aCall.Store.Companies.Where(c => OrgNumberDigits(c.OrgNumber, null) == digits)
            .Select(c => c.ToPublicResponse()).ToList();
    }

    /// <summary>The company whose key the call carries.</summary>
    [Endpoint("GET", "company")]
    private static CompanyResponse GetCompany(Call aCall)
    {
        return aCall.Company.ToResponse();
    }

    /// <summary>
    /// The digits of a Swedish org number (10, or 12 with the century; a hyphen is allowed).
    /// With a field name a malformed number is an error; without one it gives null.
    /// </summary>
    private static string OrgNumberDigits(string anOrgNumber, string aField)
    {
        string digits = (anOrgNumber ?? "").Replace("-", "").Trim();
        if ((digits.Length == 10 || digits.Length == 12) && digits.All(char.IsAsciiDigit))
            return digits.Substring(digits.Length - 10);
        if (aField == null)
            return null;
        throw new ApiError(400, ErrorResponseCode.InvalidOrgNumber, "Org number must have 10 digits, as 556000-0000", aField);
    }
}
