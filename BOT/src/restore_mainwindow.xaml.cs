/*
 * Runs a restore wizard whose pages and left-hand step boxes depend on the RESTORE_TYPE passed in:
 * Window_Loaded builds the page list and step boxes, then shows page 0. On_Next, OnBack, Backspace
 * and the frame's back commands all move through ShowPage, which navigates the frame, sets the
 * Next caption, help link and step counter, and calls DoEndPage once asked for the page after the
 * last one. Before the backup-selection or content page is shown, CheckEncryptedPassword queries
 * the archive project and, if it has a password, asks for it and caches it in encryptedPassword.
 * DoEndPage either launches a disk or partition task directly or, for files and folders, writes an
 * XML task description to a file and launches a task from that path. The bFinish flag decides
 * whether closing the window asks the user to confirm.
 */
namespace BOT
{
    using BOTEngineWrapper;
    using Valletra.WPF.Windows.Interop;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.IO;
    using System.Security;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class RestoreMainWindow : StepFrameWindow
    {
        /// <summary>
        /// Wizard pages in display order. The index into this list is the page number used by
        /// ShowPage and nCurPage, and DoEndPage, On_Next and Make_FF_XML read fixed indexes 1 and
        /// 2, so InitPages must add pages in this order.
        /// </summary>
        private ArrayList m_aryStepPages = new ArrayList();
        private RESTORE_TYPE m_emRestoreType;
        private bool m_isInitedForPgFR_4Content;
        /// <summary>
        /// When true, IsClose lets the window close without asking. It is set when the wizard ends,
        /// and also for the entire-computer type, which has nothing to confirm.
        /// </summary>
        private bool bFinish;
        private Pg_2Source pg_2Source;
        private PgFR_4Content pFFContent;
        /// <summary>
        /// Source selection list taken from pg_2Source. It stays null until InitPages runs, which
        /// UpdateDeviceChange checks before using it.
        /// </summary>
        private RestoreBackupList src;
        /// <summary>
        /// Password accepted for the most recently checked project. It is compared with the
        /// archive's passwd to skip a repeat prompt, and it is written into the file/folder task
        /// XML.
        /// </summary>
        private string encryptedPassword;

        public RestoreMainWindow(RESTORE_TYPE p_emRestoreType, string textRestoreType)
        {
            SFRViewModel.root = null;
            this.encryptedPassword = "";
            this.m_emRestoreType = p_emRestoreType;
            if (this.m_emRestoreType != RESTORE_TYPE.RESTORE_TYPE_FREESPACE)
            {
                base.HelpLink = HelpFileName.helprestore_intro;
            }
            this.InitializeComponent();
            this.SetRestoreTilte(textRestoreType);
            this.SetCommonControl(ref this.btnNext);
            // Only these five restore types get the load, key and back-command handlers. For any
            // other value Window_Loaded never runs, so no pages or step boxes are created.
            if (((((this.m_emRestoreType == RESTORE_TYPE.RESTORE_TYPE_COMPUTER) || (this.m_emRestoreType == RESTORE_TYPE.RESTORE_TYPE_FILEFOLDER)) || (this.m_emRestoreType == RESTORE_TYPE.RESTORE_TYPE_HARDDRIVE)) || ((this.m_emRestoreType == RESTORE_TYPE.RESTORE_TYPE_PARTITION) || (this.m_emRestoreType == RESTORE_TYPE.RESTORE_TYPE_FREESPACE))))
            {
                base.Loaded += new RoutedEventHandler(this.Window_Loaded);
                base.KeyDown += new KeyEventHandler(this.Window_KeyDown);
                // The frame's BrowseBack and PreviousPage commands are routed to OnBack, so they
                // step the wizard through ShowPage and obey the Back button's enabled state.
                this.frameMid.CommandBindings.Add(new CommandBinding(NavigationCommands.BrowseBack, new ExecutedRoutedEventHandler(this.OnBrowseBack)));
                this.frameMid.CommandBindings.Add(new CommandBinding(NavigationCommands.PreviousPage, new ExecutedRoutedEventHandler(this.OnBrowseBack)));
            }
        }
        /// <summary>
        /// Returns true when the project at the given time stamp on the given drive has no
        /// password, has the one already cached, or the user confirms the password dialog;
        /// otherwise it returns false. When the archive can't be found on an optical drive, it
        /// keeps asking for the last disc of the set and re-queries until the project is found or
        /// the user cancels.
        /// </summary>
        private bool CheckEncryptedPassword(uint prjID, ulong timeStamp, short driveLetter)
        {
            ProjectDesc_Interop desc = new ProjectDesc_Interop();
            BOTError error = ProjectManager.TheOnlyManager.QueryArchiveProject(prjID, timeStamp, ref desc, driveLetter);
            if (error == BOTError.BOTError_NoError)
            {
                // An empty passwd needs no prompt: the cached password is cleared and the check
                // passes.
                if (desc.passwd == "")
                {
                    this.encryptedPassword = "";
                    return true;
                }
                // Same password as the one accepted earlier, for example when the user goes back
                // and forward on the same project, so there is no second prompt.
                if (this.encryptedPassword == desc.passwd)
                {
                    return true;
                }
                AskPassword password = new AskPassword(desc.passwd);
                password.Owner = this;
                password.ShowInTaskbar = false;
                bool? result = password.ShowDialog();
                // Only a true dialog result caches the dialog's EncryptedPassword. Cancel or close
                // leaves the cache as it is and falls through to false.
                if ((result == true) && result.HasValue)
                {
                    this.encryptedPassword = password.EncryptedPassword;
                    return true;
                }
            }
            else if (error == BOTError.BOTError_DestinationNotExist)
            {
                // Converted once for the prompt text, which shows the backup's local time and the
                // drive letter.
                string localTimeStamp = Utils.GetLocalTimeStamp((long) timeStamp);
                string format = Application.Current.TryFindResource("strInsertLastDiscOfSet") as string;
                string message = null;
                string drivePath = ((char) driveLetter) + @":\";
                // The insert-disc loop applies only to CD-ROM drives. Other drive types get a
                // plain no-project error and false.
                if (Win32.GetDriveType(drivePath) == Win32.DRIVE_CDROM)
                {
                    while (error == BOTError.BOTError_DestinationNotExist)
                    {
                        message = string.Format(format, localTimeStamp, (char) driveLetter);
                        // Each round ejects the tray and waits for OK. Cancel ends the loop with
                        // error still DestinationNotExist, so the method returns false.
                        ProjectManager.TheOnlyManager.OpenTray(driveLetter);
                        bool? insertResult = CommonDialog.ShowOKCancelDlg("", message, true, this);
                        if ((!(insertResult == true) || !insertResult.HasValue) || (error != BOTError.BOTError_DestinationNotExist))
                        {
                            break;
                        }
                        // After OK the tray is closed, and the query is repeated only if the drive
                        // reports ready. If it is not ready, error is unchanged and the loop
                        // prompts again.
                        ProjectManager.TheOnlyManager.CloseTray(driveLetter);
                        DriveInfo driveInfo = new DriveInfo(drivePath);
                        if (driveInfo.IsReady)
                        {
                            error = ProjectManager.TheOnlyManager.QueryArchiveProject(prjID, timeStamp, ref desc, driveLetter);
                        }
                    }
                    // Once the disc holding the project is found, the same password rules as above
                    // apply.
                    if (error == BOTError.BOTError_NoError)
                    {
                        if (desc.passwd == "")
                        {
                            this.encryptedPassword = "";
                            return true;
                        }
                        if (this.encryptedPassword == desc.passwd)
                        {
                            return true;
                        }
                        AskPassword password2 = new AskPassword(desc.passwd);
                        password2.Owner = this;
                        password2.ShowInTaskbar = false;
                        bool? passwordResult = password2.ShowDialog();
                        if ((passwordResult == true) && passwordResult.HasValue)
                        {
                            this.encryptedPassword = password2.EncryptedPassword;
                            return true;
                        }
                    }
                }
                else
                {
                    message = Application.Current.TryFindResource("strErrNoPrj") as string;
                    CommonDialog.ShowErrorMessage(message, this);
                }
            }
            // Reached for any other query error, a cancelled dialog or an abandoned disc search.
            return false;
        }

        /// <summary>
        /// Variant for sources reached by path, used by ShowPage for network restores. The password
        /// rules are the same, but a missing project only shows an error, with no disc prompt.
        /// </summary>
        private bool CheckEncryptedPassword(uint prjID, ulong timeStamp, string path)
        {
            ProjectDesc_Interop desc = new ProjectDesc_Interop();
            BOTError error = ProjectManager.TheOnlyManager.QueryArchiveProject(prjID, timeStamp, ref desc, path);
            if (error == BOTError.BOTError_NoError)
            {
                if (desc.passwd == "")
                {
                    this.encryptedPassword = "";
                    return true;
                }
                if (this.encryptedPassword == desc.passwd)
                {
                    return true;
                }
                AskPassword password = new AskPassword(desc.passwd);
                password.Owner = this;
                password.ShowInTaskbar = false;
                bool? result = password.ShowDialog();
                if ((result == true) && result.HasValue)
                {
                    this.encryptedPassword = password.EncryptedPassword;
                    return true;
                }
            }
            else if (error == BOTError.BOTError_DestinationNotExist)
            {
                string strText = Application.Current.TryFindResource("strErrNoPrj") as string;
                CommonDialog.ShowErrorMessage(strText, this);
            }
            return false;
        }

        /// <summary>
        /// Writes the XML as UTF-8 to Restore.XML in the user's Personal folder, replacing any
        /// earlier file, and returns the full path for the launched task.
        /// </summary>
        private string CreateXMLFile(string p_strXML)
        {
            string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\Restore.XML";
            FileStream stream = new FileStream(path, FileMode.Create);
            byte[] bytes = new UTF8Encoding().GetBytes(p_strXML);
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
            stream.Close();
            return path;
        }

        /// <summary>
        /// Runs when ShowPage is asked for the page after the last one.
        /// </summary>
        private void DoEndPage()
        {
            if (this.m_emRestoreType == RESTORE_TYPE.RESTORE_TYPE_COMPUTER)
            {
                // bFinish is already true for this type, so closing doesn't ask for confirmation.
                this.Close();
            }
            else
            {
                string xml;
                if ((this.m_emRestoreType == RESTORE_TYPE.RESTORE_TYPE_HARDDRIVE) || (this.m_emRestoreType == RESTORE_TYPE.RESTORE_TYPE_PARTITION))
                {
                    // Index 1 is the Pg_3SelBackup added by InitPages. Its prjDR carries the disk
                    // and partition choices checked in On_Next.
                    Pg_3SelBackup backup = this.m_aryStepPages[1] as Pg_3SelBackup;
                    // ExitToMainWindow sets bFinish before closing, so the prompt in IsClose is
                    // skipped. The task is launched after the window is closed.
                    this.ExitToMainWindow();
                    TaskInfo ti = new TaskInfo(this.src.SelectedProject.projectID, backup.prjDR);
                    RunTasksManager.LaunchTask(ti);
                }
                else if (this.m_emRestoreType == RESTORE_TYPE.RESTORE_TYPE_FILEFOLDER)
                {
                    // The XML is built before closing because it reads the source, content and
                    // destination pages.
                    xml = this.Make_FF_XML();
                    string xmlFilePath = this.CreateXMLFile(xml);
                    this.ExitToMainWindow();
                    TaskInfo task = new TaskInfo(xmlFilePath);
                    RunTasksManager.LaunchTask(task);
                }
            }
        }

        /// <summary>
        /// Marks the wizard as finished before Close, so IsClose returns true without the
        /// confirmation dialog.
        /// </summary>
        private void ExitToMainWindow()
        {
            this.bFinish = true;
            this.Close();
        }

        /// <summary>
        /// Builds m_aryStepPages for the current type. Every type except entire computer starts
        /// with Pg_2Source, whose restoreBackupList becomes src.
        /// </summary>
        private void InitPages()
        {
            this.bFinish = false;
            switch (this.m_emRestoreType)
            {
                case RESTORE_TYPE.RESTORE_TYPE_HARDDRIVE:
                case RESTORE_TYPE.RESTORE_TYPE_PARTITION:
                    this.pg_2Source = new Pg_2Source(this, this.m_emRestoreType);
                    this.m_aryStepPages.Add(this.pg_2Source);
                    this.src = this.pg_2Source.restoreBackupList;
                    this.m_aryStepPages.Add(new Pg_3SelBackup(this.m_emRestoreType));
                    break;

                case RESTORE_TYPE.RESTORE_TYPE_COMPUTER:
                    // Entire computer has no pages. It shows a fixed panel, hides Next and Back,
                    // turns Cancel into a default OK button and sets bFinish so closing needs no
                    // confirmation.
                    this.grdEntireComputer.Visibility = Visibility.Visible;
                    this.btnNext.Visibility = Visibility.Hidden;
                    this.btnCancel.Content = base.TryFindResource("strBtnOK") as string;
                    this.btnCancel.IsDefault = true;
                    this.btnBack.Visibility = Visibility.Hidden;
                    this.bFinish = true;
                    break;

                case RESTORE_TYPE.RESTORE_TYPE_FILEFOLDER:
                    this.pg_2Source = new Pg_2Source(this, this.m_emRestoreType);
                    this.m_aryStepPages.Add(this.pg_2Source);
                    this.src = this.pg_2Source.restoreBackupList;
                    // The content page is also kept in pFFContent, because ShowPage, On_Next and
                    // Make_FF_XML use it directly.
                    this.pFFContent = new PgFR_4Content(this);
                    this.m_aryStepPages.Add(this.pFFContent);
                    this.m_aryStepPages.Add(new PgFR_5Destion(this));
                    break;

                case RESTORE_TYPE.RESTORE_TYPE_FREESPACE:
                    this.pg_2Source = new Pg_2Source(this, this.m_emRestoreType);
                    this.m_aryStepPages.Add(this.pg_2Source);
                    this.src = this.pg_2Source.restoreBackupList;
                    break;
            }
        }


        /// <summary>
        /// Adds one StepBox per wizard step to gridLeftStep, one per row, with the first box at
        /// image index 1 and the rest at 0. RefreshStepBoxes later addresses them by child index,
        /// so their order must match the page order.
        /// </summary>
        private void InitStepBoxes()
        {
            StepBox box = null;
            if (this.m_emRestoreType == RESTORE_TYPE.RESTORE_TYPE_COMPUTER)
            {
                return;
            }
            if ((this.m_emRestoreType == RESTORE_TYPE.RESTORE_TYPE_HARDDRIVE) || (this.m_emRestoreType == RESTORE_TYPE.RESTORE_TYPE_PARTITION))
            {
                string[] stepKeys = new string[] { "strTextRestoreLeftStep2_Source", "strTextRestoreLeftStep4_Dest" };
                for (int i = 0; i < 2; i++)
                {
                    int initialIndex;
                    if (i != 0)
                    {
                        initialIndex = 0;
                    }
                    else
                    {
                        initialIndex = 1;
                    }
                    box = new StepBox(base.TryFindResource(stepKeys[i]) as string, "", initialIndex);
                    this.gridLeftStep.Children.Add(box);
                    Grid.SetRow(box, i);
                }
            }
            else if (this.m_emRestoreType == RESTORE_TYPE.RESTORE_TYPE_FILEFOLDER)
            {
                string[] fileStepKeys = new string[] { "strTextRestoreLeftStep2_Source", "strTextRestoreLeftFilesStep4", "strTextRestoreLeftStep4_Dest" };
                for (int i = 0; i < 3; i++)
                {
                    int initialIndex;
                    if (i != 0)
                    {
                        initialIndex = 0;
                    }
                    else
                    {
                        initialIndex = 1;
                    }
                    box = new StepBox(base.TryFindResource(fileStepKeys[i]) as string, "", initialIndex);
                    this.gridLeftStep.Children.Add(box);
                    Grid.SetRow(box, i);
                }
            }
            else if (this.m_emRestoreType == RESTORE_TYPE.RESTORE_TYPE_FREESPACE)
            {
                // Free space has a single step, so only one box is added.
                box = new StepBox(base.TryFindResource("strTextRestoreLeftStep2_Source") as string, "", 1);
                this.gridLeftStep.Children.Add(box);
                Grid.SetRow(box, 0);
            }
        }

        /// <summary>
        /// Builds the file/folder restore task as key/string pairs inside index and dict elements,
        /// passing each user-supplied text through SecurityElement.Escape. It reads the destination
        /// page at index 2, the content page, and the selected project and history from src.
        /// </summary>
        private string Make_FF_XML()
        {
            PgFR_5Destion destion = this.m_aryStepPages[2] as PgFR_5Destion;
            string xml = "<index><dict>";
            // TaskType is chosen by the content page's IsDR flag.
            xml = (xml + "<key>TaskType</key><string>") + (this.pFFContent.IsDR ? "8" : "1") + "</string>";
            xml = xml + "<key>ProjectId</key><string>" + this.src.SelectedProject.projectID.ToString() + "</string>";
            xml = xml + "<key>Destination</key><string>" + SecurityElement.Escape(destion.restoreDestination.strRestoreDestination);
            // Drops one trailing backslash from the escaped destination, so D:\Restore\ is written
            // as D:\Restore. If the destination is empty, the last character is the closing
            // bracket of the string tag and nothing is removed.
            if (xml.Substring(xml.Length - 1, 1) == @"\")
            {
                xml = xml.Substring(0, xml.Length - 1);
            }
            xml = xml + "</string>";
            // Only the selected history's run time stamp is written as a time point.
            xml = (xml + "<key>TimePoints</key><array>") + "<string>";
            xml = xml + Utils.GetTimeStamp((long) this.src.SelectedHistory.runTimeStamp);
            xml = xml + "</string>";
            xml = xml + "</array>";
            xml = xml + "<key>RestoreSourcePath</key><string>";
            // Appends a backslash to the project's destination when it is missing and assigns it
            // back to prjDesc.destination. E:\Backups therefore becomes the source path
            // E:\Backups\RBackupSets.
            if (this.src.SelectedProject.prjDesc.destination.EndsWith(@"\") == false)
            {
                this.src.SelectedProject.prjDesc.destination = this.src.SelectedProject.prjDesc.destination + @"\";
            }
            xml = (xml + SecurityElement.Escape(this.src.SelectedProject.prjDesc.destination)) + "RBackupSets</string>";
            xml = (xml + "<key>SFR_Enabled</key><string>") + (this.pFFContent.IsSFR ? "1" : "0") + "</string>";
            // DR projects send the include paths, the full paths and the SIB path. Other projects
            // send the entries of the content page's list box as the SFR array.
            if (this.pFFContent.IsDR)
            {
                xml = xml + "<key>SFR</key><array>";
                foreach (string incPath in this.pFFContent.aryIncPath)
                {
                    xml = (xml + "<string>") + SecurityElement.Escape(incPath);
                    xml = xml + "</string>";
                }
                xml = xml + "</array>";
                xml = xml + "<key>DR_SFR</key><array>";
                foreach (string fullPath in this.pFFContent.aryFullPath)
                {
                    xml = (xml + "<string>") + SecurityElement.Escape(fullPath);
                    xml = xml + "</string>";
                }
                xml = xml + "</array>";
                xml = xml + "<key>DR_SIB_PC_PATH</key><string>";
                xml = xml + SecurityElement.Escape(this.pFFContent.strSIBPath);
                xml = xml + "</string>";
            }
            else
            {
                xml = xml + "<key>SFR</key><array>";
                foreach (string item in this.pFFContent.lstFilesAndFolders.Items)
                {
                    xml = (xml + "<string>") + SecurityElement.Escape(item);
                    xml = xml + "</string>";
                }
                xml = xml + "</array>";
            }
            // encryptedPassword is whatever CheckEncryptedPassword last cached for this wizard.
            xml = (xml + "<key>Password</key><string>") + SecurityElement.Escape(this.encryptedPassword);
            xml = (xml + "</string>") + "<key>RstSrcVol</key><string>";
            // RstSrcVol is the source's DriverLetter value written with ToString.
            xml = (xml + this.src.DriverLetter.ToString()) + "</string>";
            // IncludeCategory carries the content page's category bits as a decimal number.
            xml = (xml + "<key>IncludeCategory</key><string>") + this.pFFContent.GetFileCategoriesBits().ToString();
            xml = (xml + "</string>") + "<key>RestoreToOriginal</key><string>";
            xml = xml + (destion.restoreDestination.bOriginalLocation ? "1" : "0");
            xml = xml + "</string>";
            xml = (xml + "<key>RestoreOverWriteFile</key><string>") + (destion.restoreDestination.bOverwrite ? "1" : "0");
            xml = (xml + "</string>") + "<key>NetworkUserName</key><string>";
            // The network user name and password from src.networkPath are written for every
            // restore, not only network ones.
            xml = (xml + SecurityElement.Escape(this.src.networkPath.UserName)) + "</string>";
            xml = (xml + "<key>NetworkPassword</key><string>") + SecurityElement.Escape(this.src.networkPath.Password);
            return (xml + "</string>" + "</dict></index>");
        }

        private void On_Back(object sender, RoutedEventArgs e)
        {
            this.OnBack();
        }

        private void On_Cancel(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Validates the second page before moving on. Any other page advances straight to nCurPage
        /// + 1, which on the last page makes ShowPage call DoEndPage.
        /// </summary>
        private void On_Next(object sender, RoutedEventArgs e)
        {
            if (base.nCurPage == 1)
            {
                if ((this.m_emRestoreType == RESTORE_TYPE.RESTORE_TYPE_HARDDRIVE) || (this.m_emRestoreType == RESTORE_TYPE.RESTORE_TYPE_PARTITION))
                {
                    Pg_3SelBackup backup = this.m_aryStepPages[1] as Pg_3SelBackup;
                    bool hasSelection = false;
                    // For a hard drive restore, it is enough that any disk is selected.
                    if (this.m_emRestoreType == RESTORE_TYPE.RESTORE_TYPE_HARDDRIVE)
                    {
                        for (int i = 0; i < backup.prjDR.volsInfo_cs.nDiskCount; i++)
                        {
                            if (backup.prjDR.volsInfo_cs.arrDiskInf[i].bSelected)
                            {
                                hasSelection = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // For a partition restore, a disk with no partitions counts by its own
                        // selection flag; otherwise any selected partition counts. For two disks
                        // where the first has nPartCount 0 and is unselected and the second has
                        // partition 1 selected, hasSelection is true.
                        for (int k = 0; k < backup.prjDR.volsInfo_cs.nDiskCount; k++)
                        {
                            if (backup.prjDR.volsInfo_cs.arrDiskInf[k].nPartCount == 0)
                            {
                                if (backup.prjDR.volsInfo_cs.arrDiskInf[k].bSelected)
                                {
                                    hasSelection = true;
                                    break;
                                }
                            }
                            else
                            {
                                for (int j = 0; j < backup.prjDR.volsInfo_cs.arrDiskInf[k].nPartCount; j++)
                                {
                                    if (backup.prjDR.volsInfo_cs.arrDiskInf[k].arrPartInf[j].bSelected)
                                    {
                                        hasSelection = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // Nothing is selected, so a message is shown and the wizard stays on this
                    // page.
                    if (!hasSelection)
                    {
                        CommonDialog.ShowOKCancelDlg("", base.TryFindResource("strNoDestSelected") as string, false, this);
                        return;
                    }
                }
                else
                {
                    // A file/folder restore needs at least one listed file or folder, or non-zero
                    // file category bits.
                    PgFR_4Content content = this.m_aryStepPages[1] as PgFR_4Content;
                    if ((this.pFFContent.lstFilesAndFolders.Items.Count == 0) && (this.pFFContent.GetFileCategoriesBits() == 0L))
                    {
                        CommonDialog.ShowOKCancelDlg("", base.TryFindResource("strNoSfrSelected") as string, false, this);
                        return;
                    }
                }
            }
            this.ShowPage(base.nCurPage + 1);
        }

        /// <summary>
        /// Steps back one page only while Back is enabled. ShowPage enables it only after the first
        /// page, so Backspace and the frame's back commands can't go below page 0.
        /// </summary>
        public void OnBack()
        {
            if (this.btnBack.IsEnabled)
            {
                this.btnBack.Focus();
                this.ShowPage(base.nCurPage - 1);
            }
        }

        public void OnBrowseBack(object sender, ExecutedRoutedEventArgs args)
        {
            this.OnBack();
        }

        /// <summary>
        /// Sets each step box's image index from nCurPage: boxes of earlier steps get 2, the
        /// current step 1, and later steps 0. For example, file/folder on page 1 gives 2, 1, 0.
        /// Entire computer has no boxes and is skipped.
        /// </summary>
        private void RefreshStepBoxes()
        {
            if (this.m_emRestoreType != RESTORE_TYPE.RESTORE_TYPE_COMPUTER)
            {
                if ((this.m_emRestoreType == RESTORE_TYPE.RESTORE_TYPE_HARDDRIVE) || (this.m_emRestoreType == RESTORE_TYPE.RESTORE_TYPE_PARTITION))
                {
                    if (base.nCurPage == 0)
                    {
                        (this.gridLeftStep.Children[0] as StepBox).ImageIndex = 1;
                        (this.gridLeftStep.Children[1] as StepBox).ImageIndex = 0;
                    }
                    else if (base.nCurPage == 1)
                    {
                        (this.gridLeftStep.Children[0] as StepBox).ImageIndex = 2;
                        (this.gridLeftStep.Children[1] as StepBox).ImageIndex = 1;
                    }
                }
                else if (this.m_emRestoreType == RESTORE_TYPE.RESTORE_TYPE_FILEFOLDER)
                {
                    if (base.nCurPage == 0)
                    {
                        (this.gridLeftStep.Children[0] as StepBox).ImageIndex = 1;
                        (this.gridLeftStep.Children[1] as StepBox).ImageIndex = 0;
                        (this.gridLeftStep.Children[2] as StepBox).ImageIndex = 0;
                    }
                    else if (base.nCurPage == 1)
                    {
                        (this.gridLeftStep.Children[0] as StepBox).ImageIndex = 2;
                        (this.gridLeftStep.Children[1] as StepBox).ImageIndex = 1;
                        (this.gridLeftStep.Children[2] as StepBox).ImageIndex = 0;
                    }
                    else if (base.nCurPage == 2)
                    {
                        (this.gridLeftStep.Children[0] as StepBox).ImageIndex = 2;
                        (this.gridLeftStep.Children[1] as StepBox).ImageIndex = 2;
                        (this.gridLeftStep.Children[2] as StepBox).ImageIndex = 1;
                    }
                }
            }
        }


        /// <summary>
        /// Fills the strTextRestoreTypeTitle format with the caller's restore type text.
        /// </summary>
        private void SetRestoreTilte(string textRestoreType)
        {
            string format = (string) base.TryFindResource("strTextRestoreTypeTitle");
            this.tbRestoreTitle.Text = string.Format(format, textRestoreType);
        }

        /// <summary>
        /// Shows page p_nPage for the current type and, past the last page, calls DoEndPage.
        /// Branches that return early, such as a failed password check or the end page, leave
        /// nCurPage, Back and the step boxes unchanged.
        /// </summary>
        private void ShowPage(int p_nPage)
        {
            if (this.m_emRestoreType == RESTORE_TYPE.RESTORE_TYPE_COMPUTER)
            {
                // Entire computer only shows its step counter. Page 1 closes the window through
                // DoEndPage.
                base.HelpLink = HelpFileName.helprestore_entire;
                if (p_nPage == 0)
                {
                    this.ShowStepNumber(1, 1);
                }
                else
                {
                    if (p_nPage == 1)
                    {
                        this.DoEndPage();
                    }
                    return;
                }
            }
            else if (this.m_emRestoreType == RESTORE_TYPE.RESTORE_TYPE_FREESPACE)
            {
                if (p_nPage == 0)
                {
                    // Free space has one page, and its Next button is captioned with the delete
                    // text.
                    this.btnNext.Content = base.TryFindResource("strDelete") as string;
                    this.frameMid.Navigate(this.m_aryStepPages[p_nPage] as Page);
                    this.ShowStepNumber(1, 1);
                }
                else if (p_nPage == 1)
                {
                    this.DoEndPage();
                    return;
                }
            }
            else if ((this.m_emRestoreType == RESTORE_TYPE.RESTORE_TYPE_HARDDRIVE) || (this.m_emRestoreType == RESTORE_TYPE.RESTORE_TYPE_PARTITION))
            {
                base.HelpLink = HelpFileName.helprestore_partition;
                if (p_nPage == 0)
                {
                    this.btnNext.Content = base.TryFindResource("strBtnNext") as string;
                    this.frameMid.Navigate(this.m_aryStepPages[p_nPage] as Page);
                    this.ShowStepNumber(1, 2);
                }
                else if (p_nPage == 1)
                {
                    // The password for the selected project and history is checked on the drive
                    // named by the first character of the project's destination. If the check
                    // fails, the wizard stays on page 0.
                    this.src = this.pg_2Source.restoreBackupList;
                    Pg_3SelBackup backup = this.m_aryStepPages[p_nPage] as Pg_3SelBackup;
                    short driveLetter = (short) this.src.SelectedProject.prjDesc.destination[0];
                    if (!this.CheckEncryptedPassword(this.src.SelectedProject.projectID, this.src.SelectedHistory.runTimeStamp, driveLetter))
                    {
                        return;
                    }
                    this.btnNext.Content = base.TryFindResource("strRestoreButton") as string;
                    this.frameMid.Navigate(this.m_aryStepPages[p_nPage] as Page);
                    this.ShowStepNumber(2, 2);
                    // The backup page receives the drive, history, project and history segment
                    // after the frame has navigated to it.
                    backup.driveLetter = this.src.GetDriveLetter();
                    backup.curHistory = this.src.SelectedHistory;
                    backup.curProjectID = this.src.SelectedProject.projectID;
                    backup.curHistoryArray = this.src.SelectedFullHistorySegment;
                }
                else
                {
                    if (p_nPage == 2)
                    {
                        this.DoEndPage();
                    }
                    return;
                }
            }
            else if (this.m_emRestoreType == RESTORE_TYPE.RESTORE_TYPE_FILEFOLDER)
            {
                base.HelpLink = HelpFileName.helprestore_data_tips;
                if (p_nPage == 0)
                {
                    this.btnNext.Content = base.TryFindResource("strBtnNext") as string;
                    this.frameMid.Navigate(this.m_aryStepPages[p_nPage] as Page);
                    this.ShowStepNumber(p_nPage + 1, 3);
                }
                else if (p_nPage == 1)
                {
                    // Local sources always go through the drive-letter check. A network source is
                    // checked again only when the project differs from the one the content page
                    // was last set up for.
                    if (!this.src.IsFromNetWorkRestore())
                    {
                        short sourceDrive = (short) this.src.SelectedProject.prjDesc.destination[0];
                        if (!this.CheckEncryptedPassword(this.src.SelectedProject.projectID, this.src.SelectedHistory.runTimeStamp, sourceDrive))
                        {
                            return;
                        }
                    }
                    else if ((this.pFFContent.ProjectId != this.src.SelectedProject.projectID) && !this.CheckEncryptedPassword(this.src.SelectedProject.projectID, this.src.SelectedHistory.runTimeStamp, this.src.networkPath.RemotePath))
                    {
                        return;
                    }
                    // A project ID of 0 shows an error and closes the wizard without the close
                    // prompt.
                    if (this.src.SelectedProject.projectID == 0)
                    {
                        string strText = base.TryFindResource("strErrNoPrj") as string;
                        CommonDialog.ShowOKCancelDlg("", strText, false, null);
                        this.ExitToMainWindow();
                    }
                    else
                    {
                        ProjectDesc_Interop projectDesc = new ProjectDesc_Interop();
                        if (!this.src.IsFromNetWorkRestore())
                        {
                            // The project is queried with the first selected time point so its
                            // category bits can be read.
                            ProjectManager.TheOnlyManager.QueryArchiveProject(this.src.SelectedProject.projectID, (ulong) this.src.SelectedTimepointsList[0], ref projectDesc, (short) this.src.SelectedProject.prjDesc.destination[0]);
                        }
                        else
                        {
                            ProjectManager.TheOnlyManager.QueryArchiveProject(this.src.SelectedProject.projectID, (ulong) this.src.SelectedTimepointsList[0], ref projectDesc, this.src.networkPath.RemotePath);
                        }
                        // The content page receives the categories, time points, path, ID and DR
                        // flag before it is shown. Its ProjectId is what the network check above
                        // compares on the next visit.
                        this.pFFContent.InitCategories(projectDesc.categoryBits);
                        this.pFFContent.SelectedTimepointsList = this.src.SelectedTimepointsList;
                        this.pFFContent.ProjectPath = this.src.SelectedProject.prjDesc.destination;
                        this.pFFContent.ProjectId = this.src.SelectedProject.projectID;
                        this.pFFContent.IsDR = this.src.SelectedProject.IsDRProject;
                        this.btnNext.Content = base.TryFindResource("strBtnNext") as string;
                        this.frameMid.Navigate(this.m_aryStepPages[p_nPage] as Page);
                        this.ShowStepNumber(p_nPage + 1, 3);
                    }
                    this.m_isInitedForPgFR_4Content = true;
                }
                else if (p_nPage == 2)
                {
                    // The destination page is the last one, so Next becomes the restore button.
                    this.btnNext.Content = base.TryFindResource("strRestoreButton") as string;
                    this.frameMid.Navigate(this.m_aryStepPages[p_nPage] as Page);
                    this.ShowStepNumber(3, 3);
                }
                else
                {
                    if (p_nPage == 3)
                    {
                        this.DoEndPage();
                    }
                    return;
                }
            }
            // Reached only when a page was shown. Back is enabled past page 0, and nCurPage must
            // be set before RefreshStepBoxes because that method reads it.
            this.btnBack.IsEnabled = p_nPage > 0;
            base.nCurPage = p_nPage;
            this.RefreshStepBoxes();
        }

        /// <summary>
        /// Writes the step-of-total text from the strTextStepofTotal format. If that resource is
        /// missing, the text is left unchanged.
        /// </summary>
        private void ShowStepNumber(int nCurStep, int nTotolPage)
        {
            string format = this.TryFindResource("strTextStepofTotal") as string;
            if (format != null)
            {
                this.tbStepNum.Text = string.Format(format, nCurStep, nTotolPage);
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Back)
            {
                this.OnBack();
            }
        }

        /// <summary>
        /// Adds a test-mode marker to the title, then builds the pages and step boxes before
        /// showing page 0, since ShowPage and RefreshStepBoxes read both.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (App.sTestMode)
            {
                this.Title = this.Title + " [TEST MODE]";
            }
            this.InitPages();
            this.InitStepBoxes();
            this.ShowPage(0);
        }


        /// <summary>
        /// Cancels the close whenever IsClose returns false, which covers Cancel, the title bar
        /// close and any other Close call.
        /// </summary>
        private void BaseWindow_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = !this.IsClose();
        }
        /// <summary>
        /// Device changes are passed to the source list only while the first page is showing and
        /// after src has been set.
        /// </summary>
        public override void UpdateDeviceChange(IntPtr wParam, IntPtr lParam)
        {
            if ((base.nCurPage == 0) && (this.src != null))
            {
                this.src.CheckDeviceChange();
            }
        }
        /// <summary>
        /// Returns true when the wizard is finished. Otherwise it asks the user to confirm and
        /// returns true only for a Yes result.
        /// </summary>
        public override bool IsClose()
        {
            if (!this.bFinish)
            {
                bool? result = CommonDialog.ShowYesNoDlg("", base.TryFindResource("strAskBakupSettingCanel") as string, false, this);
                if ((!(result == true) || !result.HasValue))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
