/*
 * Holds app-wide session state in static properties, plus helpers used across windows.
 * SelectCompany changes the company: it activates the company through RenlaNia when needed, copies
 * its credentials into RenlaNia.Connection and reloads myCurrentAccountings. The search helpers
 * filter account and dimension lists by prefix or substring. The Find helpers walk the WPF visual
 * tree to locate controls by type and name. FillTextBox and FillComboBox pair each input with a
 * placeholder label through a naming rule. Account files are written with BinaryFormatter and read
 * back record by record with NrbfDecoder.
 */
using Obdalix.Windows;
using RenlaNia;
using RenlaNia.RequestObjects;
using RenlaNia.ResponseObjects;
using Obdalix.Models;
using System;
using System.Collections.Generic;
using System.Formats.Nrbf;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml;

namespace Obdalix.Utilities
{
    static class CurrentSession
    {
        public static List<CompanyResponse> myCompanies { get; set; }
        public static CompanyResponse myCurrentCompany { get; set; }
        /// <summary>
        /// Keyed by each accounting's Id. SelectCompany replaces it as a whole only when loading
        /// succeeds, so it holds the accountings from the last successful load.
        /// </summary>
        public static Dictionary<int, AccountingResponse> myCurrentAccountings { get; set; }
        public static AccountingResponse myCurrentAccounting { get; set; }
        public static Dictionary<string, ObjectResponse> myCurrentBookKeepingAccounts { get; set; }
        public static Dictionary<string, ObjectResponse> myCurrentStandardAccounts { get; set; }
        public static LoadingWindow myLoadingWindow { get; set; }
        public static string myCurrentAccountFilePath { get; set; }
        public static Account myActiveAccount { get; set; }
        public static string myCurrentUserEmail { get; set; }
        /// <summary>
        /// Passed to RenlaNia.Company.ActivateCompany in SelectCompany, so it must be assigned
        /// before a company that is not yet activated is selected.
        /// </summary>
        public static LoginRequest myLoginRequest { get; set; }

        /// <summary>
        /// Matching ignores case. By default an account is kept when its Name starts with the
        /// search text; with isDescriptionSearch it is kept when its Description contains the text
        /// anywhere. For example "19" keeps an account named "1910". Every account needs a non-null
        /// Name (or Description in description mode), and the search text must not be null. Results
        /// follow the dictionary's enumeration order. When no accounts are loaded the list holds
        /// only the entry added below.
        /// </summary>
        public static List<ObjectResponse> FindBookKeepingAccounts(string aSearchString, bool isDescriptionSearch = false)
        {
            List<ObjectResponse> aNewList = new List<ObjectResponse>();

            if (myCurrentBookKeepingAccounts != null)
            {
                foreach (KeyValuePair<string, ObjectResponse> accountPair in myCurrentBookKeepingAccounts)
                {
                    if (!isDescriptionSearch)
                    {
                        if (accountPair.Value.Name.ToUpper().StartsWith(aSearchString.ToUpper()))
                        {
                            aNewList.Add(accountPair.Value);
                        }
                    }
                    else
                    {
                        if (accountPair.Value.Description.ToUpper().Contains(aSearchString.ToUpper()))
                        {
                            aNewList.Add(accountPair.Value);
                        }
                    }
                }
            }

            #region BAS = -1
            // A synthetic entry with Id "-1" and Name "BAS" is always appended last, whatever
            // matched. Callers must check the Id to tell it apart from a real account.
            ObjectResponse newBAS = new ObjectResponse();
            newBAS.Description = "Bläddra i kontoplanen";
            newBAS.Id = "-1";
            newBAS.Name = "BAS";
            aNewList.Add(newBAS);
            #endregion

            return aNewList;
        }

