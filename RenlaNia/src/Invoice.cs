using RenlaNia.RequestObjects;
using RenlaNia.ResponseObjects;
using System;
using System.Collections.Generic;
using System.Net;

namespace RenlaNia
{
    /// <summary>
    /// Static wrappers over Connection's request helpers, one per invoice endpoint. Emails are
    /// URL-encoded into the query; other query values are interpolated as given.
    /// </summary>
    public class Invoice : Connection
    {

        /// <summary>
        /// Skapa
        /// </summary>
        /// <returns></returns>
        public static APIResponse<InvoiceResponse> CreateInvoice(bool settings = false)
        {
            // An empty customer id still sends "customerid=" in the query.
            return CreateInvoice("", settings);
        }

        /// <summary>
        /// Skapa
        /// </summary>
        /// <param name="id">Kundnr</param>
        /// <returns></returns>
        public static APIResponse<InvoiceResponse> CreateInvoice(int id, bool settings = false)
        {
            return CreateInvoice(id.ToString(), settings);
        }

        /// <summary>
        /// Skapa
        /// </summary>
        /// <param name="customerid">Kundnr</param>
        /// <returns></returns>
        public static APIResponse<InvoiceResponse> CreateInvoice(string customerid, bool settings = false)
        {
            // bool.ToString() yields "True" or "False", so it is lowered to "true" or "false"
            // here.
            string url = $"{GetURL("createinvoice")}?customerid={customerid}&settings={settings.ToString().ToLower()}";
            return MakeRequestGet<InvoiceResponse>(url);
        }


        /// <summary>
        /// Skapa och skicka fakturor
        /// </summary>
        /// <param name="invoicerequest"></param>
        /// <returns></returns>
        public static APIResponse<InvoiceResponse> CreateInvoice(InvoiceRequest invoicerequest, string email, string sendtype, bool send)
        {
            // Unlike the other overload, send is not lowered, so the query carries "True" or
            // "False".
            string url = $"{GetURL("createinvoice")}?email={WebUtility.UrlEncode(email)}&sendtype={sendtype}&send={send}";
            return MakeRequestPost<InvoiceResponse>(url, ToJson(invoicerequest));
        }

        /// <summary>
        /// Hämta lista med skickade fakturor
        /// </summary>
        /// <returns></returns>
        public static APIResponse<List<InvoiceResponse>> SentInvoices()
        {
            return MakeRequestGet<List<InvoiceResponse>>(GetURL("sentinvoices"));
        }

        /// <summary>
        /// Hämta  skickad faktura på id
        /// </summary>
        /// <param name="id">FakturaId</param>
        /// <returns></returns>
        public static APIResponse<InvoiceResponse> SentInvoices(int id)
        {
            return SentInvoices(id.ToString());
        }

        /// <summary>
        /// Hämta  skickad faktura på id
        /// </summary>
        /// <param name="id">FakturaId</param>
        /// <returns></returns>
        public static APIResponse<InvoiceResponse> SentInvoices(string id)
        {
            string url = $"{GetURL("sentinvoices")}?id={id}";
            return MakeRequestGet<InvoiceResponse>(url);
        }


        /// <summary>
        /// Hämta skickad faktura som PDF
        /// </summary>
        /// <param name="id">FakturaId</param>
        /// <returns></returns>
        public static APIResponse<FileResponse> DownloadSentInvoicePDF(int id, string email)
        {
            // Sent as a POST with an empty body, while the id and email travel in the query.
            string url = $"{GetURL("DownloadSentInvoicePDF")}?id={id}&email={WebUtility.UrlEncode(email)}";
            return MakeRequestPost<FileResponse>(url, "");
        }

        /// <summary>
        /// Hämta status för skickad faktura
        /// </summary>
        /// <param name="id">FakturaId</param>
        /// <returns></returns>
        public static APIResponse<InvoiceStatusResponse> UpdateSentInvoicesStatus(int id)
        {
            return UpdateSentInvoicesStatus(id.ToString());
        }

        /// <summary>
        /// Hämta status för skickad faktura
        /// </summary>
        public static APIResponse<InvoiceStatusResponse> UpdateSentInvoicesStatus(string id)
        {
            string url = $"{GetURL("updatesentinvoicestatus")}?id={id}";
            return MakeRequestGet<InvoiceStatusResponse>(url);
        }

