// Stand-in for the DorleNor web API (see Program.cs): invoices (RenlaNia's Invoice.cs). Invoices
// out are made, saved and sent (an internal one arrives at the receiving company as an invoice in),
// booked as a voucher, paid and reminded; invoices in are uploaded or arrive internally.
using System.Globalization;
using Newtonsoft.Json;
using RenlaNia.Enums;
using RenlaNia.RequestObjects;
using RenlaNia.ResponseObjects;

namespace DorleNorServer;

/// <summary>A sent (or only saved) invoice with what has been paid, its vouchers and its history.</summary>
public class SentInvoice : InvoiceResponse
{
    [JsonIgnore] public decimal AmountPaid;
    /// <summary>Booked once it has a voucher: its payments get theirs only after that.</summary>
    [JsonIgnore] public bool Booked => Vouchers.Count > 0;
    [JsonIgnore] public Dictionary<int, string> Vouchers = new();
    [JsonIgnore] public List<JournalResponse> History = new();
}

public class ReceivedInvoice : ReceivedInvoiceResponse
{
    [JsonIgnore] public List<JournalResponse> History = new();
    /// <summary>The ids of its document and attachments in the company's files.</summary>
    [JsonIgnore] public List<int> DocumentIds = new();
}

public partial class CompanyData
{
    /// <summary>Voucher series and accounts an invoice and its payments are booked on.</summary>
    public const string InvoiceSeries = "B", PaymentSeries = "D", ReceivablesAccount = "1510", SalesAccount = "3001", OutputTaxAccount = "2611", BankAccount = "1930";

    public List<SentInvoice> SentInvoices;
    public List<ReceivedInvoice> ReceivedInvoices;
    public List<InvoiceCategoryResponse> InvoiceCategories;
    /// <summary>The number of the last saved invoice; the first is 1001.</summary>
    public int LastInvoiceNumber => 1000 + SentInvoices.Count;

    partial void InitInvoices()
    {
        SentInvoices = new List<SentInvoice>();
        ReceivedInvoices = new List<ReceivedInvoice>();
        InvoiceCategories = new[] { "Varor", "Tjänster", "Lokal", "Övrigt" }.Select((n, i) => new InvoiceCategoryResponse { Id = (i + 1).ToString(), Name = n }).ToList();
    }

    public SentInvoice FindSentInvoice(int anId, string aField)
    {
        return Api.ById(SentInvoices, i => i.Id.ToString(), anId.ToString(), "sent invoice", aField);
    }

    public ReceivedInvoice FindReceivedInvoice(int anId, string aField)
    {
        return Api.ById(ReceivedInvoices, i => i.Id.ToString(), anId.ToString(), "received invoice", aField);
    }

