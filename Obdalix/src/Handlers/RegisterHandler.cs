using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenlaNia;
using RenlaNia.ResponseObjects;

namespace Obdalix.Handlers
{
	using RenlaNia.Methods;
	/// <summary>
	/// Static, process-wide caches. Every list is fetched once and then served from memory until
	/// forceReload is passed or Clear is called.
	/// </summary>
	public static class RegisterHandler
	{
		#region Clear
		// clears all cached lists to resave them from server
		public static void Clear()
		{
			// Only the loaded flags are reset. The cached dictionaries and lists stay as they are
			// until the next Load call replaces them, and that call also empties the
			// complete-record caches.
			_isArticlesLoaded = false;
			_isCustomersLoaded = false;
			_isExternalReferencesLoaded = false;
			_isInternalReferencesLoaded = false;
			_isSuppliersLoaded = false;
		} 
		#endregion

		#region Customer

		// boolean for lazyloading
		private static bool _isCustomersLoaded;

		// caches customers to load only if it is the first call or forceReload is true
		private static Dictionary<string, ContactResponse> _customers { get; set; }
		private static Dictionary<string, ContactResponse> _customersComplete { get; set; }
		private static List<ContactResponse> _customersList { get; set; }

		// need additional method for getting add class fully loaded
		public static async Task<ContactResponse> GetAddCustomer()
		{
			// Not cached. Each call asks the server for a fresh template, or returns null when
			// there is no data.
			var response = await Utilities.DoGetAsync<ContactResponse>(Register.AddCustomer);
			if (response?.Data != null) return response.Data;

			return null;
		}

		// gets a customer by id, lazyloading
		public static async Task<ContactResponse> GetCustomer(string id, bool completeObject = false, bool forceReload = false)
		{

			if (completeObject)
			{
				// Complete records are cached apart from the list entries. Fetching one does not
				// load the whole list, and the whole list does not fill this cache.
				return await LoadCustomer(id, forceReload);
			}
			else
			{
				await LoadCustomers(forceReload);
				// Returns null for an id not in the list rather than throwing.
				if (_customers.ContainsKey(id))
					return _customers[id];
			}
			return null;
		}

		/// <summary>
		/// Forgets one complete record so the next complete GetCustomer refetches it. The list
		/// cache is not affected.
		/// </summary>
		public static void ClearCustomer(string id)
		{
			if ((_customersComplete != null) && (_customersComplete.ContainsKey(id)))
				_customersComplete.Remove(id);
		}

		//complete customer with full address
		private static async Task<ContactResponse> LoadCustomer(string id, bool forceReload = false)
		{
			if (_customersComplete == null)
				_customersComplete = new Dictionary<string, ContactResponse>();

			// Fetches when the record is not cached yet, or when a refetch is forced even though
			// it is cached.
			if ((!_customersComplete.ContainsKey(id)) | (forceReload))
			{
				var response = await Utilities.DoGetByIdAsync<ContactResponse>(Register.GetCustomers, id);
				if (response?.Data != null)
				{
					// Removes the old entry first, because Add throws on an existing key.
					if (_customersComplete.ContainsKey(id)) _customersComplete.Remove(id);

					_customersComplete.Add(response.Data.Id, response.Data);
				}
				else
				{
					// On a failed fetch, any entry already cached under this id is kept, but null
					// is still returned.
					return null;
				}
			}
			return _customersComplete[id];
		}

		// loads customer from server and caches them, lazyloading using forceReload
		private static async Task<Dictionary<string, ContactResponse>> LoadCustomers(bool forceReload = false)
		{
			if (_isCustomersLoaded && !forceReload)
			{
				return _customers;
			}
			// The flag is set before the request is awaited. A call arriving during the fetch
			// therefore gets the freshly emptied collections rather than starting a second
			// request.
			_isCustomersLoaded = true;
			// The caches are replaced before the fetch. If the response has no data, they stay
			// empty and the flag is reset after it, so the next call fetches again.
			_customers = new Dictionary<string, ContactResponse>();
			_customersList = new List<ContactResponse>();
			// A full reload also drops every complete customer record, so the next GetCustomer
			// with completeObject refetches it.
			_customersComplete = new Dictionary<string, ContactResponse>();

			var response = await Utilities.DoGetAsync<List<ContactResponse>>(Register.GetCustomers, "", "", "", "", "", "true");
			_isCustomersLoaded = response?.Data != null;
			if ((response?.Data != null))
			{
				// The list keeps the server's order, while the dictionary is for lookup by Id.
				// Both come from the same response.
				_customersList = response.Data;
				foreach (var contactResponse in response.Data)
				{
					// Dictionary.Add throws ArgumentException if the server returns two customers
					// with the same Id.
					_customers.Add(contactResponse.Id, contactResponse);
				}
			}

			return _customers;
		}