        /// <summary>
        /// Keeps an item when its Id text, lowered Name or lowered Description starts with the
        /// lowered search text. A null Name or Description counts as empty, and an empty search
        /// keeps every item. Example: "30" keeps an item whose Id text is "3010", and "sa" keeps
        /// one named "Sales".
        /// </summary>
        public static List<DimensionResponse> SearchDimensions(string aSearchString, List<DimensionResponse> someItems)
        {
            List<DimensionResponse> aNewList = new List<DimensionResponse>();
            string anItemName = "";
            string anItemId = "";
            string aDescriptionItem = "";
            string aSearchStringLowered = aSearchString.ToLower();

            foreach(DimensionResponse anItem in someItems)
            {
                // Name and Description are reset on each pass so a null field does not carry over
                // the previous item's text. The Id is always overwritten a few lines down.
                anItemName = aDescriptionItem = "";
                if (anItem.Name != null)
                {
                    anItemName = anItem.Name.ToLower();
                }
                // The Id text is compared as it is, without lowering, unlike the string Ids in the
                // ObjectResponse overload.
                anItemId = anItem.Id.ToString();

                if (anItem.Description != null)
                {
                    aDescriptionItem = anItem.Description.ToLower();
                }

                if (anItemId.StartsWith(aSearchStringLowered) || anItemName.StartsWith(aSearchStringLowered) || aDescriptionItem.StartsWith(aSearchStringLowered))
                {
                    aNewList.Add(anItem);
                }
            }
            return aNewList;
        }

        /// <summary>
        /// Uses the same prefix rule as the DimensionResponse overload, for ObjectResponse items
        /// whose string Id may be null. A null Id, Name or Description counts as empty text.
        /// </summary>
        public static List<ObjectResponse> SearchDimensions(string aSearchString, List<ObjectResponse> someItems)
        {
            List<ObjectResponse> aNewList = new List<ObjectResponse>();
            string anItemName = "";
            string anItemId = "";
            string aDescriptionItem = "";
            string aSearchStringLowered = aSearchString.ToLower();

            foreach (ObjectResponse anItem in someItems)
            {
                anItemName = anItemId = aDescriptionItem = "";
                if (anItem.Name != null)
                {
                    anItemName = anItem.Name.ToLower();
                }

                if (anItem.Id != null)
                {
                    anItemId = anItem.Id.ToLower();
                }

                if (anItem.Description != null)
                {
                    aDescriptionItem = anItem.Description.ToLower();
                }

                if (anItemId.StartsWith(aSearchStringLowered) || anItemName.StartsWith(aSearchStringLowered) || aDescriptionItem.StartsWith(aSearchStringLowered))
                {
                    aNewList.Add(anItem);
                }
            }
            return aNewList;
        }

