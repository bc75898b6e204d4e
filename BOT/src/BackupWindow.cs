/*
 * Runs a six-step backup settings wizard (source, destination, scheduling, backup type,
 * encryption, compression) followed by a summary page, for either an NDP_DR project or a file
 * backup project. The page objects are built once when the window loads and kept in arrayStepPage,
 * whose index is the page number nCurPage; index 6 (nTotolPage) is the summary. Next validates the
 * page being left with DoCurPageData before advancing, Back just steps down, and both refresh the
 * step box of the page being left. Page values are copied into uiBackup to detect unsaved changes;
 * only Next on the summary writes them into the caller's object.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BOTEngineWrapper;

namespace BOT
{
    /// <summary>
    /// Interaction logic for BackupWindow.xaml
    /// </summary>
    public partial class BackupWindow : StepFrameWindow
    {
        /// <summary>
        /// Number of step pages, which is also the page number of the summary, since steps are
        /// numbered 0 to 5.
        /// </summary>
        const int nTotolPage = 6;
        /// <summary>
        /// Page just left, passed to RefreshStepsDetailInfo so that its step box shows the updated
        /// detail; the initial -1 is out of range and ignored there.
        /// </summary>
        private int nPrevPage = -1;
        ProjectType_Interop mProjectType = ProjectType_Interop.NDP_DR;

        /// <summary>
        /// The caller's project object; the pages are only written into it when the summary is
        /// confirmed.
        /// </summary>
        MyOneBackup oneBackup;
        /// <summary>
        /// Clone of oneBackup that UpdateUI overwrites with the page values so IsClose can compare
        /// it against the original.
        /// </summary>
        MyOneBackup uiBackup;  // The data got from UI

        // shared steps
        PgBak_1DRSource step1_dr;
        PgBak_1FBContent step1_fbContent;

		PgBak_2Destination step2_dest;
        public PgBak_3Scheduling step3_scheduling;
        PgBak_4TypeofBackup step4_typeofbackup;
        PgBak_5Encyption step5_enc;
        PgBak_6Compression step6_compression;
        private bool isDR = false; 

        /// <summary>
        /// Step pages in wizard order; the index must match the case numbers in DoCurPageData, the
        /// labels in InitStepBox and the text blocks in SetSummaryValue.
        /// </summary>
        ArrayList arrayStepPage = new ArrayList();

        public BackupWindow( ProjectType_Interop projectType , ref MyOneBackup backupProject)
        {
            this.InitializeComponent();

            SetCommonControl(ref btnNext);
            IsNeedAskBeforeClose = true;
            HelpLink = HelpFileName.helpadvanced_my_data_tips;
            mProjectType = projectType;
            oneBackup = backupProject;
            uiBackup = oneBackup.Clone() as MyOneBackup;

            this.KeyDown += new KeyEventHandler(Window_KeyDown);
            // Bind Alt + Backspace   /  Backspace
            frameMid.CommandBindings.Add(new CommandBinding(NavigationCommands.BrowseBack, OnBrowseBack));
            // Both back commands of the frame go through OnBack, the same path as the Back button
            // and the Backspace key.
            frameMid.CommandBindings.Add(new CommandBinding(NavigationCommands.PreviousPage, OnBrowseBack));
        }

        public void OnBrowseBack(object sender, ExecutedRoutedEventArgs args)
        {
            OnBack();
        }

        /// <summary>
        /// Pages 0 to 5 are validated and advanced; on the summary page (6) the button acts as
        /// Save. Example: on page 5, DoCurPageData computes the backup size, nCurPage becomes 6,
        /// step box 5 gets its new detail and GotoStep(6) shows the summary.
        /// </summary>
        private void On_Next(object sender, RoutedEventArgs e)
        {
            btnNext.Focus();    // Move Focus on next button;

            nPrevPage = nCurPage;
            if (nCurPage < nTotolPage)
            {
                //move to next page
                if (DoCurPageData())
                {
                    nCurPage++;  // get next page num
                    RefreshStepsDetailInfo(nPrevPage);
                    if (nCurPage <= nTotolPage)
                    {
                        GotoStep(nCurPage);
                    }
                }
            }
            else if (nCurPage == nTotolPage)
            {
                // Cleared before DialogResult is set because setting DialogResult on a window
                // shown modally closes it.
                IsNeedAskBeforeClose = false;
                //Save
                this.DialogResult = true;

                // The page values go into the object the caller passed in, kept as oneBackup, so
                // the caller sees them after the dialog returns.
                UpdateProjectFromUI(ref oneBackup);
                oneBackup.projectInfo.FormatProjectstringInfo(true);
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Back)
            {
                OnBack();
            }
        }

        /// <summary>
        /// Back only works while btnBack is enabled, which GotoStep turns off on page 0, so
        /// nCurPage cannot drop below 0 here. Going back does no validation; from the summary (6)
        /// it returns to page 5.
        /// </summary>
        public void OnBack()
        {
            if (btnBack.IsEnabled)
            {
                btnBack.Focus();    // Move Focus on back button;

                // move to prev page
                // get previous page num, refreshpageInfo
                nPrevPage = nCurPage;
                nCurPage -= 1;
                RefreshStepsDetailInfo(nPrevPage);
                GotoStep(nCurPage);
                EnableNextButton(true);
            }
        }

        private void On_Back(object sender, RoutedEventArgs e)
        {
            OnBack();
        }

        /// <summary>
        /// Shows the summary for page 6 or navigates the frame to the stored page object for 0 to
        /// 5. It then updates the Back button, the step counter and the step boxes, and finally
        /// records nCurStep as nCurPage.
        /// </summary>
        private void GotoStep(int nCurStep)
        {
            if (nCurPage < 0 || nCurPage > nTotolPage)
            {
                return;
            }

            if (nCurStep == nTotolPage)
            {
                this.ShowSummary(true);
            }
            else
            {
                this.ShowSummary(false);
                if (nCurStep <= 5)
                {
                    frameMid.Navigate(arrayStepPage[nCurStep]);
                }
            }

            if (nCurStep == 0)
                btnBack.IsEnabled = false;
            else
                btnBack.IsEnabled = true;

            // Show Step Number
            ShowStepNumber(nCurStep);
            // Refresh Step Box
            UpdateStepBox(nCurStep);

            nCurPage = nCurStep;
        }

        /// <summary>
        /// Order matters: InitPages creates the page objects that UpdateUIFromProject fills, and
        /// InitStepBox must add the step boxes before GotoStep(0) indexes them in UpdateStepBox.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (App.sTestMode)
            {
                this.Title += " [TEST MODE]";
            }

            InitPages();

            UpdateUIFromProject();
            InitStepBox();
            
            // Init wizzard   
            GotoStep(0);
        }

        /// <summary>
        /// Builds the six pages once, in wizard order. Only the first page depends on the project
        /// type. A DR project gets a volume source page bound to uiBackup and no network
        /// destinations. Any other type gets a file content page bound to oneBackup.projectInfo,
        /// with network destinations enabled.
        /// </summary>
        private void InitPages()
        {
            Page page1 = null;
            bool enableNetworkDestType = false;
            if (mProjectType == ProjectType_Interop.NDP_DR)
            {
                isDR = true;
                page1 = new PgBak_1DRSource (this ,  uiBackup);
                this.stcTitle.Text = this.TryFindResource ("strDRBakTitle") as string;
                enableNetworkDestType = false;
            }
            else
            {
                isDR = false;
                page1 = new PgBak_1FBContent(this, oneBackup.projectInfo);
                this.stcTitle.Text = this.TryFindResource("strFFBakTitle") as string;
                App.config.GetMemberProductTLA();
                enableNetworkDestType = true;
            }
            // 1:Source
            this.arrayStepPage.Add(page1);

             // 2:destination
            step2_dest = new PgBak_2Destination(this , enableNetworkDestType, isDR );

            this.arrayStepPage.Add(step2_dest);

            // 3:Scheduling
            step3_scheduling = new PgBak_3Scheduling(this);
            // ArrayList.Add returns the new element's index, so the scheduling page receives its
            // own page number, 2.
            step3_scheduling.nCurPage = this.arrayStepPage.Add(step3_scheduling);
            

            // 4:type of Backup
            step4_typeofbackup = new PgBak_4TypeofBackup(this);
            this.arrayStepPage.Add(step4_typeofbackup);

            // 5:Encyption
            step5_enc = new PgBak_5Encyption();
            this.arrayStepPage.Add(step5_enc);

            //6:Compression
            step6_compression = new PgBak_6Compression();
            this.arrayStepPage.Add(step6_compression);

            // The first page is also kept in a typed field, and only the field that matches the
            // project type is set, so step1_dr is null for file backups and step1_fbContent is
            // null for DR.
            if (mProjectType == ProjectType_Interop.NDP_DR)
            {
                this.step1_dr = this.arrayStepPage[0] as PgBak_1DRSource;

                // Edit the help file
                HelpLink = HelpFileName.helpadvanced_partition;
            }
            else
            {
                this.step1_fbContent = this.arrayStepPage[0] as PgBak_1FBContent;

                HelpLink = HelpFileName.helpadvanced_my_data_tips;
            }


        }

        private void On_Cancel(object sender, RoutedEventArgs e)
        {
            this.Close(); 
        }

        /// <summary>
        /// Refreshes the step box detail of the current page, then copies every page into uiBackup;
        /// the original project is left as it is.
        /// </summary>
        private void UpdateUI()
        {
            //  Before Full Update , refresh this step info.
            RefreshStepsDetailInfo(nCurPage);
            UpdateProjectFromUI(ref uiBackup);
        }

        /// <summary>
        /// Decides whether the window may close. If uiBackup matches the original project, it
        /// closes silently. Otherwise the user is asked, and answering yes closes the window
        /// without saving anything.
        /// </summary>
        public override bool IsClose()
        {
            bool bClose = false;

            UpdateUI();
            if (uiBackup.projectInfo.IsEqual(oneBackup.projectInfo))
            {
                bClose = true;
            }

            // Ask whether to save
            if (!bClose)
            {
                bool? res = CommonDialog.ShowYesNoDlg("", (string)TryFindResource("strAskBakupSettingCanel"), false, this);

                if (res == true)
                {
                    bClose = true;
                }
            }

            return bClose;
        }

        // Show or Hide Summary
        void ShowSummary(bool bShow)
        {
            // The summary replaces the left step list and the step counter, and the Next button
            // gets the save text; leaving the summary restores both panels and the Next text.
            if (bShow)
            {
                this.SetSummaryValue();
                this.backupSummary.Visibility = Visibility.Visible;
                this.grdSteps.Visibility = Visibility.Hidden;   // hide left steps panel
                this.tbCurrentStep.Visibility = Visibility.Hidden;   // hide step index panel
                this.RefreshNextBtnText(false);
            }
            else
            {
                this.backupSummary.Visibility = Visibility.Hidden;
                this.grdSteps.Visibility = Visibility.Visible;
                this.tbCurrentStep.Visibility = Visibility.Visible;
                this.RefreshNextBtnText(true);
            }
        }

        /// <summary>
        /// The schedule type is read from the scheduling page, so it reflects the choice not yet
        /// saved, while IsNewProject comes from the original project.
        /// </summary>
        void RefreshNextBtnText( bool bShowNext )
        {
            string strAsk = null;
            if (bShowNext)
            {
                strAsk = (string)this.TryFindResource("strBtnNext");
            }
            else
            {
                // The Save button text and note depend on the schedule. A new project that runs once
                // starts when it is saved, so it gets the "Back Up" variant.
                if ((step3_scheduling.ScheduleType == ProjectScheduleType_Interop.PST_RunOnce) && oneBackup.projectInfo.IsNewProject )
                {
                    strAsk = UIUtils.GetBackupSettingButtonText(true);
                    backupSummary.tbReviewNotify.Text = Application.Current.TryFindResource("strReviewNotify") as string;
                }
                else
                {
                    strAsk = UIUtils.GetBackupSettingButtonText(false);
                    backupSummary.tbReviewNotify.Text = Application.Current.TryFindResource("strReviewSaveNotify") as string;
                }
            }

            this.btnNext.Content = strAsk;
        }
        
        /// <summary>
        /// Fills the summary's size and disc count before the summary opens. For online backups,
        /// uiBackup is refreshed first, and a sizing dialog runs only for a new project with an
        /// optical destination. The size is taken only when that dialog returns true, but the disc
        /// count is always taken. For DR, the partition dialog's values are used when EndResult is
        /// set; otherwise the first page's own estimate is used. Other project types set nothing
        /// here.
        /// </summary>
        private void GetBackupSize()
        {
            if (mProjectType == ProjectType_Interop.NDP_ONLINE_BACKUP)
            {
                // When user click Back/Next button, update uiBackup data
                this.UpdateUI();

                if (this.uiBackup.projectInfo.IsOpticalDest && uiBackup.projectInfo.IsNewProject)
                {
                    ActionDialog dlg = new ActionDialog(uiBackup.projectInfo);

                    dlg.Owner = this;
                    dlg.ShowDialog();
                    if (dlg.DialogResult == true)
                    {
                        backupSummary.BackupSize = dlg.GetBackupSize();
                    }
                    backupSummary.DiscCountProy = dlg.GetDiscCount();
                }
            }
            else if (mProjectType == ProjectType_Interop.NDP_DR)
            {
                CalDRSizeDlg dlg = new CalDRSizeDlg(step1_dr.m_aryDRSelectePartion);
                dlg.Owner = this;
                dlg.ShowDialog();
                if (dlg.EndResult)
                {
                    backupSummary.BackupSize = dlg.BackupSize;
                    backupSummary.DiscCountProy = dlg.GetDiscCount();
                }
                else
                {
                    backupSummary.BackupSize = step1_dr.GetSpaceRequired();
                    backupSummary.DiscCountProy = step1_dr.GetDiscCount();
                }
            }
        }


		/// <summary>
		/// Usable only for DR projects, since step1_dr is set only for them.
		/// </summary>
		public ArrayList GetDRSelectedVolume()
		{
			return step1_dr.m_aryDRSelectedVolume;
		}

        /// <summary>
        /// Checks the included sources against the current destination: the selected volumes for
        /// DR, or the include paths of the file content page otherwise.
        /// </summary>
        bool CheckSourceAndDestPath()
        {
            ArrayList aryInclude = null;
            if (mProjectType == ProjectType_Interop.NDP_DR)
            {
                aryInclude = GetDRSelectedVolume();
            }
            else
            {
                aryInclude = step1_fbContent.filesContent.m_arylstIncludeSrcPath;
            }
			return MyOneBackup.CheckSourceAndDestPath(aryInclude , step2_dest.lstDest.Destination );
        }

		// Source has been selected
		private bool IsSelectedSource()
		{
            bool res = true;
            if (mProjectType == ProjectType_Interop.NDP_DR)
            {
				res = step1_dr.IsSelectSource();
			}
			else
			{
				res = step1_fbContent.filesContent.IsSelectSource();
			}
            return res;
		}

        /// <summary>
        /// Validates the page being left and returns whether Next may proceed; pages 2 and 3 have
        /// no check of their own. Example: on page 4 with an empty password the result is false.
        /// The destination recheck below can turn a success into a failure but never the reverse.
        /// </summary>
        private bool DoCurPageData()
        {
            bool bDoSucceed = true;

            switch (nCurPage)
            {
                case 0:
                    bDoSucceed = IsSelectedSource();
                    // For an existing project, the source is also checked against the destination
                    // right away; new projects get this check when leaving page 1.
                    if (bDoSucceed && !uiBackup.projectInfo.IsNewProject)
                    { // if current page = source
                        bDoSucceed = CheckSourceAndDestPath();
                    }
                    break;
                case 1:
                    bDoSucceed = step2_dest.lstDest.CheckDestIsValid(this);
                    if (bDoSucceed)
                    { // if current page = Destination
                        bDoSucceed = CheckSourceAndDestPath();
                    }
                    break;
                case 4:
                    bDoSucceed = this.step5_enc.CheckPasswdNotEmpty();
                    break;
                case 5:
                    this.GetBackupSize();	// GetBackupSize before goto summary
                    break;
            }

            // After the destination page, a destination that is not on the network is checked
            // again on every Next, and step box 1 is refreshed so its detail matches the current
            // disk.
            if (nCurPage > 1 && !this.step2_dest.lstDest.IsNetWork)
            {// disk changed when backuping ( after step 2)             
                this.RefreshStepsDetailInfo(1);
                bool bIsWriteable = step2_dest.lstDest.CheckDestIsValid(this);
                if (!bIsWriteable)
                {
                    bDoSucceed = bIsWriteable;
                }
            }
            return bDoSucceed;
        }
        
        /// <summary>
        /// Marks steps before nCurStep as done (image 2), the current one as active (1) and later
        /// ones as pending (0). Example: nCurStep 2 gives 2,2,1,0,0,0, and on the summary (6) all
        /// six show 2. It expects six StepBox children in gridLeftStep.
        /// </summary>
        private void UpdateStepBox(int nCurStep )
        {
            for (int i = 0; i <= nTotolPage - 1; i++)
            {
                StepBox sb = this.gridLeftStep.Children[i] as StepBox;

                if (i < nCurStep)
                {
                    sb.ImageIndex = 2;
                }
                else if (i == nCurStep)
                {
                    sb.ImageIndex = 1;
                }
                else
                {
                    sb.ImageIndex = 0;
                }
            }
        }

        private void ShowStepNumber(int nCurStep)
        {
           
            string strResource = TryFindResource("strTextStepofTotal") as string;
            
            if (strResource == null)
                return;
            
            // The arguments are one-based, so page index 4 passes 5 and 6.
            this.tbCurrentStep.Text = string.Format(strResource, nCurStep+1, nTotolPage);

            if (nCurStep == 4)
                this.step5_enc.SetpassWord();
        }

        /// <summary>
        /// Creates one step box per label in page order, with its grid row set to the page index.
        /// The first box starts as the current step (image 1). A label with no resource gets no
        /// box, but its row number is still used up.
        /// </summary>
        private void InitStepBox()
        {
            string[] strLabelArray = 	{   "strB_Step1_Content",
                                            "strFF_step2Dest",
                                            "strFFBak_Step3_Title",
                                            "strFFBak_Step4_Title",
                                            "strFFBak_Step5_Title",
                                            "strFFBak_Step6_Title"
                                        };

            int nImageIndex = 0;
            int nStep = 0;
            string str = null;
            foreach (string item in strLabelArray)
            {
                str = (string)Application.Current.TryFindResource(item);
                if (nStep == 0)
                {
                    nImageIndex = 1;
                }
                else
                {
                    nImageIndex = 0;
                }

                if (str != null)
                {
                    StepBox sb = new StepBox(str, "", nImageIndex);
                    gridLeftStep.Children.Add(sb);
                    Grid.SetRow(sb, nStep);
                }
                nStep++;
            }
        }


        /// <summary>
        /// Copies each page's GetStepDetail text into the matching summary line, so every entry in
        /// arrayStepPage must be a StepPage. It then passes the destination type flags, and the
        /// free space together with the chosen compression type, to the summary.
        /// </summary>
        private void SetSummaryValue()
        {
            TextBlock[] arySummary = new TextBlock[]{ this.backupSummary.txtSummary_Step1,
                                                      this.backupSummary.txtSummary_Step2,
                                                      this.backupSummary.txtSummary_Step3,
                                                      this.backupSummary.txtSummary_Step4,
                                                      this.backupSummary.txtSummary_Step5,
                                                      this.backupSummary.txtSummary_Step6
            };
            for (int i = 0; i < nTotolPage; i++)
            {
                StepPage stepPage = arrayStepPage[i] as StepPage;
                string strDetail = stepPage.GetStepDetail();
                arySummary[i].Text = strDetail;
            }

            string strFreeSpace = this.step2_dest.lstDest.GetFreeSpace();


            if (mProjectType == ProjectType_Interop.NDP_ONLINE_BACKUP)
            {
                // This project type uses the file content page, so step1_fbContent is set; the
                // first image of its category bar becomes the summary's content picture.
                this.backupSummary.imageContent.Source = (this.step1_fbContent.fileCategoryBar.ImageList[0] as System.Windows.Controls.Image).Source;
            }

			this.backupSummary.SetValue( 
                this.step2_dest.lstDest.IsOptical , 
                this.step2_dest.lstDest.IsNetWork
                );
            this.backupSummary.SetDiskSpace(strFreeSpace, this.step6_compression.CompressionType);
        }

        /// <summary>
        /// Only pages 0 to 5 have step boxes; the summary (6) and the initial -1 of nPrevPage fall
        /// outside this range and are ignored.
        /// </summary>
        private void RefreshStepsDetailInfo(int PageNum)
        {
            if (PageNum < nTotolPage && PageNum >= 0)
            {
                StepPage pageTemp = arrayStepPage[PageNum] as StepPage;
                string newString = pageTemp.GetStepDetail();
                StepBox curStepBox = this.gridLeftStep.Children[PageNum] as StepBox;
                curStepBox.StepDetail = newString;
            }
        }

        /// <summary>
        /// Loads the original project into the pages. The DR source page is not loaded here,
        /// because it received uiBackup in its constructor. isDetailedScheduling is set on the
        /// original project itself before the scheduling page reads it. Stored ints are cast to the
        /// page enums for backup type and compression.
        /// </summary>
        public void UpdateUIFromProject()
        {
            if (mProjectType != ProjectType_Interop.NDP_DR)
            {
                step1_fbContent.UpdateUIFromEngine(oneBackup.projectInfo.prjDesc.categoryBits, oneBackup.projectInfo.prjDesc.listIncludeFolders );
            }

            this.step2_dest.UpdateUIFromEngine(oneBackup.projectInfo);

            oneBackup.projectInfo.prjDesc.isDetailedScheduling = true;
            this.step3_scheduling.UpdateUIFromEngine(oneBackup.projectInfo);

            this.step4_typeofbackup.IncrementalType = (ProjectIncrementalType_Interop)oneBackup.projectInfo.prjDesc.incrementalType;
            this.step4_typeofbackup.IncrementalTimes = oneBackup.projectInfo.prjDesc.incrementalTimes;

            // Turning encryption off empties the page's password, so it comes before the stored
            // password is set. Encryption is treated as on when a stored password is present; a
            // null password counts as none.
            this.step5_enc.IsEncryption = false;
            this.step5_enc.Password = oneBackup.projectInfo.prjDesc.passwd ?? "";
            if( this.step5_enc.Password != "")
                this.step5_enc.IsEncryption = true;
            this.step6_compression.CompressionType = (COMPRESSION_TYPE)oneBackup.projectInfo.prjDesc.compressionRate;

            this.backupSummary.Shutdown = oneBackup.projectInfo.prjDesc.shutdown;
        }
        /// <summary>
        /// Writes every page into tmpBackup in page order, ending with the shutdown flag from the
        /// summary. It is called with uiBackup for the change check and the online size
        /// calculation, and with oneBackup on Save.
        /// </summary>
        public void UpdateProjectFromUI(ref MyOneBackup tmpBackup)
        {
            if (mProjectType == ProjectType_Interop.NDP_DR)
            {
                step1_dr.UpdateProjectFromUI( ref tmpBackup);
            }
            else
            {
                step1_fbContent.UpdateProjectFromUI( ref tmpBackup.projectInfo);
            }

            // 2:
            this.step2_dest.UpdateProjectFromUI(ref tmpBackup.projectInfo);

            // 3:
            this.step3_scheduling.UpdateProjectFromUI(ref tmpBackup.projectInfo);

            // 4:
            tmpBackup.projectInfo.prjDesc.incrementalType = (int)this.step4_typeofbackup.IncrementalType;
            tmpBackup.projectInfo.prjDesc.incrementalTimes = this.step4_typeofbackup.IncrementalTimes;

            // 5:
            tmpBackup.projectInfo.prjDesc.isEncrypt = this.step5_enc.IsEncryption;
            tmpBackup.projectInfo.prjDesc.passwd = this.step5_enc.GetPasswd();

            // 6:
            tmpBackup.projectInfo.prjDesc.compressionRate = (int)this.step6_compression.CompressionType;

            // End:
            tmpBackup.projectInfo.prjDesc.shutdown = backupSummary.Shutdown;
        }
    }
}
