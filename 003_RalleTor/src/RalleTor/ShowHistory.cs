using System.Data;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using MysqlHelper;

namespace RalleTor
{
    /// <summary>
    /// Lists the history of one record of a document (DocumentHistory rows of that document master
    /// code and record own code), oldest first.
    /// </summary>
    public class ShowHistory : Form
    {
        public ShowHistory(int documentMasterCode, int ownCode)
        {
            MyBaseDataGridView grid = new MyBaseDataGridView();
            grid.Dock = DockStyle.Fill;
            Controls.Add(grid);
            Text = "History of record " + ownCode;
            Size = new System.Drawing.Size(520, 300);
            StartPosition = FormStartPosition.CenterParent;
            KeyPreview = true;
            KeyDown += (sender, e) => { if (e.KeyCode == Keys.Escape) Close(); };
            grid.DataSource = MySQL_Helper.GetDataSet(CommandType.Text,
                "select ChangedOn, UserCode, Operation from DocumentHistory where DocumentMasterCode = @DocumentMasterCode and OwnCode = @OwnCode order by ChangedOn",
                "DocumentHistory", new MySqlParameter("@DocumentMasterCode", documentMasterCode), new MySqlParameter("@OwnCode", ownCode)).Tables[0];
        }
    }
}
