/*
 * A WPF user control for entering an hour and a minute, with an AM/PM box shown only when the
 * user's default time format has an AM/PM token. The constructor reads that format from
 * BOT.Engine.TheOnly, keeps its hour, minute and AM/PM tokens, and sets the hour range and the
 * hour box's mask maximum from them. The Hour and Minute setters clamp a value into m_iHour or
 * m_iMinute and write it to the text boxes. Their getters read the text back, turning a 12-hour
 * reading into a 24-hour one. The box that last got focus decides what the buttons, arrow keys and
 * mouse wheel step. Typed text is sent back through the setters, and inside a BackupWindow each
 * edit sets its Next button.
 */
using System;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Text.RegularExpressions;
using System.Collections;

namespace BOT
{
    public partial class TimePicker : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// In 12-hour mode this holds the shown hour, 1 to 12, while AM or PM lives in the AM/PM
        /// box's text.
        /// </summary>
        int m_iHour;
        int m_iMinute;
        /// <summary>
        /// m_bIsHour and m_bIstt are set by txt_GotFocus. While both are false, which is also the
        /// state before any box has had focus, stepping acts on the minutes.
        /// </summary>
        bool m_bIsHour;
        bool m_bIstt;
        /// <summary>
        /// True when the format has an AM/PM token. It selects 12-hour handling in Hour,
        /// TextChanged and the up-button handler.
        /// </summary>
        bool isHastt = false;
        /// <summary>
        /// SetNextButtonState only acts when this is a BackupWindow.
        /// </summary>
        public System.Windows.Window parentWindow;

        public TimePicker()
        {
            // This runs before InitializeComponent because it touches only timeFormats, MaxHour
            // and MinHour, while the next steps need the named controls.
            GetUserDefaultTimeFormat();
            InitializeComponent();
            IsSelectPM = false;
            InitBindData();
        }

        /// <summary>
        /// GetUserDefaultTimeFormat sets MaxHour and MinHour to 12 and 1 for an h or hh token, and
        /// to 23 and 0 for H or HH. With no hour token both keep the default 0.
        /// </summary>
        public int MaxHour
        {
            get;
            set;
        }

        public int MinHour {
            get;
            set;
        }

        public int MaxMinute
        {
            get;
            set;
        }

