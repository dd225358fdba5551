// Stand-in for the DorleNor web API (see Program.cs), part 2: the register calls of RenlaNia's
// Register class (customers, suppliers, articles, taxes, units, price lists and references).
using System.Globalization;
using Newtonsoft.Json;
using RenlaNia.Enums;
using RenlaNia.Objects.ResponseObjects;
using RenlaNia.RequestObjects;
using RenlaNia.ResponseObjects;

namespace DorleNorServer;

/// <summary>The taxes, units and price lists a new company starts with: data/register.json.</summary>
public class RegisterDefaults
{
    public List<TaxResponse> Taxes;
    public List<UnitResponse> Units;
    public List<PriceListResponse> PriceLists;
}

public partial class CompanyData
{
    public List<ContactResponse> Customers = new();
    public List<ContactResponse> Suppliers = new();
    public List<ArticleResponse> Articles = new();
    public List<TaxResponse> Taxes;
    public List<UnitResponse> Units;
    public List<PriceListResponse> PriceLists;
    /// <summary>The company's own contact persons.</summary>
    public List<ContactResponse> InternalReferences = new();
    /// <summary>The contact persons of customers; ParentId is the customer's Id.</summary>
    public List<ContactResponse> ExternalReferences = new();

    partial void InitRegister()
    {
        RegisterDefaults defaults = Store.LoadData<RegisterDefaults>("register.json");
        Taxes = defaults.Taxes;
        Units = defaults.Units;
        PriceLists = defaults.PriceLists;
    }
}

public partial class Api
{
    // Customers

    /// <summary>One customer by id, or the list (searchstring, page, orderby, ordertype, settings, all).</summary>
    [Endpoint("GET", "getcustomers")]
    static object GetCustomers(Call c)
    {
        string id = c.Q("id");
        return id != null ? RegisterRules.Find(c.Company.Customers, id, "id") : RegisterRules.List(c, c.Company.Customers);
    }

    [Endpoint("GET", "addcustomer")]
    static object AddCustomerTemplate(Call c)
    {
        return RegisterRules.Template(c.Company.Customers);
    }

    [Endpoint("POST", "addcustomer")]
    static object AddCustomer(Call c)
    {
        return RegisterRules.Add(c.Company, c.Company.Customers, c.Read<ContactRequest>(), true);
    }

    [Endpoint("POST", "changecustomer")]
    static object ChangeCustomer(Call c)
    {
        return RegisterRules.Change(c.Company.Customers, c.Read<ContactRequest>());
    }

    // Suppliers

    [Endpoint("GET", "getsuppliers")]
    static object GetSuppliers(Call c)
    {
        string id = c.Q("id");
        return id != null ? RegisterRules.Find(c.Company.Suppliers, id, "id") : RegisterRules.List(c, c.Company.Suppliers);
    }

    [Endpoint("GET", "addsupplier")]
    static object AddSupplierTemplate(Call c)
    {
        return RegisterRules.Template(c.Company.Suppliers);
    }

    [Endpoint("POST", "addsupplier")]
    static object AddSupplier(Call c)
    {
        return RegisterRules.Add(c.Company, c.Company.Suppliers, c.Read<ContactRequest>(), true);
    }

    [Endpoint("POST", "changesupplier")]
    static object ChangeSupplier(Call c)
    {
        return RegisterRules.Change(c.Company.Suppliers, c.Read<ContactRequest>());
    }

    // Articles, taxes, units and price lists

    [Endpoint("GET", "getarticles")]
    static object GetArticles(Call c)
    {
        int? id = c.QInt("id");
        return id != null ? RegisterRules.FindArticle(c.Company, id.Value) : c.Company.Articles;
    }

    [Endpoint("GET", "addarticle")]
    static object AddArticleTemplate(Call c)
    {
        return new ArticleResponse { Number = RegisterRules.NextNumber(c.Company.Articles.Select(a => a.Number)), Status = "1", ArticlePrices = new List<ArticlePriceResponse>() };
    }

    [Endpoint("POST", "addarticle")]
    static object AddArticle(Call c)
    {
        ArticleResponse article = RegisterRules.ToArticle(c.Company, c.Read<ArticleRequest>());
        article.Id = c.Company.NextId();
        if (string.IsNullOrEmpty(article.Number)) article.Number = RegisterRules.NextNumber(c.Company.Articles.Select(a => a.Number));
        if (string.IsNullOrEmpty(article.Status)) article.Status = "1";
        article.ArticlePrices ??= new List<ArticlePriceResponse>();
        c.Company.Articles.Add(article);
        return article;
    }

