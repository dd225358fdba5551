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
using Microsoft.WindowsAPICodePack.Shell;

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

		/// <summary>
		/// Downloads a document of the file system to the Downloads folder and opens it.
		/// </summary>
		/// <param name="aDocumentId"> The id of the document.</param>
		private async Task ShowFileManagerDocument(int aDocumentId)
		{
			ShowLoader(true, "Hämtar fil...");
			List<string> someErrors = await Task.Run(() =>
			{ // The download and the save run off the gui thread.
				List<string> errors = new List<string>();
				APIResponse<List<FileResponse>> response = FileSystem.DownloadFiles(new FileDownloadRequest
				{
					Login = CurrentSession.myLoginRequest,
					Files = new List<int> { aDocumentId }
				});

				if (response.Errors.Count == 0)
				{
					List<string> customErrorMessages;
					string myFilePath = KnownFolders.Downloads.Path;
					// SaveFile sets the path to where the file was saved.
					if (FileSystem.SaveFile(response.Data[0], ref myFilePath, out customErrorMessages))
					{
						Process.Start(new ProcessStartInfo(myFilePath) { UseShellExecute = true });
					}
					else
					{
						errors.AddRange(customErrorMessages);
					}
				}
				else
				{
					foreach (ErrorResponse r in response.Errors)
					{
						errors.Add(r.Message);
					}
				}
				return errors;
			});

			if (someErrors.Count > 0)
			{
				string errors = "";
				foreach (string error in someErrors)
				{
					errors = errors + error + "\n";
				}
				MessageBox.Show(errors);
			}
			ShowLoader(false, "");
		}

		#endregion

		#region FileManager Popup Events

		/// <summary>
		/// Closes the popup. The standard accounts popup's cancel button comes here too, so every
		/// popup is hidden.
		/// </summary>
		private void FileManager_Popup_Cancel_Button_Click(object sender, RoutedEventArgs e)
		{
			ShowHidePopup("", false, true);

			if (myCurrentlySelectedFiles != null)
			{
				myCurrentlySelectedFiles.Clear();
			}
			FileManager_Popup_ChooseFile_Button.IsEnabled = false;
			myLocationThatOpened = null;
		}

		private void FileManager_Popup_ChooseFile_Button_Click(object sender, RoutedEventArgs e)
		{
			if (myCurrentlySelectedFiles == null || myCurrentlySelectedFiles.Count == 0)
			{
				return;
			}

			// The selected rows' ids are the documents' ids. A transaction row takes one document,
			// the voucher's main documents take them all.
			if (myLocationThatOpened != null)
			{
				TransactionRow myTransactionRow = NewVoucherTab.myTransactionRows[CurrentSession.FindIdFromName(myLocationThatOpened.Name)];
				myTransactionRow.myDocumentId = int.Parse(myCurrentlySelectedFiles[0].Id);
				myTransactionRow.myFile = null;
				NewVoucherTab.SetTransactionDocument(myLocationThatOpened, myCurrentlySelectedFiles[0].Name);
			}
			else
			{
				foreach (FileManagerRow mySelectedFile in myCurrentlySelectedFiles)
				{
					NewVoucherTab.myMainDocuments.Add(new FileManagerRow { Id = mySelectedFile.Id, Name = mySelectedFile.Name });
				}
			}

			FileManager_Popup_Cancel_Button_Click(sender, e);
		}

		private void FileManager_Popup_FromComputer_Button_Click(object sender, RoutedEventArgs e)
		{
			// Only the main documents take more than one file.
			List<string> myPaths = OpenFileDialog(myLocationThatOpened == null);
			if (myPaths.Count == 0)
			{
				return;
			}

			if (myLocationThatOpened != null)
			{
				TransactionRow myTransactionRow = NewVoucherTab.myTransactionRows[CurrentSession.FindIdFromName(myLocationThatOpened.Name)];
				myTransactionRow.myFile = myPaths[0];
				myTransactionRow.myDocumentId = 0;
				NewVoucherTab.SetTransactionDocument(myLocationThatOpened, Path.GetFileName(myPaths[0]));
			}
			else
			{
				NewVoucherTab.AddLocalMainDocuments(myPaths);
			}

			FileManager_Popup_Cancel_Button_Click(sender, e);
		}

		/// <summary>
		/// Double click on a row: a folder is opened, a file is chosen. The row's MouseLeftButtonDown
		/// has already selected it.
		/// </summary>
		private void FileManager_Popup_Filler_Label_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			Grid myRowGrid = ((FrameworkElement)sender).Parent as Grid;
			Label myFileExtension = CurrentSession.FindChild<Label>(myRowGrid, "FileManager_Popup_Extension", false);

			if (myFileExtension.Content.ToString() == "Folder" || myFileExtension.Content.ToString() == "Bin")
			{
				if (myCurrentlySelectedFiles != null)
				{
					myCurrentlySelectedFiles.Clear();
				}
				FileManager_Popup_ChooseFile_Button.IsEnabled = false;

				OpenFolder(myRowGrid);
			}
			else
			{
				FileManager_Popup_ChooseFile_Button_Click(sender, e);
			}
		}

		private void FileManager_Popup_Row_ViewFile_Image_MouseEnter(object sender, MouseEventArgs e)
		{
			CurrentSession.FindChild<System.Windows.Shapes.Rectangle>(((FrameworkElement)sender).Parent, "FileManager_Popup_Row_ViewFile_Background", false).Visibility = Visibility.Visible;
		}

		private void FileManager_Popup_Row_ViewFile_MouseOver_Image_MouseLeave(object sender, MouseEventArgs e)
		{
			CurrentSession.FindChild<System.Windows.Shapes.Rectangle>(((FrameworkElement)sender).Parent, "FileManager_Popup_Row_ViewFile_Background", false).Visibility = Visibility.Hidden;
		}

		/// <summary>
		/// Shows the file of the row. File rows are named after the document's id.
		/// </summary>
		private async void FileManager_Popup_Row_ViewFile_Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			Grid myRowGrid = ((FrameworkElement)sender).Parent as Grid;
			await ShowFileManagerDocument(int.Parse(CurrentSession.FindStringIdFromName(myRowGrid.Name)));
		}

		#endregion
	}
}
