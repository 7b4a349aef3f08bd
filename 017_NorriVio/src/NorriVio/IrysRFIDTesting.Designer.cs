using System;
namespace NorriVio
{
    partial class IrysRFIDTesting
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlSearch = new System.Windows.Forms.Panel();
            this.cmdSearch = new System.Windows.Forms.Button();
            this.lblSearchIDEnter = new System.Windows.Forms.Label();
            this.txtIDToSearch = new System.Windows.Forms.TextBox();
            this.pnlScan = new System.Windows.Forms.Panel();
            this.lblSec = new System.Windows.Forms.Label();
            this.lblClearTimer = new System.Windows.Forms.Label();
            this.txtClearBuffer = new System.Windows.Forms.TextBox();
            this.chkContKBW = new System.Windows.Forms.CheckBox();
            this.pnlPTSSettings = new System.Windows.Forms.Panel();
            this.chkNewLine = new System.Windows.Forms.CheckBox();
            this.txtSeparator = new System.Windows.Forms.TextBox();
            this.lblSeparator = new System.Windows.Forms.Label();
            this.chkScanButton = new System.Windows.Forms.CheckBox();
            this.pnlScanSpeedControl = new System.Windows.Forms.Panel();
            this.lblScanSpeedControl = new System.Windows.Forms.Label();
            this.lblScanSpeedMax = new System.Windows.Forms.Label();
            this.lblScanSpeedMin = new System.Windows.Forms.Label();
            this.trkBarScanSpeed = new System.Windows.Forms.TrackBar();
            this.pnlScanPowerControl = new System.Windows.Forms.Panel();
            this.lblScanPowerControl = new System.Windows.Forms.Label();
            this.lblScanPwrMax = new System.Windows.Forms.Label();
            this.lblScanPwrMin = new System.Windows.Forms.Label();
            this.trkbarScanPower = new System.Windows.Forms.TrackBar();
            this.lstbScannedItems = new System.Windows.Forms.ListBox();
            this.lblCount = new System.Windows.Forms.Label();
            this.cmdStopScan = new System.Windows.Forms.Button();
            this.cmdStartScan = new System.Windows.Forms.Button();
            this.cmdClear = new System.Windows.Forms.Button();
            this.pnlComm = new System.Windows.Forms.Panel();
            this.lblBatteryLife = new System.Windows.Forms.Label();
            this.cmdBatteryLife = new System.Windows.Forms.Button();
            this.txtDevMACID = new System.Windows.Forms.TextBox();
            this.cmdPair = new System.Windows.Forms.Button();
            this.pnlEncode = new System.Windows.Forms.Panel();
            this.lblEncodePower = new System.Windows.Forms.Label();
            this.lblMin = new System.Windows.Forms.Label();
            this.lblMax = new System.Windows.Forms.Label();
            this.trkbarEncodePower = new System.Windows.Forms.TrackBar();
            this.lblEncodeStatus = new System.Windows.Forms.Label();
            this.cmdEncode = new System.Windows.Forms.Button();
            this.txtEncodeValue = new System.Windows.Forms.TextBox();
            this.lblSearch = new System.Windows.Forms.Label();
            this.lblCommSection = new System.Windows.Forms.Label();
            this.lblScanSection = new System.Windows.Forms.Label();
            this.lblWriteSection = new System.Windows.Forms.Label();
            this.timBatteryLife = new System.Windows.Forms.Timer(this.components);
            this.timClearBuffer = new System.Windows.Forms.Timer(this.components);
            this.timStartDelay = new System.Windows.Forms.Timer(this.components);
            this.lblMessages = new System.Windows.Forms.Label();
            this.lblItemFound = new System.Windows.Forms.Label();
            this.pnlSearch.SuspendLayout();
            this.pnlScan.SuspendLayout();
            this.pnlPTSSettings.SuspendLayout();
            this.pnlScanSpeedControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trkBarScanSpeed)).BeginInit();
            this.pnlScanPowerControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trkbarScanPower)).BeginInit();
            this.pnlComm.SuspendLayout();
            this.pnlEncode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trkbarEncodePower)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlSearch
            // 
            this.pnlSearch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlSearch.Controls.Add(this.cmdSearch);
            this.pnlSearch.Controls.Add(this.lblSearchIDEnter);
            this.pnlSearch.Controls.Add(this.txtIDToSearch);
            this.pnlSearch.Location = new System.Drawing.Point(583, 29);
            this.pnlSearch.Name = "pnlSearch";
            this.pnlSearch.Size = new System.Drawing.Size(144, 90);
            this.pnlSearch.TabIndex = 37;
            // 
            // cmdSearch
            // 
            this.cmdSearch.Enabled = false;
            this.cmdSearch.Location = new System.Drawing.Point(6, 56);
            this.cmdSearch.Name = "cmdSearch";
            this.cmdSearch.Size = new System.Drawing.Size(132, 23);
            this.cmdSearch.TabIndex = 2;
            this.cmdSearch.Text = "Search";
            this.cmdSearch.UseVisualStyleBackColor = true;
            // 
            // lblSearchIDEnter
            // 
            this.lblSearchIDEnter.AutoSize = true;
            this.lblSearchIDEnter.Location = new System.Drawing.Point(3, 11);
            this.lblSearchIDEnter.Name = "lblSearchIDEnter";
            this.lblSearchIDEnter.Size = new System.Drawing.Size(98, 13);
            this.lblSearchIDEnter.TabIndex = 1;
            this.lblSearchIDEnter.Text = "Enter ID to Search:";
            // 
            // txtIDToSearch
            // 
            this.txtIDToSearch.Enabled = false;
            this.txtIDToSearch.Location = new System.Drawing.Point(6, 30);
            this.txtIDToSearch.MaxLength = 12;
            this.txtIDToSearch.Name = "txtIDToSearch";
            this.txtIDToSearch.Size = new System.Drawing.Size(132, 20);
            this.txtIDToSearch.TabIndex = 0;
            // 
            // pnlScan
            // 
            this.pnlScan.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlScan.Controls.Add(this.lblSec);
            this.pnlScan.Controls.Add(this.lblClearTimer);
            this.pnlScan.Controls.Add(this.txtClearBuffer);
            this.pnlScan.Controls.Add(this.chkContKBW);
            this.pnlScan.Controls.Add(this.pnlPTSSettings);
            this.pnlScan.Controls.Add(this.chkScanButton);
            this.pnlScan.Controls.Add(this.pnlScanSpeedControl);
            this.pnlScan.Controls.Add(this.pnlScanPowerControl);
            this.pnlScan.Controls.Add(this.lstbScannedItems);
            this.pnlScan.Controls.Add(this.lblCount);
            this.pnlScan.Controls.Add(this.cmdStopScan);
            this.pnlScan.Controls.Add(this.cmdStartScan);
            this.pnlScan.Controls.Add(this.cmdClear);
            this.pnlScan.Location = new System.Drawing.Point(216, 29);
            this.pnlScan.Name = "pnlScan";
            this.pnlScan.Size = new System.Drawing.Size(360, 298);
            this.pnlScan.TabIndex = 38;
            // 
            // lblSec
            // 
            this.lblSec.AutoSize = true;
            this.lblSec.Location = new System.Drawing.Point(325, 76);
            this.lblSec.Name = "lblSec";
            this.lblSec.Size = new System.Drawing.Size(26, 13);
            this.lblSec.TabIndex = 28;
            this.lblSec.Text = "Sec";
            this.lblSec.Visible = false;
            // 
            // lblClearTimer
            // 
            this.lblClearTimer.AutoSize = true;
            this.lblClearTimer.Location = new System.Drawing.Point(203, 76);
            this.lblClearTimer.Name = "lblClearTimer";
            this.lblClearTimer.Size = new System.Drawing.Size(87, 13);
            this.lblClearTimer.TabIndex = 4;
            this.lblClearTimer.Text = "Clear Buffer After";
            this.lblClearTimer.Visible = false;
            // 
            // txtClearBuffer
            // 
            this.txtClearBuffer.Location = new System.Drawing.Point(293, 72);
            this.txtClearBuffer.MaxLength = 3;
            this.txtClearBuffer.Name = "txtClearBuffer";
            this.txtClearBuffer.Size = new System.Drawing.Size(29, 20);
            this.txtClearBuffer.TabIndex = 38;
            this.txtClearBuffer.Visible = false;
            // 
            // chkContKBW
            // 
            this.chkContKBW.AutoSize = true;
            this.chkContKBW.Enabled = false;
            this.chkContKBW.Location = new System.Drawing.Point(11, 74);
            this.chkContKBW.Name = "chkContKBW";
            this.chkContKBW.Size = new System.Drawing.Size(164, 17);
            this.chkContKBW.TabIndex = 4;
            this.chkContKBW.Text = "Send Data to Active Window";
            this.chkContKBW.UseVisualStyleBackColor = true;
            // 
            // pnlPTSSettings
            // 
            this.pnlPTSSettings.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlPTSSettings.Controls.Add(this.chkNewLine);
            this.pnlPTSSettings.Controls.Add(this.txtSeparator);
            this.pnlPTSSettings.Controls.Add(this.lblSeparator);
            this.pnlPTSSettings.Location = new System.Drawing.Point(107, 261);
            this.pnlPTSSettings.Name = "pnlPTSSettings";
            this.pnlPTSSettings.Size = new System.Drawing.Size(244, 32);
            this.pnlPTSSettings.TabIndex = 37;
            this.pnlPTSSettings.Visible = false;
            // 
            // chkNewLine
            // 
            this.chkNewLine.AutoSize = true;
            this.chkNewLine.Location = new System.Drawing.Point(165, 7);
            this.chkNewLine.Name = "chkNewLine";
            this.chkNewLine.Size = new System.Drawing.Size(71, 17);
            this.chkNewLine.TabIndex = 3;
            this.chkNewLine.Text = "New Line";
            this.chkNewLine.UseVisualStyleBackColor = true;
            // 
            // txtSeparator
            // 
            this.txtSeparator.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSeparator.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSeparator.Location = new System.Drawing.Point(69, 3);
            this.txtSeparator.MaxLength = 2;
            this.txtSeparator.Multiline = true;
            this.txtSeparator.Name = "txtSeparator";
            this.txtSeparator.Size = new System.Drawing.Size(30, 24);
            this.txtSeparator.TabIndex = 1;
            this.txtSeparator.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblSeparator
            // 
            this.lblSeparator.AutoSize = true;
            this.lblSeparator.Location = new System.Drawing.Point(7, 6);
            this.lblSeparator.Name = "lblSeparator";
            this.lblSeparator.Size = new System.Drawing.Size(56, 13);
            this.lblSeparator.TabIndex = 0;
            this.lblSeparator.Text = "Separator:";
            // 
            // chkScanButton
            // 
            this.chkScanButton.AutoSize = true;
            this.chkScanButton.Enabled = false;
            this.chkScanButton.Location = new System.Drawing.Point(11, 265);
            this.chkScanButton.Name = "chkScanButton";
            this.chkScanButton.Size = new System.Drawing.Size(90, 17);
            this.chkScanButton.TabIndex = 36;
            this.chkScanButton.Text = "Push to Scan";
            this.chkScanButton.UseVisualStyleBackColor = true;
            // 
            // pnlScanSpeedControl
            // 
            this.pnlScanSpeedControl.Controls.Add(this.lblScanSpeedControl);
            this.pnlScanSpeedControl.Controls.Add(this.lblScanSpeedMax);
            this.pnlScanSpeedControl.Controls.Add(this.lblScanSpeedMin);
            this.pnlScanSpeedControl.Controls.Add(this.trkBarScanSpeed);
            this.pnlScanSpeedControl.Location = new System.Drawing.Point(206, 192);
            this.pnlScanSpeedControl.Name = "pnlScanSpeedControl";
            this.pnlScanSpeedControl.Size = new System.Drawing.Size(145, 59);
            this.pnlScanSpeedControl.TabIndex = 35;
            // 
            // lblScanSpeedControl
            // 
            this.lblScanSpeedControl.AutoSize = true;
            this.lblScanSpeedControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblScanSpeedControl.Location = new System.Drawing.Point(46, 38);
            this.lblScanSpeedControl.Name = "lblScanSpeedControl";
            this.lblScanSpeedControl.Size = new System.Drawing.Size(43, 13);
            this.lblScanSpeedControl.TabIndex = 27;
            this.lblScanSpeedControl.Text = "Speed";
            // 
            // lblScanSpeedMax
            // 
            this.lblScanSpeedMax.AutoSize = true;
            this.lblScanSpeedMax.Location = new System.Drawing.Point(110, 38);
            this.lblScanSpeedMax.Name = "lblScanSpeedMax";
            this.lblScanSpeedMax.Size = new System.Drawing.Size(26, 13);
            this.lblScanSpeedMax.TabIndex = 25;
            this.lblScanSpeedMax.Text = "max";
            // 
            // lblScanSpeedMin
            // 
            this.lblScanSpeedMin.AutoSize = true;
            this.lblScanSpeedMin.Location = new System.Drawing.Point(6, 38);
            this.lblScanSpeedMin.Name = "lblScanSpeedMin";
            this.lblScanSpeedMin.Size = new System.Drawing.Size(23, 13);
            this.lblScanSpeedMin.TabIndex = 26;
            this.lblScanSpeedMin.Text = "min";
            // 
            // trkBarScanSpeed
            // 
            this.trkBarScanSpeed.Cursor = System.Windows.Forms.Cursors.Default;
            this.trkBarScanSpeed.Enabled = false;
            this.trkBarScanSpeed.LargeChange = 3;
            this.trkBarScanSpeed.Location = new System.Drawing.Point(6, 3);
            this.trkBarScanSpeed.Maximum = 95;
            this.trkBarScanSpeed.Minimum = 20;
            this.trkBarScanSpeed.Name = "trkBarScanSpeed";
            this.trkBarScanSpeed.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.trkBarScanSpeed.Size = new System.Drawing.Size(130, 45);
            this.trkBarScanSpeed.TabIndex = 24;
            this.trkBarScanSpeed.TickFrequency = 5;
            this.trkBarScanSpeed.Value = 95;
            // 
            // pnlScanPowerControl
            // 
            this.pnlScanPowerControl.Controls.Add(this.lblScanPowerControl);
            this.pnlScanPowerControl.Controls.Add(this.lblScanPwrMax);
            this.pnlScanPowerControl.Controls.Add(this.lblScanPwrMin);
            this.pnlScanPowerControl.Controls.Add(this.trkbarScanPower);
            this.pnlScanPowerControl.Location = new System.Drawing.Point(206, 104);
            this.pnlScanPowerControl.Name = "pnlScanPowerControl";
            this.pnlScanPowerControl.Size = new System.Drawing.Size(145, 59);
            this.pnlScanPowerControl.TabIndex = 34;
            // 
            // lblScanPowerControl
            // 
            this.lblScanPowerControl.AutoSize = true;
            this.lblScanPowerControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblScanPowerControl.Location = new System.Drawing.Point(46, 38);
            this.lblScanPowerControl.Name = "lblScanPowerControl";
            this.lblScanPowerControl.Size = new System.Drawing.Size(42, 13);
            this.lblScanPowerControl.TabIndex = 27;
            this.lblScanPowerControl.Text = "Power";
            // 
            // lblScanPwrMax
            // 
            this.lblScanPwrMax.AutoSize = true;
            this.lblScanPwrMax.Location = new System.Drawing.Point(110, 38);
            this.lblScanPwrMax.Name = "lblScanPwrMax";
            this.lblScanPwrMax.Size = new System.Drawing.Size(26, 13);
            this.lblScanPwrMax.TabIndex = 25;
            this.lblScanPwrMax.Text = "max";
            // 
            // lblScanPwrMin
            // 
            this.lblScanPwrMin.AutoSize = true;
            this.lblScanPwrMin.Location = new System.Drawing.Point(6, 38);
            this.lblScanPwrMin.Name = "lblScanPwrMin";
            this.lblScanPwrMin.Size = new System.Drawing.Size(23, 13);
            this.lblScanPwrMin.TabIndex = 26;
            this.lblScanPwrMin.Text = "min";
            // 
            // trkbarScanPower
            // 
            this.trkbarScanPower.Cursor = System.Windows.Forms.Cursors.Default;
            this.trkbarScanPower.Enabled = false;
            this.trkbarScanPower.LargeChange = 3;
            this.trkbarScanPower.Location = new System.Drawing.Point(6, 3);
            this.trkbarScanPower.Maximum = 0;
            this.trkbarScanPower.Minimum = -24;
            this.trkbarScanPower.Name = "trkbarScanPower";
            this.trkbarScanPower.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.trkbarScanPower.Size = new System.Drawing.Size(130, 45);
            this.trkbarScanPower.TabIndex = 24;
            this.trkbarScanPower.TickFrequency = 3;
            // 
            // lstbScannedItems
            // 
            this.lstbScannedItems.FormattingEnabled = true;
            this.lstbScannedItems.Location = new System.Drawing.Point(11, 104);
            this.lstbScannedItems.Name = "lstbScannedItems";
            this.lstbScannedItems.Size = new System.Drawing.Size(186, 147);
            this.lstbScannedItems.TabIndex = 33;
            // 
            // lblCount
            // 
            this.lblCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 26.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCount.Location = new System.Drawing.Point(203, 11);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new System.Drawing.Size(144, 52);
            this.lblCount.TabIndex = 32;
            this.lblCount.Text = "0";
            this.lblCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cmdStopScan
            // 
            this.cmdStopScan.Enabled = false;
            this.cmdStopScan.Location = new System.Drawing.Point(75, 13);
            this.cmdStopScan.Name = "cmdStopScan";
            this.cmdStopScan.Size = new System.Drawing.Size(58, 50);
            this.cmdStopScan.TabIndex = 31;
            this.cmdStopScan.Text = "Stop Scan";
            this.cmdStopScan.UseVisualStyleBackColor = true;
            this.cmdStopScan.Click += new System.EventHandler(this.cmdStopScan_Click);
            // 
            // cmdStartScan
            // 
            this.cmdStartScan.Enabled = false;
            this.cmdStartScan.Location = new System.Drawing.Point(11, 13);
            this.cmdStartScan.Name = "cmdStartScan";
            this.cmdStartScan.Size = new System.Drawing.Size(58, 50);
            this.cmdStartScan.TabIndex = 30;
            this.cmdStartScan.Text = "Start Scan";
            this.cmdStartScan.UseVisualStyleBackColor = true;
            this.cmdStartScan.Click += new System.EventHandler(this.cmdStartScan_Click);
            // 
            // cmdClear
            // 
            this.cmdClear.Enabled = false;
            this.cmdClear.Location = new System.Drawing.Point(139, 11);
            this.cmdClear.Name = "cmdClear";
            this.cmdClear.Size = new System.Drawing.Size(58, 52);
            this.cmdClear.TabIndex = 16;
            this.cmdClear.Text = "Clear";
            this.cmdClear.UseVisualStyleBackColor = true;
            this.cmdClear.Click += new System.EventHandler(this.cmdClear_Click);
            // 
            // pnlComm
            // 
            this.pnlComm.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlComm.Controls.Add(this.lblBatteryLife);
            this.pnlComm.Controls.Add(this.cmdBatteryLife);
            this.pnlComm.Controls.Add(this.txtDevMACID);
            this.pnlComm.Controls.Add(this.cmdPair);
            this.pnlComm.Location = new System.Drawing.Point(20, 29);
            this.pnlComm.Name = "pnlComm";
            this.pnlComm.Size = new System.Drawing.Size(185, 130);
            this.pnlComm.TabIndex = 39;
            // 
            // lblBatteryLife
            // 
            this.lblBatteryLife.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblBatteryLife.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBatteryLife.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblBatteryLife.Location = new System.Drawing.Point(14, 94);
            this.lblBatteryLife.Name = "lblBatteryLife";
            this.lblBatteryLife.Size = new System.Drawing.Size(156, 23);
            this.lblBatteryLife.TabIndex = 26;
            this.lblBatteryLife.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cmdBatteryLife
            // 
            this.cmdBatteryLife.Enabled = false;
            this.cmdBatteryLife.Location = new System.Drawing.Point(14, 68);
            this.cmdBatteryLife.Name = "cmdBatteryLife";
            this.cmdBatteryLife.Size = new System.Drawing.Size(156, 23);
            this.cmdBatteryLife.TabIndex = 25;
            this.cmdBatteryLife.Text = "Device Battery";
            this.cmdBatteryLife.UseVisualStyleBackColor = true;
            this.cmdBatteryLife.Click += new System.EventHandler(this.cmdBatteryLife_Click);
            // 
            // txtDevMACID
            // 
            this.txtDevMACID.Enabled = false;
            this.txtDevMACID.Location = new System.Drawing.Point(14, 39);
            this.txtDevMACID.Name = "txtDevMACID";
            this.txtDevMACID.ReadOnly = true;
            this.txtDevMACID.Size = new System.Drawing.Size(156, 20);
            this.txtDevMACID.TabIndex = 23;
            this.txtDevMACID.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDevMACID.TextChanged += new System.EventHandler(this.txtDevMACID_TextChanged);
            // 
            // cmdPair
            // 
            this.cmdPair.Location = new System.Drawing.Point(14, 10);
            this.cmdPair.Name = "cmdPair";
            this.cmdPair.Size = new System.Drawing.Size(156, 23);
            this.cmdPair.TabIndex = 22;
            this.cmdPair.Text = "Pair Device";
            this.cmdPair.UseVisualStyleBackColor = true;
            this.cmdPair.Click += new System.EventHandler(this.cmdPair_Click);
            // 
            // pnlEncode
            // 
            this.pnlEncode.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlEncode.Controls.Add(this.lblEncodePower);
            this.pnlEncode.Controls.Add(this.lblMin);
            this.pnlEncode.Controls.Add(this.lblMax);
            this.pnlEncode.Controls.Add(this.trkbarEncodePower);
            this.pnlEncode.Controls.Add(this.lblEncodeStatus);
            this.pnlEncode.Controls.Add(this.cmdEncode);
            this.pnlEncode.Controls.Add(this.txtEncodeValue);
            this.pnlEncode.Location = new System.Drawing.Point(20, 191);
            this.pnlEncode.Name = "pnlEncode";
            this.pnlEncode.Size = new System.Drawing.Size(185, 136);
            this.pnlEncode.TabIndex = 40;
            // 
            // lblEncodePower
            // 
            this.lblEncodePower.AutoSize = true;
            this.lblEncodePower.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEncodePower.Location = new System.Drawing.Point(72, 108);
            this.lblEncodePower.Name = "lblEncodePower";
            this.lblEncodePower.Size = new System.Drawing.Size(42, 13);
            this.lblEncodePower.TabIndex = 28;
            this.lblEncodePower.Text = "Power";
            // 
            // lblMin
            // 
            this.lblMin.AutoSize = true;
            this.lblMin.Location = new System.Drawing.Point(20, 108);
            this.lblMin.Name = "lblMin";
            this.lblMin.Size = new System.Drawing.Size(23, 13);
            this.lblMin.TabIndex = 5;
            this.lblMin.Text = "min";
            // 
            // lblMax
            // 
            this.lblMax.AutoSize = true;
            this.lblMax.Location = new System.Drawing.Point(139, 108);
            this.lblMax.Name = "lblMax";
            this.lblMax.Size = new System.Drawing.Size(26, 13);
            this.lblMax.TabIndex = 4;
            this.lblMax.Text = "max";
            // 
            // trkbarEncodePower
            // 
            this.trkbarEncodePower.Cursor = System.Windows.Forms.Cursors.Default;
            this.trkbarEncodePower.Enabled = false;
            this.trkbarEncodePower.LargeChange = 1;
            this.trkbarEncodePower.Location = new System.Drawing.Point(14, 76);
            this.trkbarEncodePower.Maximum = -15;
            this.trkbarEncodePower.Minimum = -22;
            this.trkbarEncodePower.Name = "trkbarEncodePower";
            this.trkbarEncodePower.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.trkbarEncodePower.Size = new System.Drawing.Size(152, 45);
            this.trkbarEncodePower.TabIndex = 3;
            this.trkbarEncodePower.Value = -22;
            // 
            // lblEncodeStatus
            // 
            this.lblEncodeStatus.BackColor = System.Drawing.Color.DarkRed;
            this.lblEncodeStatus.Location = new System.Drawing.Point(132, 12);
            this.lblEncodeStatus.Name = "lblEncodeStatus";
            this.lblEncodeStatus.Size = new System.Drawing.Size(34, 49);
            this.lblEncodeStatus.TabIndex = 2;
            // 
            // cmdEncode
            // 
            this.cmdEncode.Enabled = false;
            this.cmdEncode.Location = new System.Drawing.Point(14, 38);
            this.cmdEncode.Name = "cmdEncode";
            this.cmdEncode.Size = new System.Drawing.Size(112, 23);
            this.cmdEncode.TabIndex = 1;
            this.cmdEncode.Text = "Encode";
            this.cmdEncode.UseVisualStyleBackColor = true;
            // 
            // txtEncodeValue
            // 
            this.txtEncodeValue.Enabled = false;
            this.txtEncodeValue.Location = new System.Drawing.Point(14, 12);
            this.txtEncodeValue.MaxLength = 12;
            this.txtEncodeValue.Name = "txtEncodeValue";
            this.txtEncodeValue.Size = new System.Drawing.Size(112, 20);
            this.txtEncodeValue.TabIndex = 0;
            // 
            // lblSearch
            // 
            this.lblSearch.AutoSize = true;
            this.lblSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSearch.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblSearch.Location = new System.Drawing.Point(583, 9);
            this.lblSearch.Name = "lblSearch";
            this.lblSearch.Size = new System.Drawing.Size(57, 16);
            this.lblSearch.TabIndex = 43;
            this.lblSearch.Text = "Search";
            // 
            // lblCommSection
            // 
            this.lblCommSection.AutoSize = true;
            this.lblCommSection.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCommSection.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblCommSection.Location = new System.Drawing.Point(17, 9);
            this.lblCommSection.Name = "lblCommSection";
            this.lblCommSection.Size = new System.Drawing.Size(148, 16);
            this.lblCommSection.TabIndex = 42;
            this.lblCommSection.Text = "Reader Connectivity";
            // 
            // lblScanSection
            // 
            this.lblScanSection.AutoSize = true;
            this.lblScanSection.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblScanSection.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblScanSection.Location = new System.Drawing.Point(218, 9);
            this.lblScanSection.Name = "lblScanSection";
            this.lblScanSection.Size = new System.Drawing.Size(72, 16);
            this.lblScanSection.TabIndex = 41;
            this.lblScanSection.Text = "Scanning";
            // 
            // lblWriteSection
            // 
            this.lblWriteSection.AutoSize = true;
            this.lblWriteSection.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWriteSection.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblWriteSection.Location = new System.Drawing.Point(20, 169);
            this.lblWriteSection.Name = "lblWriteSection";
            this.lblWriteSection.Size = new System.Drawing.Size(105, 16);
            this.lblWriteSection.TabIndex = 44;
            this.lblWriteSection.Text = "Tag Encoding";
            // 
            // timBatteryLife
            // 
            this.timBatteryLife.Interval = 60000;
            // 
            // timStartDelay
            // 
            this.timStartDelay.Interval = 5000;
            // 
            // lblMessages
            // 
            this.lblMessages.ForeColor = System.Drawing.Color.MidnightBlue;
            this.lblMessages.Location = new System.Drawing.Point(32, 339);
            this.lblMessages.Name = "lblMessages";
            this.lblMessages.Size = new System.Drawing.Size(550, 30);
            this.lblMessages.TabIndex = 45;
            // 
            // lblItemFound
            // 
            this.lblItemFound.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblItemFound.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.lblItemFound.Location = new System.Drawing.Point(613, 172);
            this.lblItemFound.Name = "lblItemFound";
            this.lblItemFound.Size = new System.Drawing.Size(100, 66);
            this.lblItemFound.TabIndex = 46;
            // 
            // IrysRFIDTesting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(845, 387);
            this.Controls.Add(this.lblItemFound);
            this.Controls.Add(this.lblMessages);
            this.Controls.Add(this.lblWriteSection);
            this.Controls.Add(this.lblSearch);
            this.Controls.Add(this.lblCommSection);
            this.Controls.Add(this.lblScanSection);
            this.Controls.Add(this.pnlEncode);
            this.Controls.Add(this.pnlComm);
            this.Controls.Add(this.pnlScan);
            this.Controls.Add(this.pnlSearch);
            this.Name = "IrysRFIDTesting";
            this.Text = "IrysRFIDTesting";
            this.Load += new System.EventHandler(this.IrysRFIDTesting_Load);
            this.pnlSearch.ResumeLayout(false);
            this.pnlSearch.PerformLayout();
            this.pnlScan.ResumeLayout(false);
            this.pnlScan.PerformLayout();
            this.pnlPTSSettings.ResumeLayout(false);
            this.pnlPTSSettings.PerformLayout();
            this.pnlScanSpeedControl.ResumeLayout(false);
            this.pnlScanSpeedControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trkBarScanSpeed)).EndInit();
            this.pnlScanPowerControl.ResumeLayout(false);
            this.pnlScanPowerControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trkbarScanPower)).EndInit();
            this.pnlComm.ResumeLayout(false);
            this.pnlComm.PerformLayout();
            this.pnlEncode.ResumeLayout(false);
            this.pnlEncode.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trkbarEncodePower)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        internal System.Windows.Forms.Panel pnlSearch;
        internal System.Windows.Forms.Button cmdSearch;
        internal System.Windows.Forms.Label lblSearchIDEnter;
        internal System.Windows.Forms.TextBox txtIDToSearch;
        internal System.Windows.Forms.Panel pnlScan;
        internal System.Windows.Forms.Label lblSec;
        internal System.Windows.Forms.Label lblClearTimer;
        internal System.Windows.Forms.TextBox txtClearBuffer;
        internal System.Windows.Forms.CheckBox chkContKBW;
        internal System.Windows.Forms.Panel pnlPTSSettings;
        internal System.Windows.Forms.CheckBox chkNewLine;
        internal System.Windows.Forms.TextBox txtSeparator;
        internal System.Windows.Forms.Label lblSeparator;
        internal System.Windows.Forms.CheckBox chkScanButton;
        internal System.Windows.Forms.Panel pnlScanSpeedControl;
        internal System.Windows.Forms.Label lblScanSpeedControl;
        internal System.Windows.Forms.Label lblScanSpeedMax;
        internal System.Windows.Forms.Label lblScanSpeedMin;
        internal System.Windows.Forms.TrackBar trkBarScanSpeed;
        internal System.Windows.Forms.Panel pnlScanPowerControl;
        internal System.Windows.Forms.Label lblScanPowerControl;
        internal System.Windows.Forms.Label lblScanPwrMax;
        internal System.Windows.Forms.Label lblScanPwrMin;
        internal System.Windows.Forms.TrackBar trkbarScanPower;
        internal System.Windows.Forms.ListBox lstbScannedItems;
        internal System.Windows.Forms.Label lblCount;
        internal System.Windows.Forms.Button cmdStopScan;
        internal System.Windows.Forms.Button cmdStartScan;
        internal System.Windows.Forms.Button cmdClear;
        internal System.Windows.Forms.Panel pnlComm;
        internal System.Windows.Forms.Label lblBatteryLife;
        internal System.Windows.Forms.Button cmdBatteryLife;
        internal System.Windows.Forms.TextBox txtDevMACID;
        internal System.Windows.Forms.Button cmdPair;
        internal System.Windows.Forms.Panel pnlEncode;
        internal System.Windows.Forms.Label lblEncodePower;
        internal System.Windows.Forms.Label lblMin;
        internal System.Windows.Forms.Label lblMax;
        internal System.Windows.Forms.TrackBar trkbarEncodePower;
        internal System.Windows.Forms.Label lblEncodeStatus;
        internal System.Windows.Forms.Button cmdEncode;
        internal System.Windows.Forms.TextBox txtEncodeValue;
        internal System.Windows.Forms.Label lblSearch;
        internal System.Windows.Forms.Label lblCommSection;
        internal System.Windows.Forms.Label lblScanSection;
        internal System.Windows.Forms.Label lblWriteSection;
        internal System.Windows.Forms.Timer timBatteryLife;
        internal System.Windows.Forms.Timer timClearBuffer;
        internal System.Windows.Forms.Timer timStartDelay;
        internal System.Windows.Forms.Label lblMessages;
        internal System.Windows.Forms.Label lblItemFound;
    }
}
