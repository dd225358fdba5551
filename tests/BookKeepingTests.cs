/*
 * Runs RenlaNia's BookKeeping calls against the in-memory server, each test starting with
 * ServerFixture.NewCompany so it works on a fresh company whose only accounting year is the
 * current one. The tests are in the "server" collection, which xUnit does not run in parallel with
 * the other test classes that share the server.
 */
using RenlaNia;
using RenlaNia.RequestObjects;
using RenlaNia.ResponseObjects;
using Xunit;

namespace Tests;

// A chosen company's accounting years, accounts and vouchers, through RenlaNia's BookKeeping calls.
[Collection("server")]
public class BookKeepingTests
{
    /// <summary>
    /// Debits 5010 by 1000 and credits 1930 by the given amount, so Rent(date, 1000m), the only
    /// call used here, gives a balanced voucher.
    /// </summary>
    private static VoucherRequest Rent(DateTime date, decimal credit) => new VoucherRequest
    {
        VoucherSeries = "A", Date = date, Description = "Hyra",
        Transactions = new List<TransactionRequest>
        {
            new TransactionRequest { AccountNumber = "5010", Amount = 1000m },
            new TransactionRequest { AccountNumber = "1930", Amount = -credit }
        }
    };

    [Fact]
    public void AChosenCompanyHasTheCurrentYearAndItsAccounts()
    {
        ServerFixture.NewCompany();
        var year = BookKeeping.GetAccountings().Data.Single();
        Assert.Equal((0, DateTime.Today.Year.ToString()), (year.Type, year.Name));
        Assert.Contains(BookKeeping.GetAccounts("", "", "").Data, a => a.Name == "1930");
        Assert.Equal("Företagskonto", BookKeeping.GetAccounts(1930).Data.Description);
        Assert.Contains(BookKeeping.GetStandardAccounts().Data, a => a.Name == "2081");
    }

    [Fact]
    public void ABookedVoucherIsNumberedAndReadBackWithHistoryAndPdf()
    {
        ServerFixture.NewCompany();
        // The date lies in the current year so that it falls inside the company's single
        // accounting year.
        DateTime date = new DateTime(DateTime.Today.Year, 2, 1);
        // Numbering is per series, so the first voucher in series A gets "1" and the next "2".
        Assert.Equal("1", BookKeeping.AddVoucher(Rent(date, 1000m), ServerFixture.Email).Data.VoucherNumber);
        VoucherResponse booked = BookKeeping.AddVoucher(Rent(date, 1000m), ServerFixture.Email).Data;
        Assert.Equal(("A", "2", 0), (booked.VoucherSeries, booked.VoucherNumber, booked.Status));

        var change = Rent(date, 1000m);
        change.Id = booked.Id.Value;
        change.Transactions[0].Status = -1;
        change.Transactions.Add(new TransactionRequest { AccountNumber = "6540", Amount = 1000m });
        // The change turns off the first row (Status -1) and adds a 6540 row, and the voucher then
        // reports status 10 instead of 0.
        Assert.Equal(10, BookKeeping.UpdateVoucher(change, ServerFixture.Email).Data.Status);

        VoucherResponse read = BookKeeping.GetVouchers(booked.Id.Value).Data;
        // The read-back keeps the turned-off 1000 row, followed by the 1930 credit and the new
        // 6540 row.
        Assert.Equal(new[] { 1000m, -1000m, 1000m }, read.Transactions.Select(t => t.Amount));
        string yearId = BookKeeping.GetAccountings().Data.Single().Id.ToString();
        Assert.Equal(2, BookKeeping.GetVouchers(yearId, "Hyra").Data.Count);
        // The history has one row for booking and one for the change, in that order.
        Assert.Equal(new[] { "Bokförd", "Ändrad" }, BookKeeping.GetVoucherInformation(booked.Id.Value).Data.Rows.Select(r => r.ActionString));

        FileResponse pdf = BookKeeping.DownloadVoucherPDF(booked.Id.Value, ServerFixture.Email).Data;
        Assert.EndsWith(".pdf", pdf.Name);
        // A decoded PDF begins with the ASCII header "%PDF".
        Assert.StartsWith("%PDF", System.Text.Encoding.ASCII.GetString(Convert.FromBase64String(pdf.Data)));
    }
}
