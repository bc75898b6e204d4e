/*
 * Runs an IRAction in a progress window and closes the window when the action ends. The
 * constructor sets the task's project fields and makes the IRAction the window's actionProgress.
 * Loading the window starts a looping progress-bar animation and then DoWork. DoWork registers the
 * engine callback, saves the description and starts the action. TimerClock_Tick polls the action
 * and calls DoComplete once it is finished, which sets DialogResult from the outcome and closes
 * the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace BOT
{
    /// <summary>
    /// CreatePointProgress.xaml 的交互逻辑
    /// </summary>
    public partial class CreatePointProgress : ActionWindow
    {
        protected IRAction irAction;

        public CreatePointProgress(string DescriptionofSnapshot)
        {
            // The project id and type go into taskInfo before the IRAction is built from this
            // window.
            taskInfo.projectId = 3;
            taskInfo.projectInfo.prjDesc.projType = (int)PROJ_TYPE.proj_ir;

            irAction = new IRAction(this);
            // irAction is also the actionProgress, so DoWork, the tick and DoComplete all read
            // this one object's state.
            this.actionProgress = irAction;
            // Kept on the action until DoWork writes it out through SaveDescription.
            irAction.DescriptionofSnapshot = DescriptionofSnapshot;
            InitializeComponent();
            this.Loaded += Window_Loaded;

        }

        private void DragWindow(object sender, MouseButtonEventArgs args)
        {
            this.DragMove();
        }

        private void InitAnimation()
        {
            // Runs the bar from 1 to 100 over 10 seconds and repeats forever, so it shows activity
            // rather than real progress. An acceleration ratio of 0.1 eases in the first second of
            // each cycle.
            myDoubleAnimation = new System.Windows.Media.Animation.DoubleAnimation(1, 100,
                                     new Duration(TimeSpan.FromSeconds(10)));
            myDoubleAnimation.AccelerationRatio = 0.1;
            myDoubleAnimation.AutoReverse = false;
            myDoubleAnimation.RepeatBehavior = System.Windows.Media.Animation.RepeatBehavior.Forever;

            aniClock = myDoubleAnimation.CreateClock();

            progressBar.ApplyAnimationClock(ProgressBar.ValueProperty, aniClock);
        }

        private void DoneAnimation()
        {
            myDoubleAnimation.To = 100;
            aniClock.Controller.Stop();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Cleared before the work starts, because DoComplete closes this window from code.
            this.IsNeedAskBeforeClose = false;
           
            InitAnimation();
            DoWork();
        }

        private void btn_Click(object sender, RoutedEventArgs e)
        {
        }

        private System.Windows.Media.Animation.DoubleAnimation myDoubleAnimation;
        private System.Windows.Media.Animation.AnimationClock aniClock;

        int progressPercent = 0;

        override public void DoWork()
        {
            // Nothing is started when the action was already cancelled.
            if (this.actionProgress.isCancel)
            {
                return;
            }

            SetControl(ref tbAskText);
            this.ActionText = Application.Current.TryFindResource("strCreateARestorePonitDot") as string;
            tbAskText.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;

            // The callback is set up and the description saved before Start, so the action runs
            // only after both are in place.
            actionProgress.SetUpEngineCallBack();

            this.irAction.SaveDescription();

            this.actionProgress.Start(this);
        }

        public override void TimerClock_Tick()
        {
            // isUIFinish marks that DoComplete has already run, so later ticks after the action
            // finishes do not complete the UI a second time.
            if (actionProgress.IsFinish && !actionProgress.isUIFinish)
            {
                DoComplete();
            }
        }

        public override void DoComplete()
        {
            tbAskText.Visibility = System.Windows.Visibility.Visible;
            btn_OK.IsEnabled = true;

            // Failure gives DialogResult false and puts the Failed text in tbAskText. Success
            // gives true, which the caller of ShowDialog receives.
            if (actionProgress.IsFailed == true)
            {
                this.DialogResult = false;
                tbAskText.Text = Application.Current.TryFindResource("Failed") as string;
            }
            else
            {
                this.DialogResult = true;
            }
            // Set before Close so that any further tick skips DoComplete.
            actionProgress.isUIFinish = true;

            this.Close();
        }

        override public void CancelJob()
        {

        }


    }
}
