/*
 * Checks client-side rules that run without the server: ArticleRequest's parsing of the text
 * fields in ArticleResponse, and FileSystem.SaveFile writing base64 content to disk. The class is
 * outside the server collection, so it does not need the fixture.
 */
using RenlaNia;
using RenlaNia.RequestObjects;
using RenlaNia.ResponseObjects;
using Xunit;

namespace Tests;

// RenlaNia's own rules that need no server.
public class RequestRulesTests
{
    [Fact]
    public void ArticleRequestParsesTheTextFieldsOfTheResponse()
    {
        var response = new ArticleResponse
        {
            Id = 7, Name = "Skruv", Discount = "12", ShouldUpdate = "TRUE", UseExisting = "no", BarCode = "123",
            ArticlePrices = new List<ArticlePriceResponse> { new ArticlePriceResponse { PriceListId = 2, Price = 10m } }
        };
        var request = new ArticleRequest(response);
        Assert.Equal(7, request.Id);
        Assert.Equal("123", request.Barcode);
        // "12" parses to 12, "TRUE" to true despite its case, and "no" to false.
        Assert.Equal(12m, request.Discount);
        Assert.True(request.ShouldUpdate);
        Assert.False(request.UseExisting);
        Assert.Equal(2, request.ArticlePrices.Single().PriceListId);

        // A discount that cannot be parsed becomes 0 instead of throwing, and a missing price list
        // leaves ArticlePrices null.
        var unparsable = new ArticleRequest(new ArticleResponse { Discount = "abc" });
        Assert.Equal(0m, unparsable.Discount);
        Assert.Null(unparsable.ArticlePrices);
    }

    [Fact]
    public void SaveFileWritesTheBase64ContentAndReportsFailures()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        string path = folder;
        var file = new FileResponse { Name = "a b:c.txt", Data = Convert.ToBase64String(new byte[] { 1, 2, 3 }) };
        // The path goes in as the folder and comes back as the full file path. The space and colon
        // in the name become underscores, turning "a b:c.txt" into "a_b_c.txt".
        Assert.True(FileSystem.SaveFile(file, ref path, out List<string> messages));
        Assert.EndsWith("a_b_c.txt", path);
        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(path));
        Assert.StartsWith("SAVED", messages.Single());

        // Each call gets its own copy of the folder, because SaveFile replaces the ref path.
        string badPath = folder;
        Assert.False(FileSystem.SaveFile(new FileResponse { Name = "x.txt", Data = "not base64!" }, ref badPath, out messages));
        Assert.StartsWith("ERROR", messages.Single());
        string emptyPath = folder;
        // An empty name with empty content also fails.
        Assert.False(FileSystem.SaveFile(new FileResponse { Name = "", Data = "" }, ref emptyPath, out messages));
        Directory.Delete(folder, true);
    }
}
