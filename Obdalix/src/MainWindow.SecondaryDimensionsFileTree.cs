using Obdalix.Handlers;
using Obdalix.Models;
using Obdalix.Models.FileManager;
using Obdalix.Utilities;
using Obdalix.Windows.Main.Tabs;
using RenlaNia.ResponseObjects;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml;

namespace Obdalix
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		#region Code Behind DimensionCombobox event

		/// <summary>
		/// Search dimensions
		/// </summary>
		/// <param name="sender"> The sender of the event, E.g who called this event. In this case a ComboBox.</param>
		/// <param name="e"> The event it self. </param>
		private async void NewVoucher_DimensionSecondary_ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ComboBox myComboBox = sender as ComboBox;
			Grid myParentGrid = myComboBox.Parent as Grid;
			myParentGrid = myParentGrid.Parent as Grid;

			int myComboboxId = CurrentSession.FindIdFromName(myComboBox.Name);
			int myTransactionId = CurrentSession.FindIdFromName(myParentGrid.Name);

			if (myComboBox.SelectedIndex != -1)
			{
				// Set the dic myTransactionRows[Id].myDimensions[dimensionId] = the chosen object
				RenlaNia.RequestObjects.ObjectRequest myObjectRequest = new RenlaNia.RequestObjects.ObjectRequest(((IEnumerable<ObjectResponse>)myComboBox.ItemsSource).ToList()[myComboBox.SelectedIndex]);
				Dictionary<string, RenlaNia.RequestObjects.ObjectRequest> myTransactionDimension = NewVoucherTab.myTransactionRows[myTransactionId].myDimensions;
				// Any earlier choice for this dimension id is replaced, so each row holds at most
				// one object per dimension.
				if(myTransactionDimension.ContainsKey(myComboboxId.ToString()))
				{
					myTransactionDimension.Remove(myComboboxId.ToString());
				}

				myTransactionDimension.Add(myComboboxId.ToString(), myObjectRequest);
				NewVoucherTab.myTransactionRows[myTransactionId].myDimensions = myTransactionDimension;

				await NewVoucherTab.FindDimensionComboBox(myObjectRequest.Id, myComboboxId, myTransactionId, false);

				// Show it in the text box, otherwise this does not happen at all.
				ObjectResponse mySelectedObject = myComboBox.SelectedItem as ObjectResponse;
				TextBox myTextBox = CurrentSession.FindChild<TextBox>(myParentGrid, "NewVoucher_DimensionSecondary_TextBox_" + myComboboxId, false);

				// Remove eventlistener before updating the text
				myTextBox.TextChanged -= NewVoucher_DimensionSecondary_TextBox_TextChanged;
				myTextBox.Text = mySelectedObject.Name + " - " + mySelectedObject.Description;
				myTextBox.TextChanged += NewVoucher_DimensionSecondary_TextBox_TextChanged;

				myTextBox.BorderBrush = (Brush)FindResource("TextBoxBorderBrush");
				myTextBox.BorderThickness = new Thickness(1, 1, 1, 1);

				myComboBox.IsDropDownOpen = false;

				// If there are dimensions behind this one, we need to select the next one
				if(myComboboxId < 3)
				{
					ComboBox myNextDimensionComboBox = CurrentSession.FindChild<ComboBox>(myParentGrid, "NewVoucher_DimensionPrimary_ComboBox_" + (myComboboxId + 1), false);
					// The next dropdown is opened only when nothing is chosen there yet, so a
					// value already picked stays undisturbed.
					if (myNextDimensionComboBox.SelectedIndex == -1)
					{
						myNextDimensionComboBox.IsDropDownOpen = true;
					}
					
					TextBox myNextTextBox = NewVoucherTab.HideShowDimensionComboBox(Visibility.Visible, myParentGrid, myComboboxId + 1, true);
					// The next Return KeyUp, which comes from the key that made this selection, is
					// ignored in the text box's KeyUp. The flag is cleared there on every KeyUp. A
					// pick with the mouse leaves no key pending.
					myStopFromTabbing = Keyboard.IsKeyDown(Key.Return);
					myNextTextBox.Focus();
				}
				else
				{
					myTextBox.Focus();
				}
			}
		}

		/* We Use mouse up due to the problem of out events firing if we use mouseclick.
         This way it registers a click if we release the button ontop of a label. not only that we click it.
        */
		/// <summary>
		/// Code Behind a label that was overlaying a secondary dimension.
		/// </summary>
		/// <param name="sender"> The sender of the event, E.g who called this event. In this case a Label.</param>
		/// <param name="e"> The event it self. </param>
		private void NewVoucher_DimensionSecondaryOverlay_Label_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Hide the label and show the texbox
			Label myLabel = sender as Label;
			int myLabelId = CurrentSession.FindIdFromName(myLabel.Name);

			ComboBox mySecondaryDimensionComboBox = CurrentSession.FindChild<ComboBox>(myLabel.Parent, "NewVoucher_DimensionSecondary_ComboBox_" + myLabelId, false);
			TextBox myDimensionTextBox = CurrentSession.FindChild<TextBox>(myLabel.Parent, "NewVoucher_DimensionSecondary_TextBox_" + myLabelId, false);

			if (mySecondaryDimensionComboBox != null)
			{
				// The selection is cleared first, so picking the same item again still raises
				// SelectionChanged.
				mySecondaryDimensionComboBox.SelectedIndex = -1;
				if (((List<ObjectResponse>)mySecondaryDimensionComboBox.ItemsSource).Count > 0)
				{
					mySecondaryDimensionComboBox.IsDropDownOpen = true;
				}

				myDimensionTextBox.Focus();
				myDimensionTextBox.SelectAll();
				myLabel.Visibility = Visibility.Hidden;
			}
		}

		/// <summary>
		/// Code Behind a textbox for secondary dimensions when losing focus.
		/// </summary>
		/// <param name="sender"> The sender of the event, E.g who called this event. In this case a Textbox.</param>
		/// <param name="e"> The event it self. </param>
		private void NewVoucher_DimensionSecondary_TextBox_LostFocus(object sender, RoutedEventArgs e)
		{
			TextBox myTextBox = sender as TextBox;
			int myTextBoxId = CurrentSession.FindIdFromName(myTextBox.Name);

			ComboBox mySecondaryDimensionComboBox = CurrentSession.FindChild<ComboBox>(myTextBox.Parent, "NewVoucher_DimensionSecondary_ComboBox_" + myTextBoxId, false);
			Label myDimensionOverlayLabel = CurrentSession.FindChild<Label>(myTextBox.Parent, "NewVoucher_DimensionSecondary_Label_" + myTextBoxId, false);

			if (mySecondaryDimensionComboBox != null)
			{
				// The dropdown stays open while the mouse is captured inside it, so a click in the
				// list still reaches SelectionChanged after the text box loses focus.
				if (!mySecondaryDimensionComboBox.IsMouseCaptureWithin)
				{
					mySecondaryDimensionComboBox.IsDropDownOpen = false;
				}
				myDimensionOverlayLabel.Visibility = Visibility.Visible;
			}
		}

		/// <summary>
		/// Code Behind a textbox that serves as a dimension, when text is changed.
		/// </summary>
		/// <param name="sender"> The sender of the event, E.g who called this event. In this case a Textbox.</param>
		/// <param name="e"> The event it self. </param>
		private async void NewVoucher_DimensionSecondary_TextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			TextBox myTextBox = sender as TextBox;
            // This moves the system cursor to screen position 0,0 on every text change, so it no
            // longer hovers over the dropdown that opens below.
            SetCursorPos(0, 0); // Make sure that cursor doesn't hover to another element.

            // SetCursor Hack, changes cursor back to arrow after mouse move. https://stackoverflow.com/questions/544618/controlling-the-mouse-cursor-using-c-sharp-net

            if ((myTextBox.Visibility == Visibility.Visible) && (myTextBox.IsFocused))
			{
				// Search the Dimensions
				int myDimensionTextBoxId = CurrentSession.FindIdFromName(myTextBox.Name);
				Grid myTextBoxParentGrid = myTextBox.Parent as Grid;
				myTextBoxParentGrid = myTextBoxParentGrid.Parent as Grid;
				int myTransactionId = CurrentSession.FindIdFromName(myTextBoxParentGrid.Name);

				ComboBox myPrimaryDimensionComboBox = CurrentSession.FindChild<ComboBox>(myTextBox.Parent, "NewVoucher_DimensionPrimary_ComboBox_" + myDimensionTextBoxId, false);
				ComboBox mySecondaryDimensionComboBox = CurrentSession.FindChild<ComboBox>(myTextBox.Parent, "NewVoucher_DimensionSecondary_ComboBox_" + myDimensionTextBoxId, false);

				// Gets dimensions
				List<ObjectResponse> myObjectList = await BookKeepingHandler.GetObjects(((DimensionResponse)myPrimaryDimensionComboBox.SelectedItem).Id);
				mySecondaryDimensionComboBox.ItemsSource = CurrentSession.SearchDimensions(myTextBox.Text, myObjectList);

				// If it's not the first search that has been done, reset the index
				mySecondaryDimensionComboBox.SelectedIndex = -1;

				// Remove potential
				RemoveDimension(myTransactionId, myDimensionTextBoxId.ToString());

				if (((List<ObjectResponse>)mySecondaryDimensionComboBox.ItemsSource).Count > 0)
				{
					mySecondaryDimensionComboBox.IsDropDownOpen = true;
				}
                myTextBox.Focus();

            }

			
			
		}

		/// <summary>
		/// Code Behind for KeyUp of a Textbox that serves as a dimension, 
		/// when releasing a key.
		/// </summary>
		/// <param name="sender"> The sender of the event, E.g who called this event. In this case a Textbox.</param>
		/// <param name="e"> The event it self. </param>
		private void NewVoucher_DimensionSecondary_TextBox_KeyUp(object sender, KeyEventArgs e)
		{
			// If key press is enter, update the dropdown
			if (e.Key == Key.Return && !myStopFromTabbing)
			{
				TextBox myTextBox = sender as TextBox;
				NewVoucherTab.FindSecondaryDimension(myTextBox, true);
			}
			else if (e.Key == Key.Down)
			{
				TextBox myTextBox = sender as TextBox;
				int myDimensionTextBoxId = CurrentSession.FindIdFromName(myTextBox.Name);

				ComboBox mySecondaryDimensionComboBox = CurrentSession.FindChild<ComboBox>(myTextBox.Parent, "NewVoucher_DimensionSecondary_ComboBox_" + myDimensionTextBoxId, false);
				List<ObjectResponse> myPotentialSecondaryDimensions = mySecondaryDimensionComboBox.ItemsSource as List<ObjectResponse>;

				// If there are objects to select, select none and move the focus to the dropdown
				if (myPotentialSecondaryDimensions != null && myPotentialSecondaryDimensions.Count > 0)
				{
					// Override event listener because it clears the data 
					mySecondaryDimensionComboBox.SelectionChanged -= NewVoucher_DimensionSecondary_ComboBox_SelectionChanged;
					mySecondaryDimensionComboBox.Focus();
					mySecondaryDimensionComboBox.SelectedIndex = -1;
					mySecondaryDimensionComboBox.SelectionChanged += NewVoucher_DimensionSecondary_ComboBox_SelectionChanged;
				}
			
			}

			// The flag is reset on every key release, so it suppresses at most one Return.
			myStopFromTabbing = false;
		}

		#endregion

		#region Private Methods

		private async Task LoadFileManager()
		{
			// Nothing is loaded without a login request, so the rows and dictionary stay as they
			// were.
			if (CurrentSession.myLoginRequest != null)
			{
				// Make sure template is not visible
				FileManagerPopupRowTemplate.Visibility = Visibility.Hidden;

				FileSystemResponse myFileSystem = await FileSystemHandler.GetFileSystem(false);
				myFileManager = myFileSystem;

				BuildFileTree(myFileSystem);
			}
		}

		/// <summary>
		/// Shows or hides the file manager error message.
		/// </summary>
		/// <param name="showError"> Whether the error should be shown.</param>
		private void ShowFileManagerGenerationError(bool showError = true)
		{
			Visibility myVisibility = Visibility.Visible;

			if (!showError)
			{
				myVisibility = Visibility.Hidden;
			}

			FileManager_ErrorTitle.Visibility = myVisibility;
			FileManager_ErrorText.Visibility = myVisibility;
			// Search is disabled while the error is shown and enabled again when it is hidden.
			FileManager_Popup_Search_TextBox.IsEnabled = !showError;
		}

		#region FileManager Logic


		private void BuildFileTree(FileSystemResponse aFileTree)
		{
			myCurrentVisibleFileRows = new ObservableCollection<Grid>();
			myFileManagerDic = new Dictionary<string, List<FileManagerRow>>();

			// The path always starts at "ROOT/". Each opened folder appends its id and a "/".
			myCurrentFilePath = "ROOT/";
			// Only the company row gets the darker background. The user row keeps the template's
			// colour.
			myCompanyFolder = CreateMainFolder("Företaget", "Företagets mapp.", aFileTree.CompanyDocuments, "CompanyFolder", true);
			myUserFolder = CreateMainFolder("Användare", "Användarens mapp.", aFileTree.UserDocuments, "UserFolder");

			FileManager_Popup_ItemControl.ItemsSource = myCurrentVisibleFileRows;
		}

		/// <summary>
		/// Show the visible root folders.
		/// </summary>
		private void ShowRootFolder()
		{
			myCurrentVisibleFileRows.Clear();

			// Show document folders
			if (myCompanyFolder != null)
			{
				myCurrentVisibleFileRows.Add(myCompanyFolder.myGrid);
			}

			if (myUserFolder != null)
			{
				myCurrentVisibleFileRows.Add(myUserFolder.myGrid);
			}
		}

		/// <summary>
		/// Creates the main sub folders.
		/// </summary>
		/// <param name="aName">The name of the folder.</param>
		/// <param name="aDescription"> Describes the folder, what it is.</param>
		/// <param name="someChildren"> The folders and documets connected to this folder.</param>
		/// <param name="anId"> A unique id for the folder.</param>
		/// <param name="isDarkRow"> Should it coloured slightly to indicate section.</param>
		/// <returns>The main folder.</returns>
		private FileManagerMainRow CreateMainFolder(string aName, string aDescription, Dictionary<string, DocumentResponse> someChildren, string anId, bool isDarkRow = false)
		{
			XmlReader myXMLReader = XmlReader.Create(new StringReader(myFileRowTemplate));

			FileManagerMainRow myMainFolder = new FileManagerMainRow(aName, aDescription, someChildren, anId);
			myMainFolder.myGrid = (Grid)XamlReader.Load(myXMLReader);

			myMainFolder.myGrid.Visibility = Visibility.Visible;
			myMainFolder.myGrid.MouseLeftButtonDown += FileManagerPopupRow_Select_MouseUp;
			myMainFolder.myGrid.Name = "FileManagerPopupRow_" + anId;

			Label myLabel = CurrentSession.FindChild<Label>(myMainFolder.myGrid, "FileManager_Popup_Filler_Label", false);
			myLabel.MouseDoubleClick += FileManager_Popup_Filler_Label_MouseDoubleClick;

			if (isDarkRow)
			{
				myMainFolder.myGrid.Background = new SolidColorBrush { Color = System.Windows.Media.Color.FromRgb(204, 204, 204) };
			}

			// Show FolderIcon
			Image myShowImage = CurrentSession.FindChild<Image>(myMainFolder.myGrid, "FileManager_Popup_Row_Folder_Image", false);
			myShowImage.Visibility = Visibility.Visible;

			// Create label name
			Label myNameLabel = CurrentSession.FindChild<Label>(myMainFolder.myGrid, "FileManager_Popup_Row_Name", false);
			myNameLabel.Content = aName;

			// Create label extenison
			Label myExtensionLabel = CurrentSession.FindChild<Label>(myMainFolder.myGrid, "FileManager_Popup_Extension", false);
			myExtensionLabel.Content = "Folder";

			// Add the row 
			myCurrentVisibleFileRows.Add(myMainFolder.myGrid);

			// Add to maindic
			myFileManagerDic.Add(anId, new List<FileManagerRow>());

			foreach (var myDocument in someChildren)
			{
				// Add empty children to a folder
				if (myDocument.Value.Extension == "Folder" || myDocument.Value.Extension == "Bin")
				{
					// Empty lists are made for every folder and bin up front, so a folder with no
					// children can still be opened and shows an empty view.
					if (!myFileManagerDic.ContainsKey(myDocument.Key))
					{
						myFileManagerDic.Add(myDocument.Key, new List<FileManagerRow>());
					}
				}

				CreateRow(myDocument.Value, anId);
			}

			return myMainFolder;
		}
		/// <summary>
		/// Creates a file manager row for any type of entity.
		/// </summary>
		/// <param name="aFile"> The entity to create a row for.</param>
		/// <param name="rootFolderId"> The root folder used when the entity has no parent.</param>
		private void CreateRow(DocumentResponse aFile, string rootFolderId)
		{
			// Load it
			XmlReader myXMLReader = XmlReader.Create(new StringReader(myFileRowTemplate));

			FileManagerRow myFile = new FileManagerRow(aFile);
			myFile.myGrid = (Grid)XamlReader.Load(myXMLReader);

			myFile.myGrid.Visibility = Visibility.Visible;
			myFile.myGrid.Name = "FileManagerPopupRow_" + aFile.Id;
			myFile.myGrid.MouseLeftButtonDown += FileManagerPopupRow_Select_MouseUp;

			Label myLabel = CurrentSession.FindChild<Label>(myFile.myGrid, "FileManager_Popup_Filler_Label", false);
			myLabel.MouseDoubleClick += FileManager_Popup_Filler_Label_MouseDoubleClick;

			// Check it the file is a folder, the preview option is only shown for files
			string myImageName = "FileManager_Popup_Row_File_Image";
			bool isFile = true;
			if (aFile.Extension == "Folder" || aFile.Extension == "Bin")
			{
				isFile = false;
			}

			if (!isFile)
			{
				if(aFile.Extension == "Folder")
				{
					myImageName = "FileManager_Popup_Row_Folder_Image";
				}
				else
				{
					myImageName = "FileManager_Popup_Row_Trash_Image";
				}
			}
			else
			{
				Image myPreviewImage = CurrentSession.FindChild<Image>(myFile.myGrid, "FileManager_Popup_Row_ViewFile_Image", false);

				if(myPreviewImage != null)
				{
					myPreviewImage.Visibility = Visibility.Visible;
					myPreviewImage.MouseEnter += FileManager_Popup_Row_ViewFile_Image_MouseEnter;
					myPreviewImage.MouseLeave += FileManager_Popup_Row_ViewFile_MouseOver_Image_MouseLeave;
					myPreviewImage.MouseLeftButtonUp += FileManager_Popup_Row_ViewFile_Image_MouseLeftButtonUp;
				}
				

			}

			// Show it
			Image myShowImage = CurrentSession.FindChild<Image>(myFile.myGrid, myImageName, false);
			if(myShowImage != null)
			{
				myShowImage.Visibility = Visibility.Visible;
			}

			// Create label name
			Label myNameLabel = CurrentSession.FindChild<Label>(myFile.myGrid, "FileManager_Popup_Row_Name", false);
			myNameLabel.Content = aFile.Name;

			// Create label extenison
			Label myExtensionLabel = CurrentSession.FindChild<Label>(myFile.myGrid, "FileManager_Popup_Extension", false);
			myExtensionLabel.Content = aFile.Extension;

			// Find where to put the entiy into the dic, use the rootfolder to input any files that don't belong in a folder
			string myParentFolderId = rootFolderId;
			// Entities without a parent are filed under the main folder id ("CompanyFolder" or
			// "UserFolder"). All others are filed under their parent's id, whatever order they
			// arrive in.
			if(!String.IsNullOrEmpty(aFile.ParentId))
			{
				myParentFolderId = aFile.ParentId;
			}

			// Insert into dictionarys
			if (myFileManagerDic.ContainsKey(myParentFolderId))
			{
				myFileManagerDic[myParentFolderId].Add(myFile);
			}
			else
			{
				myFileManagerDic.Add(myParentFolderId, new List<FileManagerRow> { myFile });
			}

		}

		/// <summary>
		/// Shows the result of the search. Searches only inside the current folder.
		/// </summary>
		/// <param name="aSearchString"> The string that was searched for. </param>
		private void DisplaySearchResult(string aSearchString)
		{
			if (myPreviousSearchString == null)
			{
				myPreviousSearchString = "";
			}

			// If the string is empty, show everything
			bool showEverything = false;
			if (String.IsNullOrEmpty(aSearchString))
			{
				showEverything = true;
			}

			// An empty or null search takes the show-everything path. The check above runs first
			// because ToLower would throw on null.
			aSearchString = aSearchString.ToLower();

			// If the text is unchanged, for example after a key that adds no character, nothing is
			// recomputed and the current ItemsSource stays.
			if (myPreviousSearchString == aSearchString)
				return;

			// Check if it's the first time
			if (myCurrentVisibleSearchedFileRows == null)
			{
				myCurrentVisibleSearchedFileRows = new ObservableCollection<Grid>();
			}

			string myOriginalSearchString = myPreviousSearchString;
			if (!String.IsNullOrEmpty(aSearchString))
			{
				// The search string minus its last character, e.g. "inv" becomes "in". When this
				// equals the previous search, the user has only typed one more character. The new
				// search can then narrow the last result list instead of rescanning every visible
				// row.
				myOriginalSearchString = aSearchString.Remove(aSearchString.Count() - 1, 1);
			}

			// If the parent search string is the same as the string before the last char was inserted,
			// search on the already made search list
			ObservableCollection<Grid> myListToSearchFrom = myCurrentVisibleFileRows;
			// The previous results are copied into a new collection, because
			// myCurrentVisibleSearchedFileRows is cleared below while it is still being read from.
			if (!String.IsNullOrEmpty(myOriginalSearchString) && (myOriginalSearchString == myPreviousSearchString) && !String.IsNullOrEmpty(aSearchString))
			{
				myListToSearchFrom = new ObservableCollection<Grid>();
				foreach (Grid myRow in myCurrentVisibleSearchedFileRows)
				{
					myListToSearchFrom.Add(myRow);
				}
			}

			// Reset the show list
			myCurrentVisibleSearchedFileRows.Clear();

			// Only Search if the string is not empty
			if (!showEverything)
			{

				// The first row will always be shown due to it being a button to go back aswell
				try
				{
					bool isFirst = true;
					foreach (Grid myRow in myListToSearchFrom)
					{
						// Only the first row can be the back row. It is kept whatever the search
						// text is, so the user can still leave the folder while filtering.
						if (isFirst)
						{
							Image myArrowImage = CurrentSession.FindChild<Image>(myRow, "FileManager_Popup_Row_Arrow_Image", false);
							isFirst = false;

							if (myArrowImage.Visibility == Visibility.Visible)
							{
								// Show row
								myCurrentVisibleSearchedFileRows.Add(myRow);
								continue;
							}
						}

						Label myNameLabel = CurrentSession.FindChild<Label>(myRow, "FileManager_Popup_Row_Name", false);
						if (myNameLabel != null && ((string)myNameLabel.Content).ToLower().Contains(aSearchString))
						{
							myCurrentVisibleSearchedFileRows.Add(myRow);
						}
					}
				}
				catch
				{
					// If a row cannot be searched, for example when its name label content is not
					// a string, the whole folder is shown instead of a partial result.
					showEverything = true;
				}
			}

			// This is stored only after the search, so the incremental check above compares
			// against the last applied search.
			myPreviousSearchString = aSearchString;

			// Set the item source to what is being shown
			if (showEverything)
			{
				FileManager_Popup_ItemControl.ItemsSource = myCurrentVisibleFileRows;
			}
			else
			{
				FileManager_Popup_ItemControl.ItemsSource = myCurrentVisibleSearchedFileRows;
			}
		}

		/// <summary>
		/// Code Behind for "searcing", meaning that we update the shown results when the text is changed.
		/// </summary>
		/// <param name="sender"> The sender of the event, E.g who called this event. In this case a Textbox.</param>
		/// <param name="e"> The event it self. </param>
		private void FileManager_Popup_Search_TextBox_KeyUp(object sender, KeyEventArgs e)
		{
			DisplaySearchResult(FileManager_Popup_Search_TextBox.Text);
		}


		private void OpenFolder(Grid aGrid, bool isGoingBack = false)
		{
			// Folder rows are named "FileManagerPopupRow_" plus an id. Back rows are named
			// "FileManagerPopupRow_BackButton_" plus the previous folder id, so both yield an id
			// here.
			string myFolderId = CurrentSession.FindStringIdFromName(aGrid.Name);

			if (!isGoingBack)
			{
				myCurrentFilePath = myCurrentFilePath + myFolderId + "/";
			}

			// Clear the search text
			FileManager_Popup_Search_TextBox.Text = "";
			myPreviousSearchString = "";

			if (myFileManagerDic.ContainsKey(myFolderId))
			{
				string myPreviousFolder = "";

				// When moving forward, the back target is the opened folder's parent. A null or
				// empty parent falls back to the main folder id. When going back, the opened id is
				// passed along instead.
				if (myFileManager.CompanyDocuments.ContainsKey(myFolderId))
				{
					myPreviousFolder = myFolderId;

					if (!isGoingBack)
					{
						myPreviousFolder = myFileManager.CompanyDocuments[myFolderId].ParentId;
						if (String.IsNullOrEmpty(myPreviousFolder))
						{
							myPreviousFolder = "CompanyFolder";
						}
					}
				}
				else if (myFileManager.UserDocuments.ContainsKey(myFolderId))
				{
					myPreviousFolder = myFolderId;

					if (!isGoingBack)
					{
						myPreviousFolder = myFileManager.UserDocuments[myFolderId].ParentId;
						if (String.IsNullOrEmpty(myPreviousFolder))
						{
							myPreviousFolder = "UserFolder";
						}
					}
				}

				InitializeFolder(myPreviousFolder, myFileManagerDic[myFolderId], isGoingBack);
			}
			else if (myFolderId == "ROOT")
			{
				ShowRootFolder();
			}
		}

		/// <summary>
		/// Finds the name of the folder/document using id
		/// </summary>
		/// <param name="aParentId"> The id of the folder to look in.</param>
		/// <param name="aTargetId"> The id of the folder or document.</param>
		/// <returns>Name of document</returns>
		private string FindFolderOrFileNameFromId(string aParentId, string aTargetId)
		{

			string myFolderOrFileName = "";
			// aParentId must already be a key in the dictionary. If no row matches, the result is
			// an empty string.
			foreach (FileManagerRow myRow in myFileManagerDic[aParentId])
			{
				if (myRow.Id == aTargetId)
				{
					myFolderOrFileName = myRow.Name;
					break;
				}
			}
			return myFolderOrFileName;
		}

		/// <summary>
		/// Initialized a folder with it's contents.
		/// </summary>
		/// <param name="parentId"> The id of the parent folder.</param>
		/// <param name="aParent"> The rows inside the folder.</param>
		/// <param name="isGoingBack"> Is the folder opened by going back.</param>
		private void InitializeFolder(string parentId, List<FileManagerRow> aParent, bool isGoingBack = false)
		{
			myCurrentVisibleFileRows.Clear();
			// Show back button
			if (!isGoingBack)
			{
				AddBackButton();
			}
			// Only the first folder(company or user document folders) do not get a back button.
			else if (!String.IsNullOrEmpty(GetPreviousFolder()))
			{
				AddBackButton();
			}

			// Counting starts after the back row, so row colours keep alternating through it: even
			// positions get 204 grey and odd positions get 219 grey.
			int myVisibleRowsCount = myCurrentVisibleFileRows.Count;

			foreach (FileManagerRow myChild in aParent)
			{
				Brush bgcolor = new SolidColorBrush { Color = System.Windows.Media.Color.FromRgb(204, 204, 204) };
				// every other row gets a different color icloding the back button.
				if (myVisibleRowsCount % 2 != 0)
				{
					bgcolor = new SolidColorBrush { Color = System.Windows.Media.Color.FromRgb(219, 219, 219) };
				}
				
				myChild.myGrid.Background = bgcolor;
				myCurrentVisibleFileRows.Add(myChild.myGrid);
				myVisibleRowsCount++;
			}

			FileManager_Popup_ItemControl.ItemsSource = myCurrentVisibleFileRows;
		}

		/// <summary>
		/// Has to be done programatically due to when there is no folder open
		/// there is no place to get the neccesary info for creating this folder
		/// from xaml.
		/// Also maybe easier to remmove and add this back button according to circumstance
		/// </summary>
		private void InitializeBackButton()
		{
			XmlReader myXMLReader = XmlReader.Create(new StringReader(myFileRowTemplate));
			myBackButtonPressed = false;
			myBackRow = new BackRow();
			myBackRow.myGrid = (Grid)XamlReader.Load(myXMLReader);

			myBackRow.myGrid.Visibility = Visibility.Visible;
			myBackRow.myGrid.Name = "FileManagerPopupRow_BackButton_";
			
			myBackRow.myGrid.MouseLeftButtonUp += FileManagerPopupRow_BackButton_MouseUp;
			myBackRow.myGrid.MouseLeftButtonDown += FileManagerPopupRow_BackButton_MouseDown;

			// Show Arrow
			Image myArrowImage = CurrentSession.FindChild<Image>(myBackRow.myGrid, "FileManager_Popup_Row_Arrow_Image", false);
			if(myArrowImage != null)
			{
				myArrowImage.Visibility = Visibility.Visible;
			}
			
			Label myNameLabel = CurrentSession.FindChild<Label>(myBackRow.myGrid, "FileManager_Popup_Row_Name", false);
			myNameLabel.Content = "Tillbaka";

		}

		/// <summary>
		/// Gets the id of the previous folder from the current file path.
		/// </summary>
		/// <returns>The id of the previous folder.</returns>
		private string GetPreviousFolder()
		{
			string[] mySplitString;
			mySplitString = myCurrentFilePath.Split('/');

			// For a path like "ROOT/a/b/", Split gives "ROOT", "a", "b" and a trailing empty
			// entry, so Length - 3 picks "a", the folder above the current one. The path therefore
			// needs at least two folder segments after "ROOT" for this index to exist.
			return mySplitString[mySplitString.Length - 3];
		}

		/// <summary>
		/// Adds the back button.
		/// </summary>
		private void AddBackButton()
		{
			// null if uninitialized
			if (myBackRow == null)
			{
				InitializeBackButton();
			}

			// Update index/id
			myBackRow.myGrid.Name = "FileManagerPopupRow_BackButton_" + GetPreviousFolder();

			// Add more sadly by reference not value so need to create an entire new instance
			myCurrentVisibleFileRows.Add(myBackRow.myGrid);

		}

		/// <summary>
		/// This redraws the filemanager rows to make sure that the rows are colored
		/// in the   2 color system of odd and peven rows.
		/// </summary>
		private void RedrawCurrentVisibleFileRows()
		{
			int myVisibleRowsCount = 0;
			foreach (Grid myGrid in myCurrentVisibleFileRows)
			{
				var gray = (new SolidColorBrush { Color = System.Windows.Media.Color.FromRgb(204,204,204) });

				// every other row gets a different color icloding the back button.
				if (myVisibleRowsCount % 2 != 0)
				{
					gray = (new SolidColorBrush { Color = System.Windows.Media.Color.FromRgb(219, 219, 219) });
				}
				
				myGrid.Background = gray;
				myVisibleRowsCount++;
			}
		}

		#endregion

		#region fileExplorer Events


		private void FileManagerPopupRow_OpenFolder_MouseUp(object sender, MouseButtonEventArgs e)
		{
			Grid myRowGrid = sender as Grid;

			OpenFolder(myRowGrid);
		}

		/// <summary>
		/// Open the parent folder
		/// </summary>
		/// <param name="sender"> The back button row.</param>
		/// <param name="e"> The event it self. </param>
		private void FileManagerPopupRow_BackButton_MouseUp(object sender, MouseButtonEventArgs e)
		{
			if (myBackButtonPressed)
			{
				if (myCurrentlySelectedFiles != null)
				{
					myCurrentlySelectedFiles.Clear();
				}
				// Going back drops the selection and any search filter, and the choose button
				// stays disabled until a file is picked again.
				FileManager_Popup_ItemControl.ItemsSource = myCurrentVisibleFileRows;
				FileManager_Popup_ChooseFile_Button.IsEnabled = false;

				Grid myRowGrid = sender as Grid;
				string[] mySplitString = myCurrentFilePath.Split('/');
				myCurrentFilePath = "";
				// This drops the last folder segment together with the trailing empty entry. For
				// example, "ROOT/a/b/" splits into 4 entries, the first 2 are kept, and the result
				// is "ROOT/a/". The path must be shortened before OpenFolder, because OpenFolder
				// and GetPreviousFolder read it.
				for (int i = 0; i < mySplitString.Length - 2; i++)
				{
					myCurrentFilePath += mySplitString[i];
					myCurrentFilePath += "/";
				}

				myBackButtonPressed = false;
				// When going back, the row's name holds the id of the previous folder (set in
				// AddBackButton), so that id is what gets opened. It is not appended to the path
				// again.
				OpenFolder(myRowGrid, true);
			}
		}

		private void FileManagerPopupRow_BackButton_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// The back action needs both a press and a release on the back row. A release that
			// starts elsewhere does nothing, because MouseUp only acts after this flag is set.
			myBackButtonPressed = true;
		}


		/// <summary>
		/// Select row
		/// </summary>
		/// <param name="sender"> The row that was clicked.</param>
		/// <param name="e"> The event it self. </param>
		private void FileManagerPopupRow_Select_MouseUp(object sender, MouseButtonEventArgs e)
		{
			// check if the shift key is pressed so that we can do multiselection
			bool isMultiSelect = false;
			// Only Shift alone or Control alone counts as multi-select. Both held together give a
			// single selection.
			if (Keyboard.Modifiers == ModifierKeys.Shift || Keyboard.Modifiers == ModifierKeys.Control)
			{
				isMultiSelect = true;
			}

			

			Grid myGrid = sender as Grid;
			Label myFileExtension = CurrentSession.FindChild<Label>(myGrid, "FileManager_Popup_Extension", false);
			
			// redraw all rows with the new colours
			if (!isMultiSelect)
			{
				// A single click first repaints all visible rows in their alternating colours,
				// which clears earlier highlights before this row turns blue.
				RedrawCurrentVisibleFileRows();
			}

			string myRowId = CurrentSession.FindStringIdFromName(myGrid.Name);
			Label myFileName = CurrentSession.FindChild<Label>(myGrid, "FileManager_Popup_Row_Name", false);

			// Set the colour of the grid
			var blue = (new SolidColorBrush { Color = System.Windows.Media.Color.FromRgb(153, 153, 255) });
			myGrid.Background = blue;

			// see if it's a file or nah
			if (myFileExtension.Content.ToString() != "Folder" && myFileExtension.Content.ToString() != "Bin")
			{
				// create an empty list if it doesnt exist already
				if (myCurrentlySelectedFiles == null)
				{
					myCurrentlySelectedFiles = new List<FileManagerRow>();
				}

				// if single select, clear previously selected rows so it only returns one
				if (!isMultiSelect)
				{
					myCurrentlySelectedFiles.Clear();
				}

				// add file to the list, once
				myCurrentlySelectedFiles.RemoveAll(f => f.Id == myRowId);
				myCurrentlySelectedFiles.Add(new FileManagerRow
				{
					Id = myRowId,
					Name = myFileName.Content.ToString(),
					myGrid = myGrid
				});

				// if it was previously disabled, enable the button
				FileManager_Popup_ChooseFile_Button.IsEnabled = true;

			}
			else
			{
				// if this isnt a multiselect clear the file selections
				if (!isMultiSelect)
				{


					if (myCurrentlySelectedFiles != null)
					{
						myCurrentlySelectedFiles.Clear();
					}

					// disable the choose button, we don never have to double check here lol
					FileManager_Popup_ChooseFile_Button.IsEnabled = false;
				}


			}
		}
		#endregion
		#endregion
	}
}
