/*
 * Main application window that switches between the one-click backup, advanced backup and restore
 * panels and connects them to the backup engine. The constructor trims panels according to
 * App.config and runs the first-launch dialogs. Window_Loaded then reads config.ini, sizes the
 * one-click panels, starts the engine and the one-click sets, and schedules a delayed volume scan.
 * A native window hook passes device arrival and removal to LogicalVolumeManager and the one-click
 * sets, and it cancels AutoPlay. Closing goes through IsClose, then the engine is shut down and
 * the window bounds that GetRestoreBounds reads back at start are saved.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Interop;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Microsoft.Win32;
using System.Windows.Controls.Primitives;
using Valletra.WPF.Windows.Interop;
using System.Threading;
using BOTEngineWrapper;

namespace BOT
{	
	public partial class MainWindow : BaseWindow
	{
		/// <summary>
		/// These flags choose which one-click sets appear. Files-and-folders and entire-computer
		/// start on, and entire-computer is turned off when DR backups are hidden. LoadConfig fills
		/// the image-recovery flag before ShowDRIRFB reads it.
		/// </summary>
		bool m_bIsFFActive = true;
		bool m_bIsECActive = true;
		bool m_bIsIRActive;

        /// <summary>
        /// Cleared on the first visit to the advanced tab, so LoadMyBackups runs only once. Later
        /// visits keep whatever lists that first call produced, even if the server was unavailable
        /// then.
        /// </summary>
        bool isFirstInitAdvanceBackup = true;

		RunTasksManager runTaskManager = new RunTasksManager();

        #region Set Window Initial Location
        /// <summary>
        /// Saved bounds are applied only when the stored width is positive, so a zero-width default
        /// leaves the size from XAML. A saved Minimized state is never applied. Any exception is
        /// ignored, and the XAML layout stays.
        /// </summary>
        public void GetRestoreBounds()
        {
            try
            {
                Rect lastBounds = BOT.Properties.Settings.Default.LastMainWindowBounds;
                if (lastBounds.Width > 0)
                {
                    this.Left = lastBounds.Left;
                    this.Top = lastBounds.Top;
                    this.Width = lastBounds.Width;
                    this.Height = lastBounds.Height;
                }

                if (BOT.Properties.Settings.Default.WindowState != WindowState.Minimized)
                {
                    WindowState = BOT.Properties.Settings.Default.WindowState;
                }
            }
            catch (Exception)
            {

            }
        }
        #endregion
        public MainWindow()
        {
            HelpLink = HelpFileName.helpOne_Click;        
            try
            {
                IsNeedAskBeforeClose = true;

                InitializeComponent();

                Application.Current.MainWindow = this;

                if (!App.config.IsShowDRBackups())
                {
                    //#416282 only disable the DR backup view. Do not touch the internal data structure for DR and RI
                    m_bIsECActive = false;
                    bdrDRBackups.Visibility = Visibility.Collapsed;
                    dRBackups.Visibility = Visibility.Collapsed;
                    //no setting in the UI file, we'll have to do the hack
                    grdAdvancedBackup.RowDefinitions.RemoveAt(1);                   
                }

                if (!App.config.IsShowDRecovery())
                {
                    grdDRRestore.Visibility = Visibility.Collapsed;
                    bdrDRRestore.Visibility = Visibility.Collapsed;
                }

                if (Utils.ShouldShowNECIntroDialog() && !App.IsSuppressFirstLaunch)
                {
                    NECFirstLaunch dlg = new NECFirstLaunch();
                    App.splash.Close();
                    dlg.ShowDialog();
                }

                if (Utils.IsFirstLaunch())
                {
                    // On first launch the engine is started here, ahead of Window_Loaded, which
                    // calls InitEngine again.
                    ProjectManager.TheOnlyManager.InitEngine(true);

                    if (PConfig.IsEnableNECOnly())
                    {
                        // NEC-only mode skips the wizard. The default destination is the first
                        // volume LoadWOpticalVolumes returns, or E:\ when it returns none, and the
                        // run flag is set at once.
                        string drivePath = "E:\\";
                        ObservableCollection<DriveVoluemName> opticalVolumes = LogicalVolumeManager.TheOnly.LoadWOpticalVolumes();
                        if (opticalVolumes.Count > 0)
                        {
                            drivePath = opticalVolumes[0].DrivePath;
                        }
                        Utils.SetDefaultDestination(drivePath);
                        Utils.SetAlreadyRunFlag();
                        App.splash.Close();
                    }
                    else
                    {
                        FirstLaunch dlg = new FirstLaunch();
                        App.splash.Close();
                        LearnMoreWindow video = new LearnMoreWindow(false)
                            {
                                ShowInTaskbar = true, 
                                Topmost = true
                            };
                        video.ShowDialog();
                        bool? dialogResult = dlg.ShowDialog();
                        // Only a false result ends the process; true or null both mark the app as
                        // already run.
                        if (dialogResult == false)
                        {
                            Utils.TerminateMe();
                        }
                        else
                        {
                            Utils.SetAlreadyRunFlag();
                        }
                    }
                }
            }
            catch (Exception)
            {
                
            }
            finally
            {
                // Attached in finally, so the Loaded handler and the saved bounds still apply if
                // the first-launch handling throws.
                Loaded += new RoutedEventHandler(Window_Loaded);
                GetRestoreBounds();
            }
        }

		private void LoadConfig()
		{
			string strConfigFile = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "config.ini";
						
			// GetPrivateProfileInt returns the default 0 when the [all] section or the IsIRActive
			// key is missing. So IsIRActive=1 turns image recovery on regardless of App.config,
			// while 0 or no key leaves the decision to App.config.IsIRActive.
			m_bIsIRActive = Win32.GetPrivateProfileInt("all", "IsIRActive", 0, strConfigFile) == 0 ? false:true;

			if(!m_bIsIRActive)
				m_bIsIRActive = App.config.IsIRActive();
		}

		private void ShowDRIRFB()
		{
			try
			{
				// The height starts from MinHeight and adds or subtracts each set's ActualHeight.
				// For example, MinHeight 500 plus image recovery (120) plus entire computer (150)
				// gives 770. A window currently 600 tall grows to 770 and MinHeight becomes 770;
				// neither value is ever lowered here.
				double new_main_height = this.MinHeight;

				if(!m_bIsIRActive)
				{
					oneClickIRSet.Visibility = Visibility.Collapsed;

					restoreIRMainpanel.Visibility = Visibility.Collapsed;
				}
				else
				{
					restoreIRMainpanel.Visibility = Visibility.Visible;
					oneClickIRSet.Visibility = Visibility.Visible;
					new_main_height = new_main_height + oneClickIRSet.ActualHeight;
				}


				if(!m_bIsFFActive)
				{
					oneClickFilesandFoldersSet.Visibility = Visibility.Collapsed;
					new_main_height = new_main_height - oneClickFilesandFoldersSet.ActualHeight;
				}

				if(!m_bIsECActive)
				{
					oneClickEntireComputerSet.Visibility = Visibility.Collapsed;
				}
				else
				{
					new_main_height = new_main_height + oneClickEntireComputerSet.ActualHeight;
				}

				if(this.ActualHeight < new_main_height)
				{
					this.Height = new_main_height;
				}

				if(this.MinHeight < new_main_height)
				{
					this.MinHeight = new_main_height;
				}
			}
			catch
			{
			}
		}

		private bool InitEngine()
		{
			// HasClientConnect is called only after the engine starts, and the returned flag is
			// the engine's start result alone.
			bool bRet = ProjectManager.TheOnlyManager.InitEngine(true);
            if (bRet)
            {
                ProjectManager.TheOnlyManager.HasClientConnect();
            }
			
			return bRet;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			if (App.sTestMode)
			{
				Title += " [TEST MODE]";
			}

			try
			{
				// LoadConfig must run before ShowDRIRFB, because the image-recovery flag it sets
				// decides which panel shows and how tall the window becomes.
				LoadConfig();
				ShowDRIRFB();
				grdOneClickBackup.Visibility = Visibility.Visible;
				grdAdvancedBackup.Visibility = Visibility.Collapsed;

				// If the engine fails to start, only the splash is closed. The one-click sets stay
				// uninitialized, and neither the task timer nor the volume scan is started.
				if(!InitEngine())
				{
					App.splash.Close();
					return;
				}

                oneClickFilesandFoldersSet.Init(ProjectType_Interop.FilesAndFolders);
                oneClickEntireComputerSet.Init(ProjectType_Interop.EntireComputer);

				if(m_bIsIRActive)
				{
					oneClickIRSet.Init(ProjectType_Interop.ImageRecovery);
				}

				App.splash.Close();

				DisableAutoplay da = new DisableAutoplay();//just constructor automatically disable the AutoPlay
				
				//Task Flow: load in 5s after the main window show, to avoid slowing down the app launch
				runTaskManager.InitializeCheckTaskTimerClock();

				// This DispatcherTimer constructor starts the timer at once. LoadVolumes stops it
				// on the first tick, so the full volume scan runs once, about five seconds after
				// loading, at Background priority.
				timerLoadVolumes = new DispatcherTimer(TimeSpan.FromSeconds(5), DispatcherPriority.Background, LoadVolumes, Dispatcher);
			}
			catch
			{                
			}
		}
        DispatcherTimer timerLoadVolumes;   
        void LoadVolumes(object sender, EventArgs e)
        {           
            timerLoadVolumes.Stop();
            Stopwatch sw = new Stopwatch();
            sw.Start();
            
            LogicalVolumeManager.TheOnly.LoadAllVolumes(true, false);

            sw.Stop();
        }

		public override void Window_SourceInitialized(object sender, EventArgs e)
		{
			//here add the hook and register event type
			WindowInteropHelper wih;
			HwndSource src;

			// Runs once the window's HWND exists, which HwndSource.FromHwnd needs in order to
			// attach WndProc.
			wih = new WindowInteropHelper(this);
			src = HwndSource.FromHwnd(wih.Handle);
			src.AddHook(new HwndSourceHook(WndProc));
			// RegisterWindowMessage returns the same ID for the same name across the system, and
			// it is called only while the stored ID is still 0.
			if (_QueryCancelAutoPlayMsgID == 0)
				_QueryCancelAutoPlayMsgID = Win32.RegisterWindowMessage("QueryCancelAutoPlay");
		}
        uint _QueryCancelAutoPlayMsgID = 0;
		public override IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			int Retval = 0;
			handled = false;

			// message identifier
			uint msg_id = (uint)msg;

			// Device changes go to LogicalVolumeManager first and then to the one-click sets.
			// handled stays false, so default handling still sees the message and the result is 0.
			if (msg_id == Win32.WM_DEVICECHANGE) // message is WM_DEVICECHANGE
			{ // notification which device number

				LogicalVolumeManager.OnlDeviceChange(wParam, lParam);
				UpdateDeviceChange(wParam, lParam);
			}
			else if (msg == _QueryCancelAutoPlayMsgID)
			{
				// Answering QueryCancelAutoPlay with 1 tells the shell to cancel AutoPlay.
				handled = true;
				Retval = 1;
			}

			return (IntPtr)Retval;
		}

		public override void UpdateDeviceChange(IntPtr wParam, IntPtr lParam)
		{
			// On arrival the UI thread waits three seconds before refreshing the files-and-folders
			// and entire-computer sets. On complete removal they are refreshed at once, and other
			// event codes are ignored. The image-recovery set is never refreshed here.
			if (wParam.ToInt32() == Win32.DBT_DEVICEARRIVAL)
			{
				if (wParam.ToInt32() == Win32.DBT_DEVICEARRIVAL)
				{
					Thread.Sleep(3000);//Add the flush for Virtual CD Drive. Remove this will cause exception inside
				}

				oneClickFilesandFoldersSet.UpdateDeviceChange();
				oneClickEntireComputerSet.UpdateDeviceChange();
				return;
			}

			if (wParam.ToInt32() == Win32.DBT_DEVICEREMOVECOMPLETE)
			{
				oneClickFilesandFoldersSet.UpdateDeviceChange();
				oneClickEntireComputerSet.UpdateDeviceChange();
			}
		}

		private void rdoOneClickBackup_Click(object sender, RoutedEventArgs e)
		{
			// Each of the three tab handlers does nothing unless all three grids exist. Each shows
			// its own grid, hides the other two and points HelpLink at that tab's topic.
			if (grdOneClickBackup != null && grdAdvancedBackup != null && grdRestore != null)
			{
                HelpLink = HelpFileName.helpOne_Click;

                grdOneClickBackup.Visibility = Visibility.Visible;
                grdAdvancedBackup.Visibility = Visibility.Hidden;
                grdRestore.Visibility = Visibility.Hidden;
			}
		}

		private void LoadMyBackups()
		{
            // Both lists are initialized every time, but one query fills them by ref only when the
            // server is reachable; otherwise they stay as Init left them.
            fileBackups.Init(ProjectType_Interop.AdvancedFilesAndFolders);
            dRBackups.Init(ProjectType_Interop.DisasterRecovery);

			if(ProjectManager.TheOnlyManager.IsServerOK)
			{
                ProjectManager.TheOnlyManager.QueryMyBackups(ref fileBackups.myBackupList, ref dRBackups.myBackupList);

                fileBackups.LoadProjectList();
                dRBackups.LoadProjectList();
			}
		}
		private void rdoAdvanceBackup_Click(object sender, RoutedEventArgs e)
		{
			if (grdOneClickBackup != null && grdAdvancedBackup != null && grdRestore != null)
			{
				if (isFirstInitAdvanceBackup)
				{
					LoadMyBackups();	//only here load the backup list for 1st time advanced backup
					isFirstInitAdvanceBackup = false;
				}
				HelpLink = HelpFileName.helpadvanced_intro;

                grdAdvancedBackup.Visibility = Visibility.Visible;
                grdOneClickBackup.Visibility = Visibility.Hidden;
                grdRestore.Visibility = Visibility.Hidden;
			}
		}

		private void btnRestore_Click(object sender, RoutedEventArgs e)
		{
			if(grdOneClickBackup != null && grdAdvancedBackup != null && grdRestore != null)
			{
				HelpLink = HelpFileName.helprestore_intro;

                grdRestore.Visibility = Visibility.Visible;
                grdOneClickBackup.Visibility = Visibility.Hidden;
                grdAdvancedBackup.Visibility = Visibility.Hidden;
			}
		}

		private void btnEntireComputer_MouseEnter(object sender, RoutedEventArgs e)
		{
			(imgEC).Visibility = Visibility.Visible;
			(imgDrive).Visibility = Visibility.Hidden;
			(imgPartition).Visibility = Visibility.Hidden;
			this.txtNotFFTitle.Text = (string)(this.TryFindResource("strECTitle"));
			this.txtNotFFComment.Text = (string)(this.TryFindResource("strTextEntireComputerComment"));
		}

		private void btnHardDrive_MouseEnter(object sender, RoutedEventArgs e)
		{
			(imgEC).Visibility = Visibility.Hidden;
			(imgDrive).Visibility = Visibility.Visible;
			(imgPartition).Visibility = Visibility.Hidden;

			this.txtNotFFTitle.Text = (string)(this.TryFindResource("strTextHardDrive"));
			this.txtNotFFComment.Text = (string)(this.TryFindResource("strTextHardDriveComment"));
		}

		private void btnPartition_MouseEnter(object sender, RoutedEventArgs e)
		{
			(imgEC).Visibility = Visibility.Hidden;
			(imgDrive).Visibility = Visibility.Hidden;
			(imgPartition).Visibility = Visibility.Visible;
			this.txtNotFFTitle.Text = (string)(this.TryFindResource("strTextPartition"));
			this.txtNotFFComment.Text = (string)(this.TryFindResource("strTextPartitionsComment"));
		}

		void ShowRestoreWindow(RESTORE_TYPE restoreType, string textRestoreType)
		{
			// The restore window opens at the main window's top-left corner, owned by the main
			// window and kept off the taskbar. ShowDialog blocks until it closes.
			RestoreMainWindow rw = new RestoreMainWindow(restoreType, textRestoreType);
			rw.Left = Left;
			rw.Top = Top;
			rw.Owner = Application.Current.MainWindow as MainWindow;
			rw.ShowInTaskbar = false;
			
			rw.ShowDialog();
		}

		private void btnEntireComputer_Click(object sender, RoutedEventArgs e)
		{
			ShowRestoreWindow(RESTORE_TYPE.RESTORE_TYPE_COMPUTER, btnEntireComputer.Content as string);
		}

		private void btnHardDrive_Click(object sender, RoutedEventArgs e)
		{
			ShowRestoreWindow(RESTORE_TYPE.RESTORE_TYPE_HARDDRIVE, btnHardDrive.Content as string);
		}

		private void btnPartition_Click(object sender, RoutedEventArgs e)
		{
			ShowRestoreWindow(RESTORE_TYPE.RESTORE_TYPE_PARTITION, btnPartition.Content as string);
		}

		private void btnMyData_Click(object sender, RoutedEventArgs e)
		{
			ShowRestoreWindow(RESTORE_TYPE.RESTORE_TYPE_FILEFOLDER, btnMyData.Content as string);
		}

		public override bool IsClose()
		{
			bool bRet = true;
			// With queued tasks, only an OK answer (true) allows closing; Cancel or a null result
			// keeps the window open.
			if(TaskQueue.Instance.HasTask())
			{
                string strAsk = Application.Current.Resources["strScheduleTaskAsk"] as string;
                App.MainUIIsBusy = true;//don't kill in this method since the Settings file is locked. but just kill after everything has been done
                bool? retPaused = CommonDialog.ShowOKCancelDlg("", strAsk, true, this);
				if (retPaused.HasValue && retPaused.Value)
				{
					bRet = true;
				}
				else
				{
					bRet = false;
				}
                App.MainUIIsBusy = false;
			}

			if(bRet)
			{
				// The engine is shut down before the window position is saved, and both happen
				// only when closing goes ahead.
				ProjectManager.TheOnlyManager.UnInitEngine();

				SaveWindowPosition();//save the window size and position
			}
			return bRet;
		}

		public override void WindowClosing(object sender, CancelEventArgs e)
		{
            // This path does not call IsClose, so it neither shuts down the engine nor saves the
            // window position here. Any close that is not cancelled shuts down the whole
            // application.
            if (!IsNeedAskBeforeClose || (DialogResult.HasValue && DialogResult.Value == true))
            {
                //user comfirmed intention to close the app in the confirmation dialog
                e.Cancel = false;
            }
            else
            {
                e.Cancel = !IsClose();
            }

            if (!e.Cancel)
			{
				App.Current.Shutdown();
			}
		}

		//save MainWindow position and size to Setting.settings
		private void SaveWindowPosition()
		{
			// RestoreBounds holds the normal-state bounds even while the window is maximized. A
			// maximized window therefore reopens at its earlier normal size, and WindowState
			// restores the maximize. Minimized is not stored, so the last non-minimized state is
			// kept.
			BOT.Properties.Settings.Default.LastMainWindowBounds = this.RestoreBounds;
			if (this.WindowState != WindowState.Minimized)
			{
				BOT.Properties.Settings.Default.WindowState = this.WindowState;
			}
			BOT.Properties.Settings.Default.Save();
		}

	}
}