        /// <summary>
        /// Hämta status för en faktura
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static APIResponse<InvoiceStatusResponse> UpdateSentInvoiceStatus(int id)
        {
            return UpdateSentInvoiceStatus(id.ToString());
        }

        /// <summary>
        /// Hämta status för en faktura
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static APIResponse<InvoiceStatusResponse> UpdateSentInvoiceStatus(string id)
        {
            string url = $"{GetURL("updatesentinvoicestatus")}?id={id}";
            return MakeRequestGet<InvoiceStatusResponse>(url);
        }

        /// <summary>
        /// Sends a PUT, the only one in this file. The endpoint name is written in mixed case,
        /// unlike the string-id overload above.
        /// </summary>
        public static APIResponse<InvoiceStatusResponse> UpdateSentInvoiceStatus(InvoiceStatusRequest invoicestatusrequest, string email)
        {
            string url = $"{GetURL("UpdateSentInvoiceStatus")}?email={WebUtility.UrlEncode(email)}";
            return MakeRequestPut<InvoiceStatusResponse>(url, ToJson(invoicestatusrequest));
        }

        /// <summary>
        /// Ladda upp mottagen faktura
        /// </summary>
        /// <param name="receivedinvoicerequest"></param>
        /// <returns></returns>
        public static APIResponse<ReceivedInvoiceResponse> UploadInvoice(ReceivedInvoiceRequest receivedinvoicerequest, string email)
        {
            string url = $"{GetURL("uploadinvoice")}?email={WebUtility.UrlEncode(email)}";
            return MakeRequestPost<ReceivedInvoiceResponse>(url, ToJson(receivedinvoicerequest));
        }

        /// <summary>
        /// Hämta mottagen fakturakategorier
        /// </summary>
        /// <returns></returns>
        public static APIResponse<List<InvoiceCategoryResponse>> GetInvoiceCategories()
        {
            return MakeRequestGet<List<InvoiceCategoryResponse>>(GetURL("getinvoicecategories"));
        }

        /// <summary>
        /// Hämta mottagen fakturakategorier på id
        /// </summary>
        /// <param name="id">FakturaId</param>
        /// <returns></returns>
        public static APIResponse<InvoiceCategoryResponse> GetInvoiceCategories(int id)
        {
            return GetInvoiceCategories(id.ToString());
        }

        /// <summary>
        /// Hämta mottagen fakturakategorier på id
        /// </summary>
        /// <param name="id">FakturaId</param>
        /// <returns></returns>
        public static APIResponse<InvoiceCategoryResponse> GetInvoiceCategories(string id)
        {
            string url = $"{GetURL("getinvoicecategories")}?id={id}";
            return MakeRequestGet<InvoiceCategoryResponse>(url);
        }

        /// <summary>
        /// Hämta lista med mottagen fakturor
        /// </summary>
        /// <returns></returns>
        public static APIResponse<List<ReceivedInvoiceResponse>> ReceivedInvoices()
        {
            return MakeRequestGet<List<ReceivedInvoiceResponse>>(GetURL("receivedinvoices"));
        }

        /// <summary>
        /// Hämta  mottagen faktura på id
        /// </summary>
        /// <param name="id">FakturaId</param>
        /// <returns></returns>
        public static APIResponse<ReceivedInvoiceResponse> ReceivedInvoices(int id)
        {
            return ReceivedInvoices(id.ToString());
        }

        /// <summary>
        /// Hämta  mottagen faktura på id
        /// </summary>
        /// <param name="id">FakturaId</param>
        /// <returns></returns>
        public static APIResponse<ReceivedInvoiceResponse> ReceivedInvoices(string id)
        {
            string url = $"{GetURL("receivedinvoices")}?id={id}";
            return MakeRequestGet<ReceivedInvoiceResponse>(url);
        }

        /// <summary>
        /// Markera som bokförd
        /// </summary>
        /// <param name="id">FakturaId</param>
        /// <returns></returns>
        public static APIResponse<InvoiceBookKeepResponse> MarkInvoiceBookKeept(int id)
        {
            return MarkInvoiceBookKeept(id.ToString());
        }

