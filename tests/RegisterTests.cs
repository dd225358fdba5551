/*
 * Runs the register calls for customers, suppliers, articles and references, each test on a new
 * company. The Add calls without arguments return a template with the next free number. A request
 * is copied from a response, edited, sent, and then read back through both the list getter and the
 * single-item getter. GetCustomers takes six text arguments, and which of them are set decides
 * whether the list includes settings.
 */
using RenlaNia;
using RenlaNia.Enums;
using RenlaNia.RequestObjects;
using RenlaNia.ResponseObjects;
using Xunit;

namespace Tests;

// Customers, suppliers, articles and references, through RenlaNia's Register calls.
[Collection("server")]
public class RegisterTests
{
    private const string Email = ServerFixture.Email;

    [Fact]
    public void ACustomerIsAddedFromTheTemplateListedChangedAndReadBack()
    {
        ServerFixture.NewCompany();
        ContactResponse template = Register.AddCustomer().Data;
        // The first template is number 1. After two customers are added, the next template is
        // number 3.
        Assert.Equal(("1", "1"), (template.Number, template.Status));
        template.Name = "Kund AB";
        template.Address.City = "Umeå";
        // The setting added to the response is carried into the request by the ContactRequest copy
        // constructor.
        template.Settings.Add(new SettingsResponse { Key = "k", Value = "v" });
        ContactResponse added = Register.AddCustomer(new ContactRequest(template), Email).Data;
        Register.AddCustomer(new ContactRequest { Name = "Annan AB" }, Email);
        Assert.Equal("3", Register.AddCustomer().Data.Number);

        // In this listing each customer prints as "number - name", in order, and Settings is left
        // null.
        var all = Register.GetCustomers("", "", "", "", "", "true").Data;
        Assert.Equal(new[] { "1 - Kund AB", "2 - Annan AB" }, all.Select(c => c.ToString()));
        Assert.Null(all[0].Settings);
        // The lower-case search still finds exactly one customer, and with these arguments the
        // result includes its settings.
        var found = Register.GetCustomers("kund", "1", "name", "desc", "true", "").Data;
        Assert.Equal("v", found.Single().Settings.Single().Value);

        var change = new ContactRequest(added) { Name = "Kund & Co AB", Email = "kund@example.com" };
        // Even with Settings null in the change, the read-back still holds "v", so a null list
        // leaves the stored settings untouched.
        change.Settings = null;
        Assert.Equal(added.Id, Register.ChangeCustomer(change, Email).Data.Id);
        Assert.Equal(added.Id, Register.GetCustomers("& Co", "", "", "", "", "true").Data.Single().Id);
        ContactResponse read = Register.GetCustomers(added.Id).Data;
        // City and Status survive the change because the request was copied from the added
        // customer.
        Assert.Equal(("Kund & Co AB", "kund@example.com", "Umeå", "1"), (read.Name, read.Email, read.Address.City, read.Status));
        Assert.Equal("v", read.Settings.Single().Value);
    }

    [Fact]
    public void ASupplierIsAddedChangedAndReadBack()
    {
        ServerFixture.NewCompany();
        ContactResponse template = Register.AddSupplier().Data;
        template.Name = "Leverantör AB";
        ContactResponse added = Register.AddSupplier(new ContactRequest(template), Email).Data;
        // Only Phone is changed. The copy keeps the rest of the supplier as it was.
        Register.ChangeSupplier(new ContactRequest(added) { Phone = "090-123" }, Email);
        Assert.Equal("090-123", Register.GetSuppliers(added.Id).Data.Phone);
        Assert.Equal(added.Id, Register.GetSuppliers().Data.Single().Id);
        // The supplier is not listed among customers.
        Assert.Empty(Register.GetCustomers("", "", "", "", "", "true").Data);
    }

    [Fact]
    public void AnArticleUsesTheCompanysTaxesUnitsAndPriceLists()
    {
        ServerFixture.NewCompany();
        // A new company comes with these four tax rates, in this order.
        Assert.Equal(new[] { 25m, 12m, 6m, 0m }, Register.GetTaxes().Data.Select(t => t.Percentage));
        Assert.Contains(Register.GetUnits().Data, u => u.Name == "st");
        PriceListResponse priceList = Register.GetPriceLists().Data.First();

        ArticleResponse template = Register.AddArticle().Data;
        var request = new ArticleRequest(template) { Name = "Skruv", TaxPercentage = 12m, Unit = "st", Barcode = "73", Discount = 5m };
        request.ArticlePrices.Add(new ArticlePriceRequest { PriceListId = priceList.Id, Price = 10m });
        ArticleResponse added = Register.AddArticle(request, Email).Data;
        // The response holds Discount as the text "5", and Barcode comes back as BarCode.
        Assert.Equal(("1", "73", "5"), (added.Number, added.BarCode, added.Discount));
        // The article price takes its currency from the price list.
        Assert.Equal(priceList.Currency, added.ArticlePrices.Single().Currency);

        var change = new ArticleRequest(Register.GetArticles(added.Id).Data) { TaxPercentage = 25m };
        Register.ChangeArticle(change, Email);
        ArticleResponse read = Register.GetArticles().Data.Single();
        // After only the tax changes, the price and discount remain. The discount is read through
        // ArticleRequest because the response holds it as text.
        Assert.Equal((25m, 10m, 5m, "1"), (read.TaxPercentage, read.ArticlePrices.Single().Price, new ArticleRequest(read).Discount, read.Status));
    }

    [Fact]
    public void InternalAndExternalReferencesAreReadBackByIdAndExternalOnesPerCustomer()
    {
        ServerFixture.NewCompany();
        string customer = Register.AddCustomer(new ContactRequest { Name = "Kund AB" }, Email).Data.Id;
        string other = Register.AddCustomer(new ContactRequest { Name = "Annan AB" }, Email).Data.Id;
        ContactResponse own = Register.CreateReferenceInternal(new ContactRequest { Name = "Anna" }, Email).Data;
        ContactResponse theirs = Register.CreateReferenceExternal(new ContactRequest { Name = "Bo", ParentId = customer }, Email).Data;

        Assert.Equal("Anna", Register.ReferencesInternal().Data.Single().Name);
        Assert.Equal("Anna", Register.ReferencesInternal(own.Id).Data.Name);
        // External references are listed per customer, so the other customer has none.
        Assert.Equal(theirs.Id, Register.ReferencesExternal(customer).Data.Single().Id);
        Assert.Empty(Register.ReferencesExternal(other).Data);
        Assert.Equal("Bo", Register.ReferencesExternal(theirs.Id, customer).Data.Name);
        // Asking for a reference under a customer it does not belong to fails with
        // InvalidIdReference.
        Assert.Equal(ErrorResponseCode.InvalidIdReference, Register.ReferencesExternal(theirs.Id, other).Errors.Single().Code);
    }
}