		// returns all customer lazyloading
		public static async Task<Dictionary<string, ContactResponse>> GetCustomers(bool forceReload = false)
		{
			// Checks the flag here as well as in LoadCustomers, so a cached call returns without
			// entering the load method.
			if (_isCustomersLoaded && !forceReload)
			{
				return _customers;
			}
			return await LoadCustomers(forceReload);
		}

		public static async Task<List<ContactResponse>> GetCustomersList(bool forceReload = false)
		{
			if (_isCustomersLoaded && !forceReload)
			{
				return _customersList;
			}
			// LoadCustomers fills _customersList as a side effect. Its return value is not needed
			// here.
			await LoadCustomers(forceReload);
			return _customersList;
		} 

		#endregion

		#region suppliers
		// boolean for lazyloading
		private static bool _isSuppliersLoaded;

		// caches suppliers to load only if it is the first call or forceReload is true
		private static Dictionary<string, ContactResponse> _suppliers { get; set; }
		private static Dictionary<string, ContactResponse> _suppliersComplete { get; set; }
		private static List<ContactResponse> _suppliersList { get; set; }

		// need additional method for getting add class fully loaded
		public static async Task<ContactResponse> GetAddSupplier()
		{
			var response = await Utilities.DoGetAsync<ContactResponse>(Register.AddSupplier);
			if (response?.Data != null) return response.Data;

			return null;
		}

		// gets a supplier by id, lazyloading
		public static async Task<ContactResponse> GetSupplier(string id, bool completeObject = false, bool forceReload = false)
		{

			if (completeObject)
			{
				return await LoadSupplier(id, forceReload);
			}
			else
			{
				await LoadSuppliers(forceReload);
				if (_suppliers.ContainsKey(id))
					return _suppliers[id];
			}
			return null;
		}

		public static void ClearSupplier(string id)
		{
			if ((_suppliersComplete != null) && (_suppliersComplete.ContainsKey(id)))
				_suppliersComplete.Remove(id);
		}

		//complete supplier with full address
		private static async Task<ContactResponse> LoadSupplier(string id, bool forceReload = false)
		{
			if (_suppliersComplete == null)
				_suppliersComplete = new Dictionary<string, ContactResponse>();

			// Fetches if the record is missing, or if forceReload asks for it.
			if ((!_suppliersComplete.ContainsKey(id)) | (forceReload))
			{
				var response = await Utilities.DoGetByIdAsync<ContactResponse>(Register.GetSuppliers, id);
				if (response?.Data != null)
				{
					// Clears the old entry so Add does not throw on a forced reload.
					if (_suppliersComplete.ContainsKey(id)) _suppliersComplete.Remove(id);

					_suppliersComplete.Add(response.Data.Id, response.Data);
				}
				else
				{
					return null;
				}
			}
			return _suppliersComplete[id];
		}

		// loads supplier from server and caches them, lazyloading using forceReload
		private static async Task<Dictionary<string, ContactResponse>> LoadSuppliers(bool forceReload = false)
		{
			if (_isSuppliersLoaded && !forceReload)
			{
				return _suppliers;
			}
			// The flag is set before the await, and the caches are cleared before the fetch. A
			// response with no data leaves empty caches, not marked as loaded.
			_isSuppliersLoaded = true;
			_suppliers = new Dictionary<string, ContactResponse>();
			_suppliersList = new List<ContactResponse>();
			// A full reload also drops complete supplier records.
			_suppliersComplete = new Dictionary<string, ContactResponse>();

			var response = await Utilities.DoGetAsync<List<ContactResponse>>(Register.GetSuppliers);
			_isSuppliersLoaded = response?.Data != null;
			if ((response?.Data != null))
			{
				_suppliersList = response.Data;
				foreach (var contactResponse in response.Data)
				{
					// A duplicate supplier Id makes Add throw.
					_suppliers.Add(contactResponse.Id, contactResponse);
				}
			}

			return _suppliers;
		}

