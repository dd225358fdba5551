using System.Collections.Generic;
using RenlaNia.RequestObjects;
using RenlaNia.ResponseObjects;
using System.Net;

namespace RenlaNia
{
    /// <summary>
    /// Contains all methods for bookkeeping
    /// </summary>
    public class BookKeeping: Connection
    {
        /// <summary>
        /// Sent as the id to getaccounts in place of a numeric account id; see GetStandardAccounts.
        /// </summary>
        public static string STANDARD_ACCOUNTS = "standard_accounts";

        /// <summary>
        /// Gets all voucher series
        /// </summary>
        /// <param name="searchstring">The searchstring</param>
        /// <param name="orderby">How to sort the results, valid values id, order, imageurl, source</param>
        /// <param name="ordertype">Order by desc or asc, valid values desc, asc </param>
        /// <returns>A list with all voucher series and its sequences</returns>
        public static APIResponse<List<VoucherSeriesResponse>> GetVoucherSeries(string searchstring, string orderby, string ordertype)
        {
            // The searchstring is URL-encoded, and a null argument becomes an empty string in
            // string.Format.
            return MakeRequestGet<List<VoucherSeriesResponse>>(string.Format(GetURL("getvoucherseries") + "?searchstring={0}&orderby={1}&ordertype={2}", WebUtility.UrlEncode(searchstring), orderby, ordertype));
        }


        /// <summary>
        /// Gets the specified voucher series  
        /// </summary>
        /// <param name="id">The id of the voucher series</param>
        /// <returns>The voucher series and its sequences</returns>
        public static APIResponse<VoucherSeriesResponse> GetVoucherSeries(int id)
        {
            // The int overloads in this class only convert the id to a string and forward it to
            // the string overload.
            return GetVoucherSeries(id + "");
        }

        /// <summary>
        /// Gets the specified voucher series  
        /// </summary>
        /// <param name="id">The id of the voucher series</param>
        /// <returns>The voucher series and its sequences</returns>
        public static APIResponse<VoucherSeriesResponse> GetVoucherSeries(string id)
        {
            return MakeRequestGet<VoucherSeriesResponse>(string.Format(GetURL("getvoucherseries") + "?id={0}", id));
        }

        /// <summary>
        /// Gets the information of the specified voucher 
        /// </summary>
        /// <param name="id">The id of the voucher</param>
        /// <returns>Information about the voucher</returns>
        public static APIResponse<VoucherInformationResponse> GetVoucherInformation(int id)
        {
            return GetVoucherInformation(id + "");
        }

        /// <summary>
        /// Gets the information of the specified voucher 
        /// </summary>
        /// <param name="id">The id of the voucher</param>
        /// <returns>Information about the voucher</returns>
        public static APIResponse<VoucherInformationResponse> GetVoucherInformation(string id)
        {
            return MakeRequestGet<VoucherInformationResponse>(string.Format(GetURL("getvoucherinformation") + "?id={0}", id));
        }

        /// <summary>
        /// Gets the specified vouchers
        /// </summary>
        /// <param name="yearid">The id of the accounting year</param>
        /// <param name="searchstring">The searchtext</param>
        /// <param name="orderby">How to sort the results, valid values id, order, imageurl, source</param>
        /// <param name="ordertype">Order by desc or asc, valid values desc, asc </param>
        /// <param name="all">Get all vouchers</param>
        /// <returns >A list with vouchers</returns>
        public static APIResponse<List<VoucherResponse>> GetVouchers(string yearid, string searchstring, string orderby = null, string ordertype = null, bool all = true)
        {
            // The bool is formatted as "True" or "False" in the query.
            return MakeRequestGet<List<VoucherResponse>>(string.Format(GetURL("getvouchers") + "?yearid={0}&searchstring={1}&orderby={2}&ordertype={3}&all={4}", yearid, WebUtility.UrlEncode(searchstring), orderby, ordertype, all));
        }

        /// <summary>
        /// Gets the specified vouchers
        /// </summary>
        /// <param name="id">The id of the accounting year</param>
        /// <returns >A list with vouchers</returns>
        public static APIResponse<VoucherResponse> GetVouchers(int id)
        {
            return GetVouchers(id + "");
        }

        /// <summary>
        /// Gets the specified vouchers
        /// </summary>
        /// <param name="id">The id of the accounting year</param>
        /// <returns >A list with vouchers</returns>
        public static APIResponse<VoucherResponse> GetVouchers(string id)
        {
            // This uses the same endpoint as the list call; the server tells the two apart by the
            // id parameter.
            return MakeRequestGet<VoucherResponse>(string.Format(GetURL("getvouchers") + "?id={0}", id));
        }
     


        /// <summary>
        /// Adds a new voucher, if date is not found use todays date
        /// </summary>
        /// <param name="seriesname">The name of the series, for example "GRÅN"</param>
        /// <param name="date">Date is not necessary, if left empty today's date will be used</param>
        /// <returns>An object containing all information about the created voucher</returns>
        public static APIResponse<VoucherResponse> AddVoucher(string seriesname, string date)
        {
            // Adds a voucher through a GET with query parameters. An empty date leaves the choice
            // of date to the server.
            return MakeRequestGet<VoucherResponse>(string.Format(GetURL("addvoucher") + "?seriesname={0}&date={1}", seriesname, date));
        }

