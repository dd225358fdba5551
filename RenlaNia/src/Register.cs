using RenlaNia.RequestObjects;
using RenlaNia.ResponseObjects;
using System.Collections.Generic;
using System.Net;

namespace RenlaNia
{
    /// <summary>
    /// Static wrappers over Connection's request helpers for customers, suppliers, articles,
    /// lookups and references.
    /// </summary>
    public class Register : Connection
    {
        /// <summary>
        /// Hämta alla kunder
        /// </summary>
        /// <returns></returns>
        public static APIResponse<List<ContactResponse>> GetCustomers(string searchstring,
                                                                      string page,
                                                                      string orderby,
                                                                      string ordertype,
                                                                      string settings,
                                                                      string all)
        {
            // The searchstring is URL-encoded. A null argument becomes an empty value, for example
            // "page=", and is not left out.
            return MakeRequestGet<List<ContactResponse>>($"{GetURL("getcustomers")}?searchstring={WebUtility.UrlEncode(searchstring)}&page={page}&orderby={orderby}&ordertype={ordertype}&settings={settings}&all={all}");
        }

        /// <summary>
        /// Hämta en kund på id
        /// </summary>
        /// <param name="id">KundId</param>
        /// <returns></returns>
        public static APIResponse<ContactResponse> GetCustomers(int id)
        {
            // The int overloads turn the id into a string and forward it, so both overloads reach
            // the same URL.
            return GetCustomers(id.ToString());
        }

        /// <summary>
        /// Hämta en kund på id
        /// </summary>
        /// <param name="id">KundId</param>
        /// <returns></returns>
        public static APIResponse<ContactResponse> GetCustomers(string id)
        {
            string url = $"{GetURL("getcustomers")}?id={id}";
            return MakeRequestGet<ContactResponse>(url);
        }

        /// <summary>
        /// Hämta empty kund
        /// </summary>
        /// <returns></returns>
        public static APIResponse<ContactResponse> AddCustomer()
        {
            // A GET with no arguments returns a blank customer, which the caller fills in and
            // posts back.
            return MakeRequestGet<ContactResponse>(GetURL("addcustomer"));
        }

        /// <summary>
        /// Spara kundens informaion
        /// </summary>
        /// <returns></returns>
        public static APIResponse<ContactResponse> AddCustomer(ContactRequest contactrequest, string email)
        {
            string url = $"{GetURL("addcustomer")}?email={WebUtility.UrlEncode(email)}";
            return MakeRequestPost<ContactResponse>(url, ToJson(contactrequest));
        }



        /// <summary>
        /// Spara förändring för kunden
        /// </summary>
        /// <param name="email"></param>
        /// <returns></returns>
        public static APIResponse<ContactResponse> ChangeCustomer(ContactRequest contactrequest, string email)
        {
            string url = $"{GetURL("changecustomer")}?email={WebUtility.UrlEncode(email)}";
            return MakeRequestPost<ContactResponse>(url, ToJson(contactrequest));
        }

        /// <summary>
        /// Hämta alla leverantörer
        /// </summary>
        /// <returns></returns>
        public static APIResponse<List<ContactResponse>> GetSuppliers()
        {
            return MakeRequestGet<List<ContactResponse>>(GetURL("getsuppliers"));
        }

        /// <summary>
        /// Hämta en leverantör på id
        /// </summary>
        /// <param name="id">LeverantörId</param>
        /// <returns></returns>
        public static APIResponse<ContactResponse> GetSuppliers(int id)
        {
            return GetSuppliers(id.ToString());
        }

        /// <summary>
        /// Hämta en leverantör på id
        /// </summary>
        /// <param name="id">LeverantörId</param>
        /// <returns></returns>
        public static APIResponse<ContactResponse> GetSuppliers(string id)
        {
            string url = $"{GetURL("getsuppliers")}?id={id}";
            return MakeRequestGet<ContactResponse>(url);
        }