		// returns all supplier lazyloading
		public static async Task<Dictionary<string, ContactResponse>> GetSuppliers(bool forceReload = false)
		{
			if (_isSuppliersLoaded && !forceReload)
			{
				return _suppliers;
			}
			return await LoadSuppliers(forceReload);
		}

		public static async Task<List<ContactResponse>> GetSuppliersList(bool forceReload = false)
		{
			if (_isSuppliersLoaded && !forceReload)
			{
				return _suppliersList;
			}
			await LoadSuppliers(forceReload);
			return _suppliersList;
		} 

		#endregion

		#region Article

		// boolean for lazyloading
		private static bool _isArticlesLoaded;

		// caches articles to load only if it is the first call or forceReload is true
		private static Dictionary<int, ArticleResponse> _articles { get; set; }
		private static Dictionary<int, ArticleResponse> _articlesComplete { get; set; }
		private static List<ArticleResponse> _articlesList { get; set; }

		// need additional method for getting add class fully loaded
		public static async Task<ArticleResponse> GetAddArticle()
		{
			// A fresh template on every call, with null when the response has no data.
			var response = await Utilities.DoGetAsync<ArticleResponse>(Register.AddArticle);
			if (response?.Data != null) return response.Data;

			return null;
		}

		// gets a article by id, lazyloading
		public static async Task<ArticleResponse> GetArticle(int id, bool completeObject = false, bool forceReload = false)
		{
			if (completeObject)
			{
				return await LoadArticle(id, forceReload);
			}
			else
			{
				await LoadArticles(forceReload);
				if (_articles.ContainsKey(id))
					return _articles[id];
			}
			return null;
		}

		public static void ClearArticle(int id)
		{
			if ((_articlesComplete != null) && (_articlesComplete.ContainsKey(id)))
				_articlesComplete.Remove(id);
		}

		//complete article
		private static async Task<ArticleResponse> LoadArticle(int id, bool forceReload = false)
		{
			if (_articlesComplete == null)
				_articlesComplete = new Dictionary<int, ArticleResponse>();

			if ((!_articlesComplete.ContainsKey(id)) | (forceReload))
			{
				var response = await Utilities.DoGetByIdAsync<ArticleResponse>(Register.GetArticles, id);
				if (response?.Data != null)
				{
					// Removes the old entry so Add succeeds when forceReload refetches a cached
					// id.
					if (_articlesComplete.ContainsKey(id)) _articlesComplete.Remove(id);

					_articlesComplete.Add(response.Data.Id, response.Data);
				}
				else
				{
					return null;
				}
			}
			return _articlesComplete[id];
		}

		// loads article from server and caches them, lazyloading using forceReload
		private static async Task<Dictionary<int, ArticleResponse>> LoadArticles(bool forceReload = false)
		{
			if (_isArticlesLoaded && !forceReload)
			{
				return _articles;
			}
			// Same order as for customers: flag first, then empty caches, then the fetch.
			_isArticlesLoaded = true;
			_articles = new Dictionary<int, ArticleResponse>();
			_articlesList = new List<ArticleResponse>();
			// Article ids are ints, and a full reload drops every complete article.
			_articlesComplete = new Dictionary<int, ArticleResponse>();

			var response = await Utilities.DoGetAsync<List<ArticleResponse>>(Register.GetArticles);
			_isArticlesLoaded = response?.Data != null;
			if ((response?.Data != null))
			{
				_articlesList = response.Data;
				foreach (var articleResponse in response.Data)
				{
					// A duplicate article Id makes Add throw.
					_articles.Add(articleResponse.Id, articleResponse);
				}
			}

			return _articles;
		}

		// returns all article lazyloading
		public static async Task<Dictionary<int, ArticleResponse>> GetArticles(bool forceReload = false)
		{
			if (_isArticlesLoaded && !forceReload)
			{
				return _articles;
			}
			return await LoadArticles(forceReload);
		}

		// returns all article lazyloading
		public static async Task<List<ArticleResponse>> GetArticlesList(bool forceReload = false)
		{
			if (_isArticlesLoaded && !forceReload)
			{
				return _articlesList;
			}
			await LoadArticles(forceReload);
			return _articlesList;
		} 
		#endregion