    /// <summary>Adds a row to an invoice's or a voucher's history; for an invoice Action is its status after it.</summary>
    public static void AddHistory(List<JournalResponse> aHistory, int anAction, string anActionString, string aParameters, string anEmail)
    {
        aHistory.Add(new JournalResponse { UserEmail = anEmail, Action = anAction, ActionString = anActionString, Parameters = aParameters, Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm") });
    }
}

public partial class Api
{
    // Invoices out

    /// <summary>A blank invoice, or one for the customer customerid: the next number, today's date, 30 days to pay, the seller.</summary>
    [Endpoint("GET", "createinvoice")]
    static object NewInvoice(Call c)
    {
        string customerId = c.Q("customerid");
        var invoice = new InvoiceResponse
        {
            InvoiceNumber = (c.Company.LastInvoiceNumber + 1).ToString(), InvoiceDate = DateTime.Today, ExpireDays = 30, DueDate = DateTime.Today.AddDays(30),
            CountryCode = "SE", Seller = new ContactResponse(c.Company.ToResponse()), Articles = new List<ArticleResponse>(),
            Customer = customerId == null ? null : Copy(RegisterRules.Find(c.Company.Customers, customerId, "customerid"))
        };
        if (c.Flag("settings"))
            invoice.Settings = new Dictionary<string, string> { ["OurOrderNumber"] = "", ["YourOrderNumber"] = "", ["InterestInvoiceInterest"] = "8" };
        return invoice;
    }

    /// <summary>
    /// Saves an invoice (a new one, or one saved before and not yet sent), with totals and tax from its
    /// article rows; with send=True it is then sent by sendtype. An email needs an address, an internal
    /// invoice a receiving company with the customer's org number; one sent Manually is also booked, so its
    /// date must be in an accounting year. Nothing is saved when a check fails.
    /// </summary>
    [Endpoint("POST", "createinvoice")]
    static object SaveInvoice(Call c)
    {
        var request = c.Read<InvoiceRequest>();
        string email = c.Q("email");
        bool send = c.Flag("send");
        CompanyData company = c.Company;
        SentInvoice invoice = request.Id == 0 ? null : company.FindSentInvoice(request.Id, "Id");
        if (invoice != null && invoice.Status != SentInvoiceStatus.Created)
            throw new ApiError(400, ErrorResponseCode.InvoiceAlreadySent, "Invoice " + invoice.InvoiceNumber + " is already sent", "Id");

        if (request.Customer == null)
            throw new ApiError(400, ErrorResponseCode.InvalidRequestObject, "The invoice needs a customer", "Customer");
        ContactResponse customer = string.IsNullOrEmpty(request.Customer.Id) ? RegisterRules.ToContact(request.Customer) : Copy(RegisterRules.Find(company.Customers, request.Customer.Id, "Customer.Id"));
        if (!string.IsNullOrEmpty(request.Customer.Email))
            customer.Email = request.Customer.Email;
        if (request.Articles == null || request.Articles.Count == 0)
            throw new ApiError(400, ErrorResponseCode.InvalidRequestObject, "The invoice needs at least one article row", "Articles");
        List<ArticleResponse> rows = request.Articles.Select(a => ToRow(company, a)).ToList();
        DateTime invoiceDate = request.InvoiceDate == DateTime.MinValue ? DateTime.Today : request.InvoiceDate.Date;
        DateTime dueDate = request.DueDate == DateTime.MinValue ? invoiceDate.AddDays(30) : request.DueDate.Date;
        if (dueDate < invoiceDate)
            throw new ApiError(400, ErrorResponseCode.InvoiceDateOutOfRange, "The due date is before the invoice date", "DueDate");

        InvoiceSendType sendType = 0;
        string receiverEmail = null;
        CompanyData receiver = null;
        if (send)
        {
            if (!int.TryParse(c.Q("sendtype"), out int type) || !Enum.IsDefined(typeof(InvoiceSendType), type))
                throw new ApiError(400, ErrorResponseCode.InvalidSendType, "Unknown sendtype " + c.Q("sendtype"), "sendtype");
            sendType = (InvoiceSendType)type;
            if (sendType == InvoiceSendType.Email)
            {
                receiverEmail = !string.IsNullOrEmpty(request.ReferenceExternal?.Email) ? request.ReferenceExternal.Email : customer.Email;
                if (string.IsNullOrWhiteSpace(receiverEmail))
                    throw new ApiError(400, ErrorResponseCode.InvalidInvoiceEmail, "The customer has no email to send the invoice to", "Customer.Email");
            }
            else if (sendType == InvoiceSendType.Internal)
                receiver = FindReceiver(c, request.ReceiverId, customer.OrgNumber);
            else if (sendType == InvoiceSendType.Manually)
                company.YearOf(invoiceDate);
        }

        if (invoice == null)
        {
            invoice = new SentInvoice { Id = company.NextId(), InvoiceNumber = (company.LastInvoiceNumber + 1).ToString(), Status = SentInvoiceStatus.Created };
            company.SentInvoices.Add(invoice);
            CompanyData.AddHistory(invoice.History, (int)SentInvoiceStatus.Created, "Skapad", null, email);
        }
        else
            CompanyData.AddHistory(invoice.History, (int)SentInvoiceStatus.Created, "Ändrad", null, email);
        invoice.OCR = invoice.InvoiceNumber;
        invoice.InvoiceDate = invoiceDate;
        invoice.DueDate = dueDate;
        invoice.ExpireDays = (int)(dueDate - invoiceDate).TotalDays;
        invoice.InvoiceType = request.InvoiceType;
        invoice.FreeText = request.FreeText;
        invoice.CountryCode = customer.Address?.CountryCode ?? "SE";
        invoice.Seller = new ContactResponse(company.ToResponse());
        invoice.Customer = customer;
        invoice.ReferenceInternal = request.ReferenceInternal == null ? null : RegisterRules.ToContact(request.ReferenceInternal);
        invoice.ReferenceExternal = request.ReferenceExternal == null ? null : RegisterRules.ToContact(request.ReferenceExternal);
        invoice.Articles = rows;
        invoice.Settings = request.Settings;
        decimal net = rows.Sum(RowNet);
        invoice.Tax = rows.Sum(r => Math.Round(RowNet(r) * r.TaxPercentage / 100m, 2));
        invoice.TotalAmount = net + invoice.Tax;
        invoice.StatusAsString = invoice.Status.ToString();

        if (send)
        {
            invoice.Status = SentInvoiceStatus.Sent;
            invoice.StatusAsString = invoice.Status.ToString();
            invoice.SendType = sendType;
            invoice.SendTypeAsString = sendType.ToString();
            invoice.SendDate = DateTime.Now;
            CompanyData.AddHistory(invoice.History, (int)invoice.Status, "Skickad", sendType + (receiverEmail != null ? " till " + receiverEmail : receiver != null ? " till " + receiver.Name : ""), email);
            if (receiver != null)
                Deliver(company, invoice, receiver);
            if (sendType == InvoiceSendType.Manually)
                Book(company, invoice, null, null, email);
        }
        return invoice;
    }

    [Endpoint("GET", "sentinvoices")]
    static object SentInvoices(Call c)
    {
        int? id = c.QInt("id");
        return id != null ? c.Company.FindSentInvoice(id.Value, "id") : c.Company.SentInvoices;
    }

    /// <summary>The invoice as a one-page PDF, Base64 in Data.</summary>
    [Endpoint("POST", "DownloadSentInvoicePDF")]
    static object DownloadSentInvoicePDF(Call c)
    {
        SentInvoice invoice = c.Company.FindSentInvoice(c.QInt("id") ?? 0, "id");
        ContactResponse customer = invoice.Customer;
        var lines = new List<string>
        {
            c.Company.Name + "  " + c.Company.OrgNumber,
            "",
            "FAKTURA " + invoice.InvoiceNumber + (invoice.Status == SentInvoiceStatus.Created ? "  (ej skickad)" : ""),
            "Fakturadatum " + invoice.InvoiceDate.ToString("yyyy-MM-dd") + "   Förfallodatum " + invoice.DueDate?.ToString("yyyy-MM-dd") + "   OCR " + invoice.OCR,
            "",
            customer.Name + (string.IsNullOrEmpty(customer.OrgNumber) ? "" : "  " + customer.OrgNumber),
            customer.Address?.Address ?? "",
            ((customer.Address?.ZipCode ?? "") + " " + (customer.Address?.City ?? "")).Trim(),
            "",
            string.Format("{0,-34}{1,8}{2,12}{3,8}{4,6}{5,12}", "Artikel", "Antal", "Pris", "Rabatt", "Moms", "Summa")
        };
        foreach (ArticleResponse r in invoice.Articles)
            lines.Add(string.Format("{0,-34}{1,8}{2,12}{3,8}{4,6}{5,12}", r.Name.Length > 33 ? r.Name.Substring(0, 33) : r.Name, r.Quantity.ToString("0.##"), r.Price.ToString("0.00"), r.Discount + "%", r.TaxPercentage.ToString("0.##") + "%", RowNet(r).ToString("0.00")));
        lines.Add("");
        lines.Add(string.Format("{0,-68}{1,12}", "Netto", (invoice.TotalAmount - invoice.Tax)?.ToString("0.00")));
        lines.Add(string.Format("{0,-68}{1,12}", "Moms", invoice.Tax?.ToString("0.00")));
        lines.Add(string.Format("{0,-68}{1,12}", "Att betala", invoice.TotalAmount?.ToString("0.00")));
        if (!string.IsNullOrEmpty(invoice.FreeText))
        {
            lines.Add("");
            lines.Add(invoice.FreeText);
        }
        return new FileResponse { Id = invoice.Id.Value, Name = "Faktura " + invoice.InvoiceNumber + ".pdf", Data = Convert.ToBase64String(Pdf(lines)) };
    }

    [Endpoint("GET", "updatesentinvoicestatus")]
    static object GetSentInvoiceStatus(Call c)
    {
        return StatusOf(c.Company.FindSentInvoice(c.QInt("id") ?? 0, "id"));
    }

    /// <summary>Sets a sent invoice's status, by name or number, to one of its PossibleStatuses.</summary>
    [Endpoint("PUT", "UpdateSentInvoiceStatus")]
    static object UpdateSentInvoiceStatus(Call c)
    {
        var request = c.Read<InvoiceStatusRequest>();
        SentInvoice invoice = c.Company.FindSentInvoice(request.Id, "Id");
        if (!Enum.TryParse(request.Status, true, out SentInvoiceStatus status) || !PossibleStatuses(invoice).ContainsKey((int)status))
            throw new ApiError(400, ErrorResponseCode.InvalidRequestParameter, "Invoice " + invoice.InvoiceNumber + " cannot get the status " + request.Status, "Status");
        invoice.Status = status;
        invoice.StatusAsString = status.ToString();
        CompanyData.AddHistory(invoice.History, (int)status, "Status ändrad", status.ToString(), c.Q("email"));
        return StatusOf(invoice);
    }

    /// <summary>The history of an invoice out or in.</summary>
    [Endpoint("GET", "getinvoiceinformation")]
    static object GetInvoiceInformation(Call c)
    {
        int id = c.QInt("id") ?? 0;
        SentInvoice sent = c.Company.SentInvoices.FirstOrDefault(i => i.Id == id);
        if (sent != null)
            return new InvoiceInformationResponse { id = id, Comment = sent.FreeText, InvoiceNumber = sent.InvoiceNumber, Rows = sent.History };
        ReceivedInvoice received = c.Company.FindReceivedInvoice(id, "id");
        return new InvoiceInformationResponse { id = id, Comment = received.Comment, InvoiceNumber = received.InvoiceNumber, Rows = received.History };
    }

    /// <summary>A reminder to fill in for an overdue, sent and unpaid invoice.</summary>
    [Endpoint("GET", "createreminderinvoice")]
    static object NewReminder(Call c)
    {
        SentInvoice invoice = Remindable(c.Company, c.QInt("id") ?? 0, "id");
        return ToReminder(invoice, 60m, invoice.Customer.Email);
    }

    [Endpoint("POST", "createreminderinvoice")]
    static object SendReminder(Call c)
    {
        var request = c.Read<ReminderRequest>();
        SentInvoice invoice = Remindable(c.Company, c.QInt("InvoiceParentId") ?? 0, "InvoiceParentId");
        if (request.ReminderFee < 0)
            throw new ApiError(400, ErrorResponseCode.InvalidRequestObject, "The reminder fee cannot be negative", "ReminderFee");
        ReminderResponse reminder = ToReminder(invoice, request.ReminderFee ?? 60m, string.IsNullOrEmpty(request.RecieverEmail) ? invoice.Customer.Email : request.RecieverEmail);
        reminder.ID = c.Company.NextId();
        reminder.Status = "Sent";
        reminder.SendDate = DateTime.Now.ToString("yyyy-MM-dd");
        invoice.Reminders = (invoice.Reminders ?? 0) + 1;
        CompanyData.AddHistory(invoice.History, (int)invoice.Status, "Påminnelse " + invoice.Reminders, request.ReminderText, c.Q("email"));
        return reminder;
    }

    /// <summary>How a sent invoice would be booked: the series, and the rows (receivable, sales per account, output tax).</summary>
    [Endpoint("GET", "MarkInvoiceBookKeept")]
    static object InvoiceBooking(Call c)
    {
        SentInvoice invoice = c.Company.FindSentInvoice(c.QInt("id") ?? 0, "id");
        return new InvoiceBookKeepResponse
        {
            Id = invoice.Id.Value, InvoiceNumber = invoice.InvoiceNumber, InvoiceAmount = invoice.TotalAmount ?? 0, InvoiceTax = invoice.Tax ?? 0,
            VoucherSeries = CompanyData.InvoiceSeries,
            Transactions = BookingRows(c.Company, invoice).Select(t => new TransactionResponse { AccountNumber = t.AccountNumber, Description = t.Description, Amount = t.Amount }).ToList()
        };
    }

    /// <summary>Books a sent invoice once, as a voucher with the request's rows or else the proposed ones.</summary>
    [Endpoint("POST", "markinvoicebookkeept")]
    static object BookInvoice(Call c)
    {
        var request = c.Read<InvoiceBookKeepRequest>();
        SentInvoice invoice = c.Company.FindSentInvoice(request.Id, "Id");
        if (invoice.Status == SentInvoiceStatus.Created)
            throw new ApiError(400, ErrorResponseCode.InvoiceNotSent, "Invoice " + invoice.InvoiceNumber + " is not sent", "Id");
        if (invoice.Booked)
            throw new ApiError(400, ErrorResponseCode.MethodNotApplicable, "Invoice " + invoice.InvoiceNumber + " is already booked", "Id");
        StoredVoucher voucher = Book(c.Company, invoice, request.VoucherSeries, request.Transactions, c.Q("email"));
        return new InvoiceBookKeepResponse
        {
            Id = invoice.Id.Value, InvoiceNumber = invoice.InvoiceNumber, InvoiceAmount = invoice.TotalAmount ?? 0, InvoiceTax = invoice.Tax ?? 0,
            VoucherSeries = voucher.VoucherSeries, VoucherNumber = voucher.VoucherNumber, Transactions = voucher.Transactions
        };
    }

    /// <summary>Books a sent invoice as a voucher in the given series (else the invoice series) with the given rows (else the proposed ones).</summary>
    private static StoredVoucher Book(CompanyData aCompany, SentInvoice anInvoice, string aSeries, List<TransactionRequest> someRows, string anEmail)
    {
        StoredVoucher voucher = aCompany.AddVoucher(new VoucherRequest
        {
            Date = anInvoice.InvoiceDate, VoucherSeries = string.IsNullOrEmpty(aSeries) ? CompanyData.InvoiceSeries : aSeries,
            Description = "Kundfaktura " + anInvoice.InvoiceNumber + " " + anInvoice.Customer.Name,
            Transactions = someRows != null && someRows.Count > 0 ? someRows : BookingRows(aCompany, anInvoice)
        }, anEmail);
        anInvoice.Vouchers[voucher.Id.Value] = voucher.Reference;
        if (anInvoice.Status < SentInvoiceStatus.BookKeept)
            anInvoice.Status = SentInvoiceStatus.BookKeept;
        anInvoice.StatusAsString = anInvoice.Status.ToString();
        CompanyData.AddHistory(anInvoice.History, (int)anInvoice.Status, "Bokförd", voucher.Reference, anEmail);
        return voucher;
    }

    /// <summary>What is paid and left of a sent invoice.</summary>
    [Endpoint("GET", "markinvoicepayment")]
    static object InvoicePayment(Call c)
    {
        SentInvoice invoice = c.Company.FindSentInvoice(c.QInt("id") ?? 0, "id");
        return ToPayment(invoice, DateTime.Today, c.Company.ExternalAccounts.FirstOrDefault());
    }

    /// <summary>
    /// Records a payment on a sent invoice: it is partly paid until nothing is left, then paid. On a
    /// booked invoice the payment is booked too, from the receivable to the external account's account.
    /// </summary>
    [Endpoint("POST", "markinvoicepayment")]
    static object PayInvoice(Call c)
    {
        var request = c.Read<InvoicePaymentRequest>();
        SentInvoice invoice = c.Company.FindSentInvoice(request.Id, "Id");
        if (invoice.Status == SentInvoiceStatus.Created)
            throw new ApiError(400, ErrorResponseCode.InvoiceNotSent, "Invoice " + invoice.InvoiceNumber + " is not sent and cannot be paid", "Id");
        if (invoice.Status == SentInvoiceStatus.Paid)
            throw new ApiError(400, ErrorResponseCode.InvoiceHasBeenPaid, "Invoice " + invoice.InvoiceNumber + " is already paid", "Id");
        decimal left = (invoice.TotalAmount ?? 0) - invoice.AmountPaid;
        if (request.AmountPaid <= 0 || request.AmountPaid > left)
            throw new ApiError(400, ErrorResponseCode.InvoiceCanNotBePaid, $"The amount paid must be more than 0 and at most {left:0.00}", "AmountPaid");
        ExternalAccountResponse external = request.ExternalAccount == null || request.ExternalAccount.Id == 0 ? c.Company.ExternalAccounts.FirstOrDefault()
            : ById(c.Company.ExternalAccounts, e => e.Id.ToString(), request.ExternalAccount.Id.ToString(), "external account", "ExternalAccount.Id");
        DateTime paidDate = request.PaidDate == DateTime.MinValue ? DateTime.Today : request.PaidDate.Date;
        if (invoice.Booked)
        {
            StoredVoucher voucher = c.Company.AddVoucher(new VoucherRequest
            {
                Date = paidDate, VoucherSeries = CompanyData.PaymentSeries, Description = "Betalning kundfaktura " + invoice.InvoiceNumber,
                Transactions = new List<TransactionRequest>
                {
                    new TransactionRequest { AccountNumber = external?.Account?.Name ?? CompanyData.BankAccount, Amount = request.AmountPaid },
                    new TransactionRequest { AccountNumber = CompanyData.ReceivablesAccount, Amount = -request.AmountPaid }
                }
            }, c.Q("email"));
            invoice.Vouchers[voucher.Id.Value] = voucher.Reference;
        }
        invoice.AmountPaid += request.AmountPaid;
        invoice.Status = invoice.AmountPaid == invoice.TotalAmount ? SentInvoiceStatus.Paid : SentInvoiceStatus.PartlyPaid;
        invoice.StatusAsString = invoice.Status.ToString();
        CompanyData.AddHistory(invoice.History, (int)invoice.Status, "Betalning", request.AmountPaid.ToString("0.00", CultureInfo.InvariantCulture), c.Q("email"));
        return ToPayment(invoice, paidDate, external);
    }

    // Invoices in

    /// <summary>Stores an invoice from a supplier; its Document and Attachments go into the received-invoices folder, and are linked to it with a given DocumentId.</summary>
    [Endpoint("POST", "uploadinvoice")]
    static object UploadInvoice(Call c)
    {
        var request = c.Read<ReceivedInvoiceRequest>();
        CompanyData company = c.Company;
        if (request.Supplier == null)
            throw new ApiError(400, ErrorResponseCode.InvalidRequestObject, "The invoice needs a supplier", "Supplier");
        ContactResponse supplier = string.IsNullOrEmpty(request.Supplier.Id) ? RegisterRules.ToContact(request.Supplier) : Copy(RegisterRules.Find(company.Suppliers, request.Supplier.Id, "Supplier.Id"));
        if (string.IsNullOrWhiteSpace(request.InvoiceNumber))
            throw new ApiError(400, ErrorResponseCode.InvalidRequestObject, "The invoice number is missing", "InvoiceNumber");
        InvoiceCategoryResponse category = request.InvoiceCategory == null || request.InvoiceCategory.Id == 0 ? null
            : ById(company.InvoiceCategories, k => k.Id, request.InvoiceCategory.Id.ToString(), "invoice category", "InvoiceCategory.Id");
        DateTime invoiceDate = request.InvoiceDate == DateTime.MinValue ? DateTime.Today : request.InvoiceDate.Date;
        var invoice = new ReceivedInvoice
        {
            Id = company.NextId(), InvoiceNumber = request.InvoiceNumber, OCR = request.OCR, InvoiceDate = invoiceDate,
            DueDate = request.DueDate == DateTime.MinValue ? invoiceDate.AddDays(30) : request.DueDate.Date, ReceivedDate = DateTime.Now,
            TotalAmount = request.TotalAmount, Tax = request.Tax, Comment = request.Comment, CountryCode = request.CountryCode ?? "SE",
            ReceivedType = InvoiceReceivedType.Uploaded, ReceivedTypeAsString = InvoiceReceivedType.Uploaded.ToString(),
            Status = ReceivedInvoiceStatus.Received, StatusAsString = ReceivedInvoiceStatus.Received.ToString(),
            InvoiceCategory = category, Supplier = supplier
        };
        if (request.DocumentId != 0)
            invoice.DocumentIds.Add(company.FindFile(request.DocumentId, null).Id);
        invoice.DocumentIds.AddRange(company.AddFiles(new[] { request.Document }, DocumentType.UploadedInvoice, DocumentType.InvoiceReceivedFolder));
        invoice.DocumentIds.AddRange(company.AddFiles(request.Attachments, DocumentType.InvoiceAppendix, DocumentType.InvoiceReceivedFolder));
        company.ReceivedInvoices.Add(invoice);
        CompanyData.AddHistory(invoice.History, (int)invoice.Status, "Uppladdad", request.Document?.Name, c.Q("email"));
        return invoice;
    }

    [Endpoint("GET", "receivedinvoices")]
    static object ReceivedInvoices(Call c)
    {
        int? id = c.QInt("id");
        return id != null ? c.Company.FindReceivedInvoice(id.Value, "id") : c.Company.ReceivedInvoices;
    }

    [Endpoint("GET", "getinvoicecategories")]
    static object GetInvoiceCategories(Call c)
    {
        string id = c.Q("id");
        if (id == null) return c.Company.InvoiceCategories;
        return ById(c.Company.InvoiceCategories, k => k.Id, id, "invoice category");
    }

    /// <summary>
    /// The company that receives an internal invoice: the one other company with the customer's org
    /// number, or among several the one the client chose in ReceiverId. Several and none chosen (or
    /// one not among them) is the error on which the client lets the user choose from Data.Companies.
    /// </summary>
    private static CompanyData FindReceiver(Call c, string aReceiverId, string anOrgNumber)
    {
        string digits = OrgNumberDigits(anOrgNumber, "Customer.Orgnumber");
        List<CompanyData> matches = c.Store.Companies.Where(x => x != c.Company && OrgNumberDigits(x.OrgNumber, null) == digits).ToList();
        if (matches.Count == 0)
            throw new ApiError(400, ErrorResponseCode.InvalidInvoiceReceiver, "No company with the org number " + anOrgNumber + " receives internal invoices", "Customer.Orgnumber");
        CompanyData chosen = string.IsNullOrEmpty(aReceiverId) && matches.Count == 1 ? matches[0] : matches.FirstOrDefault(x => x.Id == aReceiverId);
        if (chosen == null)
            throw new ApiError(400, ErrorResponseCode.InvalidIcReferenceId, "Several companies have the org number " + anOrgNumber + ": choose the one to send to", "ReceiverId",
                new InvoiceResponse { Companies = matches.Select(x => x.ToPublicResponse()).ToList() });
        return chosen;
    }

    /// <summary>An internal invoice arrives at the receiver as an invoice in, from the supplier in its register with the sender's org number, if any.</summary>
    private static void Deliver(CompanyData aSender, SentInvoice anInvoice, CompanyData aReceiver)
    {
        string digits = OrgNumberDigits(aSender.OrgNumber, null);
        ContactResponse supplier = aReceiver.Suppliers.FirstOrDefault(s => OrgNumberDigits(s.OrgNumber, null) == digits);
        var received = new ReceivedInvoice
        {
            Id = aReceiver.NextId(), InvoiceNumber = anInvoice.InvoiceNumber, OCR = anInvoice.OCR, InvoiceDate = anInvoice.InvoiceDate, DueDate = anInvoice.DueDate.Value,
            ReceivedDate = DateTime.Now, TotalAmount = anInvoice.TotalAmount.Value, Tax = anInvoice.Tax.Value, Comment = anInvoice.FreeText, CountryCode = anInvoice.CountryCode,
            ReceivedType = InvoiceReceivedType.Internal, ReceivedTypeAsString = InvoiceReceivedType.Internal.ToString(),
            Status = ReceivedInvoiceStatus.Received, StatusAsString = ReceivedInvoiceStatus.Received.ToString(),
            Supplier = supplier != null ? Copy(supplier) : new ContactResponse(aSender.ToResponse())
        };
        aReceiver.ReceivedInvoices.Add(received);
        CompanyData.AddHistory(received.History, (int)received.Status, "Mottagen", aSender.Name, null);
    }

    /// <summary>An invoice row from a request row; a row with an article Id takes what it leaves empty from the register.</summary>
    private static ArticleResponse ToRow(CompanyData aCompany, ArticleRequest aRow)
    {
        ArticleResponse article = aRow.Id == 0 ? null : RegisterRules.FindArticle(aCompany, aRow.Id);
        string name = string.IsNullOrWhiteSpace(aRow.Name) ? article?.Name : aRow.Name;
        if (string.IsNullOrWhiteSpace(name))
            throw new ApiError(400, ErrorResponseCode.InvalidRequestObject, "An article row has no name", "Articles.Name");
        return new ArticleResponse
        {
            Id = aRow.Id, Number = aRow.Number ?? article?.Number, Name = name, Description = aRow.Description ?? article?.Description, Unit = aRow.Unit ?? article?.Unit,
            Price = aRow.Price, Quantity = aRow.Quantity, TaxPercentage = aRow.TaxPercentage, Discount = aRow.Discount.ToString(CultureInfo.InvariantCulture),
            Currency = aRow.Currency ?? "SEK", AccountNumber = aRow.AccountNumber ?? article?.AccountNumber, AccountName = aRow.AccountName ?? article?.AccountName
        };
    }

    /// <summary>A row's amount before tax: quantity times price, less the discount in percent, to the öre.</summary>
    private static decimal RowNet(ArticleResponse aRow)
    {
        decimal.TryParse(aRow.Discount, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal discount);
        return Math.Round(aRow.Quantity * aRow.Price * (1 - discount / 100m), 2);
    }

    /// <summary>The voucher rows of an invoice: the receivable in debit; sales per account (an unknown one counts as 3001) and the output tax in credit.</summary>
    private static List<TransactionRequest> BookingRows(CompanyData aCompany, SentInvoice anInvoice)
    {
        var rows = new List<TransactionRequest> { new TransactionRequest { AccountNumber = CompanyData.ReceivablesAccount, Amount = anInvoice.TotalAmount ?? 0, Description = "Kundfordran " + anInvoice.InvoiceNumber } };
        foreach (var sales in anInvoice.Articles.GroupBy(r => aCompany.FindAccount(r.AccountNumber ?? "") != null ? r.AccountNumber : CompanyData.SalesAccount))
            rows.Add(new TransactionRequest { AccountNumber = sales.Key, Amount = -sales.Sum(RowNet), Description = "Försäljning " + anInvoice.InvoiceNumber });
        if (anInvoice.Tax != 0)
            rows.Add(new TransactionRequest { AccountNumber = CompanyData.OutputTaxAccount, Amount = -(anInvoice.Tax ?? 0), Description = "Utgående moms " + anInvoice.InvoiceNumber });
        return rows;
    }

    private static InvoiceStatusResponse StatusOf(SentInvoice anInvoice)
    {
        return new InvoiceStatusResponse { Id = anInvoice.Id.Value, Status = anInvoice.Status.ToString(), VouchersConnected = anInvoice.Vouchers, PossibleStatuses = PossibleStatuses(anInvoice) };
    }

    /// <summary>A sent invoice may be given any status from Sent on; an unsent one none (it is sent with createinvoice).</summary>
    private static Dictionary<int, string> PossibleStatuses(SentInvoice anInvoice)
    {
        if (anInvoice.Status == SentInvoiceStatus.Created) return new Dictionary<int, string>();
        return Enum.GetValues<SentInvoiceStatus>().Where(s => s >= SentInvoiceStatus.Sent).GroupBy(s => (int)s).ToDictionary(g => g.Key, g => g.First().ToString());
    }

    /// <summary>The sent invoice with this id, if a reminder may be made for it: sent, not paid and past its due date.</summary>
    private static SentInvoice Remindable(CompanyData aCompany, int anId, string aField)
    {
        SentInvoice invoice = aCompany.FindSentInvoice(anId, aField);
        if (invoice.Status == SentInvoiceStatus.Created)
            throw new ApiError(400, ErrorResponseCode.InvoiceNotSent, "Invoice " + invoice.InvoiceNumber + " is not sent", aField);
        if (invoice.Status == SentInvoiceStatus.Paid)
            throw new ApiError(400, ErrorResponseCode.InvoiceHasBeenPaid, "Invoice " + invoice.InvoiceNumber + " is paid", aField);
        if (invoice.DueDate >= DateTime.Today)
            throw new ApiError(400, ErrorResponseCode.InvoiceNotExpired, "Invoice " + invoice.InvoiceNumber + " is not yet due", aField);
        return invoice;
    }

    private static ReminderResponse ToReminder(SentInvoice anInvoice, decimal aFee, string anEmail)
    {
        decimal left = (anInvoice.TotalAmount ?? 0) - anInvoice.AmountPaid;
        return new ReminderResponse
        {
            InvoiceParentId = anInvoice.Id.ToString(), InvoiceNumber = anInvoice.InvoiceNumber, OCR = anInvoice.OCR, Customer = anInvoice.Customer,
            InvoiceDate = anInvoice.InvoiceDate.ToString("yyyy-MM-dd"), DueDate = DateTime.Today.AddDays(10).ToString("yyyy-MM-dd"),
            InvoiceAmount = left, InvoiceTax = anInvoice.Tax ?? 0, ReminderFee = aFee, TotalReminderAmount = left + aFee, ReceiverEmail = anEmail,
            SendType = anInvoice.SendType?.ToString(), SendTypeAsString = anInvoice.SendTypeAsString, Status = "Created",
            InvoiceStats = ((int)anInvoice.Status).ToString(), InvoiceStatusAsString = anInvoice.StatusAsString, CountryCode = anInvoice.CountryCode
        };
    }

    private static InvoicePaymentResponse ToPayment(SentInvoice anInvoice, DateTime aDate, ExternalAccountResponse anExternalAccount)
    {
        return new InvoicePaymentResponse
        {
            Id = anInvoice.Id.Value, PaidDate = aDate.ToString("yyyy-MM-dd"), InvoiceAmount = anInvoice.TotalAmount ?? 0, AmountPaid = anInvoice.AmountPaid,
            AmountLeft = (anInvoice.TotalAmount ?? 0) - anInvoice.AmountPaid, ExternalAccount = anExternalAccount
        };
    }

    /// <summary>A copy, so that later changes to a register entry leave the invoices made with it as they were.</summary>
    internal static T Copy<T>(T anItem)
    {
        return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(anItem));
    }
}
