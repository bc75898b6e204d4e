/*
 * Drives a disc verify task and turns the engine's progress reports into display data. The
 * constructor resets the disc-span counters, and SetUpEngine starts verification on a drive given
 * by its letter. GetProgressInfo is polled by the owning window: it asks the engine for the
 * current task's progress, formats the transfer rate and clamps the percentage. On a server-closed
 * result it records the error and may mark the task failed and finished.
 */
using System.Windows;
using BOTEngineWrapper;

namespace BOT
{
    public class VerifyDiscAction : ActionProgress
    {
        public VerifyDiscAction(Window wndParent) {
            this.wndParent = wndParent;
            // Starts both disc counters at 0. A window that shows disc numbers treats a total of 0
            // as no spanning.
            this.DiscSpan();
        }

        public void DiscSpan() {
            this.discSpan.totalDisc = 0;
            this.discSpan.needDisc = 0;
        }

        public void SetUpEngine(char charVol) {
            // The drive letter is passed to the engine as its character code: 'E' becomes 69.
            short vol = (short)System.Convert.ToUInt32(charVol);

            Engine.callerWrapper.ControlProjectVerify(vol);
        }

        public override int GetProgressInfo(ref ProgressInfo tmpProgressInfo) {
            int result = 0;
            // Once finished, the stored error number is returned without asking the engine again.
            if (this.IsFinish)
                return this.errorInfo.nErrNum;
            // Elapsed time is refreshed before the engine query, so it updates even when the query
            // fails.
            this.progressInfo.dtTimeSpent = this.GetTimeSpent();

            result = Engine.callerWrapper.GetTaskProgInfo(this.nTaskID, ref this.progressInfo.info);
            // A removed task returns at once and leaves the caller's progress data untouched.
            if ((int)BOTError.BOTERROR_TASK_REMOVED == result)
                return result;

            if ((int)BOTError.BOTErrors_SUCCEED == result) {
                // Rates under 1000 are shown with the KB string, larger ones divided by 1000 with
                // the MB string: 2500 becomes "2.5 MB". A rate of 0 or less leaves the previous
                // text.
                if (this.progressInfo.info.currentRate > 0) {
                    if (1000 > this.progressInfo.info.currentRate) {
                        this.progressInfo.strCurRate = this.progressInfo.info.currentRate.ToString("F1")
                            + " " + Application.Current.Resources["strKB"];
                    } else {
                        this.progressInfo.strCurRate = (this.progressInfo.info.currentRate / 1000).ToString("F1") + " " + Application.Current.Resources["strMB"];
                    }
                }

                // The engine can report more than 100, so the percentage is capped for the
                // progress bar.
                if (this.progressInfo.info.progressPercent > 100)
                    this.progressInfo.info.progressPercent = 100;
            } else if ((int)BOTError.BOTERROR_SERVERCLOSED == result) {
                // A closed server ends the task as failed only when IsServerOK is false. The error
                // number and its resource key are recorded either way.
                if (!this.IsServerOK) {
                    this.IsFailed = true;
                    this.IsFinish = true;
                }
                this.errorInfo.nErrNum = result;
                this.errorInfo.strkey = this.errorArray.GetResourceKey((BOTError)this.errorInfo.nErrNum);
                return result;
            }

            // Data is copied out for success and for any other error code; only task-removed and
            // server-closed returns skip the copy.
            tmpProgressInfo = this.progressInfo;

            return result;
        }
    }
}
