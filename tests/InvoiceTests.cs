/*
 * Runs invoices, both sent and received, against the shared test server. Each test first creates
 * and selects a new company through ServerFixture.NewCompany, so the expected invoice number 1001
 * and voucher B:1 belong to that company alone. NewInvoice registers a customer and builds a
 * one-row request from the server's invoice template for that customer. Send posts the request
 * with a send type. Select switches the static Connection credentials to another company, and
 * because those credentials are shared, the tests depend on the assembly-wide setting that turns
 * off parallel test runs.
 */
using RenlaNia;
using RenlaNia.Enums;
using RenlaNia.RequestObjects;
using RenlaNia.ResponseObjects;
using Xunit;

namespace Tests;

// Invoices out and in, through RenlaNia's Invoice calls.
[Collection("server")]
public class InvoiceTests
{
    private const string Email = ServerFixture.Email;

    /// <summary>An invoice for a new customer with one row: 2 × 500 less 10 %, 25 % tax, so 900 + 225.</summary>
    private static InvoiceRequest NewInvoice(ContactRequest aCustomer)
    {
        ContactResponse customer = Register.AddCustomer(aCustomer, Email).Data;
        // CreateInvoice(id, true) returns the server's template for this customer. Copying it into
        // the request is how settings such as OurOrderNumber get onto the invoice.
        var request = new InvoiceRequest(Invoice.CreateInvoice(customer.Id, true).Data);
        request.Articles = new List<ArticleRequest> { new ArticleRequest { Name = "Konsulttimme", Quantity = 2, Price = 500m, Discount = 10m, TaxPercentage = 25m } };
        return request;
    }

    /// <summary>
    /// The send type travels as the enum's integer written as text, together with true. A save with
    /// an empty type and false, as in the first test, leaves the invoice Created rather than Sent.
    /// </summary>
    private static InvoiceResponse Send(InvoiceRequest aRequest, InvoiceSendType aType) => Invoice.CreateInvoice(aRequest, Email, ((int)aType).ToString(), true).Data;

    /// <summary>
    /// The tuple assignment sets all three static Connection fields at once, so every later call
    /// runs as that company, the same way NewCompany selects a company.
    /// </summary>
    private static void Select(CompanyResponse aCompany) => (Connection.API_KEY, Connection.USERNAME, Connection.PASSWORD) = (aCompany.APIKey, aCompany.Login, aCompany.Password);

    [Fact]
    public void AnInvoiceIsSavedThenSentListedAndDownloadedAsPdf()
    {
        ServerFixture.NewCompany();
        InvoiceRequest request = NewInvoice(new ContactRequest { Name = "Kund AB", Email = "kund@example.com" });
        Assert.True(request.Settings.ContainsKey("OurOrderNumber"));
        // The saved invoice gets number 1001, status Created, total 1000 less 10 % = 900 plus 25 %
        // tax 225, so 1125.
        InvoiceResponse saved = Invoice.CreateInvoice(request, Email, "", false).Data;
        Assert.Equal(("1001", SentInvoiceStatus.Created, 1125m, 225m), (saved.InvoiceNumber, saved.Status.Value, saved.TotalAmount.Value, saved.Tax.Value));

        // With Id set, the send acts on the saved invoice instead of creating another one, which
        // is why the sent reply keeps the same Id.
        request.Id = saved.Id.Value;
        InvoiceResponse sent = Send(request, InvoiceSendType.Email);
        Assert.Equal((saved.Id, SentInvoiceStatus.Sent), (sent.Id, sent.Status.Value));
        Assert.Equal(ErrorResponseCode.InvoiceAlreadySent, Invoice.CreateInvoice(request, Email, "2", true).Errors.Single().Code);
        Assert.Equal("Kund AB", Invoice.SentInvoices().Data.Single().Customer.Name);
        Assert.Equal(new[] { "Skapad", "Ändrad", "Skickad" }, Invoice.GetInvoiceInformation(sent.Id.Value).Data.Rows.Select(r => r.ActionString));

        FileResponse pdf = Invoice.DownloadSentInvoicePDF(sent.Id.Value, Email).Data;
        Assert.Equal("Faktura 1001.pdf", pdf.Name);
        // The file content comes back as base64, and the decoded bytes must begin with the PDF
        // header.
        Assert.StartsWith("%PDF", System.Text.Encoding.ASCII.GetString(Convert.FromBase64String(pdf.Data)));

        // A second invoice, for a customer with no email, is sent Manually. Updating its status
        // then reports BookKeept with the single voucher B:1.
        InvoiceStatusResponse manual = Invoice.UpdateSentInvoiceStatus(Send(NewInvoice(new ContactRequest { Name = "Kontantkund AB" }), InvoiceSendType.Manually).Id.Value).Data;
        Assert.Equal(("BookKeept", "B:1"), (manual.Status, manual.VouchersConnected.Values.Single()));
    }

