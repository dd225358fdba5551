/*
 * Shows the article register in a WPF window and drives its add/edit form. For the list, every
 * article gets a row Grid cloned from a XAML template, all rows are kept in myItemsOC, and the
 * visible set is paged into myItemsSearchOC in chunks of 50. That paging happens either over all
 * rows or over the indexes a search matched. For the form, taxes, units and price lists are
 * fetched once and used to fill combo boxes and one price row per price list. The form is then
 * read back into an ArticleRequest, validated, and sent as an add or a change.
 * InitializeListArticles must run before the list methods, and InitializeAddArticleTab before the
 * form methods, since both set up the shared static state the others use without null checks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using Obdalix.Handlers;
using Obdalix.Models.Register;
using RenlaNia;
using RenlaNia.Methods;
using RenlaNia.Objects.ResponseObjects;
using RenlaNia.RequestObjects;
using RenlaNia.ResponseObjects;
using Obdalix.Utilities;

namespace Obdalix.Windows.Main.Tabs
{
    #region Notes

    //OBS! Do not call this class from worker threads update the Collections to throw exceptions

    #endregion

    internal static class ArticlesTab
    {
        #region ListAll

        /// <summary>
        /// Holds every article in fetch order; its index is also the index into myItemsOC, which
        /// DrawArticlesList fills in the same order, so searching and paging use one index for
        /// both.
        /// </summary>
        public static List<Article> myItems { get; set; }
        public static ObservableCollection<Grid> myItemsOC { get; set; }
        /// <summary>
        /// Gets the same Grid objects that are in myItemsOC, not copies, so recoloring a shown row
        /// also recolors it in myItemsOC.
        /// </summary>
        public static ObservableCollection<Grid> myItemsSearchOC { get; set; }
        /// <summary>
        /// Positions in myItems that matched the last non-empty search; when empty,
        /// GetNextArticlesChunk pages through the whole unfiltered list instead.
        /// </summary>
        public static List<int> myLatestFoundIndexes;
        public static string myItemTemplate { get; set; }
        public static bool myIsShowingAllItems { get; set; }
        public static int myFilteredItemsCount { get; set; }
        public static bool myIsInitializedFlag = false;
        public static int mySelectedRowId { get; set; }
        /// <summary>
        /// Chunk size for both search results and paging; being even keeps the row stripes
        /// consistent across chunks.
        /// </summary>
        private static int myMaxNumberOfNextItems = 50;

        /// <summary>
        /// This initializer should be always be called To set up the myItemTemplate
        /// </summary>
        public static async Task InitializeListArticles(Grid anItemTemplate)
        {
            // These collections must exist before Reinitialize, FindArticles or
            // GetNextArticlesChunk run, because those methods use them without null checks.
            myItems = new List<Article>();
            myItemsOC = new ObservableCollection<Grid>();
            myItemsSearchOC = new ObservableCollection<Grid>();
            myLatestFoundIndexes = new List<int>();
            // Stored as a XAML string so DrawArticle can parse a fresh Grid from it for every row.
            myItemTemplate = XamlWriter.Save(anItemTemplate);

            myIsInitializedFlag = true;
            // Resetting this makes the next InitializeAddArticleTab refetch taxes, units and price
            // lists and save the price template again.
            myIsAddArticleInitialized = false;

            await Reinitialize();
        }

        /// <summary>
        /// This is called when ArticleTab.LIST get's initialized called from outside this static handler
        /// </summary>
        public static async Task Reinitialize(bool forceFetch = false)
        {
            myItemsOC.Clear();
            myItemsSearchOC.Clear();
            myLatestFoundIndexes.Clear();
            myIsShowingAllItems = false;

            if (myItems == null)
            {
                myItems = new List<Article>();
            }

            // The cached articles are reused unless the list is empty or a fetch is forced, but
            // every call still rebuilds all row grids below.
            if (myItems.Count == 0 || forceFetch)
            {
                myItems = new List<Article>();
                List<ArticleResponse> allArticles = await RegisterHandler.GetArticlesList(forceFetch);

                foreach (ArticleResponse anArticle in allArticles)
                {
                    myItems.Add(new Article(anArticle));
                }
            }

            myFilteredItemsCount = myItems.Count();
            // Only myItemsOC is filled here; myItemsSearchOC stays empty until FindArticles or
            // GetNextArticlesChunk copies rows into it.
            DrawArticlesList();
        }

        private static void DrawArticlesList()
        {
            int i = 0;
            foreach (Article anItem in myItems)
            {
                // The index gives the grid its name suffix and its initial stripe color.
                myItemsOC.Add(DrawArticle(anItem, i));
                i++;
            }
        }

        private static Grid DrawArticle(Article anArticle, int anIndex)
        {
            // Each article keeps a reference to its own grid, which RedrawArticleRow later
            // recolors through myItems.
            anArticle.myGrid = CurrentSession.Clone<Grid>(myItemTemplate);

            anArticle.myGrid.Name += "_" + anIndex;
            anArticle.myGrid.Visibility = System.Windows.Visibility.Visible;

            // Unlike the labels below, this one is not null-checked, so the template must contain
            // a label with this name.
            CurrentSession.FindChild<Label>(anArticle.myGrid, "ArticleListItem_RowId").Content = anArticle.myArticle.Id;

            Label numberLabel = CurrentSession.FindChild<Label>(anArticle.myGrid, "ArticleListItem_Number_Label");
            if (numberLabel != null)
            {
                numberLabel.Content = anArticle.myArticle.Number;
            }

            Label nameLabel = CurrentSession.FindChild<Label>(anArticle.myGrid, "ArticleListItem_Name_Label");
            if (nameLabel != null)
            {
                nameLabel.Content = anArticle.myArticle.Name;
            }

            Label unitLabel = CurrentSession.FindChild<Label>(anArticle.myGrid, "ArticleListItem_Unit_Label");
            if (unitLabel != null)
            {
                unitLabel.Content = anArticle.myArticle.Unit;
            }

            Label vatLabel = CurrentSession.FindChild<Label>(anArticle.myGrid, "ArticleListItem_VAT_Label");
            if (vatLabel != null)
            {
                // N0 drops the decimals, so a tax percentage of 25 is shown as "25%".
                vatLabel.Content = anArticle.myArticle.TaxPercentage.ToString("N0") + "%";
            }

            Label statusLabel = CurrentSession.FindChild<Label>(anArticle.myGrid, "ArticleListItem_Status_Label");
            if (statusLabel != null)
            {
                string tooltip = "";
                // Only the status "1" counts as active; any other value, including null, shows a
                // red "Inaktiv".
                if (anArticle.myArticle.Status == "1")
                {
                    statusLabel.Foreground = System.Windows.Media.Brushes.Green;
                    tooltip = "Aktiv";
                }
                else
                {
                    statusLabel.Foreground = System.Windows.Media.Brushes.Red;
                    tooltip = "Inaktiv";
                }

                statusLabel.Content = tooltip;
                statusLabel.ToolTip = tooltip;
            }

            //Set the backgroundcolors
            SolidColorBrush mySolid = new SolidColorBrush();
            // Odd indexes get the lighter gray (219) and even ones the darker gray (204), so index
            // 0 is dark, 1 light, 2 dark.
            if (anIndex % 2 != 0)
            {
                mySolid.Color = Color.FromRgb(219, 219, 219);//Light gray
            }
            else
            {
                mySolid.Color = Color.FromRgb(204, 204, 204);//gray
            }
            anArticle.myGrid.Background = mySolid;

            return anArticle.myGrid;
        }

        /// <summary>
        /// Refills and returns the same myItemsSearchOC instance with at most 50 rows, either the
        /// first hits of the search or, for an empty string, the first articles of the full list.
        /// </summary>
        public static ObservableCollection<Grid> FindArticles(string aSearchString)
        {
            myItemsSearchOC.Clear();
            myLatestFoundIndexes.Clear();
            myIsShowingAllItems = false;

            if (!string.IsNullOrEmpty(aSearchString))
            {
                int i = -1;
                foreach (Article anItem in myItems)
                {
                    i++;
                    // Every article is scanned and all matches recorded, but only the first chunk
                    // of them is rendered below.
                    if (anItem.SearchMe(aSearchString))
                    {
                        myLatestFoundIndexes.Add(i);
                    }
                }
                
                int j = -1;
                foreach (int index in myLatestFoundIndexes)
                {
                    j++;
                    if (j >= myMaxNumberOfNextItems)
                    {
                        break;
                    }
                    // Rows are recolored by their position j in the result, not their place in
                    // myItems, so hits at indexes 3, 4 and 9 get the colors of positions 0, 1 and
                    // 2.
                    RedrawArticleRow(index, j);
                    myItemsSearchOC.Add(myItemsOC[index]);
                }

                // Counts all hits, not just the ones shown: 120 hits give 120 here while only 50
                // rows are shown.
                myFilteredItemsCount = myLatestFoundIndexes.Count();
                // A search with no hits has no further chunks to page in.
                myIsShowingAllItems = myLatestFoundIndexes.Count == 0;
            }
            else
            {
                // An empty search leaves myLatestFoundIndexes empty, so later chunks page through
                // the full list from position 50 onward.
                int j = -1;
                foreach (Article anItem in myItems)
                {
                    j++;
                    if (j >= myMaxNumberOfNextItems)
                    {
                        break;
                    }
                    RedrawArticleRow(j, j);
                    myItemsSearchOC.Add(myItemsOC[j]);
                }
                myFilteredItemsCount = myItems.Count;
            }

            return myItemsSearchOC;
        }

        private static void RedrawArticleRow(int articleIndex, int newIndex)
        {
            //Set the backgroundcolors
            SolidColorBrush mySolid = new SolidColorBrush();
            if (newIndex % 2 != 0)
            {
                mySolid.Color = System.Windows.Media.Color.FromRgb(219, 219, 219);//Light gray
            }
            else
            {
                mySolid.Color = System.Windows.Media.Color.FromRgb(204, 204, 204);//gray
            }

            myItems[articleIndex].myGrid.Background = mySolid;
        }

        public static ObservableCollection<Grid> GetNextArticlesChunk()
        {
            // The loop bound is re-evaluated each pass and grows with myItemsSearchOC.Count as
            // rows are added, so this counter is what ends a chunk. For example, with 120 items
            // and 50 shown, rows 50 to 99 are added and the 51st pass breaks. The next call adds
            // 100 to 119 and then marks everything shown.
            int collectionItemCount = -1; //Limits outer

            if (myLatestFoundIndexes.Count == 0)
            {
                for (int i = myItemsSearchOC.Count; i < (myItemsSearchOC.Count + myMaxNumberOfNextItems); i++)
                {
                    collectionItemCount++;

                    if (i < myItemsOC.Count)
                    {
                        if (collectionItemCount >= myMaxNumberOfNextItems)
                        {
                            break;
                        }
                        // The counter restarts at 0 each chunk; because the chunk size is even,
                        // its parity matches each row's overall position, and an odd chunk size
                        // would break the stripes.
                        RedrawArticleRow(i, collectionItemCount);
                        myItemsSearchOC.Add(myItemsOC[i]);
                    }
                    else
                    {
                        // When the count is an exact multiple of 50, for example 100 items, the
                        // second chunk ends on the counter guard without setting this flag, and
                        // the third call adds nothing and sets it.
                        myIsShowingAllItems = true;
                        break;
                    }
                }
            }
            else
            {
                for (int i = myItemsSearchOC.Count; i < (myItemsSearchOC.Count + myMaxNumberOfNextItems); i++)
                {
                    collectionItemCount++;

                    // Here i counts the hits already shown, so it indexes myLatestFoundIndexes
                    // rather than myItemsOC.
                    if (i < myLatestFoundIndexes.Count)
                    {
                        if (collectionItemCount >= myMaxNumberOfNextItems)
                        {
                            break;
                        }

                        int articleIndex = myLatestFoundIndexes[i];
                        RedrawArticleRow(articleIndex, collectionItemCount);
                        myItemsSearchOC.Add(myItemsOC[articleIndex]);
                    }
                    else
                    {
                        myIsShowingAllItems = true;
                        break;
                    }
                }
            }

            return myItemsSearchOC;
        }
        #endregion

        #region Add/Edit

        /// <summary>
        /// Set by InitializeAddArticleTab and read by SaveUpdateArticle to choose between changing
        /// an article and adding one.
        /// </summary>
        private static bool CreateArticle_IsEdit = false;
        private static bool myIsAddArticleInitialized = false;
        public static Grid myAddArticleGrid;
        
        private static string myAddArticlePriceTemplate { get; set; }
        private static Dictionary<int, PriceListResponse> myPriceLists { get; set; }
        private static Dictionary<decimal, TaxResponse> myTaxes { get; set; }
        private static Dictionary<string, UnitResponse> myUnits { get; set; }

        public static async Task InitializeAddArticleTab(Grid grid, Label label, int anArticleId)
        {
            myAddArticleGrid = grid;

            // Lookups, combo box sources and the price template are captured only the first time
            // after InitializeListArticles resets the flag, even though the form grid is replaced
            // on every call.
            if (!myIsAddArticleInitialized)
            {
                await FetchAddArticleItems();
                FillArticleAddItems();
                myIsAddArticleInitialized = true;

                //Save the prictemplate
                Grid priceTemplate = CurrentSession.FindChild<Grid>(myAddArticleGrid, "AddArticle_ArticlePrice_Template");
                // The template is hidden before it is saved, so clones start hidden;
                // FillArticleFields makes each clone visible.
                priceTemplate.Visibility = System.Windows.Visibility.Hidden;
                myAddArticlePriceTemplate = XamlWriter.Save(priceTemplate);
            }

            ArticleResponse article = new ArticleResponse();
            //adding new
            if (anArticleId <= 0)
            {
                // A new article starts from the server draft, or an empty one if there is none;
                // the defaults then overwrite its account, tax and unit whatever the draft
                // contained.
                article = await RegisterHandler.GetAddArticle() ?? new ArticleResponse();
                SetDefaultArticleValues(ref article);
            }
            else
            {
                article = await RegisterHandler.GetArticle(anArticleId, true, true);
            }


            if (article == null)
            {
                article = new ArticleResponse();
            }

            // Edit mode needs the fetched article to carry the requested id; a failed or
            // mismatched fetch falls back to an empty new-article form, so saving it would add
            // rather than change.
            if (anArticleId > 0 && article.Id == anArticleId)
            {
                CreateArticle_IsEdit = true;
                label.Content = article.Name;
            }
            else
            {
                label.Content = "Ny artikel";
                CreateArticle_IsEdit = false;
            }

            FillArticleFields(article);
        }
        
        private static void SetDefaultArticleValues(ref ArticleResponse article)
        {
            article.AccountNumber = "3001";
            article.TaxPercentage = new decimal(25);
            article.Unit = "st";
        }
 
        private static async Task FetchAddArticleItems()
        {
            // Keys are the tax percentage, unit name and price list Id, which FillArticleFields
            // uses to find an article's current values.
            myTaxes = new Dictionary<decimal, TaxResponse>();
            myUnits = new Dictionary<string, UnitResponse>();
            myPriceLists = new Dictionary<int, PriceListResponse>();

            //Get all all taxes
            APIResponse<List<TaxResponse>> taxResponse = await RenlaNia.Methods.Utilities.DoGetAsync(Register.GetTaxes);
            if (taxResponse != null && taxResponse.Data.Count > 0)
            {
                foreach (TaxResponse taxObj in taxResponse.Data)//Remove dups
                {
                    // The first tax with a given percentage wins and later duplicates are dropped;
                    // units are handled the same way by name.
                    if (!myTaxes.ContainsKey(taxObj.Percentage))
                    {
                        myTaxes.Add(taxObj.Percentage, taxObj);
                    }
                }
            }

            //Get all all units
            APIResponse<List<UnitResponse>> unitResponse = await RenlaNia.Methods.Utilities.DoGetAsync(Register.GetUnits);
            if (unitResponse != null && unitResponse.Data.Count > 0)
            {
                foreach (UnitResponse unitObj in unitResponse.Data)//Remove dups
                {
                    if (!myUnits.ContainsKey(unitObj.Name))
                    {
                        myUnits.Add(unitObj.Name, unitObj);
                    }
                }
            }

            //Get all all pricelists
            APIResponse<List<PriceListResponse>> priceListResponse = await RenlaNia.Methods.Utilities.DoGetAsync(Register.GetPriceLists);
            if (priceListResponse != null && priceListResponse.Data.Count > 0)
            {
                foreach (PriceListResponse priceListObj in priceListResponse.Data)
                {
                    // Unlike taxes and units, there is no duplicate check here, so a repeated
                    // price list Id makes Dictionary.Add throw ArgumentException.
                    myPriceLists.Add(priceListObj.Id, priceListObj);
                }
            }

            //We need the accounts in VoucherController
            if (CurrentSession.myCurrentBookKeepingAccounts == null || CurrentSession.myCurrentBookKeepingAccounts.Count == 0)
            {
                // FillArticleFields and FindBookKeepingAccount look accounts up in this session
                // cache, so it is loaded here when empty.
                await Tabs.NewVoucherTab.InitializeBookKeepingAccounts();
            }
        }

        private static void FillArticleAddItems()
        {
            ComboBox unitItem = CurrentSession.FindChild<ComboBox>(myAddArticleGrid, "AddArticle_ArticleUnit_ComboBox");
            if (unitItem != null)
            {
                // The combo boxes list the dictionary values, and FillArticleFields selects by
                // passing those same instances.
                unitItem.ItemsSource = myUnits.Values;
            }
            ComboBox taxItem = CurrentSession.FindChild<ComboBox>(myAddArticleGrid, "AddArticle_ArticleVAT_ComboBox");
            if (taxItem != null)
            {
                taxItem.ItemsSource = myTaxes.Values;
            }
        }

        /// <summary>
        /// Fills the form from an article and rebuilds the price rows; a null article leaves the
        /// form as it was.
        /// </summary>
        public static void FillArticleFields(ArticleResponse article)
        {
            if (article == null)
            {
                return;
            }
            //Fill fields
            CurrentSession.FindChild<TextBox>(myAddArticleGrid, "AddArticle_ArticleId_TextBox").Text = article.Id + "";

            TextBox numberBox = CurrentSession.FindChild<TextBox>(myAddArticleGrid, "AddArticle_ArticleNumber_TextBox");
            CurrentSession.FillTextBox(myAddArticleGrid, numberBox, article.Number);

            TextBox nameBox = CurrentSession.FindChild<TextBox>(myAddArticleGrid, "AddArticle_ArticleName_TextBox");
            CurrentSession.FillTextBox(myAddArticleGrid, nameBox, article.Name);

            ComboBox taxBox = CurrentSession.FindChild<ComboBox>(myAddArticleGrid, "AddArticle_ArticleVAT_ComboBox");
            // The tax is selected only when its percentage matches a fetched tax; for example, 25
            // with no 25% tax available leaves the combo box unchanged.
            if (myTaxes.ContainsKey(article.TaxPercentage))
            {
                CurrentSession.FillComboBox(myAddArticleGrid, taxBox, myTaxes[article.TaxPercentage]);
            }

            //Check if the accountNumber exist
            string accountNumber = article.AccountNumber;
            // An empty or unknown account number leaves the account fields and their overlays as
            // they were.
            if (!string.IsNullOrEmpty(accountNumber) && CurrentSession.myCurrentBookKeepingAccounts.ContainsKey(accountNumber))
            {
                ObjectResponse BookKeepingAccount = CurrentSession.myCurrentBookKeepingAccounts[accountNumber];
                TextBox addArticleAccount = CurrentSession.FindChild<TextBox>(myAddArticleGrid, "AddArticle_ArticleAccountNumber_TextBox");
                TextBox addArticleAccountDescription = CurrentSession.FindChild<TextBox>(myAddArticleGrid, "AddArticle_ArticleAccountTitle_TextBox");
                ComboBox addArticleAccountCB = CurrentSession.FindChild<ComboBox>(myAddArticleGrid, "AddArticle_ArticleAccount_ComboBox");

                CurrentSession.FillTextBox(myAddArticleGrid, addArticleAccount, BookKeepingAccount.Name);
                CurrentSession.FillTextBox(myAddArticleGrid, addArticleAccountDescription, BookKeepingAccount.Description);
                CurrentSession.FillComboBox(myAddArticleGrid, addArticleAccountCB, BookKeepingAccount);

                Label accountOverlay = CurrentSession.FindChild<Label>(myAddArticleGrid, "AddArticle_ArticleAccount_AccountOverlay");
                Label overlayDesc = CurrentSession.FindChild<Label>(myAddArticleGrid, "AddArticle_ArticleAccount_AccountDescriptionOverlay");
                accountOverlay.Visibility = System.Windows.Visibility.Hidden;
                overlayDesc.Visibility = System.Windows.Visibility.Hidden;
            }

            //Unit
            ComboBox unitBox = CurrentSession.FindChild<ComboBox>(myAddArticleGrid, "AddArticle_ArticleUnit_ComboBox");
            if (!string.IsNullOrEmpty(article.Unit) && myUnits.ContainsKey(article.Unit))
            {
                CurrentSession.FillComboBox(myAddArticleGrid, unitBox, myUnits[article.Unit]);
            }

            //Artikel beskrivning
            TextBox descriptionBox = CurrentSession.FindChild<TextBox>(myAddArticleGrid, "AddArticle_ArticleDescription_TextBox");
            CurrentSession.FillTextBox(myAddArticleGrid, descriptionBox, article.InternalDescription);
            
            //Loop throuh the Pricelists
            ItemsControl priceControl = CurrentSession.FindChild<ItemsControl>(myAddArticleGrid, "AddArticle_ArticlePricesControl");

            int counter = 0;
            ObservableCollection<Grid> PriceRows = new ObservableCollection<Grid>();
            // There is one row per fetched price list, including lists with no price for this
            // article, which show 0.00.
            foreach (KeyValuePair<int, PriceListResponse> pair in myPriceLists)
            {
                Grid priceRow = CurrentSession.Clone<Grid>(myAddArticlePriceTemplate);
                priceRow.Name += "_" + counter;
                priceRow.Visibility = System.Windows.Visibility.Visible;

                decimal p1 = 0; 
                decimal p2 = 0;
                GetArticlePrice(article, pair.Key, out p1, out p2);                

                // Holds the price list Id as a boxed int, which GetArticle casts back with (int),
                // so it must stay an int.
                CurrentSession.FindChild<Label>(priceRow, "AddArticle_ArticlePrice_RowID").Content = pair.Key;
                CurrentSession.FindChild<Label>(priceRow, "AddArticle_ArticlePrice_PriceListName_Label").Content = pair.Value.Name;
                CurrentSession.FindChild<Label>(priceRow, "AddArticle_ArticlePrice_Currency_Label").Content = pair.Value.Currency;

                SetArticlePrices(priceRow, p1, p2);

                PriceRows.Add(priceRow);
                counter++;
            }

            // Replaces any previous price rows as a whole.
            priceControl.ItemsSource = PriceRows;
        }

        /// <summary>
        /// After a tax change, each row's gross price is recomputed from its net Price1 and both
        /// boxes are rewritten; for example, 100 with 12% tax becomes 112.00.
        /// </summary>
        public static void RecalcArticlePrices(TaxResponse tax)
        {
            ItemsControl priceControl = CurrentSession.FindChild<ItemsControl>(myAddArticleGrid, "AddArticle_ArticlePricesControl");
            foreach (var priceRowObj in priceControl.Items)
            {
                TextBox priceBox = CurrentSession.FindChild<TextBox>(priceRowObj as Grid, "AddArticle_ArticlePrice_Price1_TextBox");
                ChangeArticlePrice(priceBox, tax, false);
            }
        }

        /// <summary>
        /// Both prices are formatted with two decimals, so 112 becomes "112.00"; the flags let the
        /// caller leave a box untouched.
        /// </summary>
        public static void SetArticlePrices(Grid priceRow, decimal p1, decimal p2, bool setBox1 = true, bool setBox2 = true)
        {
            if (setBox1)
            {
                CurrentSession.FindChild<TextBox>(priceRow, "AddArticle_ArticlePrice_Price1_TextBox").Text = p1.ToString("0.00");
            }
            if (setBox2)
            {
                CurrentSession.FindChild<TextBox>(priceRow, "AddArticle_ArticlePrice_Price2_TextBox").Text = p2.ToString("0.00");
            }
        }

        public static void ChangeArticlePrice(TextBox tb, TaxResponse tax, bool isTextBoxSender)
        {
            //Get value
            decimal priceVal = decimal.Zero;
            // Parsing follows the current culture; text that does not parse, such as an empty box,
            // leaves both prices unchanged.
            if (!decimal.TryParse(tb.Text, out priceVal))
            {
                return;
            }

            // For example, a 25% tax gives a markup of 1.25.
            decimal TaxMarkUp = decimal.One + (tax.Percentage / 100);

            decimal p1 = decimal.Zero;
            decimal p2 = decimal.Zero;

            bool p1set = false;
            bool p2set = false;

            // Any box whose name lacks "Price1" is treated as the gross price box.
            if (tb.Name.Contains("Price1"))
            {
                p1 = priceVal;
                p2 = (priceVal * TaxMarkUp);
                p2set = true;
            }
            else
            {
                p2 = priceVal;
                // For example, a gross price of 125 at 25% gives a net price of 125 / 1.25 = 100.
                p1 = (priceVal / TaxMarkUp);
                p1set = true;
            }

            //dont set textBox sender
            if (!isTextBoxSender)
            {
                // When the user is typing, only the other box is set, because rewriting the sender
                // would replace the typed text with the formatted value.
                p1set = true;
                p2set = true;
            }

            // This relies on the text box's direct parent being the price row Grid.
            SetArticlePrices(tb.Parent as Grid, p1, p2, p1set, p2set);
        }
 
        /// <summary>
        /// The stored price is the net one and the gross price is derived from the article's tax;
        /// the first entry for the price list wins, and zeros are returned when there is none.
        /// </summary>
        private static void GetArticlePrice(ArticleResponse article, int priceListId, out decimal price1, out decimal price2)
        {
            price1 = decimal.Zero;
            price2 = decimal.Zero;

            if (article == null || article.ArticlePrices == null || article.ArticlePrices.Count == 0)
            {
                return;
            }

            decimal TaxMarkUp = decimal.One + (article.TaxPercentage / 100);
            foreach (ArticlePriceResponse artPrice in article.ArticlePrices)
            {
                if (artPrice.PriceListId == priceListId)
                {
                    price1 = artPrice.Price;
                    price2 = (artPrice.Price * TaxMarkUp);
                    break;
                }
            }
        }

        #region BookKeepingAccount accounting
        /// <summary>
        /// Fills the account dropdown from a number or description search; it returns true only
        /// when a result was written into the fields automatically.
        /// </summary>
        public static bool FindBookKeepingAccount(string aSearchString, bool isDescriptionSearch = false)
        {
            Grid parentGrid = myAddArticleGrid;
            List<ObjectResponse> accounts = CurrentSession.FindBookKeepingAccounts(aSearchString, isDescriptionSearch);

            ComboBox addArticleAccountCB = CurrentSession.FindChild<ComboBox>(parentGrid, "AddArticle_ArticleAccount_ComboBox");
            // The dropdown opens only for 1 to 200 matches; no matches or more than 200 close it.
            if (accounts.Count <= 200 && accounts.Count > 0)
            {
                addArticleAccountCB.ItemsSource = accounts;
                addArticleAccountCB.IsDropDownOpen = true;
                addArticleAccountCB.SelectedIndex = -1;
            }
            else
            {
                addArticleAccountCB.IsDropDownOpen = false;
            }

            TextBox addArticleAccountDescription = CurrentSession.FindChild<TextBox>(parentGrid, "AddArticle_ArticleAccountTitle_TextBox");
            TextBox addArticleAccount = CurrentSession.FindChild<TextBox>(parentGrid, "AddArticle_ArticleAccountNumber_TextBox");
            // With exactly two results, and either a four-character number or a description
            // search, the first result is taken and the dropdown closed.
            if (accounts.Count == 2)
            {
                if (aSearchString.Length == 4 || isDescriptionSearch)
                {
                    addArticleAccountCB.IsDropDownOpen = false;
                    addArticleAccount.Text = accounts[0].Name;
                    addArticleAccountDescription.Text = accounts[0].Description;
                    return true;
                }
            }
            else if (isDescriptionSearch)
            {
                // A description search clears the number box, and a number search clears the
                // description box.
                addArticleAccount.Text = "";
            }
            else
            {
                addArticleAccountDescription.Text = "";
            }

            return false;
        }
        #endregion 

        /// <summary>
        /// Reads the form filled by FillArticleFields back into a request, so
        /// InitializeAddArticleTab must have run first.
        /// </summary>
        public static ArticleRequest GetArticle()
        {
            ArticleRequest aRequest = new ArticleRequest();

            TextBox IdBox = CurrentSession.FindChild<TextBox>(myAddArticleGrid, "AddArticle_ArticleId_TextBox");
            int intVal = 0;
            // An Id that does not parse leaves the request's default; a new article shows "0"
            // here.
            if (Int32.TryParse(IdBox.Text, out intVal))
            {
                aRequest.Id = intVal;
            }

            TextBox numberBox = CurrentSession.FindChild<TextBox>(myAddArticleGrid, "AddArticle_ArticleNumber_TextBox");
            aRequest.Number = numberBox.Text;


            TextBox nameBox = CurrentSession.FindChild<TextBox>(myAddArticleGrid, "AddArticle_ArticleName_TextBox");
            aRequest.Name = nameBox.Text;


            TextBox accountBox = CurrentSession.FindChild<TextBox>(myAddArticleGrid, "AddArticle_ArticleAccountNumber_TextBox");
            aRequest.AccountNumber = accountBox.Text;


            ComboBox taxBox = CurrentSession.FindChild<ComboBox>(myAddArticleGrid, "AddArticle_ArticleVAT_ComboBox");
            TaxResponse tax = taxBox.SelectedItem as TaxResponse;
            if (tax != null)
            {
                aRequest.TaxPercentage = tax.Percentage;
            }


            ComboBox unitBox = CurrentSession.FindChild<ComboBox>(myAddArticleGrid, "AddArticle_ArticleUnit_ComboBox");
            // Takes the combo box text, so either a selected or a typed unit name is sent.
            aRequest.Unit = unitBox.Text;


            TextBox descBox = CurrentSession.FindChild<TextBox>(myAddArticleGrid, "AddArticle_ArticleDescription_TextBox");
            aRequest.InternalDescription = descBox.Text;


            aRequest.ArticlePrices = new List<ArticlePriceRequest>();
            ItemsControl priceControl = CurrentSession.FindChild<ItemsControl>(myAddArticleGrid, "AddArticle_ArticlePricesControl");
            // Sends one price per row with only the net Price1; Price2 is not sent.
            foreach (var priceRowObj in priceControl.Items)
            {
                ArticlePriceRequest priceReq = new ArticlePriceRequest();
                Grid priceRow = priceRowObj as Grid;
                //Id
                Label rowIDBox = CurrentSession.FindChild<Label>(priceRow, "AddArticle_ArticlePrice_RowID");
                priceReq.PriceListId = (int)rowIDBox.Content;

                //Price 1
                TextBox pr1Box = CurrentSession.FindChild<TextBox>(priceRow, "AddArticle_ArticlePrice_Price1_TextBox");
                decimal priceVal = decimal.Zero;
                // A price that does not parse leaves the request's default, and the row is still
                // sent.
                if (decimal.TryParse(pr1Box.Text, out priceVal))
                {
                    priceReq.Price = priceVal;
                }
                aRequest.ArticlePrices.Add(priceReq);
            }

            return aRequest;
        }

        /// <summary>
        /// All failures are collected rather than stopping at the first, except for a null request.
        /// </summary>
        private static bool ValidateArticle(ref ArticleRequest request, ref List<String> someErrors)
        {
            bool isValid = true;

            if (request == null)
            {
                someErrors.Add("Ogiltig artikel");
                return false;
            }

            if (String.IsNullOrEmpty(request.Name) || request.Name.Length < 2)
            {
                isValid = false;
                someErrors.Add("Ange ett artikelnamn på minst 2 tecken");
            }

            if (String.IsNullOrEmpty(request.Number))
            {
                isValid = false;
                someErrors.Add("Ange ett artikelnummer");
            }

            // Only the length is checked: "3001" passes and "301" fails, but the characters are
            // not checked to be digits.
            if (String.IsNullOrEmpty(request.AccountNumber) || request.AccountNumber.Length != 4)
            {
                isValid = false;
                someErrors.Add("Ange ett kontonummer på fyra siffror");
            }

            if (String.IsNullOrEmpty(request.Unit))
            {
                isValid = false;
                someErrors.Add("Ange en enhet");
            }

            // The prices are empty when no price lists were fetched, because rows come only from
            // myPriceLists.
            if (request.ArticlePrices == null || request.ArticlePrices.Count == 0)
            {
                isValid = false;
                someErrors.Add("Inga priser kunde skapas.");
            }

            return isValid;
        }

        /// <summary>
        /// Validates the request and, if it passes, sends it synchronously as a change or an add.
        /// </summary>
        public static APIResponse<ArticleResponse> SaveUpdateArticle(ArticleRequest request)
        {
            List<string> someErrors = new List<string>();
            APIResponse<ArticleResponse> articleResponse = new APIResponse<ArticleResponse>();
            if (ValidateArticle(ref request, ref someErrors))
            {
                // Uses the mode set by the last InitializeAddArticleTab call.
                if (CreateArticle_IsEdit)
                {
                    articleResponse = Register.ChangeArticle(request, CurrentSession.myCurrentUserEmail);
                }
                else
                {
                    articleResponse = Register.AddArticle(request, CurrentSession.myCurrentUserEmail);
                }
            }
            else if (someErrors.Count > 0 && articleResponse.Errors == null)
            {
                // On validation failure nothing is sent, and the returned response carries only
                // the validation messages as its errors.
                articleResponse.Errors = new List<ErrorResponse>();
                foreach (string someError in someErrors)
                {
                    ErrorResponse error = new ErrorResponse();
                    error.Message = someError;
                    articleResponse.Errors.Add(error);
                }
            }

            return articleResponse;
        }
        #endregion
    }
}
