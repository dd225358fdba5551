// Stand-in for the DorleNor web API (see Program.cs): its state in memory, users and companies.
using Newtonsoft.Json;
using RenlaNia.Enums;
using RenlaNia.RequestObjects;
using RenlaNia.ResponseObjects;

namespace DorleNorServer;

/// <summary>All the server's state, in memory: users and companies. Calls are served one at a time.</summary>
public class Store
{
    public Options Options;
    public List<UserData> Users = new();
    public List<CompanyData> Companies = new();

    public Store(Options anOptions)
    {
        Options = anOptions;
        if (anOptions.User != null)
            Users.Add(new UserData { Email = anOptions.User, Password = anOptions.Password });
    }

    /// <summary>The user with this email (no case), or null.</summary>
    public UserData FindUser(string anEmail)
    {
        return Users.FirstOrDefault(u => string.Equals(u.Email, anEmail, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>The user whose email and password these are.</summary>
    public UserData SignIn(LoginRequest aLogin)
    {
        UserData user = aLogin == null ? null : FindUser(aLogin.Email);
        if (user == null || user.Password != aLogin.Password)
            throw new ApiError(401, ErrorResponseCode.InvalidCredentials, "Wrong email or password", "Email");
        return user;
    }

    /// <summary>Reads a file of starting data shipped in data/.</summary>
    public static T LoadData<T>(string aFileName)
    {
        return JsonConvert.DeserializeObject<T>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", aFileName)));
    }
}

public class UserData
{
    public string Email, Password;
}

/// <summary>
/// One company and all that it holds. Each area of the API adds its own part of this class and
/// fills it in its Init method, called when the company is created.
/// </summary>
public partial class CompanyData
{
    public string Id, Name, OrgNumber, APIKey, Login, Password;
    public AddressResponse Address;
    public bool Activated;
    public UserData Owner;
    private int myLastId;

    public CompanyData()
    {
        InitBookKeeping();
        InitRegister();
        InitInvoices();
        InitFiles();
    }

    partial void InitBookKeeping();
    partial void InitRegister();
    partial void InitInvoices();
    partial void InitFiles();

    /// <summary>A new id, unique within this company.</summary>
    public int NextId()
    {
        return ++myLastId;
    }

    /// <summary>What other users may see of the company: no key, login or password.</summary>
    public CompanyResponse ToPublicResponse()
    {
        return new CompanyResponse { Id = Id, Name = Name, OrgNumber = OrgNumber, Address = Address, Activated = Activated };
    }

    public CompanyResponse ToResponse()
    {
        CompanyResponse response = ToPublicResponse();
        (response.APIKey, response.Login, response.Password) = (APIKey, Login, Password);
        return response;
    }
}
