using Microsoft.AspNetCore.Builder;
using RenlaNia;
using RenlaNia.RequestObjects;
using RenlaNia.ResponseObjects;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests;

/// <summary>Starts the server stand-in on port 81, where RenlaNia's development URL points.</summary>
public class ServerFixture : IDisposable
{
    public const string Email = "test@example.com", Password = "secret";
    private readonly WebApplication myServer;
    private static int ourCompanies;

    public ServerFixture()
    {
        Connection.IS_DEV_ENVIRONMENT = true;
        myServer = DorleNorServer.Program.Start(new[] { "--user", Email, "--password", Password });
    }

    /// <summary>
    /// Creates a company for the test user and selects it as the client does
    /// (CurrentSession.SelectCompany): its key and Basic login go into Connection.
    /// </summary>
    public static CompanyResponse NewCompany(string orgNumber = null)
    {
        int n = Interlocked.Increment(ref ourCompanies);
        var login = new LoginRequest { Email = Email, Password = Password };
        var created = Company.CreateCompany(new CompanyRequest { Name = "Företag " + n, OrgNumber = orgNumber ?? "5560" + n.ToString("000000"), Login = login });
        Assert.Empty(created.Errors);
        Connection.API_KEY = created.Data.APIKey;
        Connection.PASSWORD = created.Data.Password;
        Connection.USERNAME = created.Data.Login;
        return created.Data;
    }

    public void Dispose()
    {
        myServer.StopAsync().Wait();
    }
}

[CollectionDefinition("server")]
public class ServerCollection : ICollectionFixture<ServerFixture> { }