        /// <summary>
        /// Returns false without touching the disk when the path is null or empty or the account is
        /// null. Otherwise it writes the whole Account object graph with BinaryFormatter and
        /// returns true. FileMode.Create replaces any existing file, and FileShare.None keeps other
        /// handles out until the stream closes. File errors are not caught here.
        /// </summary>
        public static bool SerializeAccountInfo(string aFilePath, Account anAccount)
        {
            if(string.IsNullOrEmpty(aFilePath) || anAccount == null)
            {
                return false;
            }
            BinaryFormatter bf = new BinaryFormatter();
            using (Stream writer = new FileStream(aFilePath, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                bf.Serialize(writer, anAccount);
            }
            return true;
        }

        /// <summary>
        /// Reads a file written by SerializeAccountInfo. FileMode.Open requires the file to exist,
        /// and nothing here catches errors from opening or decoding it.
        /// </summary>
        public static Account DeserializeAccountInfo(string aFilePath)
        {
            // The file is read as records, so no type that it names is created; only the
            // account's own fields are taken from it.
            using (Stream reader = new FileStream(aFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                ClassRecord record = NrbfDecoder.DecodeClassRecord(reader);
                // These lookup names must match what SerializeAccountInfo writes for the
                // auto-properties of Account and AccountSettings. Renaming any of those properties
                // without updating these strings makes the lookups fail.
                Account loadedAccount = new Account { myUsername = record.GetString("<myUsername>k__BackingField"), myPassword = record.GetString("<myPassword>k__BackingField") };
                // Relies on the Account constructor having already created mySettings. The nested
                // settings record is read using the same naming rule.
                loadedAccount.mySettings.mySavePasswordFlag = record.GetClassRecord("<mySettings>k__BackingField").GetBoolean("<mySavePasswordFlag>k__BackingField");
                return loadedAccount;
            }
        }

        public static string CurrentSystemVersion { get; set; }

        /// <summary>
        /// Shows a message and returns false when the company is null, activation fails or
        /// accountings cannot be loaded. Returns true once myCurrentCompany, the Connection
        /// credentials and myCurrentAccountings all refer to the selected company. The steps run in
        /// this order: activate, store the company, set credentials, load accountings.
        /// </summary>
        public static bool SelectCompany(CompanyResponse aSelectedCompany)
        {
            if (aSelectedCompany == null)
            {
                MessageBox.Show("Selected company is NULL.");
                return false;
            }
            // Only a company that is not yet activated goes to ActivateCompany. The response's
            // Data then replaces the passed-in object, so the stored company and the credentials
            // below come from the activated copy.
            if (!aSelectedCompany.Activated)
            {
                var activateCompanyResponse = RenlaNia.Company.ActivateCompany(myLoginRequest, aSelectedCompany.Id);
                if (activateCompanyResponse == null || activateCompanyResponse.Errors.Count > 0)
                {
                    MessageBox.Show($"Ett fel uppstod vid aktiveringen av bolaget '{aSelectedCompany.Name}'.");
                    return false;
                }
                aSelectedCompany = activateCompanyResponse.Data;
            }
            
            #region  Set current company
            myCurrentCompany = aSelectedCompany;

            #region Connection credentials
            // GetAccountings below takes no company argument. These static Connection values are
            // set from the selected company just before it runs.
            RenlaNia.Connection.API_KEY = aSelectedCompany.APIKey;
            RenlaNia.Connection.PASSWORD = aSelectedCompany.Password;
            RenlaNia.Connection.USERNAME = aSelectedCompany.Login;
            #endregion
            #region GetAccountings
            var getAccountingsResponse = RenlaNia.BookKeeping.GetAccountings();
            var newList = new Dictionary<int, AccountingResponse>();
            // On this path the method returns false after myCurrentCompany and the Connection
            // credentials have already been switched, while myCurrentAccountings keeps its
            // previous value. The message puts each error on its own line after a blank line: one
            // error gives "ERROR: ", an empty line, then "E1 - Not found".
            if (getAccountingsResponse == null || getAccountingsResponse.Errors.Count > 0)
            {
                string aErrorMessage = "ERROR: ";
                if(getAccountingsResponse == null)
                {
                    aErrorMessage += "GetAccountings - result (NULL)";
                }
                else
                {
                    aErrorMessage += "\n";
                    foreach (ErrorResponse error in getAccountingsResponse.Errors)
                    {
                        aErrorMessage += "\n";
                        aErrorMessage += $"{error.Code} - {error.Message}";
                    }
                }
                MessageBox.Show(aErrorMessage);
                return false;
            }
            // Dictionary.Add throws ArgumentException when two accountings share an Id, and the
            // method then ends with that exception instead of returning false.
            foreach (var accounting in getAccountingsResponse.Data)
            {
                newList.Add(accounting.Id, accounting);
            }
            myCurrentAccountings = newList;
            #endregion
            #endregion
            return true;
        }

        /// <summary>
        /// Builds a new, independent element tree from a XAML string, such as one produced by
        /// XamlWriter.Save, and casts its root to T. A root of another type causes an
        /// InvalidCastException. GenericSearchHandler uses this to copy its template Grid.
        /// </summary>
        public static T Clone<T>(string template)
        {
            return (T)XamlReader.Load(XmlReader.Create(new StringReader(template)));
        }

        /// <summary>
        /// Splits the name on underscores and returns the first part that parses as an int. For
        /// example "Row_12_Amount" gives 12 and "Row_3_7" gives 3. When no part is numeric it shows
        /// a message box and returns -1, so callers treat -1 as no index.
        /// </summary>
        public static int FindIdFromName(string aName)
        {
            int aRowId = -1;
            string[] nameArray = aName.Split('_');
            foreach (string stringPart in nameArray)
            {
                int parsedId;
                if(int.TryParse(stringPart, out parsedId))
                {
                    aRowId = parsedId;
                    break;
                }
            }
            if(aRowId == -1)
            {
                MessageBox.Show($"{aName} is not a valid element name. Missing an index.");
            }
            return aRowId;
        }

        /// <summary>
        /// Returns the text after the last underscore without parsing it. "Account_1910" gives
        /// "1910", and a name without underscores comes back whole.
        /// </summary>
        public static string FindStringIdFromName(string aName)
        {
            string[] nameArray = aName.Split('_');
            return nameArray[nameArray.Length - 1];
        }

        /// <summary>
        /// Depth-first search of the visual tree for the first descendant of type T. With a
        /// childName, a T matches only when its Name equals childName, or contains it when contains
        /// is true; a T that does not match is searched further down. Without a childName, the
        /// first T found in depth-first order is returned. Returns null when parent is null or
        /// nothing matches.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string childName, bool contains = false) where T : DependencyObject
        {
            if (parent == null)
            {
                return null;
            }
            T foundChild = null;
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child as T == null)
                {
                    foundChild = FindChild<T>(child, childName, contains);
                    if (foundChild != null)
                    {
                        break;
                    }
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    var frameworkElement = child as FrameworkElement;
                    bool foundElement = false;
                    // A T that is not a FrameworkElement has no Name to compare. It is skipped and
                    // its descendants are not searched.
                    if (frameworkElement == null)
                    {
                        continue;
                    }
                    if (contains)
                    {
                        if (frameworkElement.Name.Contains(childName))
                        {
                            foundElement = true;
                        }
                    }
                    else if (frameworkElement.Name == childName)
                    {
                        foundElement = true;
                    }
                    if (foundElement)
                    {
                        foundChild = (T)child;
                        break;
                    }
                    else
                    {
                        foundChild = FindChild<T>(child, childName, contains);
                        if (foundChild != null)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    foundChild = (T)child;
                    break;
                }
            }
            return foundChild;
        }

        /// <summary>
        /// Collects every match into result, which the caller must create, using the same rules as
        /// FindChild. With a childName, each FrameworkElement of type T is checked and then
        /// searched further, so nested matches are all added, parent before child. Without a
        /// childName, each T found is added but its descendants are not visited, so a T nested
        /// inside another T is left out.
        /// </summary>
        public static void FindChildren<T>(ref List<T> result, DependencyObject parent, string childName, bool contains = false) where T : DependencyObject
        {
            if (parent == null)
            {
                return;
            }
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child as T == null)
                {
                    FindChildren(ref result, child, childName, contains);
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    var frameworkElement = child as FrameworkElement;
                    if (frameworkElement != null)
                    {
                        if (contains)
                        {
                            if (frameworkElement.Name.Contains(childName))
                            {
                                result.Add((T)child);
                            }
                        }
                        else
                        {
                            if (frameworkElement.Name == childName)
                            {
                                result.Add((T)child);
                            }
                        }
                        FindChildren(ref result, child, childName, contains);
                    }
                }
                else
                {
                    result.Add((T)child);
                }
            }
        }