        /// <summary>
        /// Adds a new voucher
        /// </summary>
        /// <param name="voucherRequest">A voucherrequest object, see VoucherRequest in RequestObjects</param>
        /// <param name="email">The email of the person who adds the voucher</param>
        /// <returns>An object containing all information about the created voucher</returns>
        public static APIResponse<VoucherResponse> AddVoucher(VoucherRequest voucherRequest, string email)
        {
            // The email is URL-encoded into the query, and the voucher goes in the JSON body.
            return MakeRequestPost<VoucherResponse>(string.Format(GetURL("addvoucher") + "?email={0}", WebUtility.UrlEncode(email)), ToJson(voucherRequest));
        }

        /// <summary>
        /// Updates a new voucher
        /// </summary>
        /// <param name="voucherRequest">A voucherrequest object, see VoucherRequest in RequestObjects</param>
        /// <param name="email">The email of the person who will update the voucher</param>
        /// <returns>An object containing all information about the updated voucher</returns>
        public static APIResponse<VoucherResponse> UpdateVoucher(VoucherRequest voucherRequest, string email)
        {
            // Update also uses POST, not PUT, so a send failure yields the synthetic 404 response
            // rather than an exception.
            return MakeRequestPost<VoucherResponse>(string.Format(GetURL("updatevoucher") + "?email={0}", WebUtility.UrlEncode(email)), ToJson(voucherRequest));
        }
        /// <summary>
        /// Downloads the pdf of the specified voucher
        /// </summary>
        /// <param name="id">The id of the voucher</param>
        /// <param name="email">The email of the person who will download the voucher</param>
        /// <returns>An object containing data about the voucher as base64string</returns>
        public static APIResponse<FileResponse> DownloadVoucherPDF(int id, string email)
        {
            // An empty body gives ContentLength 0; the file content comes back as Base64 in
            // FileResponse.Data.
            return MakeRequestPost<FileResponse>(string.Format(GetURL("DownloadVoucherPDF") + "?id={0}&email={1}", id, WebUtility.UrlEncode(email)), "");
        }


        /// <summary>
        /// Gets all objects
        /// </summary>
        /// <param name="dimension">The id of the dimension</param>
        /// <param name="searchstring">The searchstring</param>
        /// <param name="orderby">How to sort the results, valid values id, order, imageurl, source</param>
        /// <param name="ordertype">Order by desc or asc, valid values desc, asc </param>
        /// <param name="all">Get all objects</param>
        /// <returns>A list of objects</returns>
        public static APIResponse<List<ObjectResponse>> GetObjects(int dimension, string searchstring, string orderby, string ordertype, bool all)
        {
            return GetObjects(dimension + "", searchstring, orderby, ordertype, all);
        }

        /// <summary>
        /// Gets all objects
        /// </summary>
        /// <param name="dimension">The id of the dimension</param>
        /// <param name="searchstring">The searchstring</param>
        /// <param name="orderby">How to sort the results, valid values id, order, imageurl, source</param>
        /// <param name="ordertype">Order by desc or asc, valid values desc, asc </param>
        /// <param name="all">Get all objects</param>
        /// <returns>A list of objects</returns>
        public static APIResponse<List<ObjectResponse>> GetObjects(string dimension, string searchstring, string orderby, string ordertype, bool all)
        {
            // The query string ends with a trailing "&".
            return MakeRequestGet<List<ObjectResponse>>(string.Format(GetURL("getobjects") + "?dimension={0}&searchstring={1}&orderby={2}&ordertype={3}&all={4}&", dimension, WebUtility.UrlEncode(searchstring), orderby, ordertype, all));
        }

        /// <summary>
        /// Gets the specified object
        /// </summary>
        /// <param name="id">The id of the object</param>
        /// <returns>An object</returns>
        public static APIResponse<ObjectResponse> GetObjects(int id)
        {
            return GetObjects(id + "");
        }

        /// <summary>
        /// Gets the specified object
        /// </summary>
        /// <param name="id">The id of the object</param>
        /// <returns>An object</returns>
        public static APIResponse<ObjectResponse> GetObjects(string id)
        {
            return MakeRequestGet<ObjectResponse>(string.Format(GetURL("getobjects") + "?id={0}", id));
        }

