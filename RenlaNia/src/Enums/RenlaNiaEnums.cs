/*
 * Defines the numeric codes used for invoice states, the ways invoices are sent or arrive,
 * collection methods, error responses, file actions and document kinds. Each enum sets its numbers
 * explicitly, so a member's value does not follow from its position, and a new member must pick a
 * number not already used. Several enums reuse member names with different numbers, so converting
 * one to another must go by name, not by a numeric cast. Only SentInvoiceStatus and
 * ReceivedInvoiceStatus have a member equal to 0, so an unset field of any other enum here names
 * no member.
 */
namespace RenlaNia.Enums
{
    /// <summary>
    /// Numbers rise from 0 to 6 in the order the members are listed, so Created is the default
    /// value of a field of this type.
    /// </summary>
    public enum SentInvoiceStatus
    {
        Created = 0,
        Sent = 1,
        Received = 2,
        ReceiverRead = 3,
        BookKeept = 4,
        PartlyPaid = 5,
        Paid = 6
    }
    public enum ReceivedInvoiceStatus
    {
        /// <summary>
        /// ScanReceived sits below zero, so an unset field is Received. A numeric cast from
        /// SentInvoiceStatus lands on the wrong member: SentInvoiceStatus.BookKeept (4) would
        /// become Paid (4) here.
        /// </summary>
        ScanReceived = -1,
        Received = 0,
        Read = 1,
        BookKeept = 2,
        PartlyPaid = 3,
        Paid = 4
    }
    
    /// <summary>
    /// The DorleNor members here run from 6 to 9, while InvoiceReceivedType gives the same names
    /// the numbers 4 to 7, so going between the two types must match names.
    /// </summary>
    public enum InvoiceSendType
    {
        Internal = 1,
        Email = 2,
        SwedishPost = 3,
        Manually = 4,
        Factoring = 5,
        DorleNorFactoring = 6,
        DorleNorFactoringExpired = 7,
        DorleNorInvoiceService = 8,
        DorleNorFactoringReversed = 9,
        // The client's own names; their server numbers are not known, so the next free ones are used.
        PromikFinansFactoringWithTelephone = 10,
        PromikFinansReminderManagement = 11
    }

    public enum InvoiceReceivedType
    {
        Internal = 1,
        Uploaded = 2,
        Scancloud = 3,
        DorleNorFactoring = 4,
        DorleNorFactoringExpired = 5,
        DorleNorInvoiceService = 6,
        DorleNorFactoringReversed = 7,
        // The client's own names; their server numbers are not known, so the next free ones are used.
        PromikFinansFactoringWithTelephone = 8,
        PromikFinansReminderManagement = 9
    }

    /// <summary>
    /// There are only two members, with a gap between 1 and 10; C# accepts any other number cast to
    /// this type, but that value names no member.
    /// </summary>
    public enum SendCollectionMethod
    {
        GodFinansAB = 1,
        MilatorFinansAB = 10
    }

