/*
 * Checks the client handlers' caching against a shared test server. Each test makes a fresh
 * company through ServerFixture, clears the handler cache so earlier tests leave nothing behind,
 * and changes data on the server behind the cache. It then checks whether handler calls return the
 * cached copy or the server's new data. The static handlers and Connection.API_KEY are shared by
 * the whole process, and the "server" collection keeps these tests from running in parallel with
 * other tests in that collection.
 */
using Obdalix.Handlers;
using RenlaNia;
using RenlaNia.RequestObjects;
using Xunit;

namespace Tests;

// The client's handlers (Obdalix/src/Handlers, compiled in) cache what their lists show:
// loaded once, again on forceReload or after Clear; complete records are cached apart.
[Collection("server")]
public class HandlerCacheTests
{
    private const string Email = ServerFixture.Email;

    [Fact]
    public async Task CustomersAreLoadedOnceUntilForceReloadOrClearAndAgainAfterAFailedFetch()
    {
        // The company's key is kept so it can be restored after the failing fetch below.
        string key = ServerFixture.NewCompany().APIKey;
        RegisterHandler.Clear();
        Register.AddCustomer(new ContactRequest { Name = "Kund AB" }, Email);
        // With this key the fetch fails and the list comes back empty. The next call then returns
        // one customer, which shows the empty result was not cached.
        Connection.API_KEY = "fel";
        Assert.Empty(await RegisterHandler.GetCustomersList());
        Connection.API_KEY = key;
        Assert.Single(await RegisterHandler.GetCustomersList());

        string later = Register.AddCustomer(new ContactRequest { Name = "Annan AB" }, Email).Data.Id;
        // The list was loaded before this customer was added, so the cache still holds one entry.
        Assert.Single(await RegisterHandler.GetCustomers());
        // GetCustomer without a reload finds nothing for the new id, while setting the third
        // argument to true fetches it.
        Assert.Null(await RegisterHandler.GetCustomer(later));
        Assert.Equal("Annan AB", (await RegisterHandler.GetCustomer(later, false, true)).Name);

        Register.AddCustomer(new ContactRequest { Name = "Tredje AB" }, Email);
        RegisterHandler.Clear();
        Assert.Equal(3, (await RegisterHandler.GetCustomersList()).Count);
    }

    [Fact]
    public async Task ACompleteCustomerIsCachedApartUntilClearedOrTheListReloads()
    {
        ServerFixture.NewCompany();
        RegisterHandler.Clear();
        var request = new ContactRequest { Name = "Kund AB", Settings = new List<SettingsRequest> { new SettingsRequest { Key = "k", Value = "v" } } };
        string id = Register.AddCustomer(request, Email).Data.Id;
        // The list entry carries no settings. Asking for the complete record with the second
        // argument set to true fetches them.
        Assert.Null((await RegisterHandler.GetCustomer(id)).Settings);
        Assert.Equal("v", (await RegisterHandler.GetCustomer(id, true)).Settings.Single().Value);

        Register.ChangeCustomer(new ContactRequest { Id = id, Name = "Ändrad AB" }, Email);
        // The complete record is cached apart from the list, so the rename stays hidden until
        // ClearCustomer drops that one entry.
        Assert.Equal("Kund AB", (await RegisterHandler.GetCustomer(id, true)).Name);
        RegisterHandler.ClearCustomer(id);
        Assert.Equal("Ändrad AB", (await RegisterHandler.GetCustomer(id, true)).Name);

        Register.ChangeCustomer(new ContactRequest { Id = id, Name = "Tredje AB" }, Email);
        // Forcing a list reload also discards cached complete records, so the next complete fetch
        // sees the new name.
        await RegisterHandler.GetCustomers(true);
        Assert.Equal("Tredje AB", (await RegisterHandler.GetCustomer(id, true)).Name);
        Assert.Null(await RegisterHandler.GetCustomer("999", true));
    }