    [Endpoint("POST", "changearticle")]
    static object ChangeArticle(Call c)
    {
        ArticleResponse changed = RegisterRules.ToArticle(c.Company, c.Read<ArticleRequest>());
        ArticleResponse stored = RegisterRules.FindArticle(c.Company, changed.Id);
        return RegisterRules.Merge(changed, stored);
    }

    [Endpoint("GET", "gettaxes")]
    static object GetTaxes(Call c)
    {
        return c.Company.Taxes;
    }

    [Endpoint("GET", "getunits")]
    static object GetUnits(Call c)
    {
        return c.Company.Units;
    }

    [Endpoint("GET", "getpricelists")]
    static object GetPriceLists(Call c)
    {
        return c.Company.PriceLists;
    }

    // References

    [Endpoint("GET", "referencesinternal")]
    static object ReferencesInternal(Call c)
    {
        string id = c.Q("id");
        return id != null ? RegisterRules.Find(c.Company.InternalReferences, id, "id") : c.Company.InternalReferences;
    }

    /// <summary>A customer's external references, or one of them by id.</summary>
    [Endpoint("GET", "referencesexternal")]
    static object ReferencesExternal(Call c)
    {
        ContactResponse customer = RegisterRules.Find(c.Company.Customers, c.Q("customerid"), "customerid");
        List<ContactResponse> references = c.Company.ExternalReferences.Where(r => r.ParentId == customer.Id).ToList();
        string id = c.Q("id");
        return id != null ? RegisterRules.Find(references, id, "id") : references;
    }

    [Endpoint("POST", "createreferenceinternal")]
    static object CreateReferenceInternal(Call c)
    {
        return RegisterRules.Add(c.Company, c.Company.InternalReferences, c.Read<ContactRequest>(), false);
    }

    [Endpoint("POST", "createreferenceexternal")]
    static object CreateReferenceExternal(Call c)
    {
        ContactRequest request = c.Read<ContactRequest>();
        RegisterRules.Find(c.Company.Customers, request.ParentId, "ParentId");
        return RegisterRules.Add(c.Company, c.Company.ExternalReferences, request, false);
    }
}

/// <summary>What the register calls share: lists, lookups, numbering, and requests turned into stored records.</summary>
static class RegisterRules
{
    private const int PageSize = 50;

    // Serializes only the values a change sends; lists and the address are replaced whole.
    private static readonly JsonSerializerSettings ourMerge = new() { NullValueHandling = NullValueHandling.Ignore, ObjectCreationHandling = ObjectCreationHandling.Replace };

    /// <summary>The contact with this id, or a 404 naming the query field or property it came from.</summary>
    public static ContactResponse Find(List<ContactResponse> aList, string anId, string aField)
    {
        return Api.ById(aList, x => x.Id, anId, "record", aField);
    }

    public static ArticleResponse FindArticle(CompanyData aCompany, int anId)
    {
        return Api.ById(aCompany.Articles, a => a.Id.ToString(), anId.ToString(), "article");
    }

    /// <summary>
    /// Filtered by searchstring (number, name, org number, email), ordered by orderby (Number when
    /// missing) and ordertype as Api.Order says, cut to one page unless all=true or no page is given.
    /// Settings are left out unless settings=true.
    /// </summary>
    public static List<ContactResponse> List(Call c, List<ContactResponse> aList)
    {
        IEnumerable<ContactResponse> found = aList;
        string search = c.Q("searchstring");
        if (search != null)
            found = found.Where(x => new[] { x.Number, x.Name, x.OrgNumber, x.Email }.Any(v => v != null && v.Contains(search, StringComparison.CurrentCultureIgnoreCase)));
        found = Api.Order(c, found, "Number");

        int? page = c.QInt("page");
        if (!c.Flag("all") && page != null)
        {
            if (page < 1) throw new ApiError(400, ErrorResponseCode.InvalidRequestParameter, "page starts at 1", "page");
            found = found.Skip((page.Value - 1) * PageSize).Take(PageSize);
        }

        bool settings = c.Flag("settings");
        return found.Select(x =>
        {
            ContactResponse copy = Api.Copy(x);
            if (!settings) copy.Settings = null;
            return copy;
        }).ToList();
    }

    /// <summary>A blank contact with the next free number.</summary>
    public static ContactResponse Template(List<ContactResponse> aList)
    {
        return new ContactResponse { Number = NextNumber(aList.Select(x => x.Number)), Status = "1", Settings = new List<SettingsResponse>() };
    }

    /// <summary>Stores a new contact under a new id; a number (when numbered) and a status are given when missing.</summary>
    public static ContactResponse Add(CompanyData aCompany, List<ContactResponse> aList, ContactRequest aRequest, bool isNumbered)
    {
        ContactResponse contact = ToContact(aRequest);
        contact.Id = aCompany.NextId().ToString();
        if (isNumbered && string.IsNullOrEmpty(contact.Number)) contact.Number = NextNumber(aList.Select(x => x.Number));
        if (string.IsNullOrEmpty(contact.Status)) contact.Status = "1";
        contact.Address ??= new AddressResponse();
        aList.Add(contact);
        return contact;
    }

