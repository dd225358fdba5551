// Stand-in for WindowsAPICodePack's CommonOpenFileDialog, which is not served here. It hands on
// to WPF's own Microsoft.Win32 file and folder dialogs.
using System.Collections.Generic;
using Microsoft.Win32;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2
    }

    public class CommonOpenFileDialog
    {
        public bool IsFolderPicker { get; set; }
        public bool EnsurePathExists { get; set; }
        public bool EnsureFileExists { get; set; }
        /// <summary>WPF's dialogs show file system items only, so this changes nothing.</summary>
        public bool AllowNonFileSystemItems { get; set; }
        public bool Multiselect { get; set; }
        public string DefaultFileName { get; set; }
        /// <summary>
        /// In this stub, FileNames is empty before any dialog and keeps the last names after a
        /// cancel, unlike WindowsAPICodePack, which throws InvalidOperationException in both cases.
        /// </summary>
        public IEnumerable<string> FileNames { get; private set; } = new string[0];

        public CommonFileDialogResult ShowDialog()
        {
            if (IsFolderPicker)
            {
                OpenFolderDialog folderDialog = new OpenFolderDialog { Multiselect = Multiselect };
                if (folderDialog.ShowDialog() != true)
                    return CommonFileDialogResult.Cancel;
                FileNames = folderDialog.FolderNames;
                return CommonFileDialogResult.Ok;
            }
            OpenFileDialog fileDialog = new OpenFileDialog
            {
                Multiselect = Multiselect,
                CheckPathExists = EnsurePathExists,
                CheckFileExists = EnsureFileExists,
                FileName = DefaultFileName
            };
            if (fileDialog.ShowDialog() != true)
                return CommonFileDialogResult.Cancel;
            FileNames = fileDialog.FileNames;
            return CommonFileDialogResult.Ok;
        }
    }
}
