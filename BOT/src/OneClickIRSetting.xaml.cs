/*
 * Modal settings dialog for the IR project's two day intervals. It keeps a reference to the
 * caller's MyOneBackup and a clone of it: on load the text boxes are filled from the clone, and OK
 * writes the parsed values into the caller's object, switches automatic create and remove on, and
 * saves. The dialog closes with a true result only if that save succeeds; otherwise it stays open.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace BOT
{
    /// <summary>
    /// Interaction logic for OneClicIRSetting.xaml
    /// </summary>
    public partial class OneClicIRSetting : OnclickAdvanceSettingBaseWindow
    {

        #region Constructor

        public OneClicIRSetting(BOTEngineWrapper.ProjectType_Interop projectType, ref MyOneBackup irOneBackup)
        {
            HelpLink = HelpFileName.helpsystem_rollback_settings;

            InitializeComponent();
            mProjectType = projectType;

            oneBackup = irOneBackup;
            // Snapshot taken before any edits; the fields are filled from this copy, never from
            // the object OK modifies.
            tmpBackup = oneBackup.Clone() as MyOneBackup;
            Loaded += new RoutedEventHandler(Window_Loaded);
        }

        public int CreateStateDaysInterval
        {
            get
            {
                // Falls back to 7 whenever the text does not parse as an Int32, for example empty,
                // "3.5" or "abc"; zero and negative numbers pass through unchanged.
                int createStateDays = 7;

                try
                {
                    createStateDays = Convert.ToInt32(tbAutoSaveStateDay.Text);
                }
                catch
                {
                }

                return createStateDays;
            }

            set
            {
                tbAutoSaveStateDay.Text = value.ToString();
            }
        }
        public int RemoveStateMaxDaysInterval
        {
            get
            {
                // Same parsing rule as CreateStateDaysInterval, with 15 as the fallback.
                int removeStateMaxDays = 15;

                try
                {
                    removeStateMaxDays = Convert.ToInt32(tbKeepSnapshotDay.Text);
                }
                catch
                {
                }

                return removeStateMaxDays;
            }

            set
            {
                tbKeepSnapshotDay.Text = value.ToString();
            }
        }

        public void Clickbtn_Cancel(object sender, RoutedEventArgs e)
        {

        }

        #endregion

        /// <summary>
        /// Window_Loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateUIFromEngine(false);
        }

        public override void UpdateUIFromEngine(bool isDefault)
        {
            // isDefault has no effect: both values always come from the clone.
            CreateStateDaysInterval = tmpBackup.projectInfo.prjDesc.irInf.createStateDaysInterval;
            RemoveStateMaxDaysInterval = tmpBackup.projectInfo.prjDesc.irInf.removeStateDaysInterval;
        }

        public override void UpdateProjectFromUI(ref MyOneBackup tmpBackup)
        {
            // The parameter shadows the tmpBackup field, so whatever object is passed gets
            // written; both auto flags are forced on regardless of the form.
            tmpBackup.projectInfo.prjDesc.irInf.createStateDaysInterval = CreateStateDaysInterval;
            tmpBackup.projectInfo.prjDesc.irInf.removeStateDaysInterval = RemoveStateMaxDaysInterval;
            tmpBackup.projectInfo.prjDesc.irInf.isAutoCreateState = true;
            tmpBackup.projectInfo.prjDesc.irInf.isAutoRemoveState = true;
        }

        private void tbTextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void chx_Clicked(object sender, RoutedEventArgs e)
        {
        }

        private void Clickbtn_OK(object sender, RoutedEventArgs e)
        {
            UpdateProjectFromUI(ref oneBackup);
            BOTError botRet = oneBackup.SaveProject();
            if (botRet == BOTError.BOT_ERR_SUCCESS)
            {
                IsNeedAskBeforeClose = false;
                DialogResult = true;
            }
        }
    }

}