        DateTime dateTimes = new DateTime();
        private void InitBindData()
        {
            int count = this.timeFormats.Count;

            for (int i = 0; i < count; i++)
            { 
                string result = timeFormats[i] as string;

                // Only "t" and "tt" can be in timeFormats with a leading t, so this finds the
                // AM/PM token. No entry is empty, so indexing [0] is in range.
                if (result[0] == 't' || result[0] == 'T')
                {
                    this.isHastt = true;
                }
            }

            if (isHastt)
            {
                TextBoxMaskBehavior.SetMaximumValue(this.txtHours, 12.0);
                txtAmPm.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                TextBoxMaskBehavior.SetMaximumValue(this.txtHours, 23.0);
                txtAmPm.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 用户默认的时间格式
        /// </summary>
        ArrayList timeFormats = new ArrayList(2);
        void GetUserDefaultTimeFormat()
        { 
            timeFormats.Clear();
           string result = BOT.Engine.TheOnly.GetUserDefaultTimeFormat();

           string pattern = "( )|(/)|(:)|(-)";


           // The pattern's groups capture, so the separators come back in the array along with the
           // tokens.
           string[] sArray = Regex.Split(result, pattern);

           // Only hour, minute and AM/PM tokens are kept; anything else, such as seconds or a
           // separator, is dropped. For "h:mm:ss tt" the list becomes h, mm, tt, with hours 1 to
           // 12. If both hour forms appear, the later one sets the range.
           foreach (string str in sArray)
           { 
               if (str != ":" && str != " ")
                  if (str == "hh" || str == "h")
                   { 
                       timeFormats.Add(str);
                       this.MaxHour = 12;
                       this.MinHour = 1;
                       
                   }
                   else if (str == "HH" || str == "H")
                   { 
                       timeFormats.Add(str);
                       this.MaxHour = 23;
                       this.MinHour = 0;
                   }
                   else if (str == "mm" || str == "m")
                   { 
                       timeFormats.Add(str);
                   }
                   else if (str == "tt" || str == "t")
                   {
                       timeFormats.Add(str);
                   }
           }
        }
        

        void RefreshHour()
        {
            // The number is written without zero padding, so 7 shows as 7. RefreshMinute does the
            // same.
            txtHours.Text = System.Convert.ToString(m_iHour);
        }

        //
        // Minute
        //
        void RefreshMinute()
        {
            txtMinutes.Text = string.Format("{0}", m_iMinute);
        }

        public int Hour
        {
            get
            {
                // Convert.ToInt32 throws on empty or non-numeric text, and callers such as
                // DateTimeValue let that through.
                int result = System.Convert.ToInt32(this.txtHours.Text);

                if (isHastt)
                {
                    if (IsSelectPM == true)
                    {
                        // The PM case starts from m_iHour rather than from the parsed text. 3 PM
                        // gives 15, and 12 PM gives 24, which becomes 12.
                        result = 12 + this.m_iHour;
                        if (result == 24) {
                            result = 12;
                        }
                    }

                    // Midnight: 12 AM reads as 0.
                    if (IsSelectPM == false && result == 12) {
                        result = 0;
                    }
                }

                return result;
            }

            // In 12-hour mode, a value of MaxHour or more selects PM and a lower one AM, and a value
            // above it is reduced: 15 becomes 3 PM. In 24-hour mode, values above 23 clamp to 23.
            set
            {
                m_iHour = value;
                if (isHastt)
                {
                    IsSelectPM = value >= MaxHour;

                    if (value > MaxHour)
                    {
                        m_iHour = value - MaxHour;
                        IsSelectPM = true;
                    }
                }

                // Below MinHour in 12-hour mode means midnight. A value of 0 becomes 12 AM, since
                // MinHour is 1.
                if (isHastt && (value < MinHour))
                {
                    m_iHour = 12;
                    IsSelectPM = false;
                }
                else
                {
                    if (m_iHour > MaxHour)
                    {
                        m_iHour = MaxHour;
                    }
                }
                this.RefreshHour();
            }
        }

        public int Minute
        {
            get
            {
                return System.Convert.ToInt32(this.txtMinutes.Text);
            }

            set
            {
                // The value is clamped to 0 to 59: 75 becomes 59 and -3 becomes 0.
                if (value < 0)
                {
                    m_iMinute = 0;
                }
                else if (value > 59)
                {
                    m_iMinute = 59;
                }
                else
                {
                    m_iMinute = value;
                }
                this.RefreshMinute();
            }
        }

        /// <summary>
        /// Typed text goes through Hour or Minute so it gets clamped. Text that fails TryParse
        /// becomes 0. The box that changed is the one read; in 12-hour mode its hour is taken
        /// with the AM/PM box, so the refresh keeps AM or PM as it is.
        /// </summary>
        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (this.Visibility == System.Windows.Visibility.Visible)
                {
                    // When the AM/PM box has focus, the typed numbers are not reparsed.
                    if (!this.m_bIstt)
                    {
                        int nTyped = 0;
                        if (sender == this.txtHours)
                        {
                            System.Int32.TryParse(this.txtHours.Text, out nTyped);
                            // Worked values: 12 typed while AM gives 0, which the setter shows as
                            // 12 AM. 12 typed while PM gives 12, which is 12 PM. 5 typed while PM
                            // gives 17, which is 5 PM.
                            this.Hour = isHastt ? nTyped % 12 + (IsSelectPM ? 12 : 0) : nTyped;
                        }
                        else if (this.txtMinutes != null)
                        {
                            System.Int32.TryParse(this.txtMinutes.Text, out nTyped);
                            this.Minute = nTyped;
                        }
                    }

                    // The hour text is checked first, and the minutes are checked only if that
                    // enabled the button. So Next ends up enabled only when both boxes hold text,
                    // and an empty hour leaves it disabled.
                    bool hasSetHourNextButton = SetNextButtonState(txtHours.Text);
                    if (hasSetHourNextButton)
                    {
                        SetNextButtonState(txtMinutes.Text);
                    }
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// This does nothing unless the parent BackupWindow is on its scheduling page. Only "" and
        /// a single space count as empty. It returns true only when it enabled the button.
        /// </summary>
        private bool SetNextButtonState(string hourOrMin)
        {
            bool bNextEnabled = false;
            try
            {
                BackupWindow bw = this.parentWindow as BackupWindow;
                if (bw == null)
                {
                    return(false);
                }

                if (bw.nCurPage != bw.step3_scheduling.nCurPage)
                {
                    return false;
                }

                if (hourOrMin == "" || hourOrMin == " ")
                {
                    if (bw != null)
                    {
                        bw.EnableNextButton(bNextEnabled = false);
                    }
                }
                else
                {
                    if (bw != null)
                    {
                        bw.EnableNextButton(bNextEnabled = true);
                    }
                }
            }
            catch { 
            
            }

            return bNextEnabled;
        }

        private void rbtnUp_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (this.m_bIstt)
                {
                    this.ToggleAmPm();
                }
                else if (this.m_bIsHour)
                {
                    this.m_iHour++;

                    // The hour wraps from MaxHour to MinHour: 12 becomes 1 in 12-hour mode, and 23
                    // becomes 0 otherwise. The AM/PM box keeps its value.
                    if (m_iHour > MaxHour)
                    {
                        this.m_iHour = this.MinHour;
                    }

                    // Stepping up onto 12 selects PM, so 11 AM steps to noon.
                    if (isHastt && this.m_iHour == this.MaxHour)
                    {
                        IsSelectPM = true;
                    }

                    this.RefreshHour();
                }
                else
                {
                    this.m_iMinute++;

                    // The minutes wrap from 59 to 0 and leave the hour unchanged.
                    if (this.m_iMinute >= 60)
                    {
                        this.m_iMinute = 0;
                    }

                    this.RefreshMinute();
                }
            }
            catch
            { 
            
            }
        }

        private void rbtnDown_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (this.m_bIstt)
                {
                    this.ToggleAmPm();
                }
                else if (this.m_bIsHour)
                {
                    this.m_iHour--;

                    // Stepping down below MinHour wraps to MaxHour without touching AM or PM, so 1
                    // AM steps to 12 AM.
                    if (this.m_iHour < this.MinHour)
                    {
                        this.m_iHour = this.MaxHour;
                    }

                    this.RefreshHour();
                }
                else
                {
                    this.m_iMinute--;

                    // The minutes wrap from 0 to 59.
                    if (this.m_iMinute < 0)
                    {
                        this.m_iMinute = 59;
                    }

                    this.RefreshMinute();
                }
            }
            catch
            { 
            
            }
        }

        /// <summary>
        /// This records the box with focus. The up and down handlers, and through them the keys and
        /// the wheel, act on that box.
        /// </summary>
        private void txt_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender == this.txtHours)
            {
                this.m_bIsHour = true;
                this.m_bIstt = false;
            }
            else if (sender == this.txtMinutes)
            {
                this.m_bIsHour = false;
                this.m_bIstt = false;
            }
            else if (sender == this.txtAmPm)
            {
                this.m_bIsHour = false;
                this.m_bIstt = true;
            }
        }

        /// <summary>
        /// Accessor to allow client code to easily retrieve and set DateTime values.
        /// </summary>
        public DateTime? DateTimeValue
        {
            // Today's date at Hour:Minute. Returns null if any box is empty, including the AM/PM
            // box. Hour and Minute throw on text they cannot read.
            get
            {
                string hour = this.txtHours.Text;
                string mini = this.txtMinutes.Text;
                string amPm = this.txtAmPm.Text;

                if (!String.IsNullOrEmpty(hour) && !String.IsNullOrEmpty(mini) && !String.IsNullOrEmpty(amPm))
                {
                    return DateTime.Today.AddHours(this.Hour).AddMinutes(this.Minute);
                }
                else
                {
                    return null;
                }

            }
            // The hour and minute go through Hour and Minute, so AM/PM follows the hour. Null is
            // ignored.
            set
            {
                if (value.HasValue)
                {
                    this.Hour = value.Value.Hour;
                    this.Minute = value.Value.Minute;
                }
            }
        }

        /// <summary>
        /// Allow client code to retrieve and set a TimeSpan based on the time represented in the control.
        /// </summary>
        public TimeSpan? TimeSpanValue
        {
            // This reads DateTimeValue, so it is null when any box is empty. Otherwise it gives
            // Hour:Minute as a span from midnight.
            get
            {
                if (DateTimeValue != null)
                {
                    return DateTimeValue.Value.TimeOfDay;
                }
                else
                {
                    return null;
                }
            }

            set
            {
                if (value.HasValue)
                {
                    // The span becomes a time on day one, so only its time of day reaches Hour and
                    // Minute: 26 hours sets 2:00. Negative ticks make the DateTime constructor
                    // throw.
                    DateTimeValue = new DateTime(value.Value.Ticks);
                }
            }
        }

        private void txtAmPm_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // Every typed character is swallowed, so the AM/PM text is changed through ToggleAmPm
            // and IsSelectPM.
            e.Handled = true;
        }

        /// <summary>
        /// 处理快捷键
        /// </summary>
        private void txt_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (System.Windows.Input.Key.Up.Equals(e.Key))
            {
                // The arrow keys reuse the button handlers, which ignore their arguments.
                this.rbtnUp_Click(this, null);
            }
            else if (System.Windows.Input.Key.Down.Equals(e.Key))
            {
                this.rbtnDown_Click(this, null);
            }
        }

        /// <summary>
        /// 处理鼠标滚动
        /// </summary>
        private void txt_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // A positive delta steps up; zero or negative steps down.
            if (e.Delta > 0)
            {
                this.rbtnUp_Click(this, null);
            }
            else
            {
                this.rbtnDown_Click(this, null);
            }
        }

        private void ToggleAmPm()
        {
            // Text equal to the AM string becomes PM. Any other text, including PM or empty,
            // becomes AM.
            if (this.AM.Equals(this.txtAmPm.Text))
            {
                this.txtAmPm.Text = this.PM;
            }
            else
            {
                this.txtAmPm.Text = this.AM;
            }
        }

        /// <summary>
        /// 如果选中 PM 返回true,否则返回false
        /// </summary>
        public bool IsSelectPM
        {
            get
            {
                bool value = false;
                // The strPM application resource is looked up on every call, so the comparison
                // follows whatever string that resource holds.
                if (this.txtAmPm.Text == (System.Windows.Application.Current.TryFindResource("strPM") as string))
                {
                    value = true;
                }

                return value;
            }
            set
            {
                if (value)
                {
                    this.txtAmPm.Text = System.Windows.Application.Current.TryFindResource("strPM") as string;
                }
                else
                {
                    this.txtAmPm.Text = System.Windows.Application.Current.TryFindResource("strAM") as string;
                }
            }
        }

        public string PM
        {
            get
            {
                // This is null when the application has no string resource with that key.
                return System.Windows.Application.Current.TryFindResource("strPM") as string;
            }
        }

        public string AM
        {
            get
            {
                return System.Windows.Application.Current.TryFindResource("strAM") as string;
            }
        }
    }
}