        /// <summary>
        /// Hämta empty leverantör
        /// </summary>
        /// <returns></returns>
        public static APIResponse<ContactResponse> AddSupplier()
        {
            // Returns a blank supplier template, in the same way as AddCustomer().
            return MakeRequestGet<ContactResponse>(GetURL("addsupplier"));
        }

        /// <summary>
        /// Spara leverantörens informaion
        /// </summary>
        /// <returns></returns>
        public static APIResponse<ContactResponse> AddSupplier(ContactRequest contactrequest, string email)
        {
            string url = $"{GetURL("addsupplier")}?email={WebUtility.UrlEncode(email)}";
            return MakeRequestPost<ContactResponse>(url, ToJson(contactrequest));
        }

        /// <summary>
        /// Spara förändring för leverantör
        /// </summary>
        /// <param name="email"></param>
        /// <returns></returns>
        public static APIResponse<ContactResponse> ChangeSupplier(ContactRequest contactrequest, string email)
        {
            string url = $"{GetURL("changesupplier")}?email={WebUtility.UrlEncode(email)}";
            return MakeRequestPost<ContactResponse>(url, ToJson(contactrequest));
        }

        /// <summary>
        /// Hämta alla produkter
        /// </summary>
        /// <returns></returns>
        public static APIResponse<List<ArticleResponse>> GetArticles()
        {
            return MakeRequestGet<List<ArticleResponse>>(GetURL("getarticles"));
        }

        /// <summary>
        /// Hämta produkt på id
        /// </summary>
        /// <param name="id">ProduktId</param>
        /// <returns></returns>
        public static APIResponse<ArticleResponse> GetArticles(int id)
        {
            return GetArticles(id.ToString());
        }

        /// <summary>
        /// Hämta produkt på id
        /// </summary>
        /// <param name="id">ProduktId</param>
        /// <returns></returns>
        public static APIResponse<ArticleResponse> GetArticles(string id)
        {
            string url = $"{GetURL("getarticles")}?id={id}";
            return MakeRequestGet<ArticleResponse>(url);
        }

        /// <summary>
        /// Hämta empty produkt
        /// </summary>
        /// <returns></returns>
        public static APIResponse<ArticleResponse> AddArticle()
        {
            // Returns a blank article template, in the same way as AddCustomer().
            return MakeRequestGet<ArticleResponse>(GetURL("addarticle"));
        }

        /// <summary>
        /// Spara produktens information
        /// </summary>
        /// <returns></returns>
        public static APIResponse<ArticleResponse> AddArticle(ArticleRequest articlerequest, string email)
        {
            string url = $"{GetURL("addarticle")}?email={WebUtility.UrlEncode(email)}";
            return MakeRequestPost<ArticleResponse>(url, ToJson(articlerequest));
        }

        /// <summary>
        /// Spara förändring på produkten
        /// </summary>
        /// <returns></returns>
        public static APIResponse<ArticleResponse> ChangeArticle(ArticleRequest articlerequest, string email)
        {
            string url = $"{GetURL("changearticle")}?email={WebUtility.UrlEncode(email)}";
            return MakeRequestPost<ArticleResponse>(url, ToJson(articlerequest));
        }

        /// <summary>
        /// Hämta a) alla moms med konto som finns i bokföringen samt b) vilka moms som kan betalas vid import
        /// </summary>
        /// <returns></returns>
        public static APIResponse<List<Objects.ResponseObjects.TaxResponse>> GetTaxes()
        {
            // The result type comes from the Objects.ResponseObjects namespace, not from
            // ResponseObjects.
            return MakeRequestGet<List<Objects.ResponseObjects.TaxResponse>>(GetURL("gettaxes"));
        }

        /// <summary>
        /// Hämta alla enheter
        /// </summary>
        /// <returns></returns>
        public static APIResponse<List<Objects.ResponseObjects.UnitResponse>> GetUnits()
        {
            return MakeRequestGet<List<Objects.ResponseObjects.UnitResponse>>(GetURL("getunits"));
        }

