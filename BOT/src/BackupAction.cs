/*
 * Runs a backup through the engine wrapper and answers the engine's disc-erase request with a
 * dialog on the UI thread. SetUpEngineCallBack registers a managed callback for disc-erase
 * notifications after the base registrations. InitProgress either prepares the engine and project
 * or, in test mode, fills the progress fields with fixed sample values. When the engine calls
 * NotifyFunctionDiscErase, the request is passed to the UI thread, ShowDiscErase records the
 * user's answer in the shared discErase field, and that answer is copied back into the engine's
 * notify data.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using BOTEngineWrapper;

namespace BOT
{
    public class BackupAction : ActionProgress
    {
        private DiscErase discErase;
        BOTEngineWrapper.NotifyFunctionDiscEraseDelegate mNotifyDiscEraseDelegate;

        public BackupAction(Window wndParent)
            : base(wndParent, BOTEngineWrapper.ActionType.BACKUP)
        {
        }

        public override void SetUpEngineCallBack()
        {
            base.SetUpEngineCallBack();
            // The delegate is kept in a field and created only once, so the function pointer
            // handed to the engine stays tied to a live delegate across repeated setups.
            if (mNotifyDiscEraseDelegate == null)
            {
                mNotifyDiscEraseDelegate = new BOTEngineWrapper.NotifyFunctionDiscEraseDelegate(NotifyFunctionDiscErase);
            }

            IntPtr funcPointer = IntPtr.Zero;
            string notifyString = "";
            IntPtr notifyContext = IntPtr.Zero;

            funcPointer = Marshal.GetFunctionPointerForDelegate(mNotifyDiscEraseDelegate);


            notifyString = "test";
            notifyContext = KeepCallbackContext(notifyString);
            Engine.callerWrapper.SetNotifyFunction((uint)BOTEngineWrapper.NotifyActionType.NOTIFY_DISC_ERASE, funcPointer, notifyContext);
        }

        public override void InitProgress(TaskInfo taskInfo)
        {
            base.InitProgress(taskInfo);

            if (!App.sTestMode)
            {
                // Project setup and the destination query run only when the engine initialises and
                // the task is a project task; otherwise IsOpticalOfDest keeps its earlier value.
                if (InitEngine(true) && true == taskInfo.isProject)
                {
                    SetupProject(taskInfo);

                    ProjectManager.TheOnlyManager.QueryProject(taskInfo.projectId, ref projectInfo);
                    IsOpticalOfDest = projectInfo.IsOpticalDest;
                }
            }
            else
            {
                tsTotal = System.DateTime.Now.AddMinutes(1f) - tStart;
                progressInfo.info.fileCopyed = 1;
                progressInfo.info.fileRemaining = 100;
                progressInfo.info.bytesRemaining = 1 * 1024 * 1024;
                progressInfo.strCurRate = "4";
            }
            tStart = System.DateTime.Now;
        }

        void NotifyFunctionDiscErase(
        System.IntPtr callbackContext,
        ref BOTEngineWrapper.DiscErase_Interop notifyData)
        {
            notifyData.isCancel = 0;
            discErase.drvLetter = notifyData.drvLetter;
            discErase.isCancel = false;

            // Dispatcher.Invoke is synchronous, so the callback waits for the dialog to close
            // before the answer is copied into notifyData below.
            if (System.Windows.Threading.Dispatcher.CurrentDispatcher.Thread != Application.Current.Dispatcher.Thread)
            {
                OnErrorDelegate d = new OnErrorDelegate(ShowDiscErase);
                Application.Current.Dispatcher.Invoke(d, new object[] { });
            }
            else
            {
                ShowDiscErase();
            }
            notifyData.isCancel = (discErase.isCancel) ? 1 : 0;
            notifyData.isChangeDisc = (discErase.isChangeDisc) ? 1 : 0;

        }

        private void ShowDiscErase()
        {
            ShowParentWindow();
            discErase.isChangeDisc = false;
            string strTip = Application.Current.TryFindResource("strEraseDiscTip") as string;
            bool? bRes = AskEraseDialog.ShowDlg("", strTip, true, wndParent);
            if (bRes == true)
            {
                discErase.isChangeDisc = AskEraseDialog.IsChangeDisc;
                discErase.isCancel = false;
            }
            else
            {
                discErase.isCancel = true;
            }
        }

    }
}
