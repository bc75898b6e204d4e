/*
 * Edits a backup project's schedule through a main combo of Run once, Daily, Weekly, Monthly or
 * Detailed. Detailed reveals a second combo plus time, weekday and day-of-month controls.
 * m_enuScheduleType holds the chosen type; the main combo's handler writes it, and so does
 * GetStepDetail in Detailed mode. UpdateUIFromEngine pushes prjDesc into the controls through the
 * properties, and UpdateProjectFromUI writes them back, storing time and day only for a Detailed
 * schedule. Users without the right to create tasks are held to Run once with the controls
 * disabled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BOTEngineWrapper;

namespace BOT
{
    /// <summary>
    /// Interaction logic for PgBak_3Scheduling.xaml
    /// </summary>
    public partial class PgBak_3Scheduling : StepPage
    {
        /// <summary>
        /// Combo item indices. They must match the order in which the constructor adds items; the
        /// detail combo has only the first four.
        /// </summary>
        private enum COMBO_SCHEDULE { SCH_RUNONCE, SCH_DAILY, SCH_WEEKLY, SCH_MONTHLY, SCH_ADVANCED }
        /// <summary>
        /// Starts as Run once and stays so until a combo handler, GetStepDetail or the ScheduleType
        /// setter changes it.
        /// </summary>
        private ProjectScheduleType_Interop m_enuScheduleType = ProjectScheduleType_Interop.PST_RunOnce;

        public ProjectScheduleType_Interop ScheduleType
        {
            get
            {
                return m_enuScheduleType;
            }
            // Any type without a case is still stored but leaves the combo as it was. PST_Detailed
            // selects the Advanced item, which also makes IsDetailedSchedule true.
            set
            {
                m_enuScheduleType = value;
                switch (m_enuScheduleType)
                {
                    default: return;
                    case ProjectScheduleType_Interop.PST_RunOnce: cmbScheduling.SelectedIndex = (int)COMBO_SCHEDULE.SCH_RUNONCE; return;
                    case ProjectScheduleType_Interop.PST_Daily: cmbScheduling.SelectedIndex = (int)COMBO_SCHEDULE.SCH_DAILY; return;
                    case ProjectScheduleType_Interop.PST_Weekly: cmbScheduling.SelectedIndex = (int)COMBO_SCHEDULE.SCH_WEEKLY; return;
                    case ProjectScheduleType_Interop.PST_Monthly: cmbScheduling.SelectedIndex = (int)COMBO_SCHEDULE.SCH_MONTHLY; return;
                    case ProjectScheduleType_Interop.PST_Detailed: cmbScheduling.SelectedIndex = (int)COMBO_SCHEDULE.SCH_ADVANCED; return;
                }
            }
        }

        public ProjectScheduleType_Interop DetailedScheduleType
        {
            // An index of -1 (no selection) or any index without a case returns the enum's default
            // value.
            get
            {
                switch ((COMBO_SCHEDULE)cmbDetailScheduling.SelectedIndex)
                {
                    case COMBO_SCHEDULE.SCH_RUNONCE: return ProjectScheduleType_Interop.PST_RunOnce;
                    case COMBO_SCHEDULE.SCH_DAILY: return ProjectScheduleType_Interop.PST_Daily;
                    case COMBO_SCHEDULE.SCH_WEEKLY: return ProjectScheduleType_Interop.PST_Weekly;
                    case COMBO_SCHEDULE.SCH_MONTHLY: return ProjectScheduleType_Interop.PST_Monthly;
                    default: return default(ProjectScheduleType_Interop);
                }
            }
            // PST_Detailed and unknown values leave the detail combo unchanged.
            set
            {
                switch (value)
                {
                    default: return;
                    case ProjectScheduleType_Interop.PST_RunOnce: cmbDetailScheduling.SelectedIndex = (int)COMBO_SCHEDULE.SCH_RUNONCE; return;
                    case ProjectScheduleType_Interop.PST_Daily: cmbDetailScheduling.SelectedIndex = (int)COMBO_SCHEDULE.SCH_DAILY; return;
                    case ProjectScheduleType_Interop.PST_Weekly: cmbDetailScheduling.SelectedIndex = (int)COMBO_SCHEDULE.SCH_WEEKLY; return;
                    case ProjectScheduleType_Interop.PST_Monthly: cmbDetailScheduling.SelectedIndex = (int)COMBO_SCHEDULE.SCH_MONTHLY; return;
                }
            }
        }

        public bool IsDetailedSchedule
        {
            get
            {
                return cmbScheduling.SelectedIndex == (int)COMBO_SCHEDULE.SCH_ADVANCED;
            }
            // False only moves the combo off Advanced, to Run once; a Daily, Weekly or Monthly
            // choice is kept.
            set
            {
                if (value) cmbScheduling.SelectedIndex = (int)COMBO_SCHEDULE.SCH_ADVANCED;
                else if (cmbScheduling.SelectedIndex == (int)COMBO_SCHEDULE.SCH_ADVANCED) cmbScheduling.SelectedIndex = (int)COMBO_SCHEDULE.SCH_RUNONCE;
            }
        }

        public UInt32 Hour
        {
            get { return (UInt32)tmTime.Hour; }
            set { tmTime.Hour = (int)value; }
        }

        public UInt32 Minute
        {
            get { return (UInt32)tmTime.Minute; }
            set { tmTime.Minute = (int)value; }
        }

        public UInt32 DayOfMonth
        {
            get
            {
                UInt32 ret = 1;
                // TryParse sets ret to 0 when the text is not a number, so the result is 0 rather
                // than 1 in that case. For example, "15" gives 15.
                UInt32.TryParse(txtDayOfMonth.Text, out ret);
                return ret;
            }
            set { txtDayOfMonth.Text = value.ToString(); }
        }

        public UInt32 DayOfWeek
        {
            get { return (UInt32)cmbDayOfWeek.SelectedIndex; }
            set
            {
                // A UInt32 is never negative, so only the upper bound counts: 7 or more leaves the
                // previous weekday selected.
                if (value >= 0 && value <= 6)
                    cmbDayOfWeek.SelectedIndex = (int)value;
            }
        }

        public PgBak_3Scheduling (Window parentWindow)
        {
            InitializeComponent();
            this.parentWindow = parentWindow;          

            // The order here fixes the meaning of each index in COMBO_SCHEDULE.
            cmbScheduling.Items.Add(TryFindResource("strSchedule_RunOnce"));
            cmbScheduling.Items.Add(TryFindResource("strSchedule_Daily"));
            cmbScheduling.Items.Add(TryFindResource("strSchedule_Weekly"));
            cmbScheduling.Items.Add(TryFindResource("strSchedule_Monthly"));
            cmbScheduling.Items.Add(TryFindResource("strSchedule_Detailed"));

            cmbDetailScheduling.Items.Add(TryFindResource("strSchedule_RunOnce"));
            cmbDetailScheduling.Items.Add(TryFindResource("strSchedule_Daily"));
            cmbDetailScheduling.Items.Add(TryFindResource("strSchedule_Weekly"));
            cmbDetailScheduling.Items.Add(TryFindResource("strSchedule_Monthly"));

            // Index 0 is Sunday, so DayOfWeek stores 0 for Sunday through 6 for Saturday.
            cmbDayOfWeek.Items.Add(TryFindResource("strWeek_Sunday"));
            cmbDayOfWeek.Items.Add(TryFindResource("strWeek_Monday"));
            cmbDayOfWeek.Items.Add(TryFindResource("strWeek_Tuesday"));
            cmbDayOfWeek.Items.Add(TryFindResource("strWeek_Wednesday"));
            cmbDayOfWeek.Items.Add(TryFindResource("strWeek_Thursday"));
            cmbDayOfWeek.Items.Add(TryFindResource("strWeek_Friday"));
            cmbDayOfWeek.Items.Add(TryFindResource("strWeek_Saturday"));

            // With task-creation rights, the page starts in Detailed mode with Run once and Sunday
            // preselected.
            if (Utils.HasRightToCreateTasks())
            {
                spAdminTips.Visibility = Visibility.Collapsed;

                cmbDayOfWeek.SelectedIndex = 0;
                cmbDetailScheduling.SelectedIndex = (int)COMBO_SCHEDULE.SCH_RUNONCE;
                cmbScheduling.SelectedIndex = (int)COMBO_SCHEDULE.SCH_ADVANCED;

                cmbScheduling.IsEnabled = true;
                cmbDayOfWeek.IsEnabled = true;
                cmbDetailScheduling.IsEnabled = true;

                tmTime.IsEnabled = true;
                txtDayOfMonth.IsEnabled = true;
                cmbDayOfWeek.IsEnabled = true;
            }
            else
            {
                spAdminTips.Visibility = Visibility.Visible;
                // Without the right, Run once is forced and every schedule control is disabled, so
                // the user cannot pick any other schedule.
                cmbScheduling.SelectedIndex = (int)COMBO_SCHEDULE.SCH_RUNONCE;
                cmbScheduling.IsEnabled = false;

                cmbDayOfWeek.IsEnabled = false;
                cmbDetailScheduling.IsEnabled = false;

                tmTime.IsEnabled = false;
                txtDayOfMonth.IsEnabled = false;
                cmbDayOfWeek.IsEnabled = false;
            }

            // if Is not EnableNECOnly_TRUE, hide the warning item.
            if (!PConfig.IsEnableNECOnly())
            {
                grdConflictingScheduleTasks.Visibility = Visibility.Collapsed;
            }

            tmTime.parentWindow = parentWindow;
        }

        /// <summary>
        /// In Detailed mode the detail combo's choice is shown and kept in m_enuScheduleType;
        /// otherwise the choice in cmbScheduling is. Index 4 never occurs in cmbDetailScheduling,
        /// and -1 leaves the previous value.
        /// </summary>
        override public string GetStepDetail()
        {
            // The switch below is the whole body of the if, so outside Detailed mode
            // m_enuScheduleType keeps what the main combo's handler stored. For example, Detailed
            // with the detail combo on index 2 stores PST_Weekly.
            string stepDetail = "";

            if (IsDetailedSchedule)
            switch ((COMBO_SCHEDULE)cmbDetailScheduling.SelectedIndex)
            {
                case COMBO_SCHEDULE.SCH_RUNONCE: m_enuScheduleType = ProjectScheduleType_Interop.PST_RunOnce; break;
                case COMBO_SCHEDULE.SCH_DAILY: m_enuScheduleType = ProjectScheduleType_Interop.PST_Daily; break;
                case COMBO_SCHEDULE.SCH_WEEKLY: m_enuScheduleType = ProjectScheduleType_Interop.PST_Weekly; break;
                case COMBO_SCHEDULE.SCH_MONTHLY: m_enuScheduleType = ProjectScheduleType_Interop.PST_Monthly; break;
                case COMBO_SCHEDULE.SCH_ADVANCED: m_enuScheduleType = ProjectScheduleType_Interop.PST_Detailed; break;
            }

            stepDetail = Utils.GetScheduleTypeStringFromId(m_enuScheduleType);
            return stepDetail;
        }

        private void StepPage_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void cmbScheduling_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbScheduling != null)
            {
                // An index of -1 would fall into this branch too and cast to enum value 0.
                if (cmbScheduling.SelectedIndex != (int)COMBO_SCHEDULE.SCH_ADVANCED) 
                {
                    // Items 0-3 are Run once, Daily, Weekly and Monthly: scheduleType - 1.
                    m_enuScheduleType = (ProjectScheduleType_Interop)(cmbScheduling.SelectedIndex + 1);
                    cvsDetailScheduling.Visibility = Visibility.Hidden;
                    return;
                }
                else
                {
                    // Advanced leaves m_enuScheduleType alone; GetStepDetail fills it from the
                    // detail combo.
                    cvsDetailScheduling.Visibility = Visibility.Visible;
                }
                
            }
        }

        private void cmbDetailScheduling_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Run once hides the time as well. Weekly adds the weekday panel and Monthly the
            // day-of-month panel. An index of -1 changes nothing.
            switch ((COMBO_SCHEDULE)cmbDetailScheduling.SelectedIndex)
            {
                default: return;
                case COMBO_SCHEDULE.SCH_RUNONCE: txtTime.Visibility = Visibility.Collapsed;
                    tmTime.Visibility = Visibility.Collapsed;
                    cvsWeek.Visibility = Visibility.Collapsed;
                    cvsMonth.Visibility = Visibility.Collapsed;
                    return;
                case COMBO_SCHEDULE.SCH_DAILY: txtTime.Visibility = Visibility.Visible;
                    tmTime.Visibility = Visibility.Visible;
                    cvsWeek.Visibility = Visibility.Collapsed;
                    cvsMonth.Visibility = Visibility.Collapsed;
                    return;
                case COMBO_SCHEDULE.SCH_WEEKLY: txtTime.Visibility = Visibility.Visible;
                    tmTime.Visibility = Visibility.Visible;
                    cvsWeek.Visibility = Visibility.Visible;
                    cvsMonth.Visibility = Visibility.Collapsed;
                    return;
                case COMBO_SCHEDULE.SCH_MONTHLY: txtTime.Visibility = Visibility.Visible;
                    tmTime.Visibility = Visibility.Visible;
                    cvsWeek.Visibility = Visibility.Collapsed;
                    cvsMonth.Visibility = Visibility.Visible;
                    return;
            }
        }

        private void txtDayOfMonth_TextChanged(object sender, TextChangedEventArgs e)
        {
            UInt32 ret = 1;
            UInt32.TryParse(txtDayOfMonth.Text, out ret);
            // Keeps the text within 1..31. For example, "45" becomes "31", and non-numeric text
            // parses as 0 and becomes "1".
            if (ret < 1) ret = 1;
            if (ret > 31) ret = 31;
            txtDayOfMonth.Text = ret.ToString();
        }

        private void sclDay_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            UInt32 ret = 1;
            UInt32.TryParse(txtDayOfMonth.Text, out ret);
            // The direction is inverted: a rising value lowers the day and a falling one raises
            // it. For example, "10" with a larger NewValue becomes "9". An equal value returns
            // without touching the text.
            if (e.OldValue < e.NewValue) ret--;
            else if (e.OldValue > e.NewValue) ret++;
            else return;
            if (ret < 1) ret = 1;
            if (ret > 31) ret = 31;
            txtDayOfMonth.Text = ret.ToString();
        }

        private void btnDay_Up_Click(object sender, RoutedEventArgs e)
        {
            UInt32 ret = 1;
            UInt32.TryParse(txtDayOfMonth.Text, out ret);
            // "31" becomes 32 and is clamped back to 31. The lower check only matters if the
            // increment wraps UInt32.MaxValue to 0.
            ret++;
            if (ret < 1) ret = 1;
            if (ret > 31) ret = 31;
            txtDayOfMonth.Text = ret.ToString();
        }

        private void btnDay_Down_Click(object sender, RoutedEventArgs e)
        {
            UInt32 ret = 1;
            UInt32.TryParse(txtDayOfMonth.Text, out ret);
            // "1" becomes 0 and is clamped to 1. If the text does not parse, 0 in an unchecked
            // context wraps to UInt32.MaxValue and the upper clamp turns it into 31.
            ret--;
            if (ret < 1) ret = 1;
            if (ret > 31) ret = 31;
            txtDayOfMonth.Text = ret.ToString();
        }

        //////////////////////////////////////////////////////////////////////////////////

        public void UpdateProjectFromUI(ref ProjectInfo projectInfo)
        {
            // The Detailed flag is stored first so that the branch below matches what the engine
            // will read.
            projectInfo.prjDesc.isDetailedScheduling = this.IsDetailedSchedule;
            if (projectInfo.prjDesc.isDetailedScheduling)
            {
                projectInfo.prjDesc.scheduleType = (int)DetailedScheduleType;
                projectInfo.prjDesc.schedule_hour = (int)Hour;
                projectInfo.prjDesc.schedule_minute = (int)Minute;

                // Only Weekly and Monthly store a day; Run once and Daily leave schedule_dayof as
                // it was.
                switch (DetailedScheduleType)
                {
                    case ProjectScheduleType_Interop.PST_Weekly: projectInfo.prjDesc.schedule_dayof = (int)DayOfWeek; break;
                    case ProjectScheduleType_Interop.PST_Monthly: projectInfo.prjDesc.schedule_dayof = (int)DayOfMonth; break;
                }
            }
            else
            {
                // Simple mode writes only the type, from m_enuScheduleType; hour, minute and day
                // stay as they were.
                projectInfo.prjDesc.scheduleType = (int)ScheduleType;
            }
        }

        public void UpdateUIFromEngine(ProjectInfo projectInfo)
        {
            // Switches the main combo first so that its handler shows or hides the detail controls
            // before they are filled.
            this.IsDetailedSchedule = projectInfo.prjDesc.isDetailedScheduling;
            if (projectInfo.prjDesc.isDetailedScheduling)
            {
                // Set before the switch below, which reads the type back from the detail combo.
                this.DetailedScheduleType = (ProjectScheduleType_Interop)projectInfo.prjDesc.scheduleType;

                // A value of -1 means no time is saved, so the time control keeps its current
                // value.
                if (projectInfo.prjDesc.schedule_hour != -1) this.Hour = (UInt32)projectInfo.prjDesc.schedule_hour;
                if (projectInfo.prjDesc.schedule_minute != -1) this.Minute = (UInt32)projectInfo.prjDesc.schedule_minute;

                switch (DetailedScheduleType)
                {
                    // Uses the setter, so a saved weekday above 6 is ignored.
                    case ProjectScheduleType_Interop.PST_Weekly: this.DayOfWeek = (UInt32)projectInfo.prjDesc.schedule_dayof; break;
                    case ProjectScheduleType_Interop.PST_Monthly: this.DayOfMonth = (UInt32)projectInfo.prjDesc.schedule_dayof; break;
                }
            }
            else
            {
                // Selects the matching main-combo item through the setter, which also stores the
                // type in m_enuScheduleType.
                this.ScheduleType = (ProjectScheduleType_Interop)projectInfo.prjDesc.scheduleType;
            }
        }

    }
}
