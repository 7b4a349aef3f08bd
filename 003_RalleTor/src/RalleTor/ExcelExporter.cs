using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace RalleTor
{
    /// <summary>
    /// Writes a grid's visible columns and rows to an Excel XML spreadsheet the user names; Excel
    /// opens the file, no Office is needed to write it.
    /// </summary>
    public static class ExcelExporter
    {
        const string SpreadsheetNs = "urn:schemas-microsoft-com:office:spreadsheet";

        public static void ExportGridToExcel(DataGridView grid)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "Excel XML Spreadsheet (*.xml)|*.xml";
                dialog.FileName = grid.Name + ".xml";
                dialog.RestoreDirectory = true;
                if (dialog.ShowDialog() != DialogResult.OK) return;
                // Only visible columns, in the order the user sees them. The header row and every
                // data row use this same list, so their cells line up.
                var columns = grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
                using (XmlWriter xml = XmlWriter.Create(dialog.FileName, new XmlWriterSettings { Indent = true }))
                {
                    xml.WriteStartDocument();
                    // This processing instruction lets Windows open the .xml file with Excel
                    // instead of a browser or text editor.
                    xml.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                    xml.WriteStartElement("Workbook", SpreadsheetNs);
                    // Declares the ss prefix for the spreadsheet namespace, so the attributes
                    // below are written as ss:Name and ss:Type.
                    xml.WriteAttributeString("xmlns", "ss", null, SpreadsheetNs);
                    xml.WriteStartElement("Worksheet", SpreadsheetNs);
                    xml.WriteAttributeString("ss", "Name", SpreadsheetNs, "Sheet1");
                    xml.WriteStartElement("Table", SpreadsheetNs);
                    WriteRow(xml, columns.Select(c => (object)c.HeaderText));
                    // The grid's empty new-row placeholder is skipped. Numeric cell values are
                    // written raw so Excel stores them as numbers; every other value is written as
                    // the grid's formatted text.
                    foreach (DataGridViewRow row in grid.Rows)
                        if (!row.IsNewRow)
                            WriteRow(xml, columns.Select(c => IsNumber(row.Cells[c.Index].Value) ? row.Cells[c.Index].Value : row.Cells[c.Index].FormattedValue));
                    // WriteEndDocument also closes the open Table, Worksheet and Workbook
                    // elements.
                    xml.WriteEndDocument();
                }
            }
        }

        static void WriteRow(XmlWriter xml, IEnumerable<object> values)
        {
            xml.WriteStartElement("Row", SpreadsheetNs);
            foreach (object value in values)
            {
                xml.WriteStartElement("Cell", SpreadsheetNs);
                xml.WriteStartElement("Data", SpreadsheetNs);
                xml.WriteAttributeString("ss", "Type", SpreadsheetNs, IsNumber(value) ? "Number" : "String");
                // Numbers use the invariant culture, so a culture with a decimal comma still
                // writes 1,5 as "1.5", which Excel reads as a Number.
                xml.WriteString(IsNumber(value) ? Convert.ToString(value, CultureInfo.InvariantCulture) : Convert.ToString(value));
                xml.WriteEndElement();
                xml.WriteEndElement();
            }
            xml.WriteEndElement();
        }

        static bool IsNumber(object value)
        {
            if (value == null) return false;
            TypeCode code = Type.GetTypeCode(value.GetType());
            // Covers every integer type plus Single, Double and Decimal. Boolean, Char, DateTime,
            // String and DBNull fall outside this range and become String cells.
            return code >= TypeCode.SByte && code <= TypeCode.Decimal;
        }
    }
}
