using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using BOTEngineWrapper;

namespace BOT
{
    /// <summary>
    /// Onclick Advanced Setting Base Window:
    /// This part is used for backup not restore
    /// </summary>
    public class OnclickAdvanceSettingBaseWindow : BaseWindow
    {
        protected MyOneBackup oneBackup;
        protected MyOneBackup defaultBackup;
        protected MyOneBackup tmpBackup;

        protected BOTEngineWrapper.ProjectType_Interop mProjectType;

        protected ComboBox cmbDestination;
        protected TextBlock tbSchedule;
        protected Button btnOK;

        protected VolumesLoaderToUI loaderVolumes = new VolumesLoaderToUI();
        //First Enter
        protected bool FirstEnter = true;

        //indicates whether need ask before close this Window, default is True.
        public OnclickAdvanceSettingBaseWindow()
        {
            IsNeedAskBeforeClose = true;
        }

        /// <summary>
        /// Must be called before GetDestination, SetDestination or IsClose; those use these
        /// controls without a null check.
        /// </summary>
        public void SetControl(ref ComboBox cmbDest, ref TextBlock tbScheduleTitle, ref Button btn_OK)
        {
            cmbDestination = cmbDest;
            tbSchedule = tbScheduleTitle;
            btnOK = btn_OK;
        }

        public String GetDestination()
        {
            String strDestination = "";
            Debug.Assert(null != cmbDestination);

            DriveVoluemName drv = (DriveVoluemName)cmbDestination.SelectedItem;
            if (null != drv)
            {
                strDestination = drv.DrivePath;
            }
            return strDestination;
        }
        /// <summary>
        /// Does nothing until tmpBackup is set. It waits up to 5 x 100 ms for the combo box to
        /// fill, then selects the drive whose path matches the project destination. If none
        /// matches, OK is disabled.
        /// </summary>
        public void SetDestination()
        {
            if (null == tmpBackup) //not initialize yet
            {
                return;
            }

            //before find the dirve,it need to wait for update list.
            //because it need to set the selected drives
            for (int i = 0; i < 5; i++)
            {
                if (cmbDestination.Items.Count != 0)
                {
                    break;
                }
                // This sleep blocks the calling thread, so items that are added on the same thread
                // cannot arrive during the wait.
                System.Threading.Thread.Sleep(100);
            }
            cmbDestination.SelectedIndex = -1;//default -1;

            //change from 'DrivePath' to "DriveVoluemName" then to "DrivePath", keep consistent
            foreach (DriveVoluemName drv in cmbDestination.Items)
            {
                if (drv.DrivePath == tmpBackup.projectInfo.prjDesc.destination)
                {
                    cmbDestination.SelectedItem = drv;
                    break;
                }
            }

            //This sync if Backup dirver cannot be found.
            if (cmbDestination.SelectedIndex == -1)
            {
                btnOK.IsEnabled = false;
                return;
            }
        }

        public void Clickbtn_Cancel(object sender, RoutedEventArgs e)
        {
            // nothing to do actually
        }

        //check whether the tmpBackup and oneBackup is same.
        public override bool IsClose()
        {
            if (oneBackup.projectInfo.prjDesc.projType == (uint)BOTEngineWrapper.ProjectType_Interop.PRJ_SNAPSHOT_MYDATAFILES)
            {
                //snapshot don't need destination, return true directly.
                return true;
            }

            bool isEqual = false;

            UpdateProjectFromUI(ref tmpBackup);

            if (tmpBackup.projectInfo.IsEqual(oneBackup.projectInfo))
            {
                isEqual = true;
            }
            if (!isEqual)
            {
                if (CommonDialog.ShowYesNoDlg("", (String)TryFindResource("strAskBakupSettingCanel"), false, this) == true)
                {
                    //cancel setting chosened.
                    isEqual = true;
                    IsNeedAskBeforeClose = false;
                }
            }
            return isEqual;
        }

        public virtual void UpdateUIFromEngine(bool isDefault)
        {
        }

        public virtual void UpdateProjectFromUI(ref MyOneBackup tmpBackup)
        {
            //you cannot use this function to edit project, for it just a base class;
        }

        /// <summary>
        /// Creates the default project once and then reuses it. Its settings are reset on each
        /// click, and tmpBackup then points at it, so edits go to that shared instance.
        /// </summary>
        public void Clickbtn_Default(object sender, RoutedEventArgs e)
        {
            if (defaultBackup == null)//first default
            {
                // Get the protype of the base window.

                defaultBackup = new MyOneBackup(oneBackup.ProjectType);
            }

            defaultBackup.projectInfo.SetDefaultSetting();
            tmpBackup = defaultBackup;
            UpdateUIFromEngine(true);
        }

        public void DestSlectionChanged(object sender, RoutedEventArgs e)
        {
            if (null == cmbDestination)
            {
                return;
            }

            // OK is enabled only while a destination is selected. The schedule caption depends on
            // whether that drive is optical.
            if (cmbDestination.SelectedIndex != -1)
            {
                btnOK.IsEnabled = true;
                DriveVoluemName drv = (DriveVoluemName)cmbDestination.SelectedItem;
                if (null != drv)
                {
                    tbSchedule.Text = UIUtils.GetSchedulingOrReminderstring(drv.IsOptical);
                }
            }
            else
            {
                btnOK.IsEnabled = false;
            }
        }
    }
}
