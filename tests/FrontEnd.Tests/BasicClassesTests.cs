/*
 * Each test gets fresh rows seeded by the constructor and removed by Dispose: role 901, an active
 * user CLERK (901) and a user GONE (902) with flag 2, and one master and one document access row.
 * The passwords are stored through Login's private EncryptPassword, reached by reflection, so
 * CheckLogin sees the same encoding it writes. The collection attribute keeps these tests from
 * running alongside others that share MySQL_Helper.conn. The access tests build users and rights
 * objects that read these rows. They then check each right as a bool array, made by Rights,
 * against what the role is given.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BasicClasses;
using MysqlHelper;
using RalleTor;
using Xunit;

namespace FrontEnd.Tests
{
    /// <summary>
    /// 016 BasicClasses: login against UserMst and the rights (DocumentMasterAccessTable) that the
    /// 003 controls take from the logged user. Role 901 may insert and delete masters of type 910
    /// but not change them; it may change and cancel documents of type 920 but not insert them.
    /// </summary>
    [Collection("MySQL_Helper.conn")]
    public class BasicClassesTests : IDisposable
    {
        public BasicClassesTests()
        {
            MessageBoxes.None(Setup);
        }

        void Setup()
        {
            RalleTorTests.Connect();
            // Clears rows that an earlier, interrupted run may have left, so the inserts below
            // start from none of them.
            Dispose();
            var login = new Login();
            // A private instance method, found by reflection. It is called below with each plain
            // password and 20 to get the stored form.
            MethodInfo encrypt = typeof(Login).GetMethod("EncryptPassword", BindingFlags.NonPublic | BindingFlags.Instance);
            MySQL_Helper.ExecuteNonQuery("insert into RoleMst values (901, 'Clerk', 2, 0)");
            // Each tuple holds user code, login, plain password and flag; GONE's flag 2 is what
            // the refusal test relies on.
            foreach (var user in new[] { Tuple.Create(901, "CLERK", "pw901", 0), Tuple.Create(902, "GONE", "pw902", 2) })
                MySQL_Helper.ExecuteNonQuery(MySQL_Helper.conn, System.Data.CommandType.Text, "insert into UserMst values (@Code, 1, @Login, @Pwd, 901, @Flag)",
                    new MySql.Data.MySqlClient.MySqlParameter("@Code", user.Item1), new MySql.Data.MySqlClient.MySqlParameter("@Login", user.Item2),
                    new MySql.Data.MySqlClient.MySqlParameter("@Pwd", encrypt.Invoke(login, new object[] { user.Item3, 20 })), new MySql.Data.MySqlClient.MySqlParameter("@Flag", user.Item4));
            // The lowercase 'y' in the 920 row is there to check that only an upper-case Y grants;
            // the tests expect AllowDelete false for it.
            MySQL_Helper.ExecuteNonQuery("insert into DocumentMasterAccessTable values (901, 1, 910, 'Y', 'N', 'Y', 'N', 'N'), (901, 2, 920, 'N', 'Y', 'y', 'Y', 'Y')");
        }

        public void Dispose()
        {
            // LoggedUser is static, so it is cleared here to keep one test's login out of the next
            // test.
            Login.LoggedUser = null;
            MySQL_Helper.ExecuteNonQuery("delete from UserMst where UserCode in (901, 902)");
            MySQL_Helper.ExecuteNonQuery("delete from RoleMst where RoleCode = 901");
            // This also removes the 911 and 921 rows added by the last test, since they use role
            // 901 too.
            MySQL_Helper.ExecuteNonQuery("delete from DocumentMasterAccessTable where RoleCode = 901");
        }

        [Fact]
        public void LoginAcceptsTheUsersPasswordAndLoadsTheUserWithTheRoleRights()
        {
            MessageBoxes.None(() =>
            {
                var login = new Login();
                // Spaces and lower case around the login still match the stored "CLERK".
                Assert.True(login.CheckLogin(" clerk ", "pw901"));
                Assert.True(login.IsLogged);
                User user = Login.LoggedUser;
                // Role name and level come from the RoleMst row seeded above, ('Clerk', level 2).
                Assert.Equal(new object[] { 901, "CLERK", "Clerk", 2 }, new object[] { user.UserCode, user.Login, user.UserRole.RoleName, user.UserRole.Level });
                MasterAccess master = user.UserMasterAccess.Single();
                // Through the logged user, master 910 shows AllowCancel true, while
                // MasterAccess(910) in the last test expects false.
                Assert.Equal(new object[] { 910, true, false, true, true, true }, new object[] { master.DocumentMasterCode, master.AllowInsert, master.AllowChange, master.AllowDelete, master.AllowView, master.AllowCancel });
                DocumentAccess document = user.UserDocumentAccess.Single();
                Assert.Equal(new object[] { 920, false, true, false, true, true, true }, new object[] { document.DocumentMasterCode, document.AllowInsert, document.AllowChange, document.AllowDelete, document.AllowView, document.AllowPrint, document.AllowCancel });
            });
        }

        [Fact]
        public void LoginRefusesAWrongPasswordAndACancelledUser()
        {
            var login = new Login();
            bool accepted = true;
            // pw902 is GONE's password, so CLERK is refused with exactly one message box.
            Assert.Equal(new[] { "Invalid User name or password, Please try again" },
                MessageBoxes.Answer(DialogResult.OK, () => accepted = login.CheckLogin("CLERK", "pw902")));
            Assert.False(accepted);
            // GONE gives its own correct password, so the refusal can only come from its flag of
            // 2.
            MessageBoxes.Answer(DialogResult.OK, () => accepted = login.CheckLogin("GONE", "pw902"));
            Assert.False(accepted);
            Assert.False(login.IsLogged);
            Assert.Null(Login.LoggedUser);
        }

        [Fact]
        public void ControlsTakeTheirRightsFromTheLoggedUser()
        {
            MessageBoxes.None(() =>
            {
                // The user is built directly from code 901, skipping CheckLogin.
                Login.LoggedUser = new User(901);
                var masterList = new PickListForMaster { MasterType = 910 };
                Assert.Equal(new[] { true, false, true, true, true }, Rights(masterList.AllowInsert, masterList.AllowChange, masterList.AllowDelete, masterList.AllowView, masterList.AllowCancel));
                masterList.MasterType = 999;
                // Type 999 has no access row. The pick list then grants every right, while the
                // text box below grants none.
                Assert.Equal(new[] { true, true, true, true, true }, Rights(masterList.AllowInsert, masterList.AllowChange, masterList.AllowDelete, masterList.AllowView, masterList.AllowCancel));

                var masterBox = new PickListTextBoxForMasters { MasterType = 910 };
                Assert.Equal(new[] { true, false, true, true, true }, Rights(masterBox.AllowInsert, masterBox.AllowChange, masterBox.AllowDelete, masterBox.AllowView, masterBox.AllowCancel));
                masterBox.MasterType = 999;
                Assert.Equal(new[] { false, false, false, false, false }, Rights(masterBox.AllowInsert, masterBox.AllowChange, masterBox.AllowDelete, masterBox.AllowView, masterBox.AllowCancel));

                var documents = new SortedDataGridViewForDocument { DocumentMasterCode = 920 };
                Assert.Equal(new[] { false, true, false, true, true }, Rights(documents.AllowInsert, documents.AllowChange, documents.AllowDelete, documents.AllowView, documents.AllowCancel));
                Login.LoggedUser = null;
                // The code is set again after the user is cleared, so the rights are read anew;
                // only View stays granted.
                documents.DocumentMasterCode = 920;
                Assert.Equal(new[] { false, false, false, true, false }, Rights(documents.AllowInsert, documents.AllowChange, documents.AllowDelete, documents.AllowView, documents.AllowCancel));
            });
        }

        /// <summary>
        /// Turns a list of bool arguments into an array, so each set of rights can be compared with
        /// Assert.Equal in one call.
        /// </summary>
        static bool[] Rights(params bool[] rights) { return rights; }

        [Fact]
        public void AccessOfAMasterOrDocumentIsReadFromTheTableAndOnlyYGrants()
        {
            MessageBoxes.None(() =>
            {
                var master = new MasterAccess(910);
                Assert.Equal(new[] { true, false, true, true, false, false }, Rights(master.AllowInsert, master.AllowChange, master.AllowDelete, master.AllowView, master.AllowPrint, master.AllowCancel));
                var document = new DocumentAccess(920);
                Assert.Equal(new[] { false, true, false, true, true, true }, Rights(document.AllowInsert, document.AllowChange, document.AllowDelete, document.AllowView, document.AllowPrint, document.AllowCancel));
                var none = new MasterAccess(999);
                // A type with no row in the table grants no view.
                Assert.False(none.AllowView);
            });

            // A right left empty stops that load in its message box; the reader is closed all the same, so the next load reads.
            MySQL_Helper.ExecuteNonQuery("insert into DocumentMasterAccessTable values (901, 1, 911, 'Y', null, 'Y', 'N', 'N'), (901, 2, 921, 'N', null, 'y', 'Y', 'Y')");
            MasterAccess masterAfter = null;
            DocumentAccess documentAfter = null;
            try
            {
                var shown = MessageBoxes.Answer(DialogResult.OK, () =>
                {
                    // The 911 and 921 loads each show one box; the 910 and 920 loads after them
                    // must still read their rows.
                    new MasterAccess(911);
                    masterAfter = new MasterAccess(910);
                    new DocumentAccess(921);
                    documentAfter = new DocumentAccess(920);
                });
                // Only the text up to the first colon is compared, as the rest of each message
                // varies with the error.
                Assert.Equal(new[] { "Getting MasterAccess Information:", "Getting DocumentAccess Information:" }, shown.Select(text => text.Substring(0, text.IndexOf(':') + 1)));
                Assert.Equal(new[] { true, false, true, true }, Rights(masterAfter.AllowInsert, masterAfter.AllowChange, masterAfter.AllowDelete, masterAfter.AllowView));
                // Delete is left out of this comparison, so only insert, change, view and cancel
                // are checked after the failed load.
                Assert.Equal(new[] { false, true, true, true }, Rights(documentAfter.AllowInsert, documentAfter.AllowChange, documentAfter.AllowView, documentAfter.AllowCancel));
            }
            finally
            {
                // A reader left open holds the shared connection; Dispose cleans up on a fresh one.
                RalleTorTests.Connect();
            }
        }
    }
}