		#region InternalReferences

		// caches internal references to load only if it is the first call or forceReload is true
		private static Dictionary<string, ContactResponse> _internalReferences { get; set; }
		private static List<ContactResponse> _internalReferenceList { get; set; }

		// returns references as dictionary lazyloading
		public static async Task<Dictionary<string, ContactResponse>> GetInternalReferences(bool forceReload = false)
		{
			if (_isInternalReferencesLoaded && !forceReload)
			{
				return _internalReferences;
			}
			return await LoadInternalReferences(forceReload);
		}

		// returns references as list lazyloading
		public static async Task<List<ContactResponse>> GetInternalReferencesList(bool forceReload = false)
		{
			if (_isInternalReferencesLoaded && !forceReload)
			{
				return _internalReferenceList;
			}
			await LoadInternalReferences(forceReload);
			return _internalReferenceList;
		}

		// boolean for lazyloading
		private static bool _isInternalReferencesLoaded;

		// loads references from server and caches them
		private static async Task<Dictionary<string, ContactResponse>> LoadInternalReferences(bool forceReload = false)
		{
			if (_isInternalReferencesLoaded && !forceReload)
			{
				return _internalReferences;
			}
			// Not paired with a complete-record cache. Only the list and the dictionary are kept.
			_isInternalReferencesLoaded = true;
			_internalReferences = new Dictionary<string, ContactResponse>();

			_internalReferenceList = new List<ContactResponse>();

			var response = await Utilities.DoGetAsync<List<ContactResponse>>(Register.ReferencesInternal);
			_isInternalReferencesLoaded = response?.Data != null;
			if ((response?.Data != null))
			{
				_internalReferenceList = response.Data;
				foreach (var contactResponse in response.Data)
				{
					// A duplicate reference Id makes Add throw.
					_internalReferences.Add(contactResponse.Id, contactResponse);
				}
			}

			return _internalReferences;
		}

		#endregion

		#region ExternalReferences

		// caches external references to load only if it is the first call or forceReload is true
		private static Dictionary<string, ContactResponse> _externalReferences { get; set; }
		private static List<ContactResponse> _externalReferenceList { get; set; }

		// returns references as dictionary lazyloading
		public static async Task<Dictionary<string, ContactResponse>> GetExternalReferences(string customerId, bool forceReload = false)
		{
			// Once loaded, the cached set is returned for the customer it was loaded for; another
			// customer's references are fetched.
			if (_isExternalReferencesLoaded && !forceReload && customerId == _externalReferencesCustomerId)
			{
				return _externalReferences;
			}
			return await LoadExternalReferences(customerId, forceReload);
		}

		// returns references as list lazyloading
		public static async Task<List<ContactResponse>> GetExternalReferencesList(string customerId, bool forceReload = false)
		{
			if (_isExternalReferencesLoaded && !forceReload && customerId == _externalReferencesCustomerId)
			{
				return _externalReferenceList;
			}
			await LoadExternalReferences(customerId, forceReload);
			return _externalReferenceList;
		}

		// boolean for lazyloading
		private static bool _isExternalReferencesLoaded;
		private static string _externalReferencesCustomerId;

		// loads references from server and caches them
		private static async Task<Dictionary<string, ContactResponse>> LoadExternalReferences(string customerId, bool forceReload = false)
		{
			if (_isExternalReferencesLoaded && !forceReload && customerId == _externalReferencesCustomerId)
			{
				return _externalReferences;
			}

			// The customerId that was loaded is kept beside the flag.
			_isExternalReferencesLoaded = true;
			_externalReferencesCustomerId = customerId;
			_externalReferences = new Dictionary<string, ContactResponse>();

			_externalReferenceList = new List<ContactResponse>();

			// Fetched per customerId, unlike the other lists, which are fetched without an
			// argument.
			var response = await Utilities.DoGetByIdAsync<List<ContactResponse>>(Register.ReferencesExternal, customerId);
			_isExternalReferencesLoaded = response?.Data != null;
			if ((response?.Data != null))
			{
				_externalReferenceList = response.Data;
				foreach (var contactResponse in response.Data)
				{
					// A duplicate reference Id makes Add throw.
					_externalReferences.Add(contactResponse.Id, contactResponse);
				}
			}

			return _externalReferences;
		}

		#endregion


	}
}
