/*
 * Dialog for editing a project's exclude-folder list, with a checkbox that adds or removes
 * recording folders read from two registry values. On construction it reads those folders, hides
 * the checkbox when the first value is empty, and fills the UI from the passed project. OK writes
 * the UI back into that project and closes with a true result. The recording folder set is shared
 * by the constructor, the checkbox handler and UpdateProjectFromUI.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Windows;
using System.Windows.Controls;

namespace BOT
{
    /// <summary>
    /// Interaction logic for ExcludeSettingDialog.xaml
    /// </summary>
    public partial class ExcludeSettingDialog : BaseWindow
    {
        private readonly string REG_NEC_MpegFileSavePath = @"SOFTWARE\NEC\SmartVision\MainApp";
        private readonly string REG_NEC_AutoRecFileSavePath = @"SOFTWARE\NEC\SmartVision\SvAutoRec\Setting";

        /// <summary>
        /// Recording folders read from the registry. Being a HashSet, it drops duplicates when user
        /// folders are merged into it.
        /// </summary>
        public HashSet<string> listNECExlcudeFolders = new HashSet<string>();

        private ProjectInfo curProjectInfo;
        private ProjectInfo defaultProjectInfo = new ProjectInfo();

        public ExcludeSettingDialog(ref ProjectInfo projectInfo)
        {
            InitializeComponent();

            this.curProjectInfo = projectInfo;
            SetNECFeature();
            UpdateUIFromProject(this.curProjectInfo);

            excludefolderList.SetExcludeList();
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            App.config.OpenHelp(App.config.kHelp_Policy);
        }
        private void SetNECFeature()
        { 
            string szPath = Config.GetRegistData(REG_NEC_MpegFileSavePath, "MpegFileSavePath");
            listNECExlcudeFolders.Clear();
            // Without the first save path the feature counts as absent: the checkbox is hidden and
            // the second registry value is never read.
            if (szPath == "")
            {
                chxExcludeTVRecording.Visibility = Visibility.Collapsed;
                return;
            }
            listNECExlcudeFolders.Add(szPath);
            szPath = Config.GetRegistData(REG_NEC_AutoRecFileSavePath, "AutoRecFileSavePath");
            if (szPath != "")
            {
                listNECExlcudeFolders.Add(szPath);
            }
        }


        public void Clickbtn_Default(object sender, RoutedEventArgs e)
        {
            // Defaults are loaded into a separate ProjectInfo, so Default changes only the UI
            // until OK writes the UI into the current project.
            defaultProjectInfo.SetDefaultSetting();
            chxExcludeTVRecording.IsChecked = false;

            UpdateUIFromProject(this.defaultProjectInfo);
        }

        public void UpdateUIFromProject(ProjectInfo projectInfo)
        {
            bool isSubset = false;
            // An empty project list leaves the checkbox as it is. Otherwise the checkbox is ticked
            // when every recording folder is in the list: a set {A} against the list {A,B} ticks
            // it. This method never unticks it.
            if (projectInfo.prjDesc.listExlcudeFolders.Length > 0)
            {
                isSubset = listNECExlcudeFolders.IsSubsetOf(projectInfo.prjDesc.listExlcudeFolders);
            }
            if(isSubset)
                chxExcludeTVRecording.IsChecked = true;

            // exclude folder list
            excludefolderList.InsertFiles(projectInfo.prjDesc.listExlcudeFolders);

            chxSaveExcludeList.IsChecked = projectInfo.prjDesc.isSaveExcludeList;
            return;
        }

        public void UpdateProjectFromUI(ref ProjectInfo projectInfo)
        {
            // The checkbox must hold true or false here, because the cast from bool? does not
            // accept an indeterminate state.
            projectInfo.prjDesc.isSaveExcludeList = (bool)chxSaveExcludeList.IsChecked;

            // While the checkbox is hidden, the project's isExcludeTVRecording keeps its earlier
            // value.
            if (chxExcludeTVRecording.Visibility == Visibility.Visible)
            {
                projectInfo.prjDesc.isExcludeTVRecording = (bool)chxExcludeTVRecording.IsChecked;
            }

            /// 直接設定專案的排除清單
            String[] excludeFolders = new String[1];
            this.excludefolderList.GetFiles(ref excludeFolders);

            // With recording exclusion on, the user folders are merged into the recording set and
            // the deduplicated union becomes the list: recording {R} plus user {R,U} gives two
            // entries. The set keeps the merged folders for later calls.
            if (projectInfo.prjDesc.isExcludeTVRecording)
            {
                foreach (string folder in excludeFolders)
                {
                    listNECExlcudeFolders.Add(folder);
                }
                projectInfo.prjDesc.listExlcudeFolders = new String[listNECExlcudeFolders.Count];
                listNECExlcudeFolders.CopyTo(projectInfo.prjDesc.listExlcudeFolders);
            }
            else
            {
                // With recording exclusion off, the user's list is copied as it is.
                projectInfo.prjDesc.listExlcudeFolders = new String[excludeFolders.Length];
                excludeFolders.CopyTo(projectInfo.prjDesc.listExlcudeFolders, 0);
            }
        }

        public void Clickbtn_OK(object sender, RoutedEventArgs e)
        {
            // Cleared before DialogResult is set, because setting DialogResult closes the window.
            IsNeedAskBeforeClose = false;
            this.UpdateProjectFromUI(ref this.curProjectInfo);
            DialogResult = true;
        }

        public void Clickbtn_Cancel(object sender, RoutedEventArgs e)
        {
        }

        private void chxExcludeTVRecording_Clicked(object sender, RoutedEventArgs e)
        {
            // The checkbox edits the visible list at once, working on an array copy of the set:
            // ticking it appends every recording folder and unticking it removes them.
            string[] extFolder = new String[listNECExlcudeFolders.Count];
            listNECExlcudeFolders.CopyTo(extFolder);

            if (chxExcludeTVRecording.IsChecked == true)
            {
                excludefolderList.AppendFiles(extFolder);
            }
            else
            {
                excludefolderList.RemoveFiles(extFolder);
            }
        }
    }
}