    /// <summary>Changes the stored contact of the request's Id; values the request leaves null are kept.</summary>
    public static ContactResponse Change(List<ContactResponse> aList, ContactRequest aRequest)
    {
        ContactResponse changed = ToContact(aRequest);
        return Merge(changed, Find(aList, changed.Id, "Id"));
    }

    public static T Merge<T>(T aChanged, T aStored)
    {
        JsonConvert.PopulateObject(JsonConvert.SerializeObject(aChanged, ourMerge), aStored, ourMerge);
        return aStored;
    }

    /// <summary>One more than the highest numeric number, starting at 1.</summary>
    public static string NextNumber(IEnumerable<string> someNumbers)
    {
        return (someNumbers.Select(n => long.TryParse(n, out long v) ? v : 0).DefaultIfEmpty(0).Max() + 1).ToString();
    }

    /// <summary>A contact from a request; Name is required.</summary>
    public static ContactResponse ToContact(ContactRequest r)
    {
        if (string.IsNullOrWhiteSpace(r.Name)) throw new ApiError(400, ErrorResponseCode.InvalidRequestObject, "Name is required", "Name");
        return new ContactResponse
        {
            Id = r.Id, Name = r.Name, Number = r.Number, Email = r.Email, OrgNumber = r.Orgnumber, Phone = r.Phone, Status = r.Status, ParentId = r.ParentId,
            Address = r.Address == null ? null : ToAddress(r.Address),
            Settings = r.Settings?.Select(s => new SettingsResponse { Type = s.Type, Key = s.Key, Value = s.Value }).ToList()
        };
    }

    public static AddressResponse ToAddress(AddressRequest r)
    {
        return new AddressResponse { Address = r.Address, Line1 = r.Line1, Line2 = r.Line2, ZipCode = r.ZipCode, City = r.City, CountryCode = r.CountryCode, CountryName = r.CountryName };
    }

    /// <summary>
    /// An article from a request. Name is required; the tax, the unit (when given) and the price lists
    /// must be the company's. A price without currency gets its price list's.
    /// </summary>
    public static ArticleResponse ToArticle(CompanyData aCompany, ArticleRequest r)
    {
        if (string.IsNullOrWhiteSpace(r.Name)) throw new ApiError(400, ErrorResponseCode.InvalidRequestObject, "Name is required", "Name");
        if (!aCompany.Taxes.Any(t => t.Percentage == r.TaxPercentage))
            throw new ApiError(400, ErrorResponseCode.InvalidRequestObject, "No tax of " + r.TaxPercentage.ToString("0.##", CultureInfo.InvariantCulture) + " %", "TaxPercentage");
        if (!string.IsNullOrEmpty(r.Unit) && !aCompany.Units.Any(u => u.Name == r.Unit))
            throw new ApiError(400, ErrorResponseCode.InvalidRequestObject, "No unit " + r.Unit, "Unit");
        List<ArticlePriceResponse> prices = null;
        if (r.ArticlePrices != null)
        {
            prices = new List<ArticlePriceResponse>();
            foreach (ArticlePriceRequest p in r.ArticlePrices)
            {
                PriceListResponse priceList = aCompany.PriceLists.FirstOrDefault(l => l.Id == p.PriceListId);
                if (priceList == null) throw new ApiError(400, ErrorResponseCode.InvalidIdReference, "No price list with id " + p.PriceListId, "ArticlePrices");
                prices.Add(new ArticlePriceResponse { PriceListId = p.PriceListId, Price = p.Price, Currency = string.IsNullOrEmpty(p.Currency) ? priceList.Currency : p.Currency });
            }
        }
        return new ArticleResponse
        {
            Id = r.Id, Number = r.Number, Name = r.Name, Description = r.Description, InternalDescription = r.InternalDescription,
            Key = r.Key, Type = r.Type, Status = r.Status, Unit = r.Unit, Price = r.Price, Currency = r.Currency, ArticlePrices = prices,
            TaxPercentage = r.TaxPercentage, Discount = r.Discount.ToString("0.############################", CultureInfo.InvariantCulture), Quantity = r.Quantity, Saldo = r.Saldo,
            AccountNumber = r.AccountNumber, AccountName = r.AccountName, BarCode = r.Barcode, BarCodeType = r.BarcodeType,
            ShouldUpdate = r.ShouldUpdate ? "true" : "false", UseExisting = r.UseExisting ? "true" : "false"
        };
    }
}