        /// <summary>
        /// Gets the external accounts
        /// </summary>
        /// <param name="searchstring">The searchstring</param>
        /// <param name="orderby">How to sort the results, valid values id, order, imageurl, source</param>
        /// <param name="ordertype">Order by desc or asc, valid values desc, asc </param>
        /// <returns>A list of external accounts</returns>
        public static APIResponse<List<ExternalAccountResponse>> GetExternalAccounts(string searchstring, string orderby, string ordertype)
        {
            return MakeRequestGet<List<ExternalAccountResponse>>(string.Format(GetURL("getexternalaccounts") + "?searchstring={0}&orderby={1}&ordertype={2}", WebUtility.UrlEncode(searchstring), orderby,ordertype));
        }

        
        /// <summary>
        /// Gets the specified external account
        /// </summary>
        /// <param name="id">The id of the external account</param>
        /// <returns>The specified external account</returns>
        public static APIResponse<ExternalAccountResponse> GetExternalAccounts(int id)
        {
            return GetExternalAccounts(id + "");
        }

        /// <summary>
        /// Gets the specified external account
        /// </summary>
        /// <param name="id">The id of the external account</param>
        /// <returns>The specified external account</returns>
        public static APIResponse<ExternalAccountResponse> GetExternalAccounts(string id)
        {
            return MakeRequestGet<ExternalAccountResponse>(string.Format(GetURL("getexternalaccounts") + "?id={0}", id));
        }


        /// <summary>
        /// Gets all dimensions
        /// </summary>
        /// <param name="searchstring">The searchstring</param>
        /// <param name="orderby">How to sort the results, valid values id, order, imageurl, source</param>
        /// <param name="ordertype">Order by desc or asc, valid values desc, asc </param>
        /// <returns>A list of dimensions</returns>
        public static APIResponse<List<DimensionResponse>> GetDimensions(string searchstring, string orderby, string ordertype)
        {
            return MakeRequestGet<List<DimensionResponse>>(string.Format(GetURL("getdimensions") + "?searchstring={0}&orderby={1}&ordertype={2}", WebUtility.UrlEncode(searchstring),orderby,ordertype));
        }

        /// <summary>
        /// Gets the specified dimension
        /// </summary>
        /// <param name="id">The id of the dimension</param>
        /// <returns>The specified dimension</returns>
        public static APIResponse<DimensionResponse> GetDimensions(int id)
        {
            return GetDimensions(id + "");
        }

        /// <summary>
        /// Gets the specified dimension
        /// </summary>
        /// <param name="id">The id of the dimension</param>
        /// <returns>The specified dimension</returns>
        public static APIResponse<DimensionResponse> GetDimensions(string id)
        {
            return MakeRequestGet<DimensionResponse>(string.Format(GetURL("getdimensions") + "?id={0}", id));
        }



        /// <summary>
        /// Gets all accountings
        /// </summary>
        /// <returns>An object representing all accounting years for the specified company</returns>
        public static APIResponse<List<AccountingResponse>> GetAccountings()
        {
            return MakeRequestGet<List<AccountingResponse>>(GetURL("getaccountings"));
        }

        /// <summary>
        /// Gets specific accounting
        /// </summary>
        /// <param name="id">The id of the accounting year</param>
        /// <returns>An object representing a accounting year for the specified company</returns>
        public static APIResponse<AccountingResponse> GetAccountings(int id)
        {
            return GetAccountings(id + "");
        }

        /// <summary>
        /// Gets specific accounting
        /// </summary>
        /// <param name="id">The id of the accounting year</param>
        /// <returns>An object representing a accounting year for the specified company</returns>
        public static APIResponse<AccountingResponse> GetAccountings(string id)
        {
            return MakeRequestGet<AccountingResponse>(string.Format(GetURL("getaccountings") + "?id={0}", id));
        }

        /// <summary>
        /// Gets all accounts
        /// </summary>
        /// <returns>An object representing all accounts for the specified company</returns>
        public static APIResponse<List<ObjectResponse>> GetAccounts(string searchstring, string orderby, string ordertype)
        {
            return MakeRequestGet<List<ObjectResponse>>(string.Format(GetURL("getaccounts") + "?searchstring={0}&orderby={1}&ordertype={2}&)", WebUtility.UrlEncode(searchstring), orderby,ordertype));
        }

        /// <summary>
        /// Gets a specific account
        /// </summary>
        /// <param name="id">The id of the account</param>
        /// <returns>An object representing one specific account for the specified company</returns>
        public static APIResponse<ObjectResponse> GetAccounts(int id)
        {
            return GetAccounts(id+"");
        }

        /// <summary>
        /// Gets a specific account
        /// </summary>
        /// <param name="id">The id of the account</param>
        /// <returns>An object representing one specific account for the specified company</returns>
        public static APIResponse<ObjectResponse> GetAccounts(string id)
        {
            return MakeRequestGet<ObjectResponse>(string.Format(GetURL("getaccounts") + "?id={0}", id));
        }

        /// <summary>
        /// Gets predefined standard accounts*
        /// </summary>
        /// <returns>An object representing one specific account for the specified company</returns>
        public static APIResponse<List<ObjectResponse>> GetStandardAccounts()
        {
            // Passes STANDARD_ACCOUNTS as the id but expects a list back, unlike the other id
            // lookups.
            return MakeRequestGet<List<ObjectResponse>>(string.Format(GetURL("getaccounts") + "?id={0}", STANDARD_ACCOUNTS));
        }





    }
}
