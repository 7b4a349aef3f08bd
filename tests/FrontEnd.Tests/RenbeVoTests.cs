/*
 * Tests that NorriVioClass connects to a reader, turns the framing flag into a parity letter and
 * returns the tags it reads as fixed-width text. Connect sets the port and the tag list in
 * environment variables, collects every getMessage text in a list and runs InitializeRFID while a
 * timer closes modal message boxes, so the call cannot block the test. ParityReader is placed in
 * the private usbRFID field by reflection to record each parity asked for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenbeVo;
using Xunit;

namespace FrontEnd.Tests
{
    // The reader stand-in (stubs/iTEK22AF_VB6) is told where the reader is and which tags it sees.
    [Collection("WinForms")]
    public class RenbeVoTests
    {
        // NorriVioClass shows a message box for each message; this closes those of this thread.
        static Timer CloseMessageBoxes()
        {
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // ToList copies the matching forms first, because closing a form changes OpenForms
                // while it is being enumerated; the InvokeRequired filter keeps only forms owned
                // by this thread.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !f.InvokeRequired).ToList())
                    box.Close();
            };
            timer.Start();
            return timer;
        }

        static List<string> Connect(NorriVioClass reader, string port, string tags, out bool connected)
        {
            var messages = new List<string>();
            // Both variables are set before InitializeRFID, the call that makes the connection.
            Environment.SetEnvironmentVariable("ITEK22AF_PORT", port);
            Environment.SetEnvironmentVariable("ITEK22AF_TAGS", tags);
            reader.getMessage += messages.Add;
            // The using disposes the timer once InitializeRFID returns, so boxes shown later are
            // not closed by it.
            using (CloseMessageBoxes())
                connected = reader.InitializeRFID("iTEK", 4, 9600, "8E1");
            return messages;
        }

        [Fact]
        public void FindsTheReaderAndHandsTheTagsInThirtyCharacterFields()
        {
            var reader = new NorriVioClass();
            Assert.Equal(new[] { "Reader is Connected" }, Connect(reader, "3", "E2000017221101441890AB12,E2000017221101441890CD34", out bool connected));
            Assert.True(connected);
            string toClarion = null;
            string tags = reader.GetRFIDTags(ref toClarion);
            // With two tags, the count "2" and each tag are padded to 30 characters and 30
            // trailing spaces follow, giving 120 characters.
            Assert.Equal("2".PadRight(30) + "E2000017221101441890AB12".PadRight(30) + "E2000017221101441890CD34" + new string(' ', 30), tags);
            Assert.Equal(tags, toClarion);
        }

        // Records the parity each connect asks for; the reader answers on port 1.
        class ParityReader : iTEK22AF_VB6.ClsiTEKRCM
        {
            public readonly List<string> Parities = new List<string>();
            /// <summary>
            /// Connecting succeeds only on port 1, so InitializeRFID must reach that port to return
            /// true.
            /// </summary>
            public bool ConnectSerial(short PortNo, string BaudRate, string Parity, int DataBits, int StopBits, ref string strErr) { Parities.Add(Parity); return PortNo == 1; }
            public bool Inventory(ref Array Matrix, ref string strErr) => false;
        }

        [Fact]
        public void ConnectsWithTheParityTheFlagNames()
        {
            foreach (var flag in new[] { new[] { "8O1", "O" }, new[] { "8N1", "N" }, new[] { "8E1", "E" } })
            {
                var reader = new NorriVioClass();
                var device = new ParityReader();
                typeof(NorriVioClass).GetField("usbRFID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(reader, device);
                using (CloseMessageBoxes())
                    Assert.True(reader.InitializeRFID("iTEK", 4, 9600, flag[0]));
                // A single entry shows exactly one connect attempt, whose parity is the flag's
                // middle letter, so "8O1" gives "O".
                Assert.Equal(new[] { flag[1] }, device.Parities);
            }
        }

        [Fact]
        public void WithoutAReaderNothingConnectsAndNoTagsComeBack()
        {
            var reader = new NorriVioClass();
            Assert.Equal(new[] { "Reader is not Connected" }, Connect(reader, null, "E2000017221101441890AB12", out bool connected));
            Assert.False(connected);
            string toClarion = null;
            Assert.Equal("", reader.GetRFIDTags(ref toClarion));
        }

        [Fact]
        public void MoreThan989TagsGiveAnEmptyString()
        {
            var reader = new NorriVioClass();
            // There are 990 tags of 24 characters each, one more than the 989 allowed.
            Connect(reader, "1", string.Join(",", Enumerable.Range(1, 990).Select(i => "E2" + i.ToString("D22"))), out bool connected);
            string toClarion = null;
            // Going over the limit shows a message box, so the timer guards this call too.
            using (CloseMessageBoxes())
                Assert.Equal("", reader.GetRFIDTags(ref toClarion));
        }
    }
}
