/*
 * Browse form that puts a read-only, full-row-select sorted grid on the inherited Browse layout.
 * It sends the inherited add, modify, view and delete buttons to the grid's record operations.
 * Each handler only forwards to Grid, so record behaviour lives in SortedDataGridView.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Acme.Windows.DataGridViewColumnHeaderEditor;

namespace RalleTor
{
    public class BrowseWithGrid : Acme.Windows.Browse
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Protected, so forms derived from this one can set up the same grid's columns and data.
        /// </summary>
        protected SortedDataGridView Grid;

        public BrowseWithGrid()
        {
            InitializeComponent();
        }

        private void BrowseWithGrid_Load(object sender, EventArgs e)
        {
        }

        private void btnadd_Click(object sender, EventArgs e)
        {
            Grid.AddRecord();
        }

        private void btnmodi_Click(object sender, EventArgs e)
        {
            Grid.ChangeRecord();
        }

        private void btnview_Click(object sender, EventArgs e)
        {
            Grid.ViewRecord();
        }

        private void btndlt_Click(object sender, EventArgs e)
        {
            Grid.DeleteRecord();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            this.Grid = new SortedDataGridView();
            this.browsepanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Grid)).BeginInit();
            this.SuspendLayout();
            // 
            // browsepanel1
            // 
            this.browsepanel1.Size = new System.Drawing.Size(593, 48);
            // 
            // Browsepanel
            // 
            this.Browsepanel.Location = new System.Drawing.Point(0, 330);
            this.Browsepanel.Size = new System.Drawing.Size(593, 66);
            // 
            // BtnCancel
            // 
            this.BtnCancel.Location = new System.Drawing.Point(413, 333);
            this.BtnCancel.Size = new System.Drawing.Size(75, 31);
            // 
            // btnview
            // 
            this.btnview.Location = new System.Drawing.Point(318, 332);
            this.btnview.Size = new System.Drawing.Size(75, 31);
            this.btnview.Click += new EventHandler(this.btnview_Click);
            // 
            // btnmodi
            // 
            this.btnmodi.Location = new System.Drawing.Point(223, 333);
            this.btnmodi.Size = new System.Drawing.Size(75, 31);
            this.btnmodi.Click += new EventHandler(this.btnmodi_Click);
            // 
            // btnadd
            // 
            this.btnadd.Location = new System.Drawing.Point(40, 333);
            this.btnadd.Size = new System.Drawing.Size(75, 31);
            this.btnadd.Click += new EventHandler(this.btnadd_Click);
            // 
            // btndlt
            // 
            this.btndlt.Location = new System.Drawing.Point(128, 334);
            this.btndlt.Size = new System.Drawing.Size(75, 31);
            this.btndlt.Click += new EventHandler(this.btndlt_Click);
            // 
            // Grid
            // 
            this.Grid.AllowCancel = true;
            this.Grid.AllowChange = true;
            this.Grid.AllowDelete = true;
            this.Grid.AllowInsert = true;
            this.Grid.AllowUserToAddRows = false;
            this.Grid.AllowUserToDeleteRows = false;
            this.Grid.AllowView = true;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.MenuBar;
            this.Grid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.Grid.BackgroundColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.Grid.ChangeGridData = false;
            this.Grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.Grid.LableltoShowTotalRecords = null;
            this.Grid.Location = new System.Drawing.Point(12, 54);
            this.Grid.MultiSelect = false;
            this.Grid.Name = "Grid";
            this.Grid.ReadOnly = true;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.DarkBlue;
            this.Grid.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.Grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.Grid.Size = new System.Drawing.Size(446, 267);
            this.Grid.TabIndex = 20;
            this.Grid.TextBoxForTracer = this.tracer;
            this.Grid.UniqueColumnNo = 3;
            this.Grid.UpdateForm = null;
            // 
            // BrowseWithGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.ClientSize = new System.Drawing.Size(593, 396);
            this.Controls.Add(this.Grid);
            this.Name = "BrowseWithGrid";
            this.Load += new EventHandler(this.BrowseWithGrid_Load);
            this.Controls.SetChildIndex(this.Grid, 0);
            this.Controls.SetChildIndex(this.Browsepanel, 0);
            this.Controls.SetChildIndex(this.BtnCancel, 0);
            this.Controls.SetChildIndex(this.btndlt, 0);
            this.Controls.SetChildIndex(this.btnadd, 0);
            this.Controls.SetChildIndex(this.btnmodi, 0);
            this.Controls.SetChildIndex(this.browsepanel1, 0);
            this.Controls.SetChildIndex(this.btnview, 0);
            this.browsepanel1.ResumeLayout(false);
            this.browsepanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Grid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
