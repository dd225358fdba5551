using Obdalix.Handlers;
using Obdalix.Models;
using Obdalix.Utilities;
using Obdalix.Windows.Main.Tabs;
using RenlaNia;
using RenlaNia.RequestObjects;
using RenlaNia.ResponseObjects;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Obdalix
{
	/// <summary>
	/// The file manager popup, where a voucher row or the voucher itself gets its documents.
	/// </summary>
	public partial class MainWindow : Window
	{
		#region FileManager Popup

		/// <summary>
		/// Opens the file manager popup at the root folder. The file tree is fetched the first time.
		/// </summary>
		/// <param name="aLocation"> The transaction row grid that gets the chosen document, or null for the voucher's main documents.</param>
		private async Task OpenFileManagerPopup(Grid aLocation)
		{
			myLocationThatOpened = aLocation;

			if (!myIsFileSystemLoadedFlag)
			{
				ShowLoader(true, "Läser filhanteraren...");
				try
				{
					await LoadFileManager();
					ShowFileManagerGenerationError(false);
					myIsFileSystemLoadedFlag = true;
				}
				catch
				{
					// A failed fetch leaves a file tree without folders, which cannot be built. The
					// handler's cache is cleared so the next opening fetches it again.
					FileSystemHandler.Clear();
					ShowFileManagerGenerationError(true);
				}
				ShowLoader(false);
			}

			// Always start at the root with no search and nothing selected
			myCurrentFilePath = "ROOT/";
			FileManager_Popup_Search_TextBox.Text = "";
			myPreviousSearchString = "";
			if (myCurrentlySelectedFiles != null)
			{
				myCurrentlySelectedFiles.Clear();
			}
			FileManager_Popup_ChooseFile_Button.IsEnabled = false;

			if (myCurrentVisibleFileRows != null)
			{
				ShowRootFolder();
				FileManager_Popup_ItemControl.ItemsSource = myCurrentVisibleFileRows;
			}

			ShowHidePopup("FileManager", true, true);
		}

		#endregion
	}
}