        /// <summary>
        /// Returns the first descendant of type T, checking each child before its own children and
        /// before later siblings. Returns null when the object is null or no such descendant
        /// exists. Unlike FindChild it ignores names.
        /// </summary>
        public static T GetFirstChildOfType<T>(DependencyObject dependencyObject) where T : DependencyObject
        {
            if (dependencyObject == null)
            {
                return null;
            }

            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(dependencyObject); i++)
            {
                var child = VisualTreeHelper.GetChild(dependencyObject, i);

                var result = (child as T) ?? GetFirstChildOfType<T>(child);

                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Sets the text, then finds the placeholder label under parent by naming rule and hides it
        /// when the value is non-empty, showing it again for null or empty text. For example,
        /// "Email_TextBox" looks for "Email_Label". A missing label is ignored, and the background
        /// is then set from the new text.
        /// </summary>
        public static void FillTextBox(DependencyObject parent, TextBox textbox, string value)
        {
            if(textbox == null)
            {
                return;
            }
            textbox.Text = value;
            Label label = FindChild<Label>(parent, textbox.Name.Replace("_TextBox", "_Label"));
            if(label != null)
            {
                if(!string.IsNullOrEmpty(value))
                {
                    label.Visibility = Visibility.Hidden;
                }
                else
                {
                    label.Visibility = Visibility.Visible;
                }
            }
            SetTextBoxColor(textbox);
        }

        /// <summary>
        /// Gives the box a new brush on every call: the "#FFE7E7E7" color when the text is null or
        /// empty, otherwise white.
        /// </summary>
        public static void SetTextBoxColor(TextBox textbox)
        {
            if (textbox == null)
            {
                return;
            }
            SolidColorBrush color = new SolidColorBrush();
            if (string.IsNullOrEmpty(textbox.Text))
            {
                color.Color = (Color)ColorConverter.ConvertFromString("#FFE7E7E7");
            }
            else
            {
                color.Color = Color.FromRgb(0xFF, 0xFF, 0xFF);
            }

            textbox.Background = color;
        }

        /// <summary>
        /// Same pattern as FillTextBox for a ComboBox. It selects value and finds the label named
        /// by replacing "_ComboBox" with "_Label". It hides that label for a non-null value and
        /// shows it for null. The label depends only on the value passed in, while the background
        /// below also takes typed text into account.
        /// </summary>
        public static void FillComboBox(DependencyObject parent, ComboBox combobox, object value)
        {
            if (combobox == null)
            {
                return;
            }

            combobox.SelectedItem = value;

            Label label = FindChild<Label>(parent, combobox.Name.Replace("_ComboBox", "_Label"));
            if (label != null)
            {
                if (value != null)
                {
                    label.Visibility = Visibility.Hidden;
                }
                else
                {
                    label.Visibility = Visibility.Visible;
                }
            }
            SetComboBoxColor(combobox);
        }

        public static void SetComboBoxColor(ComboBox combobox)
        {
            if (combobox == null)
            {
                return;
            }
            SolidColorBrush color = new SolidColorBrush();
            var selectedItem = combobox.SelectedItem;
            var cbText = combobox.Text;

            // The empty color is used only when nothing is selected and the text is also null or
            // empty. An editable box with typed text but no selection therefore counts as filled.
            if (selectedItem == null && string.IsNullOrEmpty(cbText))
            {
                color.Color = (Color)ColorConverter.ConvertFromString("#FFE7E7E7");
            }
            else
            {
                color.Color = Color.FromRgb(0xFF, 0xFF, 0xFF);
            }

            combobox.Background = color;
        }

        /// <summary>
        /// Sets IsEnabled on the direct children of parent only, with no recursion. A child is
        /// skipped when its Name starts with any given prefix; for example "Save" leaves both
        /// "Save_Button" and "SaveAs_Button" unchanged. Every direct child must be a
        /// FrameworkElement, and the list must not be null.
        /// </summary>
        public static void EnableDisableChildren(DependencyObject parent, List<string> someChildrenToAvoid, bool toBeEnabled = true)
        {
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < childrenCount; i++)
            {
                var frameworkElement = VisualTreeHelper.GetChild(parent, i) as FrameworkElement;
                bool shouldAvoid = false;

                foreach (string aChildName in someChildrenToAvoid)
                {
                    if (frameworkElement.Name.StartsWith(aChildName))
                    {
                        shouldAvoid = true;
                        break;
                    }
                }

                if (!shouldAvoid)
                {
                    frameworkElement.IsEnabled = toBeEnabled;
                }
            }
        }

        /// <summary>
        /// Replaces myLoadingWindow with a new LoadingWindow, shows it, and only then passes it the
        /// calculation count and the windows to open and close.
        /// </summary>
        public static void StartLoader(double aNumberOfCalculations, Window aWindowToOpen, Window aWindowToClose)
        {
            myLoadingWindow = new LoadingWindow();
            myLoadingWindow.Show();
            myLoadingWindow.InitializeLoading(aNumberOfCalculations, aWindowToOpen, aWindowToClose);
        }
    }
}
