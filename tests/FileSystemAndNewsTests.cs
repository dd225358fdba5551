/*
 * Drives the company's file tree through upload, rename, move, download and delete, then checks
 * the version check, app news, company news and the forgot-password call. Each test that needs
 * company data calls ServerFixture.NewCompany first, and all of them sign in with the fixture's
 * own credentials.
 */
using RenlaNia;
using RenlaNia.Enums;
using RenlaNia.RequestObjects;
using RenlaNia.ResponseObjects;
using Xunit;
using FileUpdateAction = RenlaNia.RequestObjects.FileUpdateAction;

namespace Tests;

// The file system through RenlaNia's FileSystem calls; versions and news through App, Company.GetNews and User.
[Collection("server")]
public class FileSystemAndNewsTests
{
    /// <summary>
    /// Shared by every call in this class, since the fixture user is the owner of each new company.
    /// </summary>
    private static readonly LoginRequest Login = new LoginRequest { Email = ServerFixture.Email, Password = ServerFixture.Password };

    [Fact]
    public void AFileIsUploadedRenamedMovedDownloadedAndDeleted()
    {
        ServerFixture.NewCompany();
        // A new company's documents already contain a "Fakturor" folder, which is the target of
        // the move below.
        DocumentResponse folder = FileSystem.GetFileSystem(Login).Data.CompanyDocuments.Values.First(d => d.Name == "Fakturor");
        var files = new List<FileRequest> { new FileRequest { Name = "a.txt", Data = Convert.ToBase64String(new byte[] { 1, 2, 3 }) } };
        int id = FileSystem.UploadFiles(new FileUploadRequests { Files = files, Login = Login }, Login.Email).Data.Files.Single().Id;
        // The same bytes go to the user folder as a second file, which keeps the name "a.txt"
        // because only the company file is renamed later.
        FileSystem.UploadFiles(new FileUploadRequests { Files = files, Login = Login, UserFolder = true }, Login.Email);

        FileSystem.UpdateFile(new FileUpdateRequest { fileUpdateAction = FileUpdateAction.Rename, Id = id, Name = "b.txt", Login = Login }, Login.Email);
        FileSystem.UpdateFile(new FileUpdateRequest { fileUpdateAction = FileUpdateAction.Move, Id = id, NewParent = folder.Id, Login = Login }, Login.Email);
        FileSystemResponse tree = FileSystem.GetFileSystem(Login).Data;
        // The extension "txt" is taken from the new name, and ParentId is the folder's id as a
        // string.
        Assert.Equal(("b.txt", "txt", folder.Id.ToString()), (tree.CompanyDocuments[id.ToString()].Name, tree.CompanyDocuments[id.ToString()].Extension, tree.CompanyDocuments[id.ToString()].ParentId));
        Assert.Contains(id.ToString(), tree.CompanyDocuments[folder.Id.ToString()].Children);
        Assert.Equal("a.txt", tree.UserDocuments.Values.Single().Name);

        FileResponse file = FileSystem.DownloadFiles(new FileDownloadRequest { Login = Login, Files = new List<int> { id } }).Data.Single();
        Assert.Equal(new byte[] { 1, 2, 3 }, Convert.FromBase64String(file.Data));
        FileSystem.UpdateFile(new FileUpdateRequest { fileUpdateAction = FileUpdateAction.Delete, Id = id, Login = Login }, Login.Email);
        var gone = FileSystem.DownloadFiles(new FileDownloadRequest { Login = Login, Files = new List<int> { id } });
        // Once the file is deleted, downloading its id fails with InvalidIdReference.
        Assert.Equal(ErrorResponseCode.InvalidIdReference, gone.Errors.Single().Code);
    }

    [Fact]
    public void TheVersionCheckLetsTheCurrentMajorVersionSignInAndNewsAreCut()
    {
        VersionResponse current = App.CheckLatestVersion("1.0.0.0").Data;
        Assert.Equal(("1.0.0.0", true, false), (current.Version, current.IsCurrentVersionValid, current.ForceUpdate));
        VersionResponse old = App.CheckLatestVersion("0.9.0.0").Data;
        Assert.Equal((false, true), (old.IsCurrentVersionValid, old.ForceUpdate));
        Assert.Equal(new[] { "1.0.0.0" }, App.GetAppNews("1.0.5.0").Data.Select(n => n.Version));

        ServerFixture.NewCompany();
        List<NewsResponse> two = Company.GetNews(2).Data;
        // A count of 2 returns two items, the newest first.
        Assert.True(two.Count == 2 && two[0].Date > two[1].Date);
        Assert.Equal(2, Company.GetNews(new DateTime(2025, 6, 1)).Data.Count);

        Assert.True(User.ForgotPassword(ServerFixture.Email).Data.Sent);
        // The reset is reported as sent for a known email, and an unknown email fails with
        // InvalidEmailSentToMethod.
        Assert.Equal(ErrorResponseCode.InvalidEmailSentToMethod, User.ForgotPassword("nobody@example.com").Errors.Single().Code);
    }
}