    /// <summary>
    /// Codes are sparse rather than consecutive, and UNKNOWN at 20000 is above every other code. An
    /// int that is not listed can still be cast to this type, and Enum.IsDefined reports false for
    /// it.
    /// </summary>
    public enum ErrorResponseCode
    {
        InvalidEmailSentToMethod = 10,
        InvalidAccounting = 30,
        AccountingLocked = 31,
        AccountingSystemLocked = 32,
        InvalidAPIKey = 50,
        InvalidAPIStatus = 51,
        InvalidIpAddress = 52,
        InvalidBasicAuthentication = 53,
        InvalidCredentials = 54,
        RenlaNiaInactive = 55,
        RenlaNiaUnauthorized = 56,
        MethodNotApplicable = 60,
        InvalidIdReference = 100,
        // The client's own name for an invoice's internal-company reference; number not known.
        InvalidIcReferenceId = 101,
        InvalidRequestObject = 200,
        RequestObjectExists = 210,
        InvalidRequestParameter = 250,
        InvalidURL = 404,
        InvoiceDateOutOfRange = 900,
        InvoiceAlreadySent = 910,
        NotEnoughCredits = 1000,
        InvalidSendType = 1005,
        InvoiceReferenced = 1010,
        InvalidInvoiceEmail = 2100,
        MultipleInvoiceReceivers = 2151,
        InvalidInvoiceReceiver = 2161,
        InvalidInvoiceReceiverCurrency = 2171,
        Reminder = 3000,
        InvoiceNotExpired = 3004,
        InvoiceToCollection = 3005,
        InvoiceHasBeenPaid = 3006,
        InvoiceNotBookKeept = 3007,
        InvoiceCanNotBePaid = 3008,
        InvoiceNotSent = 3009,
        CustomerBlacklisted = 4000,
        CustomerHasUnpaidCollection = 4001,
        CustomerExceededAmountLimit = 4002,
        // The client's own name for a customer that cannot take internal invoices; number not known.
        CustomerDisabledBridge = 4003,
        SupplierBlacklisted = 4100,
        SupplierBankGiroPlusGiroNotValidated = 4101,
        SupplierExceededAmountLimit = 4102,
        InvalidOrgNumber = 5000,
        MethodNotAccessibleForUser = 10000,
        AgreementNotAccepted = 10010,
        UNKNOWN = 20000
    }

    /// <summary>
    /// Delete is negative while Rename and Move are 1 and 10, so 0 names no action.
    /// </summary>
    public enum FileUpdateAction
    {
        Rename = 1,
        Move = 10,
        Delete = -1
    }

    /// <summary>
    /// Values run without gaps from 1 to 68, so the next new member would take 69.
    /// </summary>
    public enum DocumentType
    {
        BinFolder = 1,
        UserFile = 2,
        UserFolder = 3,
        CompanyFile = 4,
        CompanyFolder = 5,
        CompanyLogoFolder = 6,
        InvoiceFolder = 7,
        InvoiceSentFolder = 8,
        InvoiceReceivedFolder = 9,
        Invoice = 10,
        CompanyLogo = 11,
        IncompleteInvoice = 12,
        IncompleteInvocieFolder = 13,
        UploadedInvoice = 14,
        PaymentFolder = 15,
        PayPalFolder = 16,
        PaymentPayPal = 17,
        InvoiceAdded = 18,
        SIE = 19,
        SIEFolder = 20,
        SIEImport = 21,
        SIEExport = 22,
        InvoiceReminder = 23,
        InvoiceReminderFolder = 24,
        InvoiceReminderFolderSent = 25,
        InvoiceReminderFolderReceived = 26,
        SupportFolder = 27,
        SupportFile = 28,
        ImportFolder = 29,
        ImportFile = 30,
        VISMA_SPCS = 31,
        PaymentPayEx = 32,
        PayExFolder = 33,
        InvoicePaymentFoler = 34,
        InvoicePaymentFileBankgiroFolder = 35,
        InvoicePaymentFile = 36,
        ReportFolder = 37,
        CustomReportFolder = 38,
        ReportDocument = 39,
        InvoiceAppendix = 40,
        UploadedReminder = 41,
        ScannedDocuments = 42,
        ScanCloudDocuments = 43,
        ScannedDocument = 44,
        TransactionFileFolder = 45,
        TransactionFileBankFolder = 46,
        TransactionFile = 47,
        VISMA_COMPACT = 48,
        VoucherDocumentsFolder = 49,
        VoucherDocumentsConnectedFolder = 50,
        VoucherDocumentsUnConnectedFolder = 51,
        ReminderAdded = 52,
        SentWorkInvoice = 53,
        ReceivedWorkInvoice = 54,
        FormFolder = 55,
        SkatteVerketFormFolder = 56,
        RotRutFolder = 57,
        RotFolder = 58,
        RutFolder = 59,
        RotFile = 60,
        RutFile = 61,
        CustomCSVFolder = 62,
        CustomCSV = 63,
        ReceiptFolder = 64,
        Receipt = 65,
        MomsDeclarationFolder = 66,
        CollectionFolder = 67,
        CollectionDocument = 68
    }
}
