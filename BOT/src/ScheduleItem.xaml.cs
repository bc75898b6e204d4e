/*
 * One selectable schedule row: a radio button with a title, plus a time picker. Its detail grid is
 * visible only while the row is both checked and in detail mode. IsDetail and the
 * Checked/Unchecked handlers keep that rule in step. Every row joins the same radio group on load,
 * so only one row is checked at a time.
 */
using System;
using System.Windows.Controls;
using System.Windows;

namespace BOT
{
    public partial class ScheduleItem : UserControl
    {
        public ScheduleItem()
        {
            InitializeComponent();
        }

        private bool m_bIsDetail = false;
        public bool IsDetail
        {
            get { return m_bIsDetail; }
            set { 
                m_bIsDetail = value;
                if (m_bIsDetail)
                {
                    // The radio button must not be indeterminate, because its bool? value is cast
                    // directly.
                    if ((Boolean)rdoTitle.IsChecked)
                        grdDetail.Visibility = Visibility.Visible;
                    else
                        grdDetail.Visibility = Visibility.Collapsed;
                }
                else
                    grdDetail.Visibility = Visibility.Collapsed;

            }
        }

        public String Title
        {
            get { return rdoTitle.Content.ToString(); }
            set { rdoTitle.Content = value; }
        }

        public Boolean IsChecked
        {
            get { return (Boolean)rdoTitle.IsChecked; }
        }

        public  int Hour
        {
            get { return timePicker.Hour; }
            set { timePicker.Hour = value; }
        }

        public int Minute
        {
            get { return timePicker.Minute; }
            set { timePicker.Minute = value; }
        }

        private void rdoTitle_Checked(object sender, RoutedEventArgs e)
        {
            // With detail mode off, checking leaves the grid collapsed, as IsDetail set it.
            if (m_bIsDetail)
                grdDetail.Visibility = Visibility.Visible;
        }

        private void rdoTitle_Unchecked(object sender, RoutedEventArgs e)
        {
            if (m_bIsDetail)
                grdDetail.Visibility = Visibility.Collapsed;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Each row sets the same group name on load, so checking one row unchecks the others
            // in that group.
            rdoTitle.GroupName = "Radio_Schedule_Group";
        }

    }
}
