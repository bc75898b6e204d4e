/*
 * Step page that picks where restored files go: the original location, with or without
 * overwriting, or a chosen folder that defaults to the desktop. RefreshStatus is the one place
 * that copies the radio buttons into restoreDestination and greys out options and labels; every
 * radio handler and GetStepDetail call it. Browsing selects the new-location option, refuses
 * system folders and stores the chosen path, and the step detail is the text box path.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;
using Valletra.WPF.Windows.Interop;

namespace BOT
{
    /// <summary>
    /// Interaction logic for pgFR_5Destion.xaml
    /// </summary>
    public partial class PgFR_5Destion : StepPage
    {
        public tagRestoreDestination restoreDestination;

        public PgFR_5Destion(Window callerWindow)
        {
            parentWindow = callerWindow;
            InitializeComponent();

            // Runs before the default path is set, copying the radios' initial states into
            // restoreDestination.
            RefreshStatus();


            restoreDestination.strRestoreDestination = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            tbDestPath.Text = restoreDestination.strRestoreDestination;
        }

        private void RefreshStatus()
        {
            // Checked handlers can fire while InitializeComponent is still creating controls, so
            // the update waits until all three buttons exist.
            if (radioBtnNoOW != null && radioBtnOL != null && radioBtnOW != null)
            {
                radioBtnNoOW.IsEnabled = (bool)radioBtnOL.IsChecked;
                radioBtnOW.IsEnabled = (bool)radioBtnOL.IsChecked;

                restoreDestination.bOverwrite = (bool)radioBtnOW.IsChecked;
                restoreDestination.bOriginalLocation = (bool)radioBtnOL.IsChecked;

                // Original location with no-overwrite makes the no-overwrite label black and the
                // other grey; original location alone makes the overwrite label black; any other
                // choice greys both.
                if ((bool)radioBtnOL.IsChecked && radioBtnNoOW.IsChecked == true)
                {
                    txtNotOverwrite.Foreground = Brushes.Black;
                    txtOverwrite.Foreground = Brushes.LightGray;
                }
                else if ((bool)radioBtnOL.IsChecked)
                {
                    txtNotOverwrite.Foreground = Brushes.LightGray;
                    txtOverwrite.Foreground = Brushes.Black;
                }
                else
                {
                    txtOverwrite.Foreground = Brushes.LightGray;
                    txtNotOverwrite.Foreground = Brushes.LightGray;
                }

            }
        }

        private void On_Browse(object sender, RoutedEventArgs e)
        {
            // If it is not already checked, this raises radioBtnNew_Checked, which refreshes
            // restoreDestination before the folder dialog opens.
            radioBtnNew.IsChecked = true;

            string stringFolder = null;
            bool bSuccess = GetBrowseFolder(ref stringFolder);
            if (bSuccess)
            {
                tbDestPath.Text = stringFolder;
            }
        }

        public override string GetStepDetail()
        {
            RefreshStatus();

            // In test mode a non-original destination is forced to c:\ in restoreDestination,
            // while the detail text still shows the text box path.
            if (!restoreDestination.bOriginalLocation && App.sTestMode)
                restoreDestination.strRestoreDestination = "c:\\";

            SetStepDetail(tbDestPath.Text);
            return strStepDetail;
        }

      

        private bool GetBrowseFolder(ref string stringFolder)
        {
            string nameSelectedFolder = "";
            string userSelectedFolder = Win32.SelectFolder(TryFindResource("strSelectFolder") as String, out nameSelectedFolder, parentWindow, true);
            // An empty string from SelectFolder means nothing was chosen, and the current path is
            // kept.
            if (userSelectedFolder == "")
                return false;
            // System folders are refused with an error message; a failure while formatting or
            // showing it is swallowed, and false is still returned.
            if (FileOperate.IsPathASystemFolder(userSelectedFolder))
            {
                try
                {
                    String ArchiveTaskFolderNotAllowMessage = String.Format((String)TryFindResource("strArchivetask.err_writable"),
                       (String)TryFindResource("strProductName"));
                    CommonDialog.ShowErrorMessage(ArchiveTaskFolderNotAllowMessage, parentWindow);
                }
                catch
                { }
                return false;
            }
            stringFolder = userSelectedFolder;
            restoreDestination.strRestoreDestination = userSelectedFolder;
            return true;
        }

        #region event handler

        private void radioBtnOL_Checked(object sender, RoutedEventArgs e)
        {
            RefreshStatus();
        }

        private void radioBtnNoOW_Checked(object sender, RoutedEventArgs e)
        {
            RefreshStatus();
        }

        private void radioBtnOW_Checked(object sender, RoutedEventArgs e)
        {
            RefreshStatus();
        }

        private void radioBtnNew_Checked(object sender, RoutedEventArgs e)
        {
            RefreshStatus();
        }
        #endregion event handler
    }
}
