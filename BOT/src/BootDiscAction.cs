/*
 * Creates a bootable optical disc through the native engine and shows its progress in the BootDisk
 * window, reached through BootDisk.s_bootDisk. SetupBootDiskCallBack turns two instance methods
 * into native function pointers and passes them, with the drive and language, to CreateBootMedia.
 * The engine then calls BootDiskProgress with erase and copy percentages, and BootDiskNotify for
 * erase confirmation, unwritable media and the final result. These callbacks may run off the UI
 * thread, so each UI step goes through a wrapper that runs it on the application dispatcher.
 * Dialog answers come back in bBootDiskErase and bCancelBurn and are copied into the engine's
 * isCancel flag.
 */
using System;
using System.Windows;
using System.Runtime.InteropServices;
using BOTEngineWrapper;
using System.Windows.Threading;
using System.Threading;
using CommonWrapper;
///////
//该类的主要功能是启动Boot Disk进度条对话框
//////
namespace BOT
{
    public class BootDiscAction : ActionProgress
    {
        /// <summary>
        /// Answer to the erase prompt. EraseConfirmDialog sets it, and BootDiskNotify reads it
        /// after the synchronous Invoke returns.
        /// </summary>
        private bool bBootDiskErase;
        /// <summary>
        /// Set to true when the user declines to go on with media that cannot be written. False
        /// leads to isCancel 0, so the engine continues.
        /// </summary>
        private bool bCancelBurn;
         
        /// <summary>
        /// The delegates are kept in fields so the garbage collector cannot collect them while
        /// native code still holds their function pointers. A pointer from
        /// GetFunctionPointerForDelegate stays valid only while its delegate is alive.
        /// </summary>
        BootMediaNotify mBootDiskNotifyDelegate = null;
        BootMediaProgress mBootDiskProgressDeletgate = null;

        /// <summary>
        /// The window argument is not used; all UI access goes through BootDisk.s_bootDisk.
        /// </summary>
        public BootDiscAction(Window wndParent)
        {
        }

        /// <summary>
        /// 创建启动盘
        /// </summary>
        /// <param name="strVolume"></param>
        public Boolean SetupBootDiskCallBack(string strVolume, string strLang)
        {
            IntPtr NotifyFunc, ProgressFunc;

            CreateBootMediaArg_Interop bootArg = new CreateBootMediaArg_Interop();
            // Each delegate is created once and reused, so repeated calls give the engine pointers
            // to the same live delegates.
            if(mBootDiskNotifyDelegate == null)
            {
                mBootDiskNotifyDelegate = BootDiskNotify;
            }
            
            NotifyFunc = Marshal.GetFunctionPointerForDelegate(mBootDiskNotifyDelegate);
            
            if(mBootDiskProgressDeletgate == null)
            {
                mBootDiskProgressDeletgate = BootDiskProgress;
            }
            
            ProgressFunc = Marshal.GetFunctionPointerForDelegate(mBootDiskProgressDeletgate);
            
            bootArg.noitfyFunc = NotifyFunc;
            // A zero context is passed because the callbacks do not use it; they find the window
            // through the static BootDisk.s_bootDisk.
            bootArg.notifyContext = new IntPtr(0);
            bootArg.progFunc = ProgressFunc;
            bootArg.notifyContext = new IntPtr(0);
            bootArg.languageDesc = strLang;
            bootArg.mediaVolume = strVolume;
            // A return of 0 means success. Any other value means the creation did not start, and
            // BootDisk then shows a bad-install-package error.
            int ret = Engine.callerWrapper.CreateBootMedia(ref bootArg);
            if (ret == 0)
                return true;
            else
                return false;

        }

