/*
 * Wraps Windows file dialogs for saving an Excel file and for picking Revit files. Each method
 * returns true when the user confirms, and then stores the choice in the static PathX or PathXs,
 * which keep the last result for every caller. On cancel the methods return false and leave the
 * old values in place.
 */
using Microsoft.Win32;
using System.IO;

namespace LanvoRo.ThisApp
{
    public class BrownSavePath
    {
        public static string PathX { get; set; }

        public static string FolderPathX { get; set; }

        public bool BrownSavePathX(bool checkExist, string fileName)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();

           
            // GetTempPath already ends with a separator, so the joined text has a doubled one,
            // which GetFullPath below collapses.
            string targetFolder = Path.GetTempPath() + "\\FQUL";

            saveFileDialog.InitialDirectory = Path.GetFullPath(targetFolder);
            saveFileDialog.Title = "Excel File";
            // When checkExist is true, the save dialog accepts only a file that already exists.
            saveFileDialog.CheckFileExists = checkExist;
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.CheckPathExists = false;
            saveFileDialog.DefaultExt = "xlsx";
            saveFileDialog.Filter = "Excel files (*.xlsx)|*.xlsx";
            saveFileDialog.FilterIndex = 1;
            // RestoreDirectory puts the process's current directory back after the dialog closes.
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.FileName = fileName;
            

            if (saveFileDialog.ShowDialog() == true)
            {
                PathX = saveFileDialog.FileName;
                return true;
            }
            else
            {
                return false;
            }
        }


        public bool BrownOpenRevitFiles()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();

            string targetFolder = Path.GetTempPath() + "\\FQUL";

            openFileDialog.InitialDirectory = Path.GetFullPath(targetFolder);


            openFileDialog.Title = "Revit Files";

            openFileDialog.Filter = "Revit files (*.rfa;*.rvt)|*.rfa;*.rvt|All files (*.*)|*.*";
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Multiselect = true;


            if (openFileDialog.ShowDialog() == true)
            {
                PathXs = openFileDialog.FileNames;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Starts as an empty array, so a caller that reads it before any dialog gets no paths
        /// rather than null.
        /// </summary>
        public static string[] PathXs { get; set; } = new string[0];

        public bool BrownOpenPathX(bool multiFiles)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();

            string targetFolder = Path.GetTempPath() + "\\FQUL";

            openFileDialog.InitialDirectory = Path.GetFullPath(targetFolder);


            openFileDialog.Title = "Revit Files";

            openFileDialog.Filter = "Revit files (*.rfa)|*.rfa|All files (*.*)|*.*";
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Multiselect = multiFiles;

            // The dialog is shown only once. With multiFiles true, a cancel makes the second test
            // stop at !multiFiles before ShowDialog runs again. With multiFiles false, the first
            // test stops at multiFiles. Multi-selection fills PathXs and single selection fills
            // PathX.
            if (multiFiles && openFileDialog.ShowDialog() == true)
            {
                PathXs = openFileDialog.FileNames;
                return true;
            }
            else if (!multiFiles && openFileDialog.ShowDialog() == true)
            {
                PathX = openFileDialog.FileName;
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
