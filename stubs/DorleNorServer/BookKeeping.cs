// Stand-in for the DorleNor web API (see Program.cs): bookkeeping. A company's accounting years,
// chart of accounts, dimensions with objects, external accounts and voucher series, and its
// vouchers: added, updated, listed, their history and a PDF of each.
using System.Globalization;
using System.Text;
using Newtonsoft.Json;
using RenlaNia.Enums;
using RenlaNia.RequestObjects;
using RenlaNia.ResponseObjects;

namespace DorleNorServer;

/// <summary>An accounting year: the days from Start to End.</summary>
public class AccountingYear : AccountingResponse
{
    [JsonIgnore] public DateTime Start, End;
}

/// <summary>A booked voucher, with the accounting year it lies in and its history.</summary>
public class StoredVoucher : VoucherResponse
{
    [JsonIgnore] public int YearId;
    [JsonIgnore] public List<JournalResponse> History = new();
    /// <summary>Series and number, as A:12.</summary>
    [JsonIgnore] public string Reference => VoucherSeries + ":" + VoucherNumber;
}

/// <summary>The file data/bookkeeping.json: what a new company starts with.</summary>
public class BookKeepingData
{
    public List<ObjectResponse> Accounts, StandardAccounts, Objects;
    public List<VoucherSeriesResponse> VoucherSeries;
    public List<DimensionResponse> Dimensions;
    public List<ExternalAccountData> ExternalAccounts;

    public class ExternalAccountData
    {
        public int Id;
        public string Name, AccountNumber;
    }
}

public partial class CompanyData
{
    /// <summary>Voucher status on add and after an update (the client's VoucherTypes).</summary>
    public const int VoucherNormal = 0, VoucherUpdated = 10;
    /// <summary>Voucher history actions.</summary>
    public const int ActionBooked = 1, ActionUpdated = 2;

    public List<AccountingYear> Accountings;
    /// <summary>The chart of accounts; an account's Id and Name are its number.</summary>
    public List<ObjectResponse> Accounts;
    /// <summary>The BAS standard accounts a voucher may also use; the first use adds one to Accounts.</summary>
    public List<ObjectResponse> StandardAccounts;
    public List<DimensionResponse> Dimensions;
    /// <summary>The objects of all dimensions; each has its dimension's Id in Dimension.</summary>
    public List<ObjectResponse> Objects;
    public List<ExternalAccountResponse> ExternalAccounts;
    public List<VoucherSeriesResponse> VoucherSeries;
    public List<StoredVoucher> Vouchers;

    partial void InitBookKeeping()
    {
        var data = Store.LoadData<BookKeepingData>("bookkeeping.json");
        int year = DateTime.Today.Year;
        Accountings = new List<AccountingYear> { new AccountingYear { Id = NextId(), Name = year.ToString(), Type = 0, Start = new DateTime(year, 1, 1), End = new DateTime(year, 12, 31) } };
        Accounts = data.Accounts;
        StandardAccounts = data.StandardAccounts;
        Dimensions = data.Dimensions;
        Objects = data.Objects;
        ExternalAccounts = data.ExternalAccounts.Select(e => new ExternalAccountResponse { Id = e.Id, Name = e.Name, Account = FindAccount(e.AccountNumber) }).ToList();
        VoucherSeries = data.VoucherSeries;
        Vouchers = new List<StoredVoucher>();
    }

    /// <summary>The account with this number in the chart, or else in the standard accounts, or null.</summary>
    public ObjectResponse FindAccount(string aNumber)
    {
        return Accounts.FirstOrDefault(a => a.Name == aNumber) ?? StandardAccounts.FirstOrDefault(a => a.Name == aNumber);
    }