        /// <summary>
        /// Markera som bokförd
        /// </summary>
        /// <param name="id">FakturaId</param>
        /// <returns></returns>
        public static APIResponse<InvoiceBookKeepResponse> MarkInvoiceBookKeept(string id)
        {
            // The endpoint name here is mixed case, while the request-object overload below uses
            // lower case.
            string url = $"{GetURL("MarkInvoiceBookKeept")}?id={id}";
            return MakeRequestGet<InvoiceBookKeepResponse>(url);
        }

        /// <summary>
        /// Markera som bokförd
        /// </summary>
        /// <param name="invoicebookkeeprequest"></param>
        /// <returns></returns>
        public static APIResponse<InvoiceBookKeepResponse> MarkInvoiceBookKeept(InvoiceBookKeepRequest invoicebookkeeprequest, string email)
        {
            string url = $"{GetURL("markinvoicebookkeept")}?email={WebUtility.UrlEncode(email)}";
            return MakeRequestPost<InvoiceBookKeepResponse>(url, ToJson(invoicebookkeeprequest));
        }

        /// <summary>
        /// Markera fakturan som betalad
        /// </summary>
        /// <param name="id">FakturaId</param>
        /// <returns></returns>
        public static APIResponse<InvoicePaymentResponse> MarkInvoicePayment(int id)
        {
            return MarkInvoicePayment(id.ToString());
        }

        /// <summary>
        /// Markera fakturan som betalad
        /// </summary>
        /// <param name="id">FakturaId</param>
        /// <returns></returns>
        public static APIResponse<InvoicePaymentResponse> MarkInvoicePayment(string id)
        {
            string url = $"{GetURL("markinvoicepayment")}?id={id}";
            return MakeRequestGet<InvoicePaymentResponse>(url);
        }


        /// <summary>
        /// Markera fakturan som betalad
        /// </summary>
        /// <param name="invoicepaymentrequest"></param>
        /// <returns></returns>
        public static APIResponse<InvoicePaymentResponse> MarkInvoicePayment(InvoicePaymentRequest invoicepaymentrequest, string email)
        {
            // Same endpoint as the id overload, but sent as a POST with a JSON body.
            string url = $"{GetURL("markinvoicepayment")}?email={WebUtility.UrlEncode(email)}";
            return MakeRequestPost<InvoicePaymentResponse>(url, ToJson(invoicepaymentrequest));

        }
        /// <summary>
        /// Hämta generella inställningar för fakturering
        /// </summary>
        /// <param name="id">FakturaId</param>
        /// <returns></returns>
        public static APIResponse<InvoiceInformationResponse> GetInvoiceInformation(int id)
        {
            return GetInvoiceInformation(id.ToString());
        }

        /// <summary>
        /// Hämta generella inställningar för fakturering
        /// </summary>
        /// <param name="id">FakturaId</param>
        /// <returns></returns>
        public static APIResponse<InvoiceInformationResponse> GetInvoiceInformation(string id)
        {
            string url = $"{GetURL("getinvoiceinformation")}?id={id}";
            return MakeRequestGet<InvoiceInformationResponse>(url);
        }

        /// <summary>
        /// Skapa påminnelsefaktura
        /// </summary>
        /// <param name="id">id till fakturan som ska bli påminnelsefaktura</param>
        /// <returns></returns>
        public static APIResponse<ReminderResponse> CreateReminderInvoice(int id)
        {
            return CreateReminderInvoice(id.ToString());
        }

        /// <summary>
        /// Skapa påminnelsefaktura
        /// </summary>
        /// <param name="id">id till fakturan som ska bli påminnelsefaktura</param>
        /// <returns></returns>
        public static APIResponse<ReminderResponse> CreateReminderInvoice(string id)
        {
            string url = $"{GetURL("createreminderinvoice")}?id={id}";
            return MakeRequestGet<ReminderResponse>(url);
        }

        /// <summary>
        /// Skapa påminnelsefaktura
        /// </summary>
        /// <param name="reminderrequest"></param>
        /// <param name="InvoiceParentId">Kolla FakturaId på fakturan vi ska göra påminnelse till</param>
        /// <returns></returns>
        public static APIResponse<ReminderResponse> CreateReminderInvoice(ReminderRequest reminderrequest, string InvoiceParentId)
        {
            // The parent invoice id travels in the query string, and the reminder details travel
            // in the JSON body.
            string url = $"{GetURL("createreminderinvoice")}?InvoiceParentId={InvoiceParentId}";
            return MakeRequestPost<ReminderResponse>(url, ToJson(reminderrequest));
        }
    }
}
