/*
 * Keeps static caches of sent and received invoices from the RenlaNia API, in two parallel sets of
 * members. For each direction, a loaded flag guards a full fetch that fills both a list in server
 * order and an id-keyed dictionary. A separate per-id dictionary holds complete objects fetched
 * one at a time. Public getters return cached data unless forceReload is set. Clear resets only
 * the two flags, so the next list request fetches again while the per-id complete caches are kept.
 * The class also requests a new invoice template and sends invoices.
 */
using RenlaNia;
using Obdalix;
using RenlaNia.ResponseObjects;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenlaNia.Methods;
using RenlaNia.Enums;
using RenlaNia.RequestObjects;

namespace Obdalix.Handlers
{
    public static class InvoiceHandler
    {
        /// <summary>
        /// Only LoadInvoicesOut sets this flag, and only Clear resets it; it is true only after a
        /// fetch that returned data.
        /// </summary>
        private static bool _isInvoicesOutLoaded = false;

        public static void Clear()
        {
            _isInvoicesOutLoaded = false;
            _isInvoicesInLoaded = false;
        }

        #region InvoicesOut
        /// <summary>
        /// Built from the fetched list and keyed by invoice Id; an invoice without an Id appears
        /// only in the list.
        /// </summary>
        private static Dictionary<int, InvoiceResponse> _invoicesOut { get; set; }
        /// <summary>
        /// Complete invoices fetched one by one; this dictionary is created on first use and Clear
        /// does not empty it.
        /// </summary>
        private static Dictionary<int, InvoiceResponse> _invoicesOutComplete { get; set; }
        private static List<InvoiceResponse> _invoicesOutList { get; set; }

        public async static Task<InvoiceResponse> GetAddInvoice()
        {
            APIResponse<InvoiceResponse> response = await RenlaNia.Methods.Utilities.DoGetAsync<InvoiceResponse>(Invoice.CreateInvoice, true);

            // Null is returned both when there is no response and when its Data is empty, so
            // callers can't tell the two apart.
            if ((response != null) && (response.Data != null))
            {
                return response.Data;
            }
            return null;
        }

        public async static Task<InvoiceResponse> GetInvoiceOut(int id, bool completeObject = false, bool forceReload = false)
        {
            // With completeObject set, the invoice comes from the per-id cache or its own request.
            // Otherwise it comes from the summary dictionary, which is loaded first if needed, and
            // the result is null if the id isn't there.
            if (completeObject)
            {
                return await LoadInvoiceOut(id, forceReload);
            }

            await LoadInvoicesOut(forceReload);
            if (_invoicesOut.ContainsKey(id))
            {
                return _invoicesOut[id];
            }

            return null;
        }

        private static async Task<InvoiceResponse> LoadInvoiceOut(int id, bool forceReload = false)
        {
            if (_invoicesOutComplete == null)
            {
                _invoicesOutComplete = new Dictionary<int, InvoiceResponse>();
            }
            // The single | evaluates both sides, and either one being true triggers the request: a
            // missing id or a forced reload.
            if ((_invoicesOutComplete.ContainsKey(id) == false) | forceReload)
            {
                var response = await RenlaNia.Methods.Utilities.DoGetByIdAsync<InvoiceResponse>(Invoice.SentInvoices, id);
                if ((response != null) && (response.Data != null))
                {
                    // On a reload the old entry is removed first, since Dictionary.Add throws on
                    // an existing key.
                    if (_invoicesOutComplete.ContainsKey(id))
                    {
                        _invoicesOutComplete.Remove(id);
                    }
                    if (response.Data.Id.HasValue)
                    {
                        _invoicesOutComplete.Add(response.Data.Id.Value, response.Data);
                    }
                }
                else
                {
                    // A failed request returns null and caches nothing, so a later call tries
                    // again; an entry cached earlier stays in place.
                    return null;
                }
            }

            return _invoicesOutComplete[id];
        }

        private async static Task<Dictionary<int, InvoiceResponse>> LoadInvoicesOut(bool forceReload = false)
        {
            if ((_isInvoicesOutLoaded) && (!forceReload))
            {
                return _invoicesOut;
            }
            // The flag is set before the request; a failed fetch resets it after, so the next
            // call fetches again.
            _isInvoicesOutLoaded = true;
            // Fresh collections are created before the request, so after a failed fetch callers
            // get an empty dictionary or list, not null.
            _invoicesOut = new Dictionary<int, InvoiceResponse>();
            _invoicesOutList = new List<InvoiceResponse>();

            var response = await RenlaNia.Methods.Utilities.DoGetAsync<List<InvoiceResponse>>(Invoice.SentInvoices);
            _isInvoicesOutLoaded = response?.Data != null;
            if ((response != null) && (response.Data != null))
            {
                // The list keeps the server's reply as it is, while the dictionary takes only
                // items with an Id. For example, with three invoices of which one lacks an Id, the
                // list has 3 entries and the dictionary 2. A repeated Id would make Add throw.
                _invoicesOutList = response.Data;
                foreach (var item in response.Data)
                {
                    if (item.Id.HasValue)
                    {
                        _invoicesOut.Add(item.Id.Value, item);
                    }
                }
            }

            return _invoicesOut;
        }