    /// <summary>
    /// Books a new voucher: its series must exist, its date lie in an accounting year, its rows use
    /// known accounts and balance (debit positive, credit negative; rows with a negative Status do
    /// not count). It gets the next number of its series in that year and Status 0.
    /// </summary>
    public StoredVoucher AddVoucher(VoucherRequest aRequest, string anEmail)
    {
        VoucherSeriesResponse series = VoucherSeries.FirstOrDefault(s => string.Equals(s.Name, aRequest.VoucherSeries, StringComparison.OrdinalIgnoreCase))
            ?? throw new ApiError(400, ErrorResponseCode.InvalidRequestObject, "No voucher series named " + aRequest.VoucherSeries, "VoucherSeries");
        AccountingYear year = YearOf(aRequest.Date);
        int number = Vouchers.Where(v => v.YearId == year.Id && v.VoucherSeries == series.Name).Select(v => int.Parse(v.VoucherNumber)).DefaultIfEmpty().Max() + 1;
        var voucher = new StoredVoucher
        {
            Id = NextId(),
            YearId = year.Id,
            VoucherSeries = series.Name,
            VoucherNumber = number.ToString(),
            Date = aRequest.Date.Date,
            Description = aRequest.Description,
            Status = VoucherNormal,
            StatusAsString = "Normal",
            Transactions = ToTransactions(aRequest.Transactions, null)
        };
        LinkDocuments(voucher, aRequest);
        Vouchers.Add(voucher);
        AddHistory(voucher.History, ActionBooked, "Bokförd", voucher.Reference, anEmail ?? Login);
        return voucher;
    }

    /// <summary>
    /// Changes a voucher's date (within its accounting year), description, documents and rows, on the
    /// same rules as AddVoucher; its series and number stay. Its Status becomes 10.
    /// </summary>
    public StoredVoucher UpdateVoucher(VoucherRequest aRequest, string anEmail)
    {
        StoredVoucher voucher = FindVoucher(aRequest.Id, "Id");
        if (YearOf(aRequest.Date).Id != voucher.YearId)
            throw new ApiError(400, ErrorResponseCode.InvalidAccounting, "The date must stay in the voucher's accounting year", "Date");
        voucher.Transactions = ToTransactions(aRequest.Transactions, voucher.Transactions);
        voucher.Date = aRequest.Date.Date;
        voucher.Description = aRequest.Description;
        LinkDocuments(voucher, aRequest);
        voucher.Status = VoucherUpdated;
        voucher.StatusAsString = "Ändrad";
        AddHistory(voucher.History, ActionUpdated, "Ändrad", voucher.Reference, anEmail ?? Login);
        return voucher;
    }

    /// <summary>A voucher's documents: the ids given, and the files sent with it (Document, Documents), stored in the voucher documents folder.</summary>
    private void LinkDocuments(StoredVoucher aVoucher, VoucherRequest aRequest)
    {
        aVoucher.DocumentId = aRequest.Document != null ? AddFiles(new[] { aRequest.Document }, DocumentType.CompanyFile, DocumentType.VoucherDocumentsFolder).Single()
            : aRequest.DocumentId == 0 ? null : aRequest.DocumentId;
        aVoucher.DocumentIds = (aRequest.DocumentIds ?? new List<int>()).Concat(AddFiles(aRequest.Documents, DocumentType.CompanyFile, DocumentType.VoucherDocumentsFolder)).ToList();
    }

    public StoredVoucher FindVoucher(int anId, string aField)
    {
        return Api.ById(Vouchers, v => v.Id.ToString(), anId.ToString(), "voucher", aField);
    }

    /// <summary>The accounting year a date lies in.</summary>
    public AccountingYear YearOf(DateTime aDate)
    {
        return Accountings.FirstOrDefault(a => a.Start <= aDate.Date && aDate.Date <= a.End)
            ?? throw new ApiError(400, ErrorResponseCode.InvalidAccounting, "The date " + aDate.ToString("yyyy-MM-dd") + " is in no accounting year", "Date");
    }

