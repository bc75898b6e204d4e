/*
 * Runs a scan task through the engine and collects its outcome. SetUpEngineCallBack registers
 * NotifyFunctionTaskEnd as the engine's task-end callback. When the engine calls it, the result
 * code decides between failed, cancelled and succeeded, and success stores the total size in
 * BackupSize. IsFinish is set last.
 */
using System;
using System.Runtime.InteropServices;

namespace BOT
{
    //实现了一次扫描任务接口。
    public class ScanAction : ActionProgress
    {
        //扫描任务本次包含的项目数据量大小。
        public UInt64 BackupSize
        {
            set;
            get;
        }
        //扫描任务本次包含的项目数量。
        public UInt64 BackupFilesNum
        {
            set;
            get;
        }

        public ScanAction(System.Windows.Window wndParent)
        {
            this.wndParent = wndParent;
        }

        //设置扫描时对大小数据。
        public void SetUpEngine()
        {
            //读取项目配置文件，然后对项目进行大小统计与扫描。
            ProjectManager.TheOnlyManager.NewProjectDiscCalculate(ref projectInfo);
        }


        //当任务执行结束时，引擎会回调本接口来传回一些信息，BOT程序将会在此方法中根据传回的数据再进行相应的处理。
        private void NotifyFunctionTaskEnd(IntPtr callbackContext, ref BOTEngineWrapper.TaskEnd_Interop notifyData)
        {
            Marshal.PtrToStringUni(callbackContext);
            // Any code other than success marks the scan as failed, except a user cancel, which
            // the code treats as a cancellation instead.
            if ((int)BOTError.BOTErrors_SUCCEED != notifyData.taskErr)
            {
                IsFailed = true;
                if ((int)BOTError.BOTERROR_USERCANCEL == notifyData.taskErr)
                {
                    isCancel = true;
                    IsFailed = false;
                }
            }
            else
            {
                //backup size
                BackupSize = notifyData.totalSize;
                
            }
            FreeCallbackContext();
            // IsFinish is set after the result fields and the context release, so anything waiting
            // on it reads a complete result.
            IsFinish = true;
        }

        public override void SetUpEngineCallBack()
        {
            // The delegate is created once and kept in a field so it stays reachable while native
            // code holds the function pointer taken from it.
            if (mNotifyDelegate == null)
            {
                mNotifyDelegate = new BOTEngineWrapper.NotifyFunctionTaskEndDelegate(this.NotifyFunctionTaskEnd);
            }

            IntPtr pNotifyDelegate = Marshal.GetFunctionPointerForDelegate(mNotifyDelegate);
            String context = "test";
            // The context string goes through KeepCallbackContext at registration and is released
            // by FreeCallbackContext when the callback runs.
            Engine.callerWrapper.SetNotifyFunction((UInt32)BOTEngineWrapper.BOTCallbackFuncType.CBT_TASK_END, pNotifyDelegate, KeepCallbackContext(context));

        }

    }

}