    [Fact]
    public async Task ExternalReferencesAreCachedPerCustomer()
    {
        ServerFixture.NewCompany();
        RegisterHandler.Clear();
        string first = Register.AddCustomer(new ContactRequest { Name = "Kund AB" }, Email).Data.Id;
        string second = Register.AddCustomer(new ContactRequest { Name = "Annan AB" }, Email).Data.Id;
        Register.CreateReferenceExternal(new ContactRequest { Name = "Bo", ParentId = first }, Email);

        Assert.Equal("Bo", (await RegisterHandler.GetExternalReferencesList(first)).Single().Name);
        // The references are cached per parent id, so loading the first customer's list gives the
        // second customer nothing.
        Assert.Empty(await RegisterHandler.GetExternalReferencesList(second));
        Assert.Equal("Bo", (await RegisterHandler.GetExternalReferences(first)).Single().Value.Name);
    }

    [Fact]
    public async Task SentInvoicesAreLoadedOnceAndACompleteOneIsKeptUntilAForcedReload()
    {
        ServerFixture.NewCompany();
        InvoiceHandler.Clear();
        var request = new InvoiceRequest { Customer = new ContactRequest { Name = "Kund AB" }, FreeText = "Första", Articles = new List<ArticleRequest> { new ArticleRequest { Name = "Skruv", Quantity = 1m, Price = 10m, TaxPercentage = 25m } } };
        int id = Invoice.CreateInvoice(request, Email, "", false).Data.Id.Value;
        Assert.Single(await InvoiceHandler.GetInvoicesOutList());
        Assert.Equal("Första", (await InvoiceHandler.GetInvoiceOut(id, true)).FreeText);

        request.Id = id;
        request.FreeText = "Ändrad";
        // With Id set, CreateInvoice updates invoice id. Setting Id back to 0 before the next call
        // creates a second invoice.
        Invoice.CreateInvoice(request, Email, "", false);
        request.Id = 0;
        Invoice.CreateInvoice(request, Email, "", false);
        Assert.Single(await InvoiceHandler.GetInvoicesOut());

        InvoiceHandler.Clear();
        // After Clear, the list is reloaded and its entry shows the changed text.
        Assert.Equal("Ändrad", (await InvoiceHandler.GetInvoiceOut(id)).FreeText);
        Assert.Equal(2, (await InvoiceHandler.GetInvoicesOutList()).Count);
        // Clear does not drop the complete invoice cached earlier. Only the third argument forces
        // it to be fetched again.
        Assert.Equal("Första", (await InvoiceHandler.GetInvoiceOut(id, true)).FreeText);
        Assert.Equal("Ändrad", (await InvoiceHandler.GetInvoiceOut(id, true, true)).FreeText);
    }

    [Fact]
    public async Task VoucherSeriesAndDimensionsAreLoadedOnceUntilClear()
    {
        ServerFixture.NewCompany();
        BookKeepingHandler.Clear();
        var series = await BookKeepingHandler.LoadVoucherSeries();
        var dimensions = await BookKeepingHandler.GetDimensions();
        Assert.Equal(new[] { "A", "B", "C", "D" }, series.Select(s => s.Name));

        // The key is no longer usable, so the calls below can succeed only from the cache. They
        // return the very same instances.
        Connection.API_KEY = "unknown";
        Assert.Same(series, await BookKeepingHandler.LoadVoucherSeries());
        Assert.Same(dimensions, await BookKeepingHandler.GetDimensions());
        Assert.Equal("Projekt", (await BookKeepingHandler.GetDimension(6)).Name);

        BookKeepingHandler.Clear();
        Assert.Empty(await BookKeepingHandler.LoadVoucherSeries());
        Assert.Empty(await BookKeepingHandler.GetDimensions());
        // After Clear the fetch fails, so both lists are empty. GetDimension still returns an
        // object, with a null Name.
        Assert.Null((await BookKeepingHandler.GetDimension(6)).Name);
    }
}
