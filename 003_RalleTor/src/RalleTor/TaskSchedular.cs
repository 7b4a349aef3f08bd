/*
 * Lets a user choose one of four schedule kinds (daily, weekly, monthly or once) by showing only
 * the group box of date, time, count and checkbox-list controls for that kind, and moves values
 * between those controls and a Schedule object. Each mode radio's CheckedChanged handler hides the
 * other three group boxes and moves the shown one to a common spot, so setting a radio's Checked
 * from code also switches the panel. LoadSchedular fills the controls from a Schedule and blanks
 * the fields of the other kinds; saveSchedule reads the checked kind's controls and writes zero or
 * empty strings into every Schedule field that kind does not use. List selections are stored as
 * comma-joined item texts, so both methods depend on the list view item texts matching the stored
 * tokens exactly.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RalleTor
{
    public partial class TaskSchedular : UserControl
    {
        public TaskSchedular()
        {
            // All four group boxes start hidden in InitializeComponent; the Load handler then
            // picks the daily one, so controls must exist before either static method is called.
            InitializeComponent();
        }

        /// <summary>
        /// Starts in daily mode with the day-number option of the monthly panel selected. Checking
        /// daily_radio runs its handler; the explicit visibility lines give the same result and
        /// still apply if no change event fires because the radio was already checked.
        /// </summary>
        private void TaskSchedular_Load(object sender, EventArgs e)
        {
            daily_radio.Checked = true;
            groupBox_daily.Visible = true;
            groupBox_monthly.Visible = false;
            groupBox_once.Visible = false;
            groupBox_weekly.Visible = false;
            // This runs radio_days_monthly_CheckedChanged, which enables the 1 to 31 list and
            // disables both week lists before the monthly panel is ever shown.
            radio_days_monthly.Checked = true;
        }

        /// <summary>
        /// Each mode handler acts only when its radio becomes checked; the radio being unchecked
        /// also raises CheckedChanged, and the guard ignores that call.
        /// </summary>
        private void daily_radio_CheckedChanged(object sender, EventArgs e)
        {
            if (daily_radio.Checked == true)
            {
                groupBox_daily.Visible = true;
                groupBox_monthly.Visible = false;
                groupBox_once.Visible = false;
                groupBox_weekly.Visible = false;
            }
        }

        private void weekly_radio_CheckedChanged(object sender, EventArgs e)
        {
            if (weekly_radio.Checked == true)
            {
                groupBox_daily.Visible = false;
                groupBox_monthly.Visible = false;
                groupBox_once.Visible = false;
                groupBox_weekly.Visible = true;
                // The weekly, monthly and once group boxes sit elsewhere in the designer layout;
                // each is moved to (91, 16), the daily box's position, when shown, so every mode
                // appears in the same place.
                groupBox_weekly.Location = new Point(91, 16);
            }
        }

        private void monthly_radio_CheckedChanged(object sender, EventArgs e)
        {
            if (monthly_radio.Checked == true)
            {
                groupBox_daily.Visible = false;
                groupBox_monthly.Visible = true;
                groupBox_once.Visible = false;
                groupBox_weekly.Visible = false;
                groupBox_monthly.Location = new Point(91, 16);
            }
        }

        private void once_radio_CheckedChanged(object sender, EventArgs e)
        {
            if (once_radio.Checked == true)
            {
                groupBox_daily.Visible = false;
                groupBox_monthly.Visible = false;
                groupBox_once.Visible = true;
                groupBox_weekly.Visible = false;
                groupBox_once.Location = new Point(91, 16);
            }
        }

        /// <summary>
        /// Resets only the panel of the currently checked mode: the date picker to today at
        /// midnight, the time picker to the current moment, the interval box emptied and checked
        /// items cleared. The final else covers once mode and also any state where none of the
        /// first three radios is checked.
        /// </summary>
        private void button_reset_Click(object sender, EventArgs e)
        {
            if (daily_radio.Checked == true)
            {
                date_startfrm_daily.Value = System.DateTime.Now.Date;
                time_startfrm_daily.Value = System.DateTime.Now;
                days_txt.Text = "";
            }
            else if (weekly_radio.Checked == true)
            {
                date_startfrm_weekly.Value = System.DateTime.Now.Date;
                time_startfrm_weekly.Value = System.DateTime.Now;
                remind_weeks_txt.Text = "";
                foreach (ListViewItem item in listView_days_weekly.CheckedItems)
                {
                    item.Checked = false;
                }
            }
            else if (monthly_radio.Checked == true)
            {
                date_startfrm_monthly.Value = System.DateTime.Now.Date;
                time_startfrm_monthly.Value = System.DateTime.Now;
                // The monthly reset leaves radio_days_monthly and radio_on_monthly as they are, so
                // the enabled lists do not change.
                foreach (ListViewItem item in listView_month_monthly.CheckedItems)
                {
                    item.Checked = false;
                }
                foreach (ListViewItem item in listView_days_monthly.CheckedItems)
                {
                    item.Checked = false;
                }
                foreach (ListViewItem item in listView_onweek_mnthly.CheckedItems)
                {
                    item.Checked = false;
                }
                foreach (ListViewItem item in listView_week_mnthly.CheckedItems)
                {
                    item.Checked = false;
                }
            }
            else
            {
                date_startfrm_once.Value = System.DateTime.Now.Date;
                time_startfrm_once.Value = System.DateTime.Now;
            }
        }

        /// <summary>
        /// The two monthly options sit inside groupBox_monthly, a separate radio group from the
        /// four mode radios, so choosing between day numbers and week index plus weekday never
        /// changes the mode.
        /// </summary>
        private void radio_days_monthly_CheckedChanged(object sender, EventArgs e)
        {
            if (radio_days_monthly.Checked == true)
            {
                listView_days_monthly.Enabled = true;
                listView_onweek_mnthly.Enabled = false;
                listView_week_mnthly.Enabled = false;
            }
        }

        /// <summary>
        /// The On option enables the First to Fourth list and the Sunday to Saturday list and
        /// disables the day numbers.
        /// </summary>
        private void radio_on_monthly_CheckedChanged(object sender, EventArgs e)
        {
            if (radio_on_monthly.Checked == true)
            {
                listView_days_monthly.Enabled = false;
                listView_onweek_mnthly.Enabled = true;
                listView_week_mnthly.Enabled = true;
            }
        }

        private void button_create_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Copies Schedule s into control t. ScheduleType is compared with the integer value of
        /// each TypeOfSchedule member; a value matching none leaves t unchanged. In each branch,
        /// checking the mode radio first runs its handler and shows the right panel, then the
        /// fields of the other modes are blanked so nothing from an earlier load stays on screen.
        /// </summary>
        public static void LoadSchedular(Schedule s, TaskSchedular t)
        {
            if (s.ScheduleType == (int)Schedule.TypeOfSchedule.Daily)
            {
                t.daily_radio.Checked = true;
                // StartDate is turned back into a DateTime by RenraVex.DateFunction.GetDateValue;
                // saveSchedule writes it with GetLongDateValue, so the two calls are used as a
                // pair.
                t.date_startfrm_daily.Value = RenraVex.DateFunction.GetDateValue(s.StartDate);
                // StartTime is assigned through Text, so the picker parses the stored string; it
                // is the same Text form that saveSchedule writes from the time picker.
                t.time_startfrm_daily.Text = s.StartTime;
                t.days_txt.Text = s.NoofDays.ToString();
                t.remind_weeks_txt.Text = "";
                foreach (ListViewItem item in t.listView_days_weekly.Items)
                {
                    item.Checked = false;
                }
                foreach (ListViewItem item in t.listView_month_monthly.Items)
                {
                    item.Checked = false;
                }
                foreach (ListViewItem item in t.listView_days_monthly.Items)
                {
                    item.Checked = false;
                }
                foreach (ListViewItem item in t.listView_onweek_mnthly.Items)
                {
                    item.Checked = false;
                }
                foreach (ListViewItem item in t.listView_week_mnthly.Items)
                {
                    item.Checked = false;
                }
            }
            else if (s.ScheduleType == (int)Schedule.TypeOfSchedule.Weekly)
            {
                string[] weeks;
                t.weekly_radio.Checked = true;
                t.date_startfrm_weekly.Value = RenraVex.DateFunction.GetDateValue(s.StartDate);
                t.time_startfrm_weekly.Text = s.StartTime;
                t.remind_weeks_txt.Text = s.NoofWeeks.ToString();
                // For each day item the inner loop checks it and breaks on the first token equal
                // to its text, and unchecks it on each token that differs, so it ends checked only
                // if some token matches. Example: "Monday,Friday" checks Monday on the first
                // token; Friday is unchecked by the first token, then checked by the second. An
                // empty WeekList splits to one empty token, so every item ends unchecked. Matching
                // is exact and case-sensitive.
                weeks = s.WeekList.Split(',');

                foreach (ListViewItem item in t.listView_days_weekly.Items)
                {
                    foreach (String week in weeks)
                    {
                        if (week == item.Text)
                        {
                            item.Checked = true;
                            break;
                        }
                        item.Checked = false;
                    }
                }
                t.days_txt.Text = "";
                foreach (ListViewItem item in t.listView_month_monthly.Items)
                {
                    item.Checked = false;
                }
                foreach (ListViewItem item in t.listView_days_monthly.Items)
                {
                    item.Checked = false;
                }
                foreach (ListViewItem item in t.listView_onweek_mnthly.Items)
                {
                    item.Checked = false;
                }
                foreach (ListViewItem item in t.listView_week_mnthly.Items)
                {
                    item.Checked = false;
                }

            }
            else if (s.ScheduleType == (int)Schedule.TypeOfSchedule.Monthly)
            {
                // All four monthly lists are cleared first so that each list keeps only what the
                // stored fields below select.
                t.monthly_radio.Checked = true;
                t.date_startfrm_monthly.Value = RenraVex.DateFunction.GetDateValue(s.StartDate);
                t.time_startfrm_monthly.Text = s.StartTime;

                foreach (ListViewItem item in t.listView_month_monthly.Items)
                {
                    item.Checked = false;
                }
                foreach (ListViewItem item in t.listView_days_monthly.Items)
                {
                    item.Checked = false;
                }
                foreach (ListViewItem item in t.listView_onweek_mnthly.Items)
                {
                    item.Checked = false;
                }
                foreach (ListViewItem item in t.listView_week_mnthly.Items)
                {
                    item.Checked = false;
                }
                // An empty MonthList skips this block, so the month checkboxes stay cleared.
                if (s.MonthList != "")
                {
                    String[] months;
                    months = s.MonthList.Split(',');
                    foreach (ListViewItem item in t.listView_month_monthly.Items)
                    {
                        foreach (String month in months)
                        {
                            if (month == item.Text)
                            {
                                item.Checked = true;
                                break;
                            }
                            item.Checked = false;
                        }
                    }
                }
                // A non-empty DaysList selects the day-number option and checks the matching items
                // "1" to "31"; both week lists are cleared.
                if (s.DaysList != "")
                {
                    String[] day;
                    t.radio_days_monthly.Checked = true;
                    day = s.DaysList.Split(',');
                    foreach (ListViewItem item in t.listView_days_monthly.Items)
                    {
                        foreach (String d in day)
                        {
                            if (d == item.Text)
                            {
                                item.Checked = true;
                                break;
                            }
                            item.Checked = false;
                        }
                    }
                    foreach (ListViewItem item in t.listView_onweek_mnthly.Items)
                    {
                        item.Checked = false;
                    }
                    foreach (ListViewItem item in t.listView_week_mnthly.Items)
                    {
                        item.Checked = false;
                    }
                }
                // A non-empty WeekIndex selects the On option; its tokens match First to Fourth,
                // and WeekList, the same field weekly mode uses, supplies the weekday names. If
                // both DaysList and WeekIndex are non-empty, this block runs last, so the On
                // option wins and the day numbers are cleared.
                if (s.WeekIndex != "")
                {
                    String[] week, week_index;
                    t.radio_on_monthly.Checked = true;
                    week_index = s.WeekIndex.Split(',');
                    foreach (ListViewItem item in t.listView_onweek_mnthly.Items)
                    {
                        foreach (string week_in in week_index)
                        {
                            if (week_in == item.Text)
                            {
                                item.Checked = true;
                                break;
                            }
                            item.Checked = false;
                        }
                    }
                    week = s.WeekList.Split(',');
                    foreach (ListViewItem item in t.listView_week_mnthly.Items)
                    {
                        foreach (String w in week)
                        {
                            if (w == item.Text)
                            {
                                item.Checked = true;
                                break;
                            }
                            item.Checked = false;
                        }
                    }
                    foreach (ListViewItem item in t.listView_days_monthly.Items)
                    {
                        item.Checked = false;
                    }
                }
                // Monthly mode uses neither interval box, so both are emptied.
                t.days_txt.Text = "";
                t.remind_weeks_txt.Text = "";
            }
            else if (s.ScheduleType == (int)Schedule.TypeOfSchedule.Once)
            {
                t.once_radio.Checked = true;
                t.date_startfrm_once.Value = RenraVex.DateFunction.GetDateValue(s.StartDate);
                t.time_startfrm_once.Text = s.StartTime;
                t.days_txt.Text = "";
                t.remind_weeks_txt.Text = "";
                foreach (ListViewItem item in t.listView_days_weekly.Items)
                {
                    item.Checked = false;
                }
                foreach (ListViewItem item in t.listView_month_monthly.Items)
                {
                    item.Checked = false;
                }
                foreach (ListViewItem item in t.listView_days_monthly.Items)
                {
                    item.Checked = false;
                }
                foreach (ListViewItem item in t.listView_onweek_mnthly.Items)
                {
                    item.Checked = false;
                }
                foreach (ListViewItem item in t.listView_week_mnthly.Items)
                {
                    item.Checked = false;
                }
            }
        }

        /// <summary>
        /// Writes the state of control t into Schedule s, choosing the branch by the checked mode
        /// radio in the order daily, weekly, monthly, and otherwise once. Each branch assigns every
        /// field it handles, putting 0 or an empty string in unused ones, so a reused Schedule
        /// keeps no data from its previous type.
        /// </summary>
        public static void saveSchedule(Schedule s, TaskSchedular t)
        {
            if (t.daily_radio.Checked == true)
            {
                s.ScheduleType = Convert.ToInt32(Schedule.TypeOfSchedule.Daily);
                s.StartDate = RenraVex.DateFunction.GetLongDateValue(t.date_startfrm_daily.Value);
                s.StartTime = t.time_startfrm_daily.Text;
                // An empty box stores 0; other text goes through Convert.ToInt32, which throws
                // FormatException if it is not an integer and OverflowException if it does not fit
                // in an int.
                if (t.days_txt.Text != "")
                {
                    s.NoofDays = Convert.ToInt32(t.days_txt.Text);
                }
                else
                {
                    s.NoofDays = 0;
                }
                s.NoofWeeks = 0;
                s.WeekList = "";
                s.MonthList = "";
                s.DaysList = "";
                s.WeekIndex = "";
            }
            else if (t.weekly_radio.Checked == true)
            {
                s.ScheduleType = Convert.ToInt32(Schedule.TypeOfSchedule.Weekly);
                s.StartDate = RenraVex.DateFunction.GetLongDateValue(t.date_startfrm_weekly.Value);
                s.StartTime = t.time_startfrm_weekly.Text;
                if (t.remind_weeks_txt.Text != "")
                {
                    s.NoofWeeks = Convert.ToInt32(t.remind_weeks_txt.Text);
                }
                else
                {
                    s.NoofWeeks = 0;
                }
                // WeekList is reset first because the loop below appends to it.
                s.WeekList = "";
                // Checked texts are joined with a trailing comma that Substring then drops, e.g.
                // Sunday and Wednesday give "Sunday,Wednesday," and then "Sunday,Wednesday". The
                // Count check keeps an empty selection as an empty string, since Substring with a
                // length of -1 would throw.
                if (t.listView_days_weekly.CheckedItems.Count == 0)
                {
                    s.WeekList = "";
                }
                else
                {
                    foreach (ListViewItem item in t.listView_days_weekly.CheckedItems)
                    {
                        s.WeekList = s.WeekList + item.Text + ",";
                    }
                    s.WeekList = s.WeekList.Substring(0, s.WeekList.Length - 1);
                }
                s.NoofDays = 0;
                s.MonthList = "";
                s.DaysList = "";
                s.WeekIndex = "";
            }
            else if (t.monthly_radio.Checked == true)
            {
                s.ScheduleType = Convert.ToInt32(Schedule.TypeOfSchedule.Monthly);
                s.StartDate = RenraVex.DateFunction.GetLongDateValue(t.date_startfrm_monthly.Value);
                s.StartTime = t.time_startfrm_monthly.Text;
                // MonthList is saved whichever monthly option is selected, using the same
                // join-then-trim method as the weekly days.
                s.MonthList = "";
                if (t.listView_month_monthly.CheckedItems.Count == 0)
                {
                    s.MonthList = "";
                }
                else
                {
                    foreach (ListViewItem item in t.listView_month_monthly.CheckedItems)
                    {
                        s.MonthList = s.MonthList + item.Text + ",";
                    }
                    s.MonthList = s.MonthList.Substring(0, s.MonthList.Length - 1);
                }
                // Only the selected monthly option is saved and the other option's fields become
                // empty, which lets LoadSchedular pick the option again from whichever of DaysList
                // and WeekIndex is non-empty.
                if (t.radio_days_monthly.Checked == true)
                {
                    s.DaysList = "";
                    if (t.listView_days_monthly.CheckedItems.Count == 0)
                    {
                        s.DaysList = "";
                    }
                    else
                    {
                        foreach (ListViewItem item in t.listView_days_monthly.CheckedItems)
                        {
                            s.DaysList = s.DaysList + item.Text + ",";
                        }
                        s.DaysList = s.DaysList.Substring(0, s.DaysList.Length - 1);
                    }
                    s.WeekList = "";
                    s.WeekIndex = "";
                }
                else
                {
                    // WeekIndex receives the First to Fourth texts and WeekList the weekday names,
                    // matching how LoadSchedular reads them back in monthly mode.
                    s.WeekIndex = "";
                    if (t.listView_onweek_mnthly.CheckedItems.Count == 0)
                    {
                        s.WeekIndex = "";
                    }
                    else
                    {
                        foreach (ListViewItem item in t.listView_onweek_mnthly.CheckedItems)
                        {
                            s.WeekIndex = s.WeekIndex + item.Text + ",";
                        }
                        s.WeekIndex = s.WeekIndex.Substring(0, s.WeekIndex.Length - 1);
                    }
                    s.WeekList = "";
                    if (t.listView_week_mnthly.CheckedItems.Count == 0)
                    {
                        s.WeekList = "";
                    }
                    else
                    {
                        foreach (ListViewItem item in t.listView_week_mnthly.CheckedItems)
                        {
                            s.WeekList = s.WeekList + item.Text + ",";
                        }
                        s.WeekList = s.WeekList.Substring(0, s.WeekList.Length - 1);
                    }
                    s.DaysList = "";
                }
                s.NoofDays = 0;
                s.NoofWeeks = 0;
            }
            else
            {
                // Once mode keeps only the start date and time; all counts and lists are cleared.
                s.ScheduleType = Convert.ToInt32(Schedule.TypeOfSchedule.Once);
                s.StartDate = RenraVex.DateFunction.GetLongDateValue(t.date_startfrm_once.Value);
                s.StartTime = t.time_startfrm_once.Text;
                s.NoofDays = 0;
                s.NoofWeeks = 0;
                s.WeekList = "";
                s.MonthList = "";
                s.DaysList = "";
                s.WeekIndex = "";
            }
        }
    }
}