        /// <summary>
        /// Hämta alla prislistor
        /// </summary>
        /// <returns></returns>
        public static APIResponse<List<PriceListResponse>> GetPriceLists()
        {
            return MakeRequestGet<List<PriceListResponse>>(GetURL("getpricelists"));
        }

        /// <summary>
        /// Hämta intern referens
        /// </summary>
        /// <returns></returns>
        public static APIResponse<List<ContactResponse>> ReferencesInternal()
        {
            return MakeRequestGet<List<ContactResponse>>(GetURL("referencesinternal"));
        }

        /// <summary>
        /// Hämta intern referens på id
        /// </summary>
        /// <param name="id">InternReferensId</param>
        /// <returns></returns>
        public static APIResponse<ContactResponse> ReferencesInternal(int id)
        {
            return ReferencesInternal(id.ToString());
        }

        /// <summary>
        /// Hämta intern referens på id
        /// </summary>
        /// <param name="id">InternReferensId</param>
        /// <returns></returns>
        public static APIResponse<ContactResponse> ReferencesInternal(string id)
        {
            // The endpoint name is mixed case, while the list call above uses lower case.
            string url = $"{GetURL("ReferencesInternal")}?id={id}";
            return MakeRequestGet<ContactResponse>(url);
        }

        /// <summary>
        /// Hämta extern referens på kund
        /// </summary>
        /// <param name="customerid">KundId</param>
        /// <returns></returns>
        public static APIResponse<List<ContactResponse>> ReferencesExternal(int customerid)
        {
            return ReferencesExternal(customerid.ToString());
        }

        /// <summary>
        /// Hämta extern referens på kund
        /// </summary>
        /// <param name="customerid">KundId</param>
        /// <returns></returns>
        public static APIResponse<List<ContactResponse>> ReferencesExternal(string customerid)
        {
            string url = $"{GetURL("ReferencesExternal")}?customerid={customerid}";
            return MakeRequestGet<List<ContactResponse>>(url);
        }

        /// <summary>
        /// Hämta extern referens på id och kund
        /// </summary>
        /// <param name="customerid">KundId</param>
        /// <param name="id">ExternReferensId</param>
        /// <returns></returns>
        public static APIResponse<ContactResponse> ReferencesExternal(int id, string customerid)
        {
            // Only the reference id is converted, and customerid is passed through unchanged.
            return ReferencesExternal(id.ToString(), customerid);
        }

        /// <summary>
        /// Hämta extern referens på id och kund
        /// </summary>
        /// <param name="customerid">KundId</param>
        /// <param name="id">ExternReferensId</param>
        /// <returns></returns>
        public static APIResponse<ContactResponse> ReferencesExternal(string id, string customerid)
        {
            // Both the reference id and customerid are required to pick out a single external
            // reference.
            string url = $"{GetURL("referencesexternal")}?id={id}&customerid={customerid}";
            return MakeRequestGet<ContactResponse>(url);
        }

        /// <summary>
        /// Skapa intern referens
        /// </summary>
        /// <param name="email"></param>
        /// <returns></returns>
        public static APIResponse<ContactResponse> CreateReferenceInternal(ContactRequest contactrequest, string email)
        {
            string url = $"{GetURL("createreferenceinternal")}?email={WebUtility.UrlEncode(email)}";
            return MakeRequestPost<ContactResponse>(url, ToJson(contactrequest));
        }

        /// <summary>
        /// Skapa extern referens(Contact Person)
        /// </summary>
        /// <param name="email"></param>
        /// <returns></returns>
        public static APIResponse<ContactResponse> CreateReferenceExternal(ContactRequest contactrequest, string email)
        {
            string url = $"{GetURL("createreferenceexternal")}?email={WebUtility.UrlEncode(email)}";
            return MakeRequestPost<ContactResponse>(url, ToJson(contactrequest));
        }


    }
}