        /// <summary>
        /// 创建启动盘的进度信息
        /// </summary>
        /// <param name="context"></param>
        /// <param name="progData"></param>
        private void BootDiskProgress(IntPtr context, ref BootMediaProgressInfo_Interop progData)
        {
            // Only the erase and copy stages update the UI; other types are ignored. On each
            // report the window's bCancel flag is copied into isCancel through the ref parameter,
            // which is how a cancel from the UI reaches the engine.
            switch (progData.type)
            {
                case BootMediaProgressType_interop.bootmediaprog_erase:
                    RefreshBootDiskInfoDispatcher((string)Application.Current.TryFindResource("strErasing")); //正在擦除
                    RefreshBootDiskProgressInfoDispatcher(progData.percent);
                    if (BootDisk.s_bootDisk.bCancel)
                    {
                        progData.isCancel = 1;
                    }
                    break;
                case BootMediaProgressType_interop.bootmediaprog_copy:
                    RefreshBootDiskInfoDispatcher((string)Application.Current.TryFindResource("strWriting")); //正在刻录
                    RefreshBootDiskProgressInfoDispatcher(progData.percent);
                    if (BootDisk.s_bootDisk.bCancel)
                    {
                        progData.isCancel = 1;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 重写回调函数
        /// </summary>
        /// <param name="context"></param>
        /// <param name="notifyData"></param>
        private void BootDiskNotify(IntPtr context, ref BootMediaNotify_Interop notifyData)
        {
            // Erase confirmation and unwritable media ask the user and answer through isCancel.
            // bootmedia_end reports the final result.
            switch (notifyData.notifyType)
            {
                case BootMediaNotifyType_Interop.bootmedia_verify_erase:
                    // Blocks until the user answers, whether called directly or through the
                    // synchronous Invoke, so bBootDiskErase is set before it is read below.
                    EraseConfirmDialogDispatch();
                    if (this.bBootDiskErase)
                    {
                        RefreshBootDiskInfoDispatcher((string)Application.Current.TryFindResource("strErasing")); //正在擦除
                    }
                    else
                    {
                        // Declining the erase cancels the whole creation.
                        notifyData.isCancel = 1;
                    }
                    break;
                case BootMediaNotifyType_Interop.bootmedia_end:
                    BootDiskEndDispatcher(notifyData.endResult);
                    break;

                case BootMediaNotifyType_Interop.bootmedia_can_not_write:
                    CanNotBeWrittenDispatch();
                    // Yes on the prompt leaves bCancelBurn false and sends isCancel 0 so the
                    // engine continues. No sends isCancel 1.
                    if (!this.bCancelBurn)
                    {
                        notifyData.isCancel = 0;
                    }
                    else
                    {
                        notifyData.isCancel = 1;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 不能刻录的确认
        /// </summary>
        private void CanNotBeWrittenDispatch()
        {
            // Dispatcher.CurrentDispatcher belongs to the calling thread, so comparing threads
            // shows whether this is the UI thread. On the UI thread the method is called directly;
            // otherwise Invoke blocks until the UI work finishes. The other wrappers below follow
            // the same pattern.
            if (Dispatcher.CurrentDispatcher.Thread != Application.Current.Dispatcher.Thread)
            {
                Application.Current.Dispatcher.Invoke((ThreadStart)delegate { CanNotBeWritten(); });
            }
            else
            {
                CanNotBeWritten();
            }
        }

        private void CanNotBeWritten()
        {
            if (CommonDialog.ShowYesNoDlg("",
                            Application.Current.TryFindResource("strBootDiscCanNotWrite") as string, false, BootDisk.s_bootDisk) == true)
            {
                this.bCancelBurn = false;
            }
            else
            {
                this.bCancelBurn = true;
            }
        }

        /// <summary>
        /// 创建可启动光盘的结束分发消息
        /// </summary>
        /// <param name="err"></param>
        private void BootDiskEndDispatcher(int err)
        {
            if(Dispatcher.CurrentDispatcher.Thread != Application.Current.Dispatcher.Thread)
            {
                Application.Current.Dispatcher.Invoke((ThreadStart)delegate {
                    BootDiskEnd(err);
                    });
            }
            else
            {
                BootDiskEnd(err);
            }
        }

        /// <summary>
        /// 创建启动光盘结束提示消息
        /// </summary>
        /// <param name="err"></param>
        private void BootDiskEnd(Int32 err)
        {
            // Every case sets bFailed, false only on success, before the window closes.
            // BootDisk.OnClosing turns that flag into the DialogResult.
            ErrorArray errorContainner = ErrorArray.TheOnly;
            switch (err)
            {
                case (int)BOTError.BOTError_BootDiscCancel:
                    RefreshBootDiskInfoDispatcher((string)Application.Current.TryFindResource("strCanceled")); //已取消
                    ErrorWindow.ErrorBox(errorContainner.GetResourceKey(BOTError.BOTError_BootDiscCancel), (int)BOTError.BOTError_BootDiscCancel, false,
                        BootDisk.s_bootDisk); //用户取消了制作可启动介质。
                    BootDisk.s_bootDisk.bFailed = true;
                    break;

                case (int)BOTError.BOTError_BurnBootDiscFailed:
                    RefreshBootDiskInfoDispatcher((string)Application.Current.TryFindResource("strFailed")); //失败

                    // Burn failure is the only named case that uses the dialog variant showing the
                    // error code.
                    ErrorWindow.ErrorBoxWithErrorCode(errorContainner.GetResourceKey(BOTError.BOTError_BurnBootDiscFailed), (int)BOTError.BOTError_BurnBootDiscFailed, false,
                        BootDisk.s_bootDisk); //刻录可启动介质失败。
                    BootDisk.s_bootDisk.bFailed = true;
                    break;

                case (int)BOTError.BOTError_BootDiscOpenDeviceFailed:
                    RefreshBootDiskInfoDispatcher((string)Application.Current.TryFindResource("strFailed"));//失败

                    ErrorWindow.ErrorBox(errorContainner.GetResourceKey(BOTError.BOTError_BootDiscOpenDeviceFailed), (int)BOTError.BOTError_BootDiscOpenDeviceFailed, false,
                        BootDisk.s_bootDisk); //打开设备失败，请确认设备操作是否正常。
                    BootDisk.s_bootDisk.bFailed = true;
                    break;

                case (int)BOTError.BOTError_BadInstallPackage:
                    RefreshBootDiskInfoDispatcher((string)Application.Current.TryFindResource("strFailed")); //失败
                    ErrorWindow.ErrorBox(errorContainner.GetResourceKey(BOTError.BOTError_BadInstallPackage), (int)BOTError.BOTError_BadInstallPackage, false,
                        BootDisk.s_bootDisk); //启动失败
                    BootDisk.s_bootDisk.bFailed = true;
                    break;
                case (int)BOTError.BOTError_Success:
                    RefreshBootDiskInfoDispatcher((string)Application.Current.TryFindResource("strBootDiscSuccess")); //成功


                    // The result of the OK/Cancel dialog is ignored; the window closes after
                    // either choice.
                    CommonDialog.ShowOKCancelDlg("",
                        Application.Current.TryFindResource("strBootDiscSuccess") as string,
                        false, BootDisk.s_bootDisk);


                    BootDisk.s_bootDisk.bFailed = false;
                    break;
                // Any other nonzero code is a failed burn too: its message is shown, or the
                // generic one with the code.
                default:
                    RefreshBootDiskInfoDispatcher((string)Application.Current.TryFindResource("strFailed")); //失败
                    ErrorWindow.ErrorBox(errorContainner.GetResourceKey((BOTError)err), err, false,
                        BootDisk.s_bootDisk);
                    BootDisk.s_bootDisk.bFailed = true;
                    break;
            }

            // Runs after every case, including success, so the window closes once the engine
            // reports the end.
            ExitBootDiskDialogDispatch();
        }

        /// <summary>
        /// 退出可启动光盘对话窗口
        /// </summary>
        private void ExitBootDiskDialogDispatch()
        {
            if (Dispatcher.CurrentDispatcher.Thread != Application.Current.Dispatcher.Thread)
            {
                Application.Current.Dispatcher.Invoke((ThreadStart)delegate {
                    ExitBootDiskDialog();
                    });
            }
            else
            {
                ExitBootDiskDialog();
            }
        }


        private void ExitBootDiskDialog()
        {
            // bFinish must be set before Close, so OnClosing takes its finished branch and sets
            // DialogResult instead of cancelling the close.
            BootDisk.s_bootDisk.bFinish = true;
            BootDisk.s_bootDisk.Close();
        }

        /// <summary>
        /// 刷新进度信息
        /// </summary>
        /// <param name="strInfo"></param>
        private void RefreshBootDiskInfoDispatcher(string strInfo)
        {
            if (Dispatcher.CurrentDispatcher.Thread != Application.Current.Dispatcher.Thread)
            {
                Application.Current.Dispatcher.Invoke((ThreadStart)delegate { RefreshBootDiskInfo(strInfo); });
            }
            else
            {
                RefreshBootDiskInfo(strInfo);
            }
        }

        private void RefreshBootDiskInfo(string strInfo)
        {
            // Status text under the drive list, replaced with each stage or result string.
            BootDisk.s_bootDisk.txtInfo.Text = strInfo;
        }

        /// <summary>
        /// 刷新进度条
        /// </summary>
        /// <param name="prog"></param>
        private void RefreshBootDiskProgressInfoDispatcher(int prog)
        {
            if (Dispatcher.CurrentDispatcher.Thread != Application.Current.Dispatcher.Thread)
            {
                Application.Current.Dispatcher.Invoke((ThreadStart)delegate { RefreshBootDiskProgressInfo(prog); });
            }
            else
            {
                RefreshBootDiskProgressInfo(prog);
            }
        }

        private void RefreshBootDiskProgressInfo(int prog)
        {
            // The bar stays hidden until the first percentage arrives; the engine's percent is
            // used as given.
            BootDisk.s_bootDisk.progressBar.Visibility = Visibility.Visible;
            BootDisk.s_bootDisk.progressBar.Value = prog;
        }

        private void EraseConfirmDialogDispatch()
        {
            if (Dispatcher.CurrentDispatcher.Thread != Application.Current.Dispatcher.Thread)
            {
                Application.Current.Dispatcher.Invoke((ThreadStart)delegate { EraseConfirmDialog(); });
            }
            else
            {
                EraseConfirmDialog();
            }
        }

        private void EraseConfirmDialog()
        {
            if (CommonDialog.ShowYesNoDlg("",
                            Application.Current.TryFindResource("strBootDiscErasingConfirm") as string, false, BootDisk.s_bootDisk) == true)
            {
                this.bBootDiskErase = true;
            }
            else
            {
                this.bBootDiskErase = false;
            }
        }
    }
}
