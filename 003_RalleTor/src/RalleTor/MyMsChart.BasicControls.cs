/*
 * Extends the WinForms Chart control with styling, right-click menus, keyboard shortcuts, and
 * per-chart settings kept in an INI file in the executable's startup folder. Settings go in a
 * section named after the first title's text, with one key per series holding its chart type, one
 * "ValueLabel:" key per series, and an "Enable3D" key. Setting ChartTitle reads these back, and
 * the menu handlers write them. Static fields hold defaults shared by every instance: the chart
 * type for one-series and multi-series charts, value labels, and 3D. Call InitChart before setting
 * ChartTitle, because InitChart clears the titles and applies the shared defaults that the saved
 * settings then override.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing.Printing;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using RenraVex;
using Email_System;

namespace RalleTor
{
    public class MyMsChart : Chart
    {
        /// <summary>
        /// Settings store for every instance; each chart picks its own section by the text of
        /// Titles[0].
        /// </summary>
        private IniFile file = new IniFile(Application.StartupPath + "/AcmeSettings.ini");
        /// <summary>
        /// Name of the series whose data point was last right-clicked; set in OnMouseUp and used by
        /// NewToolStripMenu_Click to decide which single series changes type.
        /// </summary>
        public string seriesName;

        /// <summary>
        /// Hit test taken on mouse down and read again on mouse up, so both handlers act on the
        /// element under the press, not the release.
        /// </summary>
        public HitTestResult hitresult;
        public string applicationPath = "";
        /// <summary>
        /// Static, so it is shared by all charts; OnMouseDown sets it to this chart's series count
        /// before CreateMenus, and ToolStripMenuItem_Click uses it to decide how to read the
        /// clicked item.
        /// </summary>
        public static int seriesCount = 1;
        /// <summary>
        /// Chart type applied by InitChart when a chart has exactly one series; updated and saved
        /// under "UserPrefrences" when the user picks a type from the one-series menu.
        /// </summary>
        public static SeriesChartType SingleSeriesSelectedChartType;
        /// <summary>
        /// Chart type applied by InitChart to every series when a chart has more or fewer than one
        /// series; updated from the multi-series menu.
        /// </summary>
        public static SeriesChartType DoubleSeriesSelectedChartType;
        /// <summary>
        /// Shared default for value labels, used by InitChart and by setchartProperties when a
        /// series has no saved "ValueLabel:" entry.
        /// </summary>
        public static bool SelectedAsValueLabel = false;
        /// <summary>
        /// Shared default for 3D, used when the chart's section has no "True" or "False" under
        /// "Enable3D".
        /// </summary>
        public static bool Selected3D = false;
        /// <summary>
        /// Main right-click menu, shown away from data points; replaced with a new instance on
        /// every mouse down.
        /// </summary>
        public ContextMenu cmenu;
        /// <summary>
        /// Per-series menu shown on a right-click over a data point; built once by the constructor
        /// through CreateMenu3.
        /// </summary>
        public ContextMenu cmenu3 = new ContextMenu();
        /// <summary>
        /// Chart types offered when changing one series from the data-point menu. Each member has
        /// the same number as the SeriesChartType of that name, so the two enums can be cast into
        /// each other without changing the value.
        /// </summary>
        public enum SelectSingleOnClick
        {
            Point = (int)SeriesChartType.Point,
            FastPoint = (int)SeriesChartType.FastPoint,
            Bubble = (int)SeriesChartType.Bubble,
            Line = (int)SeriesChartType.Line,
            Spline = (int)SeriesChartType.Spline,
            StepLine = (int)SeriesChartType.StepLine,
            FastLine = (int)SeriesChartType.FastLine,
            Area = (int)SeriesChartType.Area,
            SplineArea = (int)SeriesChartType.SplineArea,
            StackedArea = (int)SeriesChartType.StackedArea,
            StackedArea100 = (int)SeriesChartType.StackedArea100
        }
        /// <summary>
        /// Chart types offered in the main menu when the chart has more than one series; values
        /// mirror SeriesChartType in the same way as SelectSingleOnClick.
        /// </summary>
        public enum SelectDoubleOnClick
        {
            Point = (int)SeriesChartType.Point,
            FastPoint = (int)SeriesChartType.FastPoint,
            Bubble = (int)SeriesChartType.Bubble,
            Line = (int)SeriesChartType.Line,
            Spline = (int)SeriesChartType.Spline,
            StepLine = (int)SeriesChartType.StepLine,
            FastLine = (int)SeriesChartType.FastLine,
            Column = (int)SeriesChartType.Column,
            StackedColumn = (int)SeriesChartType.StackedColumn,
            StackedColumn100 = (int)SeriesChartType.StackedColumn100,
            Area = (int)SeriesChartType.Area,
            SplineArea = (int)SeriesChartType.SplineArea,
            StackedArea = (int)SeriesChartType.StackedArea,
            StackedArea100 = (int)SeriesChartType.StackedArea100,
            Stock = (int)SeriesChartType.Stock,
            Candlestick = (int)SeriesChartType.Candlestick,
            Range = (int)SeriesChartType.Range,
            SplineRange = (int)SeriesChartType.SplineRange,
            RangeBar = (int)SeriesChartType.RangeBar,
            RangeColumn = (int)SeriesChartType.RangeColumn,
            BoxPlot = (int)SeriesChartType.BoxPlot  
        }
        /// <summary>
        /// Applies the saved settings for the current title to each series and to the first chart
        /// area; Titles must already hold at least one title, or Titles[0] throws.
        /// </summary>
        private void setchartProperties()
        {
            foreach (Series series in this.Series)
            {
                string XAxisValue = this.Titles[0].Text;
                string YAxisValue;
                // The key is the series name and the stored value is a SeriesChartType member
                // name, as written by the type-change handlers.
                YAxisValue = file.IniReadValue(XAxisValue, series.Name);
                string YAxisType = file.IniReadValue(XAxisValue, "ValueLabel:" + series.Name);
                if (YAxisValue.Length > 0)
                {
                    // Enum.Parse throws ArgumentException for a name that is not a SeriesChartType
                    // member; there is no catch here, so the exception leaves the ChartTitle
                    // setter.
                    series.ChartType = (SeriesChartType)(Enum.Parse(typeof(SeriesChartType), YAxisValue));
                }
                // Only the exact strings "True" and "False" count as saved choices; any other
                // value, including an absent key read as empty, falls back to the shared default.
                if (YAxisType.Length > 0 && YAxisType == "True")
                {
                    series.IsValueShownAsLabel = true;
                }
                else if (YAxisType.Length > 0 && YAxisType == "False")
                {
                    series.IsValueShownAsLabel = false;
                }
                else
                {
                    series.IsValueShownAsLabel = SelectedAsValueLabel;
                }

            }
            // The same three-way rule applies to 3D: saved "True", saved "False", otherwise
            // Selected3D.
            string setting = file.IniReadValue(this.Titles[0].Text, "Enable3D");
            if (setting == "True")
            {
                this.ChartAreas[0].Area3DStyle.Enable3D = true;
            }
            else if (setting == "False")
            {
                this.ChartAreas[0].Area3DStyle.Enable3D = false;
            }
            else
            {
                this.ChartAreas[0].Area3DStyle.Enable3D = Selected3D;
            }
        }
        private String _ChartTitle = "";
        /// <summary>
        /// Setting a non-null title replaces all titles with this one and then loads that title's
        /// saved settings; a null value is stored but leaves the titles and series unchanged.
        /// </summary>
        public String ChartTitle
        {
            get { return _ChartTitle; }
            set
            {
                _ChartTitle = value;
                if (_ChartTitle != null)
                {
                    this.Titles.Clear();
                    // The title is added before setchartProperties runs, because that method reads
                    // its section name from Titles[0].
                    this.Titles.Add(this.ChartTitle);
                    setchartProperties();
                }

            }

        }
        /// <summary>
        /// Both menus are built here; cmenu uses whatever static seriesCount holds at this moment,
        /// and is rebuilt on each mouse down anyway.
        /// </summary>
        public MyMsChart()
            : base()
        {
            this.BorderSkin.SkinStyle = BorderSkinStyle.Raised;
            CreateMenus();
            CreateMenu3();
        }
        /// <summary>
        /// Applies the shared default chart type, value labels and 3D, plus fixed colours, fonts,
        /// zoom and legend styling, to every series, area and legend present at call time.
        /// </summary>
        public void InitChart()
        {
            foreach (Series series in this.Series)
            {
                // Example: a chart with 1 series gets SingleSeriesSelectedChartType; with 2 series
                // both get DoubleSeriesSelectedChartType.
                if (this.Series.Count == 1)
                {
                    series.ChartType = SingleSeriesSelectedChartType;
                    if (series.ChartType == SeriesChartType.Pie)
                    {
                        series["PieDrawingStyle"] = "Concave";
                    }
                    else if (series.ChartType == SeriesChartType.Doughnut)
                    {
                        series["PieDrawingStyle"] = "SoftEdge";
                    }
                    
                }
                else
                {
                    series.ChartType = DoubleSeriesSelectedChartType;
                }
                // Custom properties set as strings; each one only has an effect on chart types
                // that read it.
                series["DrawingStyle"] = "Cylinder";
                series.IsValueShownAsLabel = SelectedAsValueLabel;
                series["PointWidth"] = "0.8"; 
                series.BorderColor = Color.Black;
                series.BorderWidth = 2;
                series.BorderDashStyle = ChartDashStyle.Solid;
                series.ShadowOffset = 4;

            }
            // Only the first chart area gets the 3D setting and the axis, zoom and background
            // settings below; the loop further down styles the axis titles of every area.
            this.ChartAreas[0].Area3DStyle.Enable3D = Selected3D;
            this.BackColor = System.Drawing.Color.FromArgb(211, 223, 240);
            this.BackSecondaryColor = Color.WhiteSmoke;
            this.BackGradientStyle = GradientStyle.TopBottom;
            this.BorderColor = Color.LightSteelBlue;
            this.BorderDashStyle = ChartDashStyle.Solid;
            this.BorderWidth = 3;
            


            foreach (ChartArea ChartArea in this.ChartAreas)
            {
                ChartArea.AxisX.InterlacedColor = System.Drawing.Color.Chocolate;
                ChartArea.AxisY.InterlacedColor = System.Drawing.Color.BurlyWood;
                ChartArea.AxisY.TitleForeColor = System.Drawing.Color.Gray;
                ChartArea.AxisX.TitleForeColor = System.Drawing.Color.Gray;
                ChartArea.AxisX.TitleFont = new System.Drawing.Font("Comic Sans MS", 10, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
                ChartArea.AxisY.TitleFont = new System.Drawing.Font("Comic Sans MS", 10, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
            }
            this.ChartAreas[0].AxisX.ArrowStyle = AxisArrowStyle.Triangle;
            this.ChartAreas[0].AxisY.ArrowStyle = AxisArrowStyle.Triangle;
            this.ChartAreas[0].AxisX.LineColor = System.Drawing.Color.Gray;
            this.ChartAreas[0].AxisY.LineColor = System.Drawing.Color.Gray;
            this.ChartAreas[0].AxisX2.Enabled = AxisEnabled.Auto;
            this.ChartAreas[0].AxisY2.Enabled = AxisEnabled.Auto;
            // Interval 1 places an X axis label and grid step at every whole unit of the axis.
            this.ChartAreas[0].AxisX.Interval = 1;
            this.ChartAreas[0].AxisX.IntervalType = DateTimeIntervalType.Auto;
            this.ChartAreas[0].BackColor = System.Drawing.Color.FromArgb(211, 223, 245);
            this.ChartAreas[0].BackSecondaryColor = Color.WhiteSmoke;
            this.ChartAreas[0].BackGradientStyle = GradientStyle.TopBottom;
            this.ChartAreas[0].ShadowOffset = 2;
            this.ChartAreas[0].AxisX.IsLabelAutoFit = true;
            this.ChartAreas[0].IsSameFontSizeForAllAxes = true;

            // Zoomable views plus cursor autoscroll allow selecting a range and scrolling within
            // it; Zi_Click and Zo_Click act on these same views.
            this.ChartAreas[0].AxisX.ScaleView.Zoomable = true;
            this.ChartAreas[0].AxisY.ScaleView.Zoomable = true;
            this.ChartAreas[0].CursorX.AutoScroll = true;
            this.ChartAreas[0].CursorY.AutoScroll = true;
            this.ChartAreas[0].AxisX.IsLabelAutoFit = true;

            foreach (Legend legend in this.Legends)
            {
                legend.LegendStyle = LegendStyle.Table;
                legend.TableStyle = LegendTableStyle.Auto;
                legend.Docking = Docking.Bottom;
                legend.Alignment = StringAlignment.Near;
                legend.BackColor = Color.LightSteelBlue;
                legend.BackSecondaryColor = Color.Snow;
                legend.BackGradientStyle = GradientStyle.VerticalCenter;
                legend.BorderColor = Color.MidnightBlue;
                legend.BorderWidth = 1;
                legend.ShadowOffset = 8;
                legend.ShadowColor = Color.Gray;
            }

            // Titles are emptied here, so a title and its saved per-chart settings only come back
            // when ChartTitle is set afterwards.
            this.Titles.Clear();
            foreach (Title t in this.Titles)
            {
                t.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
                t.ForeColor = Color.DarkSlateGray;
            }
        }
        /// <summary>
        /// Builds a new main menu from the current static state: check marks mirror Selected3D and
        /// SelectedAsValueLabel, and the "Change Type" submenu depends on seriesCount.
        /// </summary>
        private void CreateMenus()
        {
            cmenu = new ContextMenu();
            
            string[] name = Enum.GetNames(typeof(SeriesChartType));
            string[] name1 = Enum.GetNames(typeof(SelectDoubleOnClick));
            MenuItem m2 = new MenuItem("Enable 3D");

            // The check mark reflects the shared flag, not this chart's own area, so a chart whose
            // saved setting differs shows the shared value until toggled.
            m2.Checked = Selected3D;
            m2.Click += new EventHandler(Enable3D_Click);
            cmenu.MenuItems.Add(m2);

            MenuItem m5 = new MenuItem("Show Value Labels");
            m5.Checked = SelectedAsValueLabel;
            m5.Click += new EventHandler(ShowValueLabel_Click);
            cmenu.MenuItems.Add(m5);

            MenuItem m3 = new MenuItem("Change Type");

            // With one series, every SeriesChartType name is offered with no Tag;
            // ToolStripMenuItem_Click then uses the item's Index as the enum value, so the order
            // of this list must stay the order of Enum.GetNames.
            if (seriesCount == 1)
            {
                for (int i = 0; i < name.Length; i++)
                {
                    MenuItem m1 = new MenuItem(name[i]);

                    m1.Click += new EventHandler(ToolStripMenuItem_Click);
                    m3.MenuItems.Add(m1);
                }
            }
            else
            {

                for (int i = 0; i < name1.Length; i++)
                {
                    MenuItem m6 = new MenuItem(name1[i]);
                    // With several series the handler reads the Tag, so each item carries its
                    // SeriesChartType value.
                    m6.Tag = (SeriesChartType)Enum.Parse(typeof(SelectDoubleOnClick), name1[i]);
                    m6.Click += new EventHandler(ToolStripMenuItem_Click);
                    m3.MenuItems.Add(m6);
                }
            }
            cmenu.MenuItems.Add(m3);

            MenuItem m4 = new MenuItem("Full Screen");
            m4.Checked = false;
            m4.Click += new EventHandler(ShowFullScreen_Click);
            cmenu.MenuItems.Add(m4);

            MenuItem m7 = new MenuItem("Zoom In");
            m7.Click += new EventHandler(Zi_Click);
            cmenu.MenuItems.Add(m7);

            MenuItem m8 = new MenuItem("Zoom Out");
            m8.Click += new EventHandler(Zo_Click);
            cmenu.MenuItems.Add(m8);

            // The bracketed shortcuts are only text; the keys themselves are handled in OnKeyUp.
            MenuItem m9 = new MenuItem("Save  [Ctrl+S]");
            m9.Click += new EventHandler(Save_Click);
            cmenu.MenuItems.Add(m9);

            MenuItem m10 = new MenuItem("Print   [Ctrl+P]");
            m10.Click += new EventHandler(Print_Click);
            cmenu.MenuItems.Add(m10);

            MenuItem m11 = new MenuItem("Copy  [Ctrl+C]");
            m11.Click += new EventHandler(Copy_Click);
            cmenu.MenuItems.Add(m11);
        }
        /// <summary>
        /// Appends one "Change Type" submenu of SelectSingleOnClick types to cmenu3, each item
        /// tagged with its chart type. Since cmenu3 is never cleared, each call adds another such
        /// submenu.
        /// </summary>
        public void CreateMenu3()
        {
            string[] name = Enum.GetNames(typeof(SelectSingleOnClick));
            MenuItem m8 = new MenuItem("Change Type");

            var values = Enum.GetValues(typeof(SelectSingleOnClick));

            for (int i = 0; i < name.Length; i++)
            {
                MenuItem m1 = new MenuItem(name[i]);
                m1.Tag = (SeriesChartType)Enum.Parse(typeof(SelectSingleOnClick), name[i]);
                m1.Click += new EventHandler(NewToolStripMenu_Click);
                m8.MenuItems.Add(m1);
            }
            cmenu3.MenuItems.Add(m8);
        }
        /// <summary>
        /// Changes the type of the single series named by seriesName, then saves it under the
        /// title's section with the series name as key, which is the key setchartProperties reads
        /// back.
        /// </summary>
        private void NewToolStripMenu_Click(object sender, EventArgs e)
        {
            try
            {
                // The Tag holds a boxed SeriesChartType; Enum.ToObject turns its number into
                // SelectSingleOnClick, and the cast turns it back, leaving the number unchanged.
                this.Series[seriesName].ChartType = (SeriesChartType)Enum.ToObject(typeof(SelectSingleOnClick), ((MenuItem)sender).Tag);
                file.IniWriteValue(Convert.ToString(this.Titles[0].Text), this.Series[seriesName].Name, this.Series[seriesName].ChartType.ToString());
            }
            catch (Exception ex)
            {
                // Any failure, such as an unknown seriesName or a chart with no title, is reported
                // here instead of propagating.
                MessageBox.Show("Not Supported." + ex.Message.ToString());
            }
        }
        private void Copy_Click(object sender, EventArgs e)
        {
            CopyInClipboard();
        }
        private void Print_Click(object sender, EventArgs e)
        {
            Chart origChart = this;
            // Passing true shows the print dialog before printing.
            origChart.Printing.Print(true);
        }
        private void Save_Click(object sender, EventArgs e)
        {
            SaveAsImage();
        }
        /// <summary>
        /// Undoes zoom on both axes of every chart area.
        /// </summary>
        private void Zo_Click(object sender, EventArgs e)
        {
            foreach (ChartArea ca in this.ChartAreas)
            {
                ca.AxisX.ScaleView.ZoomReset();
                ca.AxisY.ScaleView.ZoomReset();
            }
        }
        private void Zi_Click(object sender, EventArgs e)
        {
            foreach (ChartArea ca in this.ChartAreas)
            {
                // Zooms each area's X axis to the range 1 to 4; the Y axis is left alone, and
                // repeated clicks show that same range.
                ca.AxisX.ScaleView.Zoom(1, 4);
            }
        }
        private void ShowFullScreen_Click(object sender, EventArgs e)
        {
            try
            {
                // ShowDialog is modal, so the check-mark reset below runs only after the
                // full-screen form closes.
                FullScreenchart form = new FullScreenchart(this);
                form.ShowDialog();

                var item = (MenuItem)sender;
                if (item.Checked)
                {
                    item.Checked = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error is :- " + ex.Message);
            }
        }
        /// <summary>
        /// Toggles 3D on the first chart area based on the menu item's current check mark, then
        /// updates the shared flag and saves the choice under the current title.
        /// </summary>
        public void Enable3D_Click(object sender, EventArgs e)
        {
            try
            {
                MenuItem m2 = (MenuItem)sender;
                if (m2.Checked)
                {
                    this.ChartAreas[0].Area3DStyle.Enable3D = false;
                    // The static is updated too, so charts initialised later, and charts with no
                    // saved "Enable3D" key, follow this choice.
                    Selected3D = false;
                }
                else
                {
                    this.ChartAreas[0].Area3DStyle.Enable3D = true;
                    Selected3D = true;
                }
                m2.Checked = this.ChartAreas[0].Area3DStyle.Enable3D;
                // If the chart has no title, Titles[0] throws here after the 3D change has already
                // been applied, and the catch below shows the message.
                file.IniWriteValue(Convert.ToString(this.Titles[0].Text), "Enable3D", Selected3D.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error is :- " + ex.Message);
            }
        }

        /// <summary>
        /// Flips value labels on every series together, saving a "ValueLabel:" entry per series and
        /// the shared default, from the item's check mark.
        /// </summary>
        private void ShowValueLabel_Click(object sender, EventArgs e)
        {
            try
            {
                bool set;
                var item = (MenuItem)sender;
                if (item.Checked)
                {
                    set = false;
                }
                else
                {
                    set = true;
                }
                foreach (Series series in this.Series)
                {
                    series.IsValueShownAsLabel = set;
                    if (series.ChartType == SeriesChartType.Pie ||
                        series.ChartType == SeriesChartType.Polar ||
                        series.ChartType == SeriesChartType.Pyramid ||
                        series.ChartType == SeriesChartType.Doughnut)
                    {
                        // Pie-like series get their labels drawn outside the slices.
                        series["PieLabelStyle"] = "Outside";
                    }
                    file.IniWriteValue(Convert.ToString(this.Titles[0].Text), "ValueLabel:" + series.Name, set.ToString());    
                }
                
                item.Checked = set;
                SelectedAsValueLabel = set;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error is :- " + ex.Message);
            }
        }
        /// <summary>
        /// Applies the chosen type to every series; how the type is read from the item depends on
        /// seriesCount as it was when the menu was built.
        /// </summary>
        private void ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                applicationPath = Application.ExecutablePath;
                int pos = applicationPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
                applicationPath = applicationPath.Substring(0, pos);
                foreach (Series series in this.Series)
                {
                    if (seriesCount == 1)
                    {
                        // The item's position becomes the enum value: the item at Index 3 sets
                        // (SeriesChartType)3, the member with value 3.
                        series.ChartType = (SeriesChartType)Enum.ToObject(typeof(SeriesChartType), ((MenuItem)sender).Index);
                        if (series.ChartType == SeriesChartType.Pie)
                        {
                            series["PieDrawingStyle"] = "Concave";
                        }
                        else if (series.ChartType == SeriesChartType.Doughnut)
                        {
                            series["PieDrawingStyle"] = "SoftEdge";
                        }
                        SingleSeriesSelectedChartType = series.ChartType;
                        // Saves the choice as a program-wide preference, separate from the
                        // per-title key written below.
                        file.IniWriteValue("UserPrefrences", "SingleSeriesChartType", SingleSeriesSelectedChartType.ToString());

                    }
                    else
                    {
                        // Multi-series items carry their type in Tag; the round trip through
                        // SelectDoubleOnClick keeps the same number.
                        series.ChartType = (SeriesChartType)Enum.ToObject(typeof(SelectDoubleOnClick), ((MenuItem)sender).Tag);
                        DoubleSeriesSelectedChartType = series.ChartType;
                        file.IniWriteValue("UserPrefrences", "DoubleSeriesChartType", DoubleSeriesSelectedChartType.ToString());

                    }
                    // Per-chart record keyed by series name, read back by setchartProperties when
                    // the title is next set.
                    file.IniWriteValue(Convert.ToString(this.Titles[0].Text), series.Name, series.ChartType.ToString());
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("Not Supported." + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Ctrl+S saves, Ctrl+C copies, and Ctrl+P previews a print; keys only arrive while the
        /// chart has focus, which OnMouseHover takes.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.S && e.Control == true)
            {
                SaveAsImage();
            }
            else if (e.KeyCode == Keys.C && e.Control == true)
            {
                CopyInClipboard();
            }
            else if (e.KeyCode == Keys.P && e.Control == true)
            {
                // Yes previews the hatched black-and-white version, No previews the chart as
                // shown.
                if (MessageBox.Show("Press Yes for PFV or Press No for Color print", "Messege", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    Chart chrtString = this;
                    // CreatePrinterFriendlyChart returns this same chart, so its hatch and colour
                    // changes stay on screen after the preview.
                    Chart chrt = CreatePrinterFriendlyChart(chrtString);
                    chrt.Printing.PageSetup();
                    chrt.Printing.PrintPreview();
                }
                else
                {
                    Printing.PageSetup();
                    Printing.PrintPreview();
                }
            }
            base.OnKeyUp(e);
        }

        /// <summary>
        /// Saves the rendered chart to a file chosen by the user, picking the image format from the
        /// file name's ending.
        /// </summary>
        private void SaveAsImage()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Bitmap (*.bmp)|*.bmp|JPEG (*.jpg)|*.jpg|EMF (*.emf)|*.emf|PNG (*.png)|*.png|SVG (*.svg)|*.svg|GIF (*.gif)|*.gif|TIFF (*.tif)|*.tif";
            // FilterIndex is 1-based, so 2 preselects JPEG.
            dlg.FilterIndex = 2;
            dlg.RestoreDirectory = true;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Bmp is the default, so a name that matches none of the endings below is saved as
                // a bitmap.
                var format = ChartImageFormat.Bmp;
                if (dlg.FileName.EndsWith("bmp"))
                {
                    format = ChartImageFormat.Bmp;
                }
                else if (dlg.FileName.EndsWith("jpg"))
                {
                    format = ChartImageFormat.Jpeg;
                }
                else if (dlg.FileName.EndsWith("emf"))
                {
                    format = ChartImageFormat.Emf;
                }
                else if (dlg.FileName.EndsWith("gif"))
                {
                    format = ChartImageFormat.Gif;
                }
                else if (dlg.FileName.EndsWith("png"))
                {
                    format = ChartImageFormat.Png;
                }
                else if (dlg.FileName.EndsWith("tif"))
                {
                    format = ChartImageFormat.Tiff;
                }
                else if (dlg.FileName.EndsWith("svg"))
                {

                }
                SaveImage(dlg.FileName, format);
            }
        }
        /// <summary>
        /// Renders the chart as a bitmap into memory and puts that bitmap on the clipboard.
        /// </summary>
        private void CopyInClipboard()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            this.SaveImage(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(ms);
            System.Windows.Forms.Clipboard.SetDataObject(bmp);
        }
        /// <summary>
        /// Recolours every data point of the given chart to white with a black border and a black
        /// hatch pattern, then returns the same chart object.
        /// </summary>
        private Chart CreatePrinterFriendlyChart(Chart originalChart)
        {
            Chart printerFriendlyChart = new Chart();

            printerFriendlyChart = originalChart;
            // Starting at 1 skips the first ChartHatchStyle value, None, so every point gets a
            // visible pattern.
            int startIndex = 1;

            Array arryHatchStyle;
            arryHatchStyle = Enum.GetValues(typeof(ChartHatchStyle));
            foreach (Series ds in printerFriendlyChart.Series)
            {
                foreach (DataPoint point in ds.Points)
                {
                    // The counter runs on across series; with n hatch values it cycles 1, 2, ...,
                    // n-1, then wraps to 1.
                    if (startIndex >= arryHatchStyle.Length)
                    {
                        startIndex = 1;
                    }
                    point.BorderColor = Color.Black;
                    point.Color = Color.White;
                    point.BackSecondaryColor = Color.Black;
                    point.BackHatchStyle = (ChartHatchStyle)arryHatchStyle.GetValue(startIndex++);
                }
            }
            return printerFriendlyChart;
        }
        /// <summary>
        /// Draws a fixed caption centred horizontally at the top of the page's margin area.
        /// </summary>
        private void pd_PrintPage(object sender, PrintPageEventArgs ev)
        {
            // Draw a title at the top of the page
            Rectangle r = ev.MarginBounds;
            r = new Rectangle(r.X, ev.MarginBounds.Y, ev.MarginBounds.Width, ev.MarginBounds.Height);

            Font f = new Font("Times New Roman", 16);
            string s = "Two charts on the same page sample.";
            SizeF size = ev.Graphics.MeasureString(s, f);
            // The rectangle is shrunk to the measured text height, so the caption occupies only
            // the top line of the margins.
            r.Height = (int)size.Height;
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            ev.Graphics.DrawString(s, f, Brushes.Black, r, sf);

        }
        /// <summary>
        /// Taking focus on hover lets OnKeyUp receive the shortcuts without a click and switches on
        /// the focused border skin.
        /// </summary>
        protected override void OnMouseHover(EventArgs e)
        {
            this.Focus();
            base.OnMouseHover(e);
        }


        /// <summary>
        /// Styles the border skin and anti-aliasing while the chart has focus.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            BorderSkin.BackColor = System.Drawing.Color.LightBlue;
            BorderSkin.BackColor = System.Drawing.Color.LightSteelBlue;
            BorderSkin.BackSecondaryColor = Color.Blue;
            BorderSkin.SkinStyle = BorderSkinStyle.FrameTitle6;
            AntiAliasing = AntiAliasingStyles.All;
            base.OnGotFocus(e);
        }
        protected override void OnLostFocus(EventArgs e)
        {
            this.LostFocus += new EventHandler(MyMsChart_LostFocus);
            base.OnLostFocus(e);
        }
        void MyMsChart_LostFocus(object sender, EventArgs e)
        {

        }
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // MyMsChart
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Records the hit test for OnMouseUp, syncs the shared seriesCount and rebuilds the main
        /// menu to match it. For a one-series chart, pressing either button on a data point
        /// highlights it.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            hitresult = this.HitTest(e.X, e.Y);
            try
            {

                seriesCount = Series.Count;
                // Rebuilt on every press so the "Change Type" submenu fits this chart's series
                // count and the check marks show the current shared flags.
                CreateMenus();
                if (seriesCount == 1)
                {
                    if (hitresult.ChartElementType == ChartElementType.DataPoint && e.Button == System.Windows.Forms.MouseButtons.Right)
                    {
                        this.Cursor = Cursors.Hand;
                        foreach (Series series in Series)
                        {
                            // PointIndex comes from the hit test; with one series it indexes the
                            // series that was hit.
                            DataPoint point = series.Points[hitresult.PointIndex];
                            if (series.ChartType == SeriesChartType.Pie ||
                                series.ChartType == SeriesChartType.Doughnut)
                            {
                                // Pie and doughnut slices are pulled out while pressed; OnMouseUp
                                // sets "Exploded" back to "false" after a right-click.
                                series.Points[hitresult.PointIndex]["Exploded"] = "true";
                            }
                            // A wider border marks the pressed point; OnMouseUp restores width 2.
                            point.BorderWidth = 4;
                            seriesCount = Series.Count;
                        }
                    }
                    else if (hitresult.ChartElementType == ChartElementType.DataPoint && e.Button == System.Windows.Forms.MouseButtons.Left)
                    {
                        this.Cursor = Cursors.Hand;
                        foreach (Series series in Series)
                        {
                            DataPoint point = series.Points[hitresult.PointIndex];
                            if (series.ChartType == SeriesChartType.Pie ||
                                series.ChartType == SeriesChartType.Doughnut)
                            {
                                series.Points[hitresult.PointIndex]["Exploded"] = "true";
                            }
                            point.BorderWidth = 4;
                            seriesCount = Series.Count;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("Error is :- " + ex.Message);
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// A right-click on a data point opens the per-series type menu and clears the highlight. A
        /// release of any button but the left away from data points opens the main menu.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (hitresult.ChartElementType == ChartElementType.DataPoint && e.Button == System.Windows.Forms.MouseButtons.Right)
            {

                cmenu3.Show(this, new System.Drawing.Point(e.X, e.Y));

                foreach (Series series in Series)
                {
                    // Series shorter than the hit index are skipped so Points[...] cannot go out
                    // of range.
                    if (hitresult.PointIndex >= series.Points.Count)
                    {
                        continue;
                    }
                    DataPoint point = series.Points[hitresult.PointIndex];
                    point.BorderWidth = 2;
                    if (series.ChartType == SeriesChartType.Pie ||
                                series.ChartType == SeriesChartType.Doughnut)
                    {
                        series.Points[hitresult.PointIndex]["Exploded"] = "false";
                    }
                    // Remembers the clicked series so NewToolStripMenu_Click changes only that
                    // one.
                    seriesName = hitresult.Series.Name;
                }
                this.Cursor = System.Windows.Forms.Cursors.Arrow;
            }
            else if (hitresult.ChartElementType != ChartElementType.DataPoint && e.Button != System.Windows.Forms.MouseButtons.Left)
            {

                // Right and middle releases away from data points both reach this branch.
                cmenu.Show(this, new System.Drawing.Point(e.X, e.Y));
            }
            base.OnMouseUp(e);
        }

    }
}
