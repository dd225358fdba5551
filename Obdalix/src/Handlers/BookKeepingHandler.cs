/*
 * Keeps process-wide caches of bookkeeping dimensions, the objects of each dimension and voucher
 * series, filling each lazily from the remote service through Utilities on first request. Objects
 * and single dimensions are cached per dimension id. The full dimension list and the voucher
 * series are each loaded in one fetch and guarded by a loaded flag. Clear resets those two flags
 * so the next request refetches, replacing the dimension dictionary and the voucher list. All
 * state is static, so every caller shares the same cached data.
 */
namespace Obdalix.Handlers
{
    using RenlaNia;
    using RenlaNia.Methods;
    using RenlaNia.ResponseObjects;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public static class BookKeepingHandler
    {
        #region Static Fields

        /// <summary>
        /// True once a full dimension fetch has started and, after it finishes, only if that fetch
        /// returned data.
        /// </summary>
        private static bool _isDimensionsLoaded;
        private static bool _isVoucherSeriesLoaded;

        #endregion Static Fields

        #region Public Methods

        // Clear information so new organization information will be loaded.
        public static void Clear()
        {
            // _dimensionObjects is not touched here, so object lists already fetched stay cached
            // after Clear.
            _isDimensionsLoaded = false;
            _isVoucherSeriesLoaded = false;
        }

        #endregion Public Methods

        #region Dimensions and voucher series

        // Dimensions.
        private static Dictionary<int, DimensionResponse> _dimensions { get; set; }

        // Dimension objects.
        private static Dictionary<int, List<ObjectResponse>> _dimensionObjects { get; set; }

        // Get object by dimension and object number.
        public static async Task<ObjectResponse> GetObject(int dimensionId, string objectId)
        {
            if (_dimensionObjects == null)
            {
                _dimensionObjects = new Dictionary<int, List<ObjectResponse>>();
            }

            // Each dimension is fetched once; a failed fetch stores an empty list, so later
            // lookups for that dimension return null without asking the service again.
            if (!_dimensionObjects.ContainsKey(dimensionId))
            {
                var objectResponse = await Utilities.DoGetAsync(BookKeeping.GetObjects, dimensionId, "", "", "", true);
                if (objectResponse?.Data != null)
                {
                    _dimensionObjects[dimensionId] = objectResponse.Data;
                }
                else
                {
                    _dimensionObjects[dimensionId] = new List<ObjectResponse>();
                }
            }

            // Linear scan where the first object whose Id equals objectId wins; no match returns
            // null.
            foreach (var o in _dimensionObjects[dimensionId])
            {
                if (o.Id == objectId)
                {
                    return o;
                }
            }

            return null;
        }

        // Load all objects of specified dimension.
        private static async Task<List<ObjectResponse>> LoadObjects(int dimensionId)
        {
            if (_dimensionObjects == null)
            {
                _dimensionObjects = new Dictionary<int, List<ObjectResponse>>();
            }

            // Same lazy per-dimension fill as GetObject, but the cached list itself is returned,
            // so a caller that changes it changes what later callers see.
            if (!_dimensionObjects.ContainsKey(dimensionId))
            {
                var objectResponse = await Utilities.DoGetAsync(BookKeeping.GetObjects, dimensionId, "", "", "", true);
                if (objectResponse?.Data != null)
                {
                    _dimensionObjects[dimensionId] = objectResponse.Data;
                }
                else
                {
                    _dimensionObjects[dimensionId] = new List<ObjectResponse>();
                }
            }

            return _dimensionObjects[dimensionId];
        }

        // Load all objects of specified dimension.
        public static async Task<List<ObjectResponse>> GetObjects(int dimensionId)
        {
            return await LoadObjects(dimensionId);
        }

        // Load all objects of specified dimension.
        public static async Task<List<ObjectResponse>> GetObjects(string dimensionId)
        {
            int result;
            // For example "12" loads dimension 12, while "A1" or null returns null without any
            // fetch.
            if (int.TryParse(dimensionId, out result))
            {
                return await GetObjects(result);
            }

            return null;
        }

        // Load specified dimension.
        public static async Task<DimensionResponse> GetDimension(int id)
        {
            if (_dimensions == null)
            {
                _dimensions = new Dictionary<int, DimensionResponse>();
            }

            // This per-id cache is the same dictionary LoadDimensions replaces, so a full reload
            // discards entries fetched here; a failed fetch stores and returns an empty
            // DimensionResponse instead of null.
            if (!_dimensions.ContainsKey(id))
            {
               var dimensionResponse = await Utilities.DoGetByIdAsync(BookKeeping.GetDimensions, id);
                if (dimensionResponse?.Data != null)
                {
                    _dimensions[id] = dimensionResponse.Data;
                }
                else
                {
                    _dimensions[id] = new DimensionResponse();
                }
            }

            return _dimensions[id];
        }

        // Load all dimensions.
        private static async Task<Dictionary<int, DimensionResponse>> LoadDimensions()
        {
            if (_isDimensionsLoaded)
            {
                return _dimensions;
            }

            // Set before the await, so a caller arriving during the fetch gets the new empty
            // dictionary rather than starting a second fetch.
            _isDimensionsLoaded = true;

            // Clear all dimensions to reload dimension information.
            _dimensions = new Dictionary<int, DimensionResponse>();

            var dimensionResponse = await Utilities.DoGetAsync(BookKeeping.GetDimensions, "", "", "");
            // Null data resets the flag so the next call retries, while an empty list still counts
            // as loaded.
            _isDimensionsLoaded = dimensionResponse?.Data != null;
            if (dimensionResponse?.Data != null && dimensionResponse.Data.Count > 0)
            {

                foreach (var dimension in dimensionResponse.Data)
                {
                    // Dictionary.Add throws on a duplicate key, so a response with two dimensions
                    // sharing an Id fails here.
                    _dimensions.Add(dimension.Id, dimension);
                }
            }

            return _dimensions;
        }

        // Load all dimensions.
        public static async Task<Dictionary<int, DimensionResponse>> GetDimensions()
        {
            if (_isDimensionsLoaded)
            {
                return _dimensions;
            }

            return await LoadDimensions();
        }

        // Voucher series.
        private static List<VoucherSeriesResponse> _voucherSeries { get; set; }

        // Load all voucher series.
        public static async Task<List<VoucherSeriesResponse>> LoadVoucherSeries()
        {
            if (_isVoucherSeriesLoaded)
            {
                return _voucherSeries;
            }

            // Set before the await, so concurrent callers during the fetch see the empty list; a
            // failed fetch resets it after, so the next call fetches again.
            _isVoucherSeriesLoaded = true;

            // Clear all voucher series to reload voucher series information.
            _voucherSeries = new List<VoucherSeriesResponse>();

            var voucherSeriesResponse = await Utilities.DoGetAsync(BookKeeping.GetVoucherSeries, "", "", "");
            _isVoucherSeriesLoaded = voucherSeriesResponse?.Data != null;
            if (voucherSeriesResponse?.Data != null && voucherSeriesResponse.Data.Count > 0)
            {
                // The response list is stored as it is; an empty response leaves the fresh empty
                // list from above in place.
                _voucherSeries = voucherSeriesResponse.Data;
            }

            return _voucherSeries;
        }

        #endregion Dimensions and voucher series
    }
}
