/*
 * Signs up, signs in, creates and activates a company, and checks how failed calls come back
 * through RenlaNia's User, Company and Connection classes.
 */
using RenlaNia;
using RenlaNia.Enums;
using RenlaNia.RequestObjects;
using Xunit;

namespace Tests;

// Sign-up, sign-in and companies, through RenlaNia's User and Company calls.
[Collection("server")]
public class ConnectTests
{
    [Fact]
    public void SignUpThenSignInListsTheCompanyUntilAndAfterItIsActivated()
    {
        var login = new LoginRequest { Email = "new+1@example.com", Password = "pw1" };
        var account = User.CreateAccount(new RegistrationUserRequest { Name = "Ny", Email = login.Email, Password = login.Password });
        Assert.Equal(login.Email, account.Data.Email);
        // A second sign-up with the same email fails with RequestObjectExists.
        Assert.Equal(ErrorResponseCode.RequestObjectExists, User.CreateAccount(new RegistrationUserRequest { Name = "Ny", Email = login.Email, Password = "x" }).Errors.Single().Code);
        Assert.Equal(login.Email, User.ForgotPassword(login.Email).Data.Email);

        var created = Company.CreateCompany(new CompanyRequest { Name = "Nytt AB", OrgNumber = "559000-0001", Login = login }).Data;
        // The flag chooses between activated and not-yet-activated companies, so before activation
        // the company appears only under false.
        Assert.Equal(created.Id, Company.SelectCompany(login, false).Data.Single().Id);
        Assert.Empty(Company.SelectCompany(login, true).Data);

        var activated = Company.ActivateCompany(login, created.Id);
        Assert.True(activated.Data.Activated);
        Assert.Equal(created.APIKey, Company.SelectCompany(login, true).Data.Single().APIKey);
        Assert.Empty(Company.SelectCompany(login, false).Data);
        // The search uses the org number without its hyphen and still finds "559000-0001".
        Assert.Equal("Nytt AB", Company.SearchCompanyInformation(login, "5590000001").Data.Single().Name);
    }

    [Fact]
    public void AWrongPasswordOrACallWithNoAnswerIsAnErrorResult()
    {
        // A bad password yields a 401 result with no data rather than an exception.
        var reply = Company.SelectCompany(new LoginRequest { Email = ServerFixture.Email, Password = "wrong" }, true);
        Assert.Equal(401, reply.Status);
        Assert.Equal(ErrorResponseCode.InvalidCredentials, reply.Errors.Single().Code);
        Assert.Null(reply.Data);

        // The production address is a reserved name that no lookup finds.
        Connection.IS_DEV_ENVIRONMENT = false;
        // IS_DEV_ENVIRONMENT is static and shared with every later test, so finally puts it back
        // even when an assertion fails.
        try
        {
            var unanswered = Company.GetCompany();
            // A call that gets no answer is returned as a 404 result with code UNKNOWN.
            Assert.Equal((404, ErrorResponseCode.UNKNOWN), (unanswered.Status, unanswered.Errors.Single().Code));
        }
        finally
        {
            Connection.IS_DEV_ENVIRONMENT = true;
        }
    }
}
