/*
 * A restore wizard step that hosts a restoreBackupList control. The constructor sets the control
 * up with the parent window, the restore type and the Recover action. On the first load it selects
 * the first restore type and loads the projects. GetStepDetail passes the step summary through
 * from that control.
 */
using System.Windows;
using System.Windows.Controls;
using BOTEngineWrapper;

namespace BOT
{
    /// <summary>
    /// Pg_2Source.xaml 的交互逻辑
    /// </summary>
    public partial class Pg_2Source : StepPage
    {
        RESTORE_TYPE mRestoreType = RESTORE_TYPE.RESTORE_TYPE_SERVER;

        public Pg_2Source(Window parentWindow, RESTORE_TYPE inRestoreType)
        {
            // 必需
            mRestoreType = inRestoreType;
            InitializeComponent();

            // 在此点之下插入创建对象所需的代码。
            this.parentWindow = parentWindow;
            restoreBackupList.InitRestoreBackupList(parentWindow,mRestoreType, ActionType.ActionType_Recover);
        }

        /// <summary>
        /// Loaded can be raised more than once for one page. This flag keeps the type selection and
        /// project load to the first time.
        /// </summary>
        bool isSeted = false;

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The shared SFRViewModel.root is cleared on every load, before the once-only setup.
            SFRViewModel.root = null;
            if (!isSeted)
            {
                this.restoreBackupList.cmbRestoreType.SelectedIndex = 0;
                this.restoreBackupList.LoadPrject();
                isSeted = true;
            }
        }

        public override string GetStepDetail()
        {
            return this.restoreBackupList.GetStepDetail();
        }
    }
}
