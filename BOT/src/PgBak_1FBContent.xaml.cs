/*
 * Step page where the user chooses file categories and include folders. A FilesContent object
 * holds the selection, wired in the constructor to the page's category bar and folder list.
 * UpdateUIFromEngine pushes saved bits and paths into it, UpdateProjectFromUI copies them back
 * into a ProjectInfo, and GetStepDetail returns its text summary.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace BOT
{
    /// <summary>
    /// Interaction logic for pgBak_1filefoldercontent.xaml
    /// </summary>
    public partial class PgBak_1FBContent : StepPage
    {
        public FilesContent filesContent = new FilesContent();
        ProjectInfo projectInfo;
        public PgBak_1FBContent(Window parentWindow, ProjectInfo projectInfo)
        {
            InitializeComponent();
            this.projectInfo = projectInfo;
            String strSearchOption = Application.Current.TryFindResource("strFFStep1Content_FileLibraries") as string;
            cmbSearchFolder.Items.Add(strSearchOption);
            strSearchOption = Application.Current.TryFindResource("strFFStep1Content_SearchFiles") as string;
            cmbSearchFolder.Items.Add(strSearchOption);

            // The options are added in this order, so index 0 selects the file-libraries entry.
            cmbSearchFolder.SelectedIndex = 0;
            filesContent.Init(ref fileCategoryBar, ref folderList, projectInfo.IsNewProject);
            this.parentWindow = parentWindow;
            Loaded += new RoutedEventHandler(Page_Loaded);
        }

        void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // The folder list gets the parent window only once the page is loaded, not in the
            // constructor.
            folderList.SetParentWindw(parentWindow);
        }

        public void UpdateUIFromEngine(UInt64 categorysBits, String[] strInclude)
        {
            filesContent.SetValue(categorysBits, strInclude);
        }

        public void UpdateProjectFromUI(ref ProjectInfo projectInfo)
        {
            // Replaces the include list with a fresh array sized to the current count, so an empty
            // selection gives an empty array, not null.
            projectInfo.prjDesc.listIncludeFolders = new String[filesContent.m_arylstIncludeSrcPath.Count];
            filesContent.m_arylstIncludeSrcPath.CopyTo(projectInfo.prjDesc.listIncludeFolders);
            projectInfo.prjDesc.categoryBits = fileCategoryBar.GetUserChoiceCategorysBits();
        }

        public override string GetStepDetail()
        {
            return filesContent.GetContent();
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Any other sender leaves the action empty, and OpenHelp still runs.
            string strAction = "";
            if (sender == hlink_Category)
            {
                strAction = App.config.kHelp_Category;
            }
            else if (sender == hlink_WhatisThis)
            {
                strAction = App.config.kHelp_WhatisThis;
            }

            App.config.OpenHelp(strAction);
        }

    }
}
