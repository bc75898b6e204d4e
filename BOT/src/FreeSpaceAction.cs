using System;
using System.Runtime.InteropServices;
using BOTEngineWrapper;

namespace BOT
{
    /// <summary>
    /// Frees disk space by deleting a backup set through the engine. The engine ends the task with
    /// TASK_END, which the callbacks of ActionProgress turn into IsFinish.
    /// </summary>
    public class FreeSpaceAction : ActionProgress
    {
        private string destPath = "";

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool GetDiskFreeSpaceEx(string lpDirectoryName, out ulong lpFreeBytesAvailable,
            out ulong lpTotalNumberOfBytes, out ulong lpTotalNumberOfFreeBytes);

        public FreeSpaceAction()
        {
        }

        /// <summary>
        /// Starts deleting the set; a code other than success ends the action as failed.
        /// </summary>
        public void DeleteBackupSet(ref OldestRBackupSetInfo_Interop backupSet)
        {
            destPath = backupSet.destPath;
            errorInfo.nErrNum = Engine.callerWrapper.DeleteBackupSet(ref backupSet);
            if (errorInfo.nErrNum != (int)BOTError.BOTError_Success)
            {
                errorInfo.strkey = errorArray.GetResourceKey((BOTError)errorInfo.nErrNum);
                IsFailed = true;
                IsFinish = true;
            }
        }

        /// <summary>
        /// The free space now on the set's destination; a bare drive letter such as "D" is read as
        /// the root of that drive. Empty when it cannot be read.
        /// </summary>
        public string GetFreeSpaceSize()
        {
            string path = destPath;
            if (path.Length == 1)
                path += ":\\";
            ulong freeBytes, totalBytes, totalFreeBytes;
            if (!GetDiskFreeSpaceEx(path, out freeBytes, out totalBytes, out totalFreeBytes))
                return "";
            return Utils.FormatByteCount(freeBytes);
        }
    }
}
