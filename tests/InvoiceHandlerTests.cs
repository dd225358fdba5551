using Obdalix.Handlers;
using RenlaNia.Enums;
using RenlaNia.RequestObjects;
using Xunit;

namespace Tests;

// The client's InvoiceHandler (compiled in) hands a refused invoice's reply on, so its errors can be shown.
[Collection("server")]
public class InvoiceHandlerTests
{
    [Fact]
    public async Task ARefusedInvoiceHandsOnItsErrorsWithoutData()
    {
        ServerFixture.NewCompany();
        var reply = await InvoiceHandler.SendInvoice(new InvoiceRequest(), ServerFixture.Email, InvoiceSendType.Email, true);
        Assert.NotNull(reply);
        Assert.Null(reply.Data);
        Assert.NotEmpty(reply.Errors);
    }
}
