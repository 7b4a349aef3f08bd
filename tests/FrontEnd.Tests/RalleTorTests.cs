using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using MysqlHelper;
using RalleTor;
using Xunit;

namespace FrontEnd.Tests
{
    /// <summary>
    /// 003 RalleTor: controls on a shown form; MySQL_Helper.conn is static, so the tests that use it
    /// (here and in BasicClassesTests) share one collection and don't run side by side.
    /// </summary>
    [Collection("MySQL_Helper.conn")]
    public class RalleTorTests
    {
        /// <summary>
        /// These tests need a MySQL server on this machine with this database and user.
        /// </summary>
        internal const string Database = "Server=127.0.0.1;Database=ralletor;user=AcmeInfi;password=acme";

        internal static void Connect()
        {
            // conn is static, which is why these tests share a collection and do not run side by
            // side.
            MySQL_Helper.conn = new MySqlConnection(Database);
            MySQL_Helper.conn.Open();
        }

        /// <summary>
        /// The form is shown and messages are pumped so the controls have handles and layout before
        /// the test drives them. The caller disposes the form.
        /// </summary>
        internal static Form Show(params Control[] controls)
        {
            var form = new Form { Width = 600, Height = 400 };
            form.Controls.AddRange(controls);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Code holds ints, so the sorts on it compare numbers.
        /// </summary>
        static SortedDataGridView People(SortedDataGridView grid)
        {
            grid.ColumnCount = 3;
            grid.Columns[0].HeaderText = "Name";
            grid.Columns[1].HeaderText = "City";
            grid.Columns[2].HeaderText = "Code";
            grid.Rows.Add("Meera", "Pune", 3);
            grid.Rows.Add("Anil", "Delhi", 12);
            grid.Rows.Add("Zoya", "Pune", 1);
            grid.Rows.Add("Bala", "Delhi", 7);
            grid.Rows.Add("Kiran", "Agra", 5);
            return grid;
        }

        static string[] Names(DataGridView grid)
        {
            return grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToArray();
        }

        [Fact]
        public void SortOrdersTheRowsByOneOrMoreColumnsAndReversesOnTheSameColumn()
        {
            MessageBoxes.None(() =>
            {
                var grid = People(new SortedDataGridView());
                using (Show(grid))
                {
                    grid.MySort(1, true);
                    Assert.Equal(new[] { "Kiran", "Anil", "Bala", "Meera", "Zoya" }, Names(grid));
                    // Sorting the same column again reverses it. Rows with the same city keep
                    // their order.
                    grid.MySort(1, true);
                    Assert.Equal(new[] { "Meera", "Zoya", "Anil", "Bala", "Kiran" }, Names(grid));
                    grid.MySort(2, true);
                    // The code 12 sorts after 7, which shows the values are compared as numbers,
                    // not as text.
                    Assert.Equal(new[] { "Zoya", "Meera", "Kiran", "Bala", "Anil" }, Names(grid));

                    // Shift (or Ctrl) on a header adds a further key; again on it reverses that key.
                    var sorter = (DataGridComparer)typeof(SortedDataGridView).GetField("_columnSorter", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(grid);
                    sorter.SetSortColumn(1, Keys.None);
                    sorter.SetSortColumn(2, Keys.Shift);
                    grid.MySort(1, false);
                    // Agra; then Delhi 7, 12; then Pune 1, 3: city first, with code breaking ties.
                    Assert.Equal(new[] { "Kiran", "Bala", "Anil", "Zoya", "Meera" }, Names(grid));
                    Assert.Equal("Sorted by City (ascending), Code (ascending)", grid.SortOrderDescription);
                    // Ctrl on a column that is already a key reverses it: Delhi 12, 7 and Pune 3,
                    // 1.
                    sorter.SetSortColumn(2, Keys.Control);
                    grid.MySort(1, false);
                    Assert.Equal(new[] { "Kiran", "Anil", "Bala", "Meera", "Zoya" }, Names(grid));

                    // With one key allowed, the Shift-added column is dropped.
                    grid.MaxSortColumns = 1;
                    sorter.SetSortColumn(0, Keys.None);
                    sorter.SetSortColumn(1, Keys.Shift);
                    Assert.Equal("Sorted by Name (ascending)", grid.SortOrderDescription);
                }
            });
        }

        class TypingGrid : SortedDataGridView
        {
            public void Press(char key) { OnKeyPress(new KeyPressEventArgs(key)); }
        }

        [Fact]
        public void TypingFindsTheFirstRowStartingWithTheTypedText()
        {
            MessageBoxes.None(() =>
            {
                var tracer = new TracerTextBox();
                var grid = new TypingGrid { TextBoxForTracer = tracer };
                grid.ColumnCount = 1;
                foreach (string name in new[] { "Anil", "Bala", "Banu", "Kiran" })
                    grid.Rows.Add(name);
                using (Show(grid, tracer))
                {
                    grid.Press('B');
                    // The typed text is kept in lower case.
                    Assert.Equal("b", tracer.Text);
                    Assert.Equal(1, grid.GetMatchRecordFromGrid());
                    grid.Press('a');
                    grid.Press('n');
                    // "ban" matches only the third row, which also gets selected.
                    Assert.Equal(2, grid.GetMatchRecordFromGrid());
                    Assert.True(grid.Rows[2].Cells[0].Selected);
                    grid.Press('\b');
                    // Backspace removes the last character.
                    Assert.Equal("ba", tracer.Text);
                    Assert.Equal(1, grid.GetMatchRecordFromGrid());
                    grid.Press('\r');
                    grid.Press('x');
                    // Enter neither clears the text nor is added to it.
                    Assert.Equal("bax", tracer.Text);
                    // With no row starting with "bax", the result is 0.
                    Assert.Equal(0, grid.GetMatchRecordFromGrid());
                }
            });
        }

        [Fact]
        public void GridAddsChangesAndViewsThroughItsUpdateForm()
        {
            var shown = MessageBoxes.Answer(DialogResult.OK, () =>
            {
                // Column 2 is the unique column: records are found and their ids read by Code.
                var grid = People(new SortedDataGridView { UniqueColumnNo = 2 });
                object[] added = null;
                // This plays the part of the save: on the next refresh the added row is inserted,
                // once.
                grid.PropertyChanged += (s, e) => { if (added != null) grid.Rows.Add(added); added = null; };
                using (Show(grid))
                {
                    grid.SetUpdateForm(new RecordForm());
                    RecordForm.NewId = 40;
                    added = new object[] { "Lata", "Agra", 40 };
                    grid.AddRecord();
                    Assert.Equal(FormRequest.InsertRecord, RecordForm.Asked);
                    // The id the form returns for the insert is looked up in the unique column,
                    // and that row is selected.
                    Assert.True(grid.Rows.Cast<DataGridViewRow>().Single(r => (int)r.Cells[2].Value == 40).Selected);

                    DataGridViewCell bala = grid.Rows.Cast<DataGridViewRow>().Single(r => (int)r.Cells[2].Value == 7).Cells[0];
                    grid.CurrentCell = bala;
                    grid.ChangeRecord();
                    Assert.Equal(FormRequest.UpdateRecord, RecordForm.Asked);
                    // The id sent to the form is the Code of the current row.
                    Assert.Equal(7, RecordForm.AskedId);
                    grid.CurrentCell = bala;
                    grid.ViewRecord();
                    Assert.Equal(FormRequest.ViewRecord, RecordForm.Asked);

                    grid.AllowAllOperations(false);
                    // Asked is reset first, so an unchanged value shows the form was never opened.
                    RecordForm.Asked = FormRequest.CancelRecord;
                    grid.AddRecord();
                    Assert.Equal(FormRequest.CancelRecord, RecordForm.Asked);
                }
            });
            // The only box is the refusal of the last insert.
            Assert.Equal(new[] { "Insert Permission denied" }, shown);
        }

        [Fact]
        public void PickListBoxListsTheTableWithASelectEntryAndRequiresAChoice()
        {
            MessageBoxes.None(() =>
            {
                Connect();
                // A temporary table belongs to this connection and is gone once the connection
                // closes.
                MySQL_Helper.ExecuteNonQuery("create temporary table PickTest (Code int, Name varchar(20))");
                MySQL_Helper.ExecuteNonQuery("insert into PickTest values (3, 'Zinc'), (1, 'Iron'), (2, 'Gold')");
                var pick = new CheckedPickList { TableName = "PickTest", ValueMember = "Code", DisplayMember = "Name" };
                using (Show(pick))
                {
                    pick.FillPickList();
                    // Items come sorted by display text, after a "-select-" entry.
                    Assert.Equal(new[] { "-select-", "Gold", "Iron", "Zinc" }, pick.Items.Cast<object>().Select(pick.GetItemText));
                    pick.SelectedIndex = 0;
                    // Leaving "-select-" chosen fails validation.
                    Assert.True(pick.Refused());
                    pick.SelectedIndex = 2;
                    Assert.False(pick.Refused());
                    Assert.Equal(1, Convert.ToInt32(pick.SelectedValue));
                    pick.Entered();
                    Assert.Equal("Iron", pick.Text);

                    // Filter is a condition on the table, applied on the next fill.
                    pick.Filter = "Code > 1";
                    pick.FillPickList();
                    Assert.Equal(new[] { "-select-", "Gold", "Zinc" }, pick.Items.Cast<object>().Select(pick.GetItemText));

                    // Insert through the Update form: the list is read again and shows the new record.
                    pick.SetUpdateForm(new RecordForm());
                    RecordForm.NewId = 4;
                    // Save is static, so finally clears it before another test creates a
                    // RecordForm.
                    RecordForm.Save = () => MySQL_Helper.ExecuteNonQuery("insert into PickTest values (4, 'Brass')");
                    try { pick.AddRecord(); }
                    finally { RecordForm.Save = null; }
                    Assert.Equal(FormRequest.InsertRecord, RecordForm.Asked);
                    Assert.Equal(new[] { "-select-", "Brass", "Gold", "Zinc" }, pick.Items.Cast<object>().Select(pick.GetItemText));
                    // After the insert the list is read again and the new record is selected.
                    Assert.Equal("Brass", pick.Text);
                }
            });
        }

        class CheckedPickList : PickListBox
        {
            public bool Refused() { var e = new CancelEventArgs(); OnValidating(e); return e.Cancel; }
            public void Entered() { OnGotFocus(EventArgs.Empty); }
        }

        [Fact]
        public void CheckDuplicateFindsTheValueInAnotherRecord()
        {
            MessageBoxes.None(() =>
            {
                Connect();
                MySQL_Helper.ExecuteNonQuery("create temporary table DupTest (Id int, Name varchar(20))");
                MySQL_Helper.ExecuteNonQuery("insert into DupTest values (1, 'Steel'), (2, 'Copper')");
                // The padded, lower-case value still matches 'Steel', which is in a record other
                // than id 5.
                Assert.True(MySQL_Helper.CheckDuplicate("DupTest", "Name", " steel ", "Id", 5, true));
                // A value found only in its own record (id 1) is not a duplicate.
                Assert.False(MySQL_Helper.CheckDuplicate("DupTest", "Name", "Steel", "Id", 1, false));
                // With no id column, any existing match counts.
                Assert.True(MySQL_Helper.CheckDuplicate("DupTest", "Name", "Copper", "", 2, false));
                Assert.False(MySQL_Helper.CheckDuplicate("DupTest", "Name", "Brass", "", 0, false));
            });
        }

        [Fact]
        public void ScheduleSavedFromTheEditorLoadsBackFromScheduleMaster()
        {
            MessageBoxes.None(() =>
            {
                Connect();
                var editor = new TaskSchedular();
                var reloaded = new TaskSchedular();
                var codes = new List<int>();
                try
                {
                    using (Show(editor, reloaded))
                    {
                        editor.weekly_radio.Checked = true;
                        editor.date_startfrm_weekly.Value = new DateTime(2024, 3, 15);
                        editor.remind_weeks_txt.Text = "2";
                        Check(editor.listView_days_weekly, "Monday", "Friday");
                        Schedule weekly = Save(editor, codes);
                        Assert.Equal("Monday,Friday", weekly.WeekList);
                        // StartDate is stored as a day count from 1800/12/28, and ADDDATE turns it
                        // back into the date.
                        Assert.Equal(new DateTime(2024, 3, 15), Convert.ToDateTime(MySQL_Helper.ExecuteScalar(
                            "select ADDDATE('1800/12/28', StartDate) from ScheduleMaster where ScheduleOwnCode = " + weekly.ScheduleOwnCode)));

                        TaskSchedular.LoadSchedular(new Schedule(weekly.ScheduleOwnCode), reloaded);
                        Assert.True(reloaded.weekly_radio.Checked);
                        Assert.Equal(new DateTime(2024, 3, 15), reloaded.date_startfrm_weekly.Value.Date);
                        Assert.Equal("2", reloaded.remind_weeks_txt.Text);
                        Assert.Equal(new[] { "Monday", "Friday" }, Checked(reloaded.listView_days_weekly));

                        editor.monthly_radio.Checked = true;
                        editor.radio_on_monthly.Checked = true;
                        Check(editor.listView_month_monthly, "January", "March");
                        Check(editor.listView_onweek_mnthly, "First", "Third");
                        Check(editor.listView_week_mnthly, "Sunday");
                        Schedule monthly = Save(editor, codes);
                        // In the "on" monthly mode the week positions go to WeekIndex and the
                        // weekdays to WeekList, and DaysList stays empty.
                        Assert.Equal(new[] { "First,Third", "Sunday", "" }, new[] { monthly.WeekIndex, monthly.WeekList, monthly.DaysList });

                        TaskSchedular.LoadSchedular(new Schedule(monthly.ScheduleOwnCode), reloaded);
                        Assert.True(reloaded.monthly_radio.Checked && reloaded.radio_on_monthly.Checked);
                        Assert.Equal(new[] { "January", "March" }, Checked(reloaded.listView_month_monthly));
                        Assert.Equal(new[] { "First", "Third" }, Checked(reloaded.listView_onweek_mnthly));
                        Assert.Equal(new[] { "Sunday" }, Checked(reloaded.listView_week_mnthly));
                        Assert.Empty(Checked(reloaded.listView_days_monthly));
                    }
                }
                finally
                {
                    // ScheduleMaster is a real table. Codes are recorded before the save, so rows
                    // are removed even when a step fails.
                    foreach (int code in codes)
                        MySQL_Helper.ExecuteNonQuery("delete from ScheduleMaster where ScheduleOwnCode = " + code);
                }
            });
        }

        static void Check(ListView list, params string[] items)
        {
            foreach (ListViewItem item in list.Items)
                item.Checked = items.Contains(item.Text);
        }

        static string[] Checked(ListView list)
        {
            return list.Items.Cast<ListViewItem>().Where(i => i.Checked).Select(i => i.Text).ToArray();
        }

        /// <summary>
        /// What the program holding the editor does: takes the next code, fills the schedule from
        /// the editor and stores it.
        /// </summary>
        static Schedule Save(TaskSchedular editor, List<int> codes)
        {
            var s = new Schedule();
            s.getScheduleOwncode();
            codes.Add(s.ScheduleOwnCode);
            TaskSchedular.saveSchedule(s, editor);
            // The insert has no column list, so the values must follow the column order of
            // ScheduleMaster.
            MySQL_Helper.ExecuteNonQuery(MySQL_Helper.conn, System.Data.CommandType.Text,
                "insert into ScheduleMaster values (@Code, @Type, @Date, @Time, @Days, @Weeks, @WeekList, @MonthList, @DaysList, @WeekIndex, @Template)",
                new MySqlParameter("@Code", s.ScheduleOwnCode), new MySqlParameter("@Type", s.ScheduleType), new MySqlParameter("@Date", s.StartDate),
                new MySqlParameter("@Time", s.StartTime), new MySqlParameter("@Days", s.NoofDays), new MySqlParameter("@Weeks", s.NoofWeeks),
                new MySqlParameter("@WeekList", s.WeekList), new MySqlParameter("@MonthList", s.MonthList), new MySqlParameter("@DaysList", s.DaysList),
                new MySqlParameter("@WeekIndex", s.WeekIndex), new MySqlParameter("@Template", "N"));
            return s;
        }

        class KeyBox : MyTextBox
        {
            public bool Refuses(char key) { var e = new KeyPressEventArgs(key); OnKeyPress(e); return e.Handled; }
            public bool Invalid() { var e = new CancelEventArgs(); OnValidating(e); return e.Cancel; }
        }

        class KeyCombo : MyBasePickListBox
        {
            public char Press(char key) { var e = new KeyPressEventArgs(key); OnKeyPress(e); return e.KeyChar; }
        }

        [Fact]
        public void KeyFiltersLetOnlyTheCharactersOfTheBoxTypeThrough()
        {
            MessageBoxes.None(() =>
            {
                var box = new KeyBox { CharacherType = charachterType.Numeric, Required = true, Description = "Quantity" };
                using (Show(box))
                {
                    // Numeric lets digits and backspace through and refuses letters and '.'.
                    Assert.Equal(new[] { false, true, true, false }, "5a.\b".Select(box.Refuses));
                    box.CharacherType = charachterType.Decimal;
                    // Decimal also lets '.' through.
                    Assert.Equal(new[] { false, true, false, false }, "5a.\b".Select(box.Refuses));
                    box.CharacherType = charachterType.Alphbets;
                    // Alphabets refuses digits but lets '.' through.
                    Assert.Equal(new[] { true, false, false }, "5a.".Select(box.Refuses));

                    // With Required set, text that is only spaces counts as empty, and the error
                    // names the Description.
                    box.Text = "   ";
                    Assert.True(box.Invalid());
                    Assert.Equal("Value Required for Quantity", box.errorProvider1.GetError(box));
                    box.Text = "7";
                    Assert.False(box.Invalid());
                    Assert.Equal("", box.errorProvider1.GetError(box));
                }
                // The pick list upper-cases letters and leaves digits alone.
                Assert.Equal("AB1", new string("ab1".Select(new KeyCombo().Press).ToArray()));
            });
        }
    }

    /// <summary>
    /// Update form the grid creates by reflection (its Name is its class name, as Designer code
    /// sets it); it completes at once and keeps what it was asked.
    /// </summary>
    public class RecordForm : Update
    {
        /// <summary>
        /// These are static, so a test reads what the form was asked after the grid has disposed of
        /// it.
        /// </summary>
        public static FormRequest Asked;
        public static int AskedId;
        public static int NewId;
        /// <summary>
        /// What a real form's Save writes, run when the form is shown.
        /// </summary>
        public static Action Save;

        public RecordForm()
        {
            Name = nameof(RecordForm);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Asked = Request;
            AskedId = RecordID;
            // On an insert the form hands back NewId as the record's id, and the caller uses it to
            // find the new record.
            if (Request == FormRequest.InsertRecord) RecordID = NewId;
            if (Save != null) Save();
            // Setting DialogResult on the modal form closes it at once.
            Response = FormResponse.Complete;
            DialogResult = DialogResult.OK;
        }
    }

    /// <summary>
    /// Answers the message boxes the code shows while body runs and returns their texts.
    /// </summary>
    static class MessageBoxes
    {
        public static List<string> Answer(DialogResult answer, Action body)
        {
            var texts = new List<string>();
            // The timer ticks only while a message loop runs, which includes a message box's modal
            // loop. It is disposed even if body throws.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                    // Setting DialogResult closes the box with the chosen answer.
                    box.DialogResult = answer;
                }
            };
            timer.Start();
            try { body(); }
            finally { timer.Dispose(); }
            return texts;
        }

        /// <summary>
        /// Runs body and fails, instead of hanging, if the code shows a message box.
        /// </summary>
        public static void None(Action body)
        {
            // The box is answered so body can finish, and the test then fails on the text the box
            // showed.
            Assert.Empty(Answer(DialogResult.OK, body));
        }
    }
}