    /// <summary>The voucher rows of a request, checked; rows keep the Id they had in someOldRows.</summary>
    private List<TransactionResponse> ToTransactions(List<TransactionRequest> someRows, List<TransactionResponse> someOldRows)
    {
        var rows = new List<TransactionResponse>();
        foreach (TransactionRequest t in someRows ?? new List<TransactionRequest>())
        {
            ObjectResponse account = FindAccount(t.AccountNumber)
                ?? throw new ApiError(400, ErrorResponseCode.InvalidIdReference, "No account " + t.AccountNumber, "AccountNumber");
            rows.Add(new TransactionResponse
            {
                Id = someOldRows != null && someOldRows.Any(o => o.Id == t.Id && t.Id != 0) ? t.Id : NextId(),
                AccountNumber = account.Name,
                Description = t.Description,
                DocumentId = t.DocumentId,
                Dimensions = (t.Dimensions ?? new List<ObjectRequest>()).Select(d => new ObjectResponse { Id = d.Id, Name = d.Name, Description = d.Description, Dimension = d.Dimension, Status = d.Status }).ToList(),
                Amount = t.Amount,
                Status = t.Status
            });
        }
        decimal debit = rows.Where(r => r.Status >= 0 && r.Amount > 0).Sum(r => r.Amount);
        decimal credit = -rows.Where(r => r.Status >= 0 && r.Amount < 0).Sum(r => r.Amount);
        if (debit != credit)
            throw new ApiError(400, ErrorResponseCode.InvalidRequestObject, $"The voucher does not balance: debit {debit:0.00}, credit {credit:0.00}", "Transactions");
        foreach (TransactionResponse r in rows)
            if (!Accounts.Any(a => a.Name == r.AccountNumber))
                Accounts.Add(FindAccount(r.AccountNumber));
        return rows;
    }
}

public partial class Api
{
    [Endpoint("GET", "getaccountings")]
    private static object GetAccountings(Call aCall)
    {
        if (aCall.Q("id") == null)
            return aCall.Company.Accountings;
        return ById(aCall.Company.Accountings, a => a.Id.ToString(), aCall.Q("id"), "accounting year");
    }

    /// <summary>The chart of accounts (searched and ordered), one account by id, or id=standard_accounts for the BAS chart.</summary>
    [Endpoint("GET", "getaccounts")]
    private static object GetAccounts(Call aCall)
    {
        string id = aCall.Q("id");
        if (id == RenlaNia.BookKeeping.STANDARD_ACCOUNTS)
            return aCall.Company.StandardAccounts;
        if (id != null)
            return ById(aCall.Company.Accounts, a => a.Id, id, "account");
        return SearchAndOrder(aCall, aCall.Company.Accounts, a => a.Name, a => a.Description);
    }

    [Endpoint("GET", "getdimensions")]
    private static object GetDimensions(Call aCall)
    {
        foreach (DimensionResponse d in aCall.Company.Dimensions)
            d.ObjectCount = aCall.Company.Objects.Count(o => o.Dimension == d.Id.ToString());
        if (aCall.Q("id") != null)
            return ById(aCall.Company.Dimensions, d => d.Id.ToString(), aCall.Q("id"), "dimension");
        return SearchAndOrder(aCall, aCall.Company.Dimensions, d => d.Name, d => d.Description);
    }

    /// <summary>One object by id, or the objects of a dimension (searched and ordered).</summary>
    [Endpoint("GET", "getobjects")]
    private static object GetObjects(Call aCall)
    {
        if (aCall.Q("id") != null)
            return ById(aCall.Company.Objects, o => o.Id, aCall.Q("id"), "object");
        string dimension = aCall.Q("dimension") ?? throw new ApiError(400, ErrorResponseCode.InvalidRequestParameter, "dimension or id is required", "dimension");
        ById(aCall.Company.Dimensions, d => d.Id.ToString(), dimension, "dimension");
        return SearchAndOrder(aCall, aCall.Company.Objects.Where(o => o.Dimension == dimension), o => o.Name, o => o.Description);
    }

    [Endpoint("GET", "getexternalaccounts")]
    private static object GetExternalAccounts(Call aCall)
    {
        if (aCall.Q("id") != null)
            return ById(aCall.Company.ExternalAccounts, e => e.Id.ToString(), aCall.Q("id"), "external account");
        return SearchAndOrder(aCall, aCall.Company.ExternalAccounts, e => e.Name, e => e.Account?.Name);
    }

