namespace RalleTor
{
    partial class TaskSchedular
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("Sunday");
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("Monday");
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("Tuesday");
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem("Wednesday");
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem("Thursday");
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem("Friday");
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem("Saturday");
            System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem("Sunday");
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem("Monday");
            System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem("Tuesday");
            System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem("Wednesday");
            System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem("Thursday");
            System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem("Friday");
            System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem("Saturday");
            System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem("First");
            System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem("Second");
            System.Windows.Forms.ListViewItem listViewItem17 = new System.Windows.Forms.ListViewItem("Third");
            System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem("Fourth");
            System.Windows.Forms.ListViewItem listViewItem19 = new System.Windows.Forms.ListViewItem("1");
            System.Windows.Forms.ListViewItem listViewItem20 = new System.Windows.Forms.ListViewItem("2");
            System.Windows.Forms.ListViewItem listViewItem21 = new System.Windows.Forms.ListViewItem("3");
            System.Windows.Forms.ListViewItem listViewItem22 = new System.Windows.Forms.ListViewItem("4");
            System.Windows.Forms.ListViewItem listViewItem23 = new System.Windows.Forms.ListViewItem("5");
            System.Windows.Forms.ListViewItem listViewItem24 = new System.Windows.Forms.ListViewItem("6");
            System.Windows.Forms.ListViewItem listViewItem25 = new System.Windows.Forms.ListViewItem("7");
            System.Windows.Forms.ListViewItem listViewItem26 = new System.Windows.Forms.ListViewItem("8");
            System.Windows.Forms.ListViewItem listViewItem27 = new System.Windows.Forms.ListViewItem("9");
            System.Windows.Forms.ListViewItem listViewItem28 = new System.Windows.Forms.ListViewItem("10");
            System.Windows.Forms.ListViewItem listViewItem29 = new System.Windows.Forms.ListViewItem("11");
            System.Windows.Forms.ListViewItem listViewItem30 = new System.Windows.Forms.ListViewItem("12");
            System.Windows.Forms.ListViewItem listViewItem31 = new System.Windows.Forms.ListViewItem("13");
            System.Windows.Forms.ListViewItem listViewItem32 = new System.Windows.Forms.ListViewItem("14");
            System.Windows.Forms.ListViewItem listViewItem33 = new System.Windows.Forms.ListViewItem("15");
            System.Windows.Forms.ListViewItem listViewItem34 = new System.Windows.Forms.ListViewItem("16");
            System.Windows.Forms.ListViewItem listViewItem35 = new System.Windows.Forms.ListViewItem("17");
            System.Windows.Forms.ListViewItem listViewItem36 = new System.Windows.Forms.ListViewItem("18");
            System.Windows.Forms.ListViewItem listViewItem37 = new System.Windows.Forms.ListViewItem("19");
            System.Windows.Forms.ListViewItem listViewItem38 = new System.Windows.Forms.ListViewItem("20");
            System.Windows.Forms.ListViewItem listViewItem39 = new System.Windows.Forms.ListViewItem("21");
            System.Windows.Forms.ListViewItem listViewItem40 = new System.Windows.Forms.ListViewItem("22");
            System.Windows.Forms.ListViewItem listViewItem41 = new System.Windows.Forms.ListViewItem("23");
            System.Windows.Forms.ListViewItem listViewItem42 = new System.Windows.Forms.ListViewItem("24");
            System.Windows.Forms.ListViewItem listViewItem43 = new System.Windows.Forms.ListViewItem("25");
            System.Windows.Forms.ListViewItem listViewItem44 = new System.Windows.Forms.ListViewItem("26");
            System.Windows.Forms.ListViewItem listViewItem45 = new System.Windows.Forms.ListViewItem("27");
            System.Windows.Forms.ListViewItem listViewItem46 = new System.Windows.Forms.ListViewItem("28");
            System.Windows.Forms.ListViewItem listViewItem47 = new System.Windows.Forms.ListViewItem("29");
            System.Windows.Forms.ListViewItem listViewItem48 = new System.Windows.Forms.ListViewItem("30");
            System.Windows.Forms.ListViewItem listViewItem49 = new System.Windows.Forms.ListViewItem("31");
            System.Windows.Forms.ListViewItem listViewItem50 = new System.Windows.Forms.ListViewItem("January");
            System.Windows.Forms.ListViewItem listViewItem51 = new System.Windows.Forms.ListViewItem("February");
            System.Windows.Forms.ListViewItem listViewItem52 = new System.Windows.Forms.ListViewItem("March");
            System.Windows.Forms.ListViewItem listViewItem53 = new System.Windows.Forms.ListViewItem("April");
            System.Windows.Forms.ListViewItem listViewItem54 = new System.Windows.Forms.ListViewItem("May");
            System.Windows.Forms.ListViewItem listViewItem55 = new System.Windows.Forms.ListViewItem("June");
            System.Windows.Forms.ListViewItem listViewItem56 = new System.Windows.Forms.ListViewItem("July");
            System.Windows.Forms.ListViewItem listViewItem57 = new System.Windows.Forms.ListViewItem("August");
            System.Windows.Forms.ListViewItem listViewItem58 = new System.Windows.Forms.ListViewItem("September");
            System.Windows.Forms.ListViewItem listViewItem59 = new System.Windows.Forms.ListViewItem("October");
            System.Windows.Forms.ListViewItem listViewItem60 = new System.Windows.Forms.ListViewItem("November");
            System.Windows.Forms.ListViewItem listViewItem61 = new System.Windows.Forms.ListViewItem("December");
            this.daily_radio = new System.Windows.Forms.RadioButton();
            this.weekly_radio = new System.Windows.Forms.RadioButton();
            this.monthly_radio = new System.Windows.Forms.RadioButton();
            this.once_radio = new System.Windows.Forms.RadioButton();
            this.groupBox_daily = new System.Windows.Forms.GroupBox();
            this.days_txt = new RalleTor.MyTextBox();
            this.label_days = new System.Windows.Forms.Label();
            this.label_remind = new System.Windows.Forms.Label();
            this.time_startfrm_daily = new System.Windows.Forms.DateTimePicker();
            this.date_startfrm_daily = new System.Windows.Forms.DateTimePicker();
            this.label_startfrm = new System.Windows.Forms.Label();
            this.groupBox_weekly = new System.Windows.Forms.GroupBox();
            this.remind_weeks_txt = new RalleTor.MyTextBox();
            this.listView_days_weekly = new System.Windows.Forms.ListView();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label_remind_weekly = new System.Windows.Forms.Label();
            this.time_startfrm_weekly = new System.Windows.Forms.DateTimePicker();
            this.date_startfrm_weekly = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox_monthly = new System.Windows.Forms.GroupBox();
            this.listView_week_mnthly = new System.Windows.Forms.ListView();
            this.listView_onweek_mnthly = new System.Windows.Forms.ListView();
            this.listView_days_monthly = new System.Windows.Forms.ListView();
            this.listView_month_monthly = new System.Windows.Forms.ListView();
            this.radio_on_monthly = new System.Windows.Forms.RadioButton();
            this.radio_days_monthly = new System.Windows.Forms.RadioButton();
            this.label_month = new System.Windows.Forms.Label();
            this.time_startfrm_monthly = new System.Windows.Forms.DateTimePicker();
            this.date_startfrm_monthly = new System.Windows.Forms.DateTimePicker();
            this.label_startfrm_monthly = new System.Windows.Forms.Label();
            this.groupBox_once = new System.Windows.Forms.GroupBox();
            this.time_startfrm_once = new System.Windows.Forms.DateTimePicker();
            this.date_startfrm_once = new System.Windows.Forms.DateTimePicker();
            this.label_startfrm_once = new System.Windows.Forms.Label();
            this.button_reset = new System.Windows.Forms.Button();
            this.groupBox_daily.SuspendLayout();
            this.groupBox_weekly.SuspendLayout();
            this.groupBox_monthly.SuspendLayout();
            this.groupBox_once.SuspendLayout();
            this.SuspendLayout();
            // 
            // daily_radio
            // 
            this.daily_radio.AutoSize = true;
            this.daily_radio.Font = new System.Drawing.Font("Georgia", 10.5F);
            this.daily_radio.Location = new System.Drawing.Point(10, 51);
            this.daily_radio.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.daily_radio.Name = "daily_radio";
            this.daily_radio.Size = new System.Drawing.Size(59, 21);
            this.daily_radio.TabIndex = 0;
            this.daily_radio.TabStop = true;
            this.daily_radio.Text = "Daily";
            this.daily_radio.UseVisualStyleBackColor = true;
            this.daily_radio.CheckedChanged += new System.EventHandler(this.daily_radio_CheckedChanged);
            // 
            // weekly_radio
            // 
            this.weekly_radio.AutoSize = true;
            this.weekly_radio.Font = new System.Drawing.Font("Georgia", 10.5F);
            this.weekly_radio.Location = new System.Drawing.Point(10, 91);
            this.weekly_radio.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.weekly_radio.Name = "weekly_radio";
            this.weekly_radio.Size = new System.Drawing.Size(74, 21);
            this.weekly_radio.TabIndex = 1;
            this.weekly_radio.TabStop = true;
            this.weekly_radio.Text = "Weekly";
            this.weekly_radio.UseVisualStyleBackColor = true;
            this.weekly_radio.CheckedChanged += new System.EventHandler(this.weekly_radio_CheckedChanged);
            // 
            // monthly_radio
            // 
            this.monthly_radio.AutoSize = true;
            this.monthly_radio.Font = new System.Drawing.Font("Georgia", 10.5F);
            this.monthly_radio.Location = new System.Drawing.Point(10, 131);
            this.monthly_radio.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.monthly_radio.Name = "monthly_radio";
            this.monthly_radio.Size = new System.Drawing.Size(80, 21);
            this.monthly_radio.TabIndex = 2;
            this.monthly_radio.TabStop = true;
            this.monthly_radio.Text = "Monthly";
            this.monthly_radio.UseVisualStyleBackColor = true;
            this.monthly_radio.CheckedChanged += new System.EventHandler(this.monthly_radio_CheckedChanged);
            // 
            // once_radio
            // 
            this.once_radio.AutoSize = true;
            this.once_radio.Font = new System.Drawing.Font("Georgia", 10.5F);
            this.once_radio.Location = new System.Drawing.Point(10, 171);
            this.once_radio.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.once_radio.Name = "once_radio";
            this.once_radio.Size = new System.Drawing.Size(58, 21);
            this.once_radio.TabIndex = 3;
            this.once_radio.TabStop = true;
            this.once_radio.Text = "Once";
            this.once_radio.UseVisualStyleBackColor = true;
            this.once_radio.CheckedChanged += new System.EventHandler(this.once_radio_CheckedChanged);
            // 
            // groupBox_daily
            // 
            this.groupBox_daily.Controls.Add(this.days_txt);
            this.groupBox_daily.Controls.Add(this.label_days);
            this.groupBox_daily.Controls.Add(this.label_remind);
            this.groupBox_daily.Controls.Add(this.time_startfrm_daily);
            this.groupBox_daily.Controls.Add(this.date_startfrm_daily);
            this.groupBox_daily.Controls.Add(this.label_startfrm);
            this.groupBox_daily.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox_daily.Location = new System.Drawing.Point(91, 16);
            this.groupBox_daily.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.groupBox_daily.Name = "groupBox_daily";
            this.groupBox_daily.Padding = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.groupBox_daily.Size = new System.Drawing.Size(412, 318);
            this.groupBox_daily.TabIndex = 4;
            this.groupBox_daily.TabStop = false;
            this.groupBox_daily.Text = "Daily Schedule";
            this.groupBox_daily.Visible = false;
            // 
            // days_txt
            // 
            this.days_txt.CharacherType = charachterType.Numeric;
            this.days_txt.Description = "";
            this.days_txt.Font = new System.Drawing.Font("Cambria", 9.75F);
            this.days_txt.Location = new System.Drawing.Point(140, 83);
            this.days_txt.Name = "days_txt";
            this.days_txt.RelatedLabel = null;
            this.days_txt.Required = false;
            this.days_txt.Size = new System.Drawing.Size(42, 24);
            this.days_txt.TabIndex = 6;
            this.days_txt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label_days
            // 
            this.label_days.AutoSize = true;
            this.label_days.Font = new System.Drawing.Font("Georgia", 10.5F);
            this.label_days.Location = new System.Drawing.Point(190, 83);
            this.label_days.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label_days.Name = "label_days";
            this.label_days.Size = new System.Drawing.Size(37, 17);
            this.label_days.TabIndex = 5;
            this.label_days.Text = "days";
            // 
            // label_remind
            // 
            this.label_remind.AutoSize = true;
            this.label_remind.Font = new System.Drawing.Font("Georgia", 10.5F);
            this.label_remind.Location = new System.Drawing.Point(9, 83);
            this.label_remind.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label_remind.Name = "label_remind";
            this.label_remind.Size = new System.Drawing.Size(129, 17);
            this.label_remind.TabIndex = 3;
            this.label_remind.Text = "Remind after every";
            // 
            // time_startfrm_daily
            // 
            this.time_startfrm_daily.CalendarFont = new System.Drawing.Font("Cambria", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.time_startfrm_daily.Font = new System.Drawing.Font("Cambria", 9.75F);
            this.time_startfrm_daily.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.time_startfrm_daily.Location = new System.Drawing.Point(289, 37);
            this.time_startfrm_daily.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.time_startfrm_daily.Name = "time_startfrm_daily";
            this.time_startfrm_daily.Size = new System.Drawing.Size(111, 24);
            this.time_startfrm_daily.TabIndex = 5;
            // 
            // date_startfrm_daily
            // 
            this.date_startfrm_daily.CalendarFont = new System.Drawing.Font("Cambria", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.date_startfrm_daily.CustomFormat = "dd/MM/yyyy";
            this.date_startfrm_daily.Font = new System.Drawing.Font("Cambria", 9.75F);
            this.date_startfrm_daily.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.date_startfrm_daily.Location = new System.Drawing.Point(140, 37);
            this.date_startfrm_daily.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.date_startfrm_daily.Name = "date_startfrm_daily";
            this.date_startfrm_daily.Size = new System.Drawing.Size(134, 24);
            this.date_startfrm_daily.TabIndex = 4;
            // 
            // label_startfrm
            // 
            this.label_startfrm.AutoSize = true;
            this.label_startfrm.Font = new System.Drawing.Font("Georgia", 10.5F);
            this.label_startfrm.Location = new System.Drawing.Point(9, 39);
            this.label_startfrm.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label_startfrm.Name = "label_startfrm";
            this.label_startfrm.Size = new System.Drawing.Size(76, 17);
            this.label_startfrm.TabIndex = 0;
            this.label_startfrm.Text = "Start From";
            // 
            // groupBox_weekly
            // 
            this.groupBox_weekly.Controls.Add(this.remind_weeks_txt);
            this.groupBox_weekly.Controls.Add(this.listView_days_weekly);
            this.groupBox_weekly.Controls.Add(this.label3);
            this.groupBox_weekly.Controls.Add(this.label2);
            this.groupBox_weekly.Controls.Add(this.label_remind_weekly);
            this.groupBox_weekly.Controls.Add(this.time_startfrm_weekly);
            this.groupBox_weekly.Controls.Add(this.date_startfrm_weekly);
            this.groupBox_weekly.Controls.Add(this.label1);
            this.groupBox_weekly.Font = new System.Drawing.Font("Georgia", 9F);
            this.groupBox_weekly.Location = new System.Drawing.Point(587, 382);
            this.groupBox_weekly.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.groupBox_weekly.Name = "groupBox_weekly";
            this.groupBox_weekly.Padding = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.groupBox_weekly.Size = new System.Drawing.Size(412, 318);
            this.groupBox_weekly.TabIndex = 6;
            this.groupBox_weekly.TabStop = false;
            this.groupBox_weekly.Text = "Weekly Schedule";
            this.groupBox_weekly.Visible = false;
            // 
            // remind_weeks_txt
            // 
            this.remind_weeks_txt.CharacherType = charachterType.Numeric;
            this.remind_weeks_txt.Description = "";
            this.remind_weeks_txt.Font = new System.Drawing.Font("Cambria", 9.75F);
            this.remind_weeks_txt.Location = new System.Drawing.Point(153, 78);
            this.remind_weeks_txt.Name = "remind_weeks_txt";
            this.remind_weeks_txt.RelatedLabel = null;
            this.remind_weeks_txt.Required = false;
            this.remind_weeks_txt.Size = new System.Drawing.Size(42, 24);
            this.remind_weeks_txt.TabIndex = 7;
            this.remind_weeks_txt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // listView_days_weekly
            // 
            this.listView_days_weekly.CheckBoxes = true;
            this.listView_days_weekly.Font = new System.Drawing.Font("Cambria", 10.5F);
            listViewItem1.StateImageIndex = 0;
            listViewItem2.StateImageIndex = 0;
            listViewItem3.StateImageIndex = 0;
            listViewItem4.StateImageIndex = 0;
            listViewItem5.StateImageIndex = 0;
            listViewItem6.StateImageIndex = 0;
            listViewItem7.StateImageIndex = 0;
            this.listView_days_weekly.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5,
            listViewItem6,
            listViewItem7});
            this.listView_days_weekly.Location = new System.Drawing.Point(154, 125);
            this.listView_days_weekly.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.listView_days_weekly.Name = "listView_days_weekly";
            this.listView_days_weekly.Size = new System.Drawing.Size(174, 98);
            this.listView_days_weekly.TabIndex = 7;
            this.listView_days_weekly.UseCompatibleStateImageBehavior = false;
            this.listView_days_weekly.View = System.Windows.Forms.View.SmallIcon;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Georgia", 10.5F);
            this.label3.Location = new System.Drawing.Point(116, 125);
            this.label3.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(33, 17);
            this.label3.TabIndex = 9;
            this.label3.Text = "On :";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Georgia", 10.5F);
            this.label2.Location = new System.Drawing.Point(203, 80);
            this.label2.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(46, 17);
            this.label2.TabIndex = 8;
            this.label2.Text = "weeks";
            // 
            // label_remind_weekly
            // 
            this.label_remind_weekly.AutoSize = true;
            this.label_remind_weekly.Font = new System.Drawing.Font("Georgia", 10.5F);
            this.label_remind_weekly.Location = new System.Drawing.Point(10, 80);
            this.label_remind_weekly.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label_remind_weekly.Name = "label_remind_weekly";
            this.label_remind_weekly.Size = new System.Drawing.Size(129, 17);
            this.label_remind_weekly.TabIndex = 6;
            this.label_remind_weekly.Text = "Remind after every";
            // 
            // time_startfrm_weekly
            // 
            this.time_startfrm_weekly.CalendarFont = new System.Drawing.Font("Cambria", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.time_startfrm_weekly.Font = new System.Drawing.Font("Cambria", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.time_startfrm_weekly.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.time_startfrm_weekly.Location = new System.Drawing.Point(288, 33);
            this.time_startfrm_weekly.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.time_startfrm_weekly.Name = "time_startfrm_weekly";
            this.time_startfrm_weekly.Size = new System.Drawing.Size(113, 24);
            this.time_startfrm_weekly.TabIndex = 5;
            // 
            // date_startfrm_weekly
            // 
            this.date_startfrm_weekly.CalendarFont = new System.Drawing.Font("Cambria", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.date_startfrm_weekly.CustomFormat = "dd/MM/yyyy";
            this.date_startfrm_weekly.Font = new System.Drawing.Font("Cambria", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.date_startfrm_weekly.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.date_startfrm_weekly.Location = new System.Drawing.Point(154, 33);
            this.date_startfrm_weekly.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.date_startfrm_weekly.Name = "date_startfrm_weekly";
            this.date_startfrm_weekly.Size = new System.Drawing.Size(123, 24);
            this.date_startfrm_weekly.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Georgia", 10.5F);
            this.label1.Location = new System.Drawing.Point(68, 37);
            this.label1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 17);
            this.label1.TabIndex = 1;
            this.label1.Text = "Start From";
            // 
            // groupBox_monthly
            // 
            this.groupBox_monthly.Controls.Add(this.listView_week_mnthly);
            this.groupBox_monthly.Controls.Add(this.listView_onweek_mnthly);
            this.groupBox_monthly.Controls.Add(this.listView_days_monthly);
            this.groupBox_monthly.Controls.Add(this.listView_month_monthly);
            this.groupBox_monthly.Controls.Add(this.radio_on_monthly);
            this.groupBox_monthly.Controls.Add(this.radio_days_monthly);
            this.groupBox_monthly.Controls.Add(this.label_month);
            this.groupBox_monthly.Controls.Add(this.time_startfrm_monthly);
            this.groupBox_monthly.Controls.Add(this.date_startfrm_monthly);
            this.groupBox_monthly.Controls.Add(this.label_startfrm_monthly);
            this.groupBox_monthly.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox_monthly.Location = new System.Drawing.Point(531, 17);
            this.groupBox_monthly.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.groupBox_monthly.Name = "groupBox_monthly";
            this.groupBox_monthly.Padding = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.groupBox_monthly.Size = new System.Drawing.Size(412, 318);
            this.groupBox_monthly.TabIndex = 17;
            this.groupBox_monthly.TabStop = false;
            this.groupBox_monthly.Text = "Monthly Schedule";
            this.groupBox_monthly.Visible = false;
            // 
            // listView_week_mnthly
            // 
            this.listView_week_mnthly.CheckBoxes = true;
            this.listView_week_mnthly.Font = new System.Drawing.Font("Cambria", 10.5F);
            listViewItem8.StateImageIndex = 0;
            listViewItem9.StateImageIndex = 0;
            listViewItem10.StateImageIndex = 0;
            listViewItem11.StateImageIndex = 0;
            listViewItem12.StateImageIndex = 0;
            listViewItem13.StateImageIndex = 0;
            listViewItem14.StateImageIndex = 0;
            this.listView_week_mnthly.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem8,
            listViewItem9,
            listViewItem10,
            listViewItem11,
            listViewItem12,
            listViewItem13,
            listViewItem14});
            this.listView_week_mnthly.Location = new System.Drawing.Point(255, 232);
            this.listView_week_mnthly.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.listView_week_mnthly.Name = "listView_week_mnthly";
            this.listView_week_mnthly.Size = new System.Drawing.Size(138, 71);
            this.listView_week_mnthly.TabIndex = 9;
            this.listView_week_mnthly.UseCompatibleStateImageBehavior = false;
            this.listView_week_mnthly.View = System.Windows.Forms.View.SmallIcon;
            // 
            // listView_onweek_mnthly
            // 
            this.listView_onweek_mnthly.CheckBoxes = true;
            this.listView_onweek_mnthly.Font = new System.Drawing.Font("Cambria", 10.5F);
            listViewItem15.StateImageIndex = 0;
            listViewItem16.StateImageIndex = 0;
            listViewItem17.StateImageIndex = 0;
            listViewItem18.StateImageIndex = 0;
            this.listView_onweek_mnthly.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem15,
            listViewItem16,
            listViewItem17,
            listViewItem18});
            this.listView_onweek_mnthly.Location = new System.Drawing.Point(98, 232);
            this.listView_onweek_mnthly.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.listView_onweek_mnthly.Name = "listView_onweek_mnthly";
            this.listView_onweek_mnthly.Size = new System.Drawing.Size(147, 71);
            this.listView_onweek_mnthly.TabIndex = 8;
            this.listView_onweek_mnthly.UseCompatibleStateImageBehavior = false;
            this.listView_onweek_mnthly.View = System.Windows.Forms.View.SmallIcon;
            // 
            // listView_days_monthly
            // 
            this.listView_days_monthly.CheckBoxes = true;
            this.listView_days_monthly.Font = new System.Drawing.Font("Cambria", 10.5F);
            listViewItem19.StateImageIndex = 0;
            listViewItem20.StateImageIndex = 0;
            listViewItem21.StateImageIndex = 0;
            listViewItem22.StateImageIndex = 0;
            listViewItem23.StateImageIndex = 0;
            listViewItem24.StateImageIndex = 0;
            listViewItem25.StateImageIndex = 0;
            listViewItem26.StateImageIndex = 0;
            listViewItem27.StateImageIndex = 0;
            listViewItem28.StateImageIndex = 0;
            listViewItem29.StateImageIndex = 0;
            listViewItem30.StateImageIndex = 0;
            listViewItem31.StateImageIndex = 0;
            listViewItem32.StateImageIndex = 0;
            listViewItem33.StateImageIndex = 0;
            listViewItem34.StateImageIndex = 0;
            listViewItem35.StateImageIndex = 0;
            listViewItem36.StateImageIndex = 0;
            listViewItem37.StateImageIndex = 0;
            listViewItem38.StateImageIndex = 0;
            listViewItem39.StateImageIndex = 0;
            listViewItem40.StateImageIndex = 0;
            listViewItem41.StateImageIndex = 0;
            listViewItem42.StateImageIndex = 0;
            listViewItem43.StateImageIndex = 0;
            listViewItem44.StateImageIndex = 0;
            listViewItem45.StateImageIndex = 0;
            listViewItem46.StateImageIndex = 0;
            listViewItem47.StateImageIndex = 0;
            listViewItem48.StateImageIndex = 0;
            listViewItem49.StateImageIndex = 0;
            this.listView_days_monthly.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem19,
            listViewItem20,
            listViewItem21,
            listViewItem22,
            listViewItem23,
            listViewItem24,
            listViewItem25,
            listViewItem26,
            listViewItem27,
            listViewItem28,
            listViewItem29,
            listViewItem30,
            listViewItem31,
            listViewItem32,
            listViewItem33,
            listViewItem34,
            listViewItem35,
            listViewItem36,
            listViewItem37,
            listViewItem38,
            listViewItem39,
            listViewItem40,
            listViewItem41,
            listViewItem42,
            listViewItem43,
            listViewItem44,
            listViewItem45,
            listViewItem46,
            listViewItem47,
            listViewItem48,
            listViewItem49});
            this.listView_days_monthly.Location = new System.Drawing.Point(98, 155);
            this.listView_days_monthly.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.listView_days_monthly.Name = "listView_days_monthly";
            this.listView_days_monthly.Size = new System.Drawing.Size(147, 69);
            this.listView_days_monthly.TabIndex = 7;
            this.listView_days_monthly.UseCompatibleStateImageBehavior = false;
            this.listView_days_monthly.View = System.Windows.Forms.View.SmallIcon;
            // 
            // listView_month_monthly
            // 
            this.listView_month_monthly.CheckBoxes = true;
            this.listView_month_monthly.Font = new System.Drawing.Font("Cambria", 10.5F);
            listViewItem50.StateImageIndex = 0;
            listViewItem51.StateImageIndex = 0;
            listViewItem52.StateImageIndex = 0;
            listViewItem53.StateImageIndex = 0;
            listViewItem54.StateImageIndex = 0;
            listViewItem55.StateImageIndex = 0;
            listViewItem56.StateImageIndex = 0;
            listViewItem57.StateImageIndex = 0;
            listViewItem58.StateImageIndex = 0;
            listViewItem59.StateImageIndex = 0;
            listViewItem60.StateImageIndex = 0;
            listViewItem61.StateImageIndex = 0;
            this.listView_month_monthly.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem50,
            listViewItem51,
            listViewItem52,
            listViewItem53,
            listViewItem54,
            listViewItem55,
            listViewItem56,
            listViewItem57,
            listViewItem58,
            listViewItem59,
            listViewItem60,
            listViewItem61});
            this.listView_month_monthly.Location = new System.Drawing.Point(98, 74);
            this.listView_month_monthly.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.listView_month_monthly.Name = "listView_month_monthly";
            this.listView_month_monthly.Size = new System.Drawing.Size(147, 73);
            this.listView_month_monthly.TabIndex = 6;
            this.listView_month_monthly.UseCompatibleStateImageBehavior = false;
            this.listView_month_monthly.View = System.Windows.Forms.View.SmallIcon;
            // 
            // radio_on_monthly
            // 
            this.radio_on_monthly.AutoSize = true;
            this.radio_on_monthly.Font = new System.Drawing.Font("Georgia", 10.5F);
            this.radio_on_monthly.Location = new System.Drawing.Point(40, 232);
            this.radio_on_monthly.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.radio_on_monthly.Name = "radio_on_monthly";
            this.radio_on_monthly.Size = new System.Drawing.Size(51, 21);
            this.radio_on_monthly.TabIndex = 14;
            this.radio_on_monthly.TabStop = true;
            this.radio_on_monthly.Text = "On :";
            this.radio_on_monthly.UseVisualStyleBackColor = true;
            this.radio_on_monthly.CheckedChanged += new System.EventHandler(this.radio_on_monthly_CheckedChanged);
            // 
            // radio_days_monthly
            // 
            this.radio_days_monthly.AutoSize = true;
            this.radio_days_monthly.Font = new System.Drawing.Font("Georgia", 10.5F);
            this.radio_days_monthly.Location = new System.Drawing.Point(27, 155);
            this.radio_days_monthly.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.radio_days_monthly.Name = "radio_days_monthly";
            this.radio_days_monthly.Size = new System.Drawing.Size(64, 21);
            this.radio_days_monthly.TabIndex = 13;
            this.radio_days_monthly.TabStop = true;
            this.radio_days_monthly.Text = "Days :";
            this.radio_days_monthly.UseVisualStyleBackColor = true;
            this.radio_days_monthly.CheckedChanged += new System.EventHandler(this.radio_days_monthly_CheckedChanged);
            // 
            // label_month
            // 
            this.label_month.AutoSize = true;
            this.label_month.Font = new System.Drawing.Font("Georgia", 10.5F);
            this.label_month.Location = new System.Drawing.Point(22, 77);
            this.label_month.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label_month.Name = "label_month";
            this.label_month.Size = new System.Drawing.Size(63, 17);
            this.label_month.TabIndex = 8;
            this.label_month.Text = "Months :";
            // 
            // time_startfrm_monthly
            // 
            this.time_startfrm_monthly.CalendarFont = new System.Drawing.Font("Cambria", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.time_startfrm_monthly.Font = new System.Drawing.Font("Cambria", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.time_startfrm_monthly.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.time_startfrm_monthly.Location = new System.Drawing.Point(241, 33);
            this.time_startfrm_monthly.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.time_startfrm_monthly.Name = "time_startfrm_monthly";
            this.time_startfrm_monthly.Size = new System.Drawing.Size(99, 24);
            this.time_startfrm_monthly.TabIndex = 5;
            // 
            // date_startfrm_monthly
            // 
            this.date_startfrm_monthly.CalendarFont = new System.Drawing.Font("Cambria", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.date_startfrm_monthly.CustomFormat = "dd/MM/yyyy";
            this.date_startfrm_monthly.Font = new System.Drawing.Font("Cambria", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.date_startfrm_monthly.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.date_startfrm_monthly.Location = new System.Drawing.Point(98, 33);
            this.date_startfrm_monthly.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.date_startfrm_monthly.Name = "date_startfrm_monthly";
            this.date_startfrm_monthly.Size = new System.Drawing.Size(131, 24);
            this.date_startfrm_monthly.TabIndex = 4;
            // 
            // label_startfrm_monthly
            // 
            this.label_startfrm_monthly.AutoSize = true;
            this.label_startfrm_monthly.Font = new System.Drawing.Font("Georgia", 10.5F);
            this.label_startfrm_monthly.Location = new System.Drawing.Point(7, 33);
            this.label_startfrm_monthly.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label_startfrm_monthly.Name = "label_startfrm_monthly";
            this.label_startfrm_monthly.Size = new System.Drawing.Size(76, 17);
            this.label_startfrm_monthly.TabIndex = 5;
            this.label_startfrm_monthly.Text = "Start From";
            // 
            // groupBox_once
            // 
            this.groupBox_once.Controls.Add(this.time_startfrm_once);
            this.groupBox_once.Controls.Add(this.date_startfrm_once);
            this.groupBox_once.Controls.Add(this.label_startfrm_once);
            this.groupBox_once.Font = new System.Drawing.Font("Georgia", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox_once.Location = new System.Drawing.Point(24, 380);
            this.groupBox_once.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.groupBox_once.Name = "groupBox_once";
            this.groupBox_once.Padding = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.groupBox_once.Size = new System.Drawing.Size(412, 318);
            this.groupBox_once.TabIndex = 17;
            this.groupBox_once.TabStop = false;
            this.groupBox_once.Text = "Once schedule";
            this.groupBox_once.Visible = false;
            // 
            // time_startfrm_once
            // 
            this.time_startfrm_once.CalendarFont = new System.Drawing.Font("Cambria", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.time_startfrm_once.Font = new System.Drawing.Font("Cambria", 9.75F);
            this.time_startfrm_once.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.time_startfrm_once.Location = new System.Drawing.Point(274, 39);
            this.time_startfrm_once.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.time_startfrm_once.Name = "time_startfrm_once";
            this.time_startfrm_once.Size = new System.Drawing.Size(123, 24);
            this.time_startfrm_once.TabIndex = 5;
            // 
            // date_startfrm_once
            // 
            this.date_startfrm_once.CalendarFont = new System.Drawing.Font("Cambria", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.date_startfrm_once.CustomFormat = "dd/MM/yyyy";
            this.date_startfrm_once.Font = new System.Drawing.Font("Cambria", 9.75F);
            this.date_startfrm_once.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.date_startfrm_once.Location = new System.Drawing.Point(105, 39);
            this.date_startfrm_once.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.date_startfrm_once.Name = "date_startfrm_once";
            this.date_startfrm_once.Size = new System.Drawing.Size(153, 24);
            this.date_startfrm_once.TabIndex = 4;
            // 
            // label_startfrm_once
            // 
            this.label_startfrm_once.AutoSize = true;
            this.label_startfrm_once.Font = new System.Drawing.Font("Georgia", 10.5F);
            this.label_startfrm_once.Location = new System.Drawing.Point(10, 40);
            this.label_startfrm_once.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label_startfrm_once.Name = "label_startfrm_once";
            this.label_startfrm_once.Size = new System.Drawing.Size(76, 17);
            this.label_startfrm_once.TabIndex = 5;
            this.label_startfrm_once.Text = "Start From";
            // 
            // button_reset
            // 
            this.button_reset.Font = new System.Drawing.Font("Georgia", 10F);
            this.button_reset.Location = new System.Drawing.Point(372, 340);
            this.button_reset.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.button_reset.Name = "button_reset";
            this.button_reset.Size = new System.Drawing.Size(119, 28);
            this.button_reset.TabIndex = 10;
            this.button_reset.Text = "Reset Schedule";
            this.button_reset.UseVisualStyleBackColor = true;
            this.button_reset.Click += new System.EventHandler(this.button_reset_Click);
            // 
            // TaskSchedular
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.button_reset);
            this.Controls.Add(this.groupBox_weekly);
            this.Controls.Add(this.groupBox_once);
            this.Controls.Add(this.groupBox_monthly);
            this.Controls.Add(this.groupBox_daily);
            this.Controls.Add(this.once_radio);
            this.Controls.Add(this.monthly_radio);
            this.Controls.Add(this.weekly_radio);
            this.Controls.Add(this.daily_radio);
            this.Font = new System.Drawing.Font("Georgia", 10.5F);
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.Name = "TaskSchedular";
            this.Size = new System.Drawing.Size(1015, 711);
            this.Load += new System.EventHandler(this.TaskSchedular_Load);
            this.groupBox_daily.ResumeLayout(false);
            this.groupBox_daily.PerformLayout();
            this.groupBox_weekly.ResumeLayout(false);
            this.groupBox_weekly.PerformLayout();
            this.groupBox_monthly.ResumeLayout(false);
            this.groupBox_monthly.PerformLayout();
            this.groupBox_once.ResumeLayout(false);
            this.groupBox_once.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.RadioButton daily_radio;
        public System.Windows.Forms.RadioButton weekly_radio;
        public System.Windows.Forms.RadioButton monthly_radio;
        public System.Windows.Forms.RadioButton once_radio;
        public System.Windows.Forms.GroupBox groupBox_daily;
        public System.Windows.Forms.DateTimePicker time_startfrm_daily;
        public System.Windows.Forms.DateTimePicker date_startfrm_daily;
        public System.Windows.Forms.Label label_startfrm;
        public System.Windows.Forms.Label label_days;
        public System.Windows.Forms.Label label_remind;
        public System.Windows.Forms.GroupBox groupBox_weekly;
        public System.Windows.Forms.DateTimePicker time_startfrm_weekly;
        public System.Windows.Forms.DateTimePicker date_startfrm_weekly;
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.Label label2;
        public System.Windows.Forms.Label label_remind_weekly;
        public System.Windows.Forms.Label label3;
        public RalleTor.MyTextBox days_txt;
        public RalleTor.MyTextBox remind_weeks_txt;
        public System.Windows.Forms.GroupBox groupBox_monthly;
        public System.Windows.Forms.Label label_month;
        public System.Windows.Forms.DateTimePicker time_startfrm_monthly;
        public System.Windows.Forms.DateTimePicker date_startfrm_monthly;
        public System.Windows.Forms.Label label_startfrm_monthly;
        public System.Windows.Forms.RadioButton radio_days_monthly;
        public System.Windows.Forms.RadioButton radio_on_monthly;
        public System.Windows.Forms.GroupBox groupBox_once;
        public System.Windows.Forms.DateTimePicker time_startfrm_once;
        public System.Windows.Forms.DateTimePicker date_startfrm_once;
        public System.Windows.Forms.Label label_startfrm_once;
        public System.Windows.Forms.Button button_reset;
        public System.Windows.Forms.ListView listView_month_monthly;
        public System.Windows.Forms.ListView listView_days_monthly;
        public System.Windows.Forms.ListView listView_week_mnthly;
        public System.Windows.Forms.ListView listView_onweek_mnthly;
        public System.Windows.Forms.ListView listView_days_weekly;



    }
}