        public async static Task<Dictionary<int, InvoiceResponse>> GetInvoicesOut(bool forceReload = false)
        {
            // This repeats the check in LoadInvoicesOut so that a valid cache is returned without
            // awaiting.
            if ((_isInvoicesOutLoaded) && (!forceReload))
            {
                return _invoicesOut;
            }

            return await LoadInvoicesOut(forceReload);
        }

        public async static Task<List<InvoiceResponse>> GetInvoicesOutList(bool forceReload = false)
        {
            if ((_isInvoicesOutLoaded) && (!forceReload))
            {
                return _invoicesOutList;
            }

            // The load refreshes _invoicesOutList as a side effect, so its returned dictionary is
            // not needed here.
            await LoadInvoicesOut(forceReload);

            return _invoicesOutList;
        }

        public async static Task<APIResponse<InvoiceResponse>> SendInvoice(InvoiceRequest anInvoice, string anEmail, InvoiceSendType aSendType, bool aShouldSendFlag)
        {
            // Uses the same template call as GetAddInvoice, with the request, address, numeric
            // send type and send flag as extra arguments.
            // The reply is handed on as it is, so the caller can show its errors.
            return await RenlaNia.Methods.Utilities.DoGetAsync<InvoiceResponse>(Invoice.CreateInvoice, anInvoice, anEmail, ((int)aSendType).ToString(), aShouldSendFlag);
        }
        #endregion

        #region InvoicesIn
        /// <summary>
        /// Plays the same role for received invoices that _isInvoicesOutLoaded plays for sent ones.
        /// </summary>
        private static bool _isInvoicesInLoaded = false;

        private static Dictionary<int, ReceivedInvoiceResponse> _invoicesIn { get; set; }
        private static Dictionary<int, ReceivedInvoiceResponse> _invoicesInComplete { get; set; }
        private static List<ReceivedInvoiceResponse> _invoicesInList { get; set; }

        public async static Task<ReceivedInvoiceResponse> GetInvoiceIn(int id, bool completeObject = false, bool forceReload = false)
        {
            if (completeObject)
            {
                return await LoadInvoiceIn(id, forceReload);
            }

            await LoadInvoicesIn(forceReload);
            if (_invoicesIn.ContainsKey(id))
            {
                return _invoicesIn[id];
            }

            return null;
        }

        private static async Task<ReceivedInvoiceResponse> LoadInvoiceIn(int id, bool forceReload = false)
        {
            if (_invoicesInComplete == null)
            {
                _invoicesInComplete = new Dictionary<int, ReceivedInvoiceResponse>();
            }
            if ((_invoicesInComplete.ContainsKey(id) == false) | forceReload)
            {
                var response = await RenlaNia.Methods.Utilities.DoGetByIdAsync<ReceivedInvoiceResponse>(Invoice.ReceivedInvoices, id);
                if ((response != null) && (response.Data != null))
                {
                    if (_invoicesInComplete.ContainsKey(id))
                    {
                        _invoicesInComplete.Remove(id);
                    }
                    // Received invoices have a non-nullable Id, so every successful reply is
                    // stored, under the Id the server returned.
                    _invoicesInComplete.Add(response.Data.Id, response.Data);
                }
                else
                {
                    return null;
                }
            }

            return _invoicesInComplete[id];
        }

        private async static Task<Dictionary<int, ReceivedInvoiceResponse>> LoadInvoicesIn(bool forceReload = false)
        {
            if ((_isInvoicesInLoaded) && (!forceReload))
            {
                return _invoicesIn;
            }
            // As with sent invoices, a failed fetch leaves the empty collections, not marked as
            // loaded.
            _isInvoicesInLoaded = true;
            _invoicesIn = new Dictionary<int, ReceivedInvoiceResponse>();
            _invoicesInList = new List<ReceivedInvoiceResponse>();

            var response = await RenlaNia.Methods.Utilities.DoGetAsync<List<ReceivedInvoiceResponse>>(Invoice.ReceivedInvoices);
            _isInvoicesInLoaded = response?.Data != null;
            if ((response != null) && (response.Data != null))
            {
                _invoicesInList = response.Data;
                foreach (var item in response.Data)
                {
                    // Every received invoice goes into the dictionary, because its Id cannot be
                    // missing; a repeated Id would make Add throw.
                    _invoicesIn.Add(item.Id, item);
                }
            }

            return _invoicesIn;
        }

        public async static Task<Dictionary<int, ReceivedInvoiceResponse>> GetInvoicesIn(bool forceReload = false)
        {
            if ((_isInvoicesInLoaded) && (!forceReload))
            {
                return _invoicesIn;
            }

            return await LoadInvoicesIn(forceReload);
        }

        public async static Task<List<ReceivedInvoiceResponse>> GetInvoicesInList(bool forceReload = false)
        {
            if ((_isInvoicesInLoaded) && (!forceReload))
            {
                return _invoicesInList;
            }

            await LoadInvoicesIn(forceReload);

            // After a failed fetch this is the new empty list created by the load, not null.
            return _invoicesInList;
        }
        #endregion
    }
}