    [Endpoint("GET", "getvoucherseries")]
    private static object GetVoucherSeries(Call aCall)
    {
        if (aCall.Q("id") != null)
            return ById(aCall.Company.VoucherSeries, s => s.Id.ToString(), aCall.Q("id"), "voucher series");
        return SearchAndOrder(aCall, aCall.Company.VoucherSeries, s => s.Name, s => s.Discription);
    }

    /// <summary>Books an empty voucher in the named series, dated today when no date is given.</summary>
    [Endpoint("GET", "addvoucher")]
    private static VoucherResponse AddVoucherBySeries(Call aCall)
    {
        DateTime date = DateTime.Today;
        if (aCall.Q("date") != null && !DateTime.TryParse(aCall.Q("date"), CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            throw new ApiError(400, ErrorResponseCode.InvalidRequestParameter, "date is not a date, as 2024-03-01", "date");
        var request = new VoucherRequest { VoucherSeries = aCall.Q("seriesname"), Date = date };
        return aCall.Company.AddVoucher(request, null);
    }

    [Endpoint("POST", "addvoucher")]
    private static VoucherResponse AddVoucher(Call aCall)
    {
        return aCall.Company.AddVoucher(aCall.Read<VoucherRequest>(), aCall.Q("email"));
    }

    [Endpoint("POST", "updatevoucher")]
    private static VoucherResponse UpdateVoucher(Call aCall)
    {
        return aCall.Company.UpdateVoucher(aCall.Read<VoucherRequest>(), aCall.Q("email"));
    }

    /// <summary>One voucher by id, or the vouchers of an accounting year (searched on text or series:number, and ordered).</summary>
    [Endpoint("GET", "getvouchers")]
    private static object GetVouchers(Call aCall)
    {
        if (aCall.Q("id") != null)
            return aCall.Company.FindVoucher(aCall.QInt("id").Value, "id");
        int yearId = aCall.QInt("yearid") ?? throw new ApiError(400, ErrorResponseCode.InvalidRequestParameter, "yearid or id is required", "yearid");
        ById(aCall.Company.Accountings, a => a.Id.ToString(), yearId.ToString(), "accounting year");
        return SearchAndOrder(aCall, aCall.Company.Vouchers.Where(v => v.YearId == yearId), v => v.Reference, v => v.Description);
    }

    [Endpoint("GET", "getvoucherinformation")]
    private static VoucherInformationResponse GetVoucherInformation(Call aCall)
    {
        StoredVoucher voucher = aCall.Company.FindVoucher(aCall.QInt("id") ?? 0, "id");
        return new VoucherInformationResponse { id = voucher.Id.Value, Comment = voucher.Description, VoucherSeries = voucher.VoucherSeries, VoucherNumber = voucher.VoucherNumber, Rows = voucher.History };
    }

    [Endpoint("POST", "DownloadVoucherPDF")]
    private static FileResponse DownloadVoucherPDF(Call aCall)
    {
        StoredVoucher v = aCall.Company.FindVoucher(aCall.QInt("id") ?? 0, "id");
        var lines = new List<string>
        {
            aCall.Company.Name + "  " + aCall.Company.OrgNumber,
            "Verifikation " + v.Reference + "   " + v.Date.ToString("yyyy-MM-dd") + "   " + v.StatusAsString,
            v.Description ?? "",
            "",
            string.Format("{0,-8}{1,-34}{2,14}{3,14}", "Konto", "Text", "Debet", "Kredit")
        };
        foreach (TransactionResponse t in v.Transactions)
        {
            string text = (t.Status < 0 ? "(struken) " : "") + (t.Description ?? aCall.Company.FindAccount(t.AccountNumber)?.Description ?? "");
            lines.Add(string.Format("{0,-8}{1,-34}{2,14}{3,14}", t.AccountNumber, text.Length > 33 ? text.Substring(0, 33) : text, t.Amount > 0 ? t.Amount.ToString("0.00") : "", t.Amount < 0 ? (-t.Amount).ToString("0.00") : ""));
        }
        decimal debit = v.Transactions.Where(t => t.Status >= 0 && t.Amount > 0).Sum(t => t.Amount);
        lines.Add(string.Format("{0,-42}{1,14}{2,14}", "Summa", debit.ToString("0.00"), debit.ToString("0.00")));
        return new FileResponse { Id = v.Id.Value, Name = "Verifikation " + v.VoucherSeries + v.VoucherNumber + ".pdf", Data = Convert.ToBase64String(Pdf(lines)) };
    }

    /// <summary>The item whose id this is; none is a 404 on aField.</summary>
    internal static T ById<T>(IEnumerable<T> someItems, Func<T, string> anId, string aValue, string aWhat, string aField = "id")
    {
        return someItems.FirstOrDefault(i => anId(i) == aValue)
            ?? throw new ApiError(404, ErrorResponseCode.InvalidIdReference, "No " + aWhat + " with id " + aValue, aField);
    }

    /// <summary>The items whose name starts with, or whose description holds, the searchstring (no case); ordered as Order says.</summary>
    private static List<T> SearchAndOrder<T>(Call aCall, IEnumerable<T> someItems, Func<T, string> aName, Func<T, string> aDescription)
    {
        string search = aCall.Q("searchstring");
        if (search != null)
            someItems = someItems.Where(i => (aName(i) ?? "").StartsWith(search, StringComparison.OrdinalIgnoreCase) || (aDescription(i) ?? "").Contains(search, StringComparison.OrdinalIgnoreCase));
        return Order(aCall, someItems, null).ToList();
    }

    /// <summary>
    /// Ordered by the property orderby names (aDefault when missing, else left as they are) and
    /// ordertype (asc, desc); text of numbers compares as numbers, other text alphabetically.
    /// </summary>
    internal static IEnumerable<T> Order<T>(Call aCall, IEnumerable<T> someItems, string aDefault)
    {
        string orderBy = aCall.Q("orderby") ?? aDefault;
        if (orderBy == null)
            return someItems;
        var property = typeof(T).GetProperty(orderBy, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase);
        if (property == null || !typeof(IComparable).IsAssignableFrom(Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType))
            throw new ApiError(400, ErrorResponseCode.InvalidRequestParameter, "Cannot order by " + orderBy, "orderby");
        var byValue = Comparer<object>.Create(CompareValues);
        string orderType = aCall.Q("ordertype") ?? "asc";
        if (orderType.Equals("asc", StringComparison.OrdinalIgnoreCase))
            return someItems.OrderBy(i => property.GetValue(i), byValue);
        if (orderType.Equals("desc", StringComparison.OrdinalIgnoreCase))
            return someItems.OrderByDescending(i => property.GetValue(i), byValue);
        throw new ApiError(400, ErrorResponseCode.InvalidRequestParameter, "ordertype must be asc or desc", "ordertype");
    }

    private static int CompareValues(object a, object b)
    {
        if (a is string x && b is string y)
            return long.TryParse(x, out long m) && long.TryParse(y, out long n) ? m.CompareTo(n) : string.Compare(x, y, StringComparison.CurrentCultureIgnoreCase);
        return Comparer<object>.Default.Compare(a, b);
    }

    /// <summary>A one-page A4 PDF with these lines in Courier (WinAnsi, so Swedish letters show).</summary>
    private static byte[] Pdf(List<string> someLines)
    {
        var text = new StringBuilder("BT /F1 10 Tf 50 790 Td 13 TL\n");
        foreach (string line in someLines)
            text.Append('(').Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") '\n");
        text.Append("ET");
        byte[] content = Encoding.Latin1.GetBytes(text.ToString());
        string[] objects =
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Courier /Encoding /WinAnsiEncoding >>",
            "<< /Length " + content.Length + " >>\nstream\n" + Encoding.Latin1.GetString(content) + "\nendstream"
        };
        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (int i = 0; i < objects.Length; i++)
        {
            offsets.Add(pdf.Length);
            pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
        }
        int xref = pdf.Length;
        pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
        foreach (int offset in offsets)
            pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
        pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
        return Encoding.Latin1.GetBytes(pdf.ToString());
    }
}