    [Fact]
    public void ASentInvoiceIsBookedThenPaidInPartsUntilPaid()
    {
        ServerFixture.NewCompany();
        int id = Send(NewInvoice(new ContactRequest { Name = "Kund AB" }), InvoiceSendType.SwedishPost).Id.Value;
        // Called with only the id, the transactions already balance: 1125 − 900 − 225 = 0.
        Assert.Equal(0m, Invoice.MarkInvoiceBookKeept(id).Data.Transactions.Sum(t => t.Amount));
        InvoiceBookKeepResponse booked = Invoice.MarkInvoiceBookKeept(new InvoiceBookKeepRequest { Id = id }, Email).Data;
        Assert.Equal(("B", "1"), (booked.VoucherSeries, booked.VoucherNumber));
        // Debits are positive and credits negative, and they come in this order: the full 1125,
        // then the net 900 and the tax 225.
        Assert.Equal(new[] { ("1510", 1125m), ("3001", -900m), ("2611", -225m) }, booked.Transactions.Select(t => (t.AccountNumber, t.Amount)));

        // 1125 − 125 leaves 1000, which makes the invoice PartlyPaid.
        Assert.Equal(1000m, Invoice.MarkInvoicePayment(new InvoicePaymentRequest { Id = id, AmountPaid = 125m }, Email).Data.AmountLeft);
        Assert.Equal(SentInvoiceStatus.PartlyPaid, Invoice.SentInvoices(id).Data.Status);
        // 1001 is more than the 1000 left, so the payment is refused. The next payment of exactly
        // 1000 settles the invoice.
        Assert.Equal(ErrorResponseCode.InvoiceCanNotBePaid, Invoice.MarkInvoicePayment(new InvoicePaymentRequest { Id = id, AmountPaid = 1001m }, Email).Errors.Single().Code);
        Invoice.MarkInvoicePayment(new InvoicePaymentRequest { Id = id, AmountPaid = 1000m }, Email);
        InvoiceStatusResponse status = Invoice.UpdateSentInvoiceStatus(id).Data;
        Assert.Equal("Paid", status.Status);
        // The booking voucher comes first, followed by two D vouchers, matching in count the two
        // accepted payments.
        Assert.Equal(new[] { "B:1", "D:1", "D:2" }, status.VouchersConnected.Values);
        Assert.Contains("Paid", Invoice.UpdateSentInvoicesStatus(id).Data.PossibleStatuses.Values);
    }

    [Fact]
    public void AnInternalInvoiceGoesToTheChosenCompanyWithTheCustomersOrgNumber()
    {
        // Two companies share one org number, and the seller is created last so that Connection is
        // left selected on the seller. The customer's number has the same digits without the
        // hyphen.
        CompanyResponse first = ServerFixture.NewCompany("559999-0001"), second = ServerFixture.NewCompany("559999-0001");
        CompanyResponse seller = ServerFixture.NewCompany();
        InvoiceRequest request = NewInvoice(new ContactRequest { Name = "Koncern AB", Orgnumber = "5599990001" });
        // The send cannot choose between the two matching companies. It returns both as candidates
        // with InvalidIcReferenceId, and no sent invoice is stored.
        var reply = Invoice.CreateInvoice(request, Email, ((int)InvoiceSendType.Internal).ToString(), true);
        Assert.Equal(ErrorResponseCode.InvalidIcReferenceId, reply.Errors.Single().Code);
        Assert.Equal(new[] { first.Id, second.Id }, reply.Data.Companies.Select(c => c.Id));
        Assert.Empty(Invoice.SentInvoices().Data);

        // ReceiverId settles the choice, so the internal send goes through.
        request.ReceiverId = second.Id;
        Assert.Equal(SentInvoiceStatus.Sent, Send(request, InvoiceSendType.Internal).Status);
        // Only the chosen company sees the invoice, with the seller's name, number 1001 and total
        // 1125.
        Select(second);
        ReceivedInvoiceResponse received = Invoice.ReceivedInvoices().Data.Single();
        Assert.Equal((seller.Name, "1001", 1125m, InvoiceReceivedType.Internal), (received.Supplier.Name, received.InvoiceNumber, received.TotalAmount, received.ReceivedType));
        Select(first);
        Assert.Empty(Invoice.ReceivedInvoices().Data);
    }

    [Fact]
    public void AnUploadedInvoiceIsListedWithItsCategory()
    {
        ServerFixture.NewCompany();
        // A new company already has invoice categories. Their Id is text, so it is parsed to int
        // for the request.
        InvoiceCategoryResponse category = Invoice.GetInvoiceCategories().Data.First();
        var upload = new ReceivedInvoiceRequest
        {
            Supplier = new ContactRequest { Name = "Leverantör AB" }, InvoiceNumber = "A-17", TotalAmount = 500m, Tax = 100m,
            InvoiceCategory = new InvoiceCategoryRequest { Id = int.Parse(category.Id) }, Document = new FileRequest { Name = "A-17.pdf", Data = "JVBERg==" }
        };
        int id = Invoice.UploadInvoice(upload, Email).Data.Id;
        ReceivedInvoiceResponse read = Invoice.ReceivedInvoices(id).Data;
        Assert.Equal(("A-17", category.Name, InvoiceReceivedType.Uploaded), (read.InvoiceNumber, read.InvoiceCategory.Name, read.ReceivedType));
        // The uploaded document also appears among the company's documents, which are reached with
        // the test user's login.
        Assert.Contains(FileSystem.GetFileSystem(new LoginRequest { Email = Email, Password = ServerFixture.Password }).Data.CompanyDocuments.Values, d => d.Name == "A-17.pdf");
    }
}
