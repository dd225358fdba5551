using RenlaNia.Objects.ResponseObjects;
using RenlaNia.RequestObjects;
using RenlaNia.ResponseObjects;
using System;
using System.Collections.Generic;

namespace RenlaNia
{
    /// <summary>
    /// Contains all methods to create and select the company
    /// </summary>
    public class Company : Connection
    {
        /// <summary>
        /// Used to create a single company without any login information and an empty password.
        /// </summary>
        /// <param name="companyrequest">A company request object</param>
        /// <returns>The created company</returns>
        public static APIResponse<CompanyResponse> CreateCompany(CompanyRequest companyrequest)
        {
            // Uses the connect URL, so no API key is needed to create a company.
            return MakeRequestPost<CompanyResponse>(GetConnectURL("createcompany"), ToJson(companyrequest));
        }

        /// <summary>
        /// Used to create a single company without any login information and an empty password.
        /// </summary>
        /// <returns>The created company</returns>
        public static APIResponse<CreateCompanyResponse> CreateCompany()
        {
            // This overload sends no request object and returns CreateCompanyResponse instead of
            // CompanyResponse.
            return MakeRequestGet<CreateCompanyResponse>(GetConnectURL("createcompany"));
        }


        /// <summary>
        /// Gets all accessable companies. Companies with status ACTIVE are still trial versions and should not be
        /// displayed as available companies check the portal link to see if the company is an actual demo company
        /// </summary>
        /// <param name="loginRequest">Information about the current user and its organization number, this is the organization number of who the logged in user belongs to.</param>
        /// <param name="Activated">If you want only activated company's or none activated ones. enter true for active, false for not active.</param>
        /// <returns>A list of companies</returns>
        public static APIResponse<List<CompanyResponse>> SelectCompany(LoginRequest loginRequest, bool Activated)
        {
            // Activated is formatted as "True" or "False"; the login data goes in the JSON body.
            return MakeRequestPost<List<CompanyResponse>>(string.Format(GetConnectURL("selectcompany") + "?activated={0}", Activated), ToJson(loginRequest));
        }

        /// <summary>
        /// Used to activate a trial company and connect it to existing DorleNor user accounts.
        /// </summary>
        /// <param name="loginRequest">Information about the current user and its organization number, this is not the organization number of the trial company.</param>
        /// <param name="companyid">The API_ID of the trial account you wish to activate</param>
        /// <returns>The created company</returns>
        public static APIResponse<CompanyResponse> ActivateCompany(LoginRequest loginRequest, string companyid)
        {
            // The target company goes in the query, and the user's own login goes in the body.
            return MakeRequestPost<CompanyResponse>(string.Format(GetConnectURL("activatecompany") + "?companyid={0}", companyid), ToJson(loginRequest));
        }

        /// <summary>
        /// Gets information about the selected company
        /// </summary>
        /// <returns>Information about the selected company</returns>
        public static APIResponse<CompanyResponse> GetCompany()
        {
            // The company is identified by the API key in the URL.
            return MakeRequestGet<CompanyResponse>(GetURL("company"));
        }


        /// <summary>
        /// Searches company information by organization number
        /// </summary>
        /// <returns>A list of companies matching the organization number</returns>
        public static APIResponse<List<CompanyResponse>> SearchCompanyInformation(LoginRequest loginRequest,string orgnumber)
        {
            return MakeRequestPost<List<CompanyResponse>>(string.Format(GetConnectURL("searchcompanyinformation") + "?orgnumber={0}", orgnumber), ToJson(loginRequest));
        }

        /// <summary>
        /// Gets all news for the current company
        /// </summary>
        /// <returns>All news for the company</returns>
        public static APIResponse<List<NewsResponse>> GetNews()
        {
            return MakeRequestGet<List<NewsResponse>>(GetURL("getnews"));
        }


        /// <summary>
        /// Gets all news for the current company
        /// </summary>
        /// <param name="maxquantity">The max quantity of news to retrieve</param>
        /// <returns>All news for the company</returns>
        public static APIResponse<List<NewsResponse>> GetNews(int? maxquantity)
        {
            string url = GetURL("getnews");
            // A null maxquantity sends "maxquantity=" with an empty value.
            string quantity = maxquantity == null ? "" : maxquantity + "";
            return MakeRequestGet<List<NewsResponse>>(string.Format(url + "?maxquantity={0}", quantity));
        }

        /// <summary>
        /// Gets all news for the current company
        /// </summary>
        /// <param name="maxdate">The min creation date for the news</param>
        /// <returns>All news for the company</returns>
        public static APIResponse<List<NewsResponse>> GetNews(DateTime? maxdate)
        {
            string url = GetURL("getnews");
            // ToShortDateString follows the current culture, so the date text sent depends on the
            // machine's settings. A null date sends an empty value.
            string date = maxdate == null ? "" : ((DateTime)maxdate).ToShortDateString();
            return MakeRequestGet<List<NewsResponse>>(string.Format(url + "?maxdate={0}", date));
        }


    }
}
