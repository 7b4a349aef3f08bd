using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using BetterEditBox;
using Xunit;

namespace FrontEnd.Tests
{
    [Collection("WinForms")]
    public class BetterEditBoxTests
    {
        // The picker on a plain form, as a host program places it; a second box takes the focus.
        static void OnForm(Action<BetterDateTimePicker, Action<string>> use)
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // en-GB puts the day before the month, which the expected "25/12/2024" depends on. The
            // culture is per thread, so it is restored in finally.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
            try
            {
                using (var form = new Form())
                {
                    var picker = new BetterDateTimePicker();
                    var next = new TextBox { Top = 40 };
                    form.Controls.Add(picker);
                    form.Controls.Add(next);
                    form.Show();
                    use(picker, typed =>
                    {
                        // Focus leaves the picker after the text is set, as when a user tabs out.
                        // The assertions read what the picker made of the text on leaving.
                        picker.txtDate.Focus();
                        picker.txtDate.Text = typed;
                        next.Focus();
                    });
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TypedDateGivesValueAndSqlValue()
        {
            OnForm((picker, type) =>
            {
                type("25122024");
                Assert.Equal("25/12/2024", picker.txtDate.Text);
                Assert.True(picker.isValid);
                Assert.Equal("25/12/2024", picker.Value);
                // SQLValue reverses the order to year/month/day.
                Assert.Equal("2024/12/25", picker.SQLValue);
            });
        }

        [Fact]
        public void ImpossibleDateIsNotValidAndClearEmptiesTheBox()
        {
            OnForm((picker, type) =>
            {
                type("31/02/2024");
                Assert.False(picker.isValid);
                Assert.Equal(DBNull.Value, picker.Value);
                picker.clear();
                // Clearing keeps the empty mask and counts as valid, and both values become
                // DBNull.
                Assert.Equal("  /  /", picker.txtDate.Text);
                Assert.True(picker.isValid);
                Assert.Equal(DBNull.Value, picker.SQLValue);
            });
        }
    }
}
