namespace GrassTrack
{
    partial class GrassTrackForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.mi_file = new System.Windows.Forms.ToolStripMenuItem();
            this.mi_options = new System.Windows.Forms.ToolStripMenuItem();
            this.mi_exit = new System.Windows.Forms.ToolStripMenuItem();
            this.mi_data = new System.Windows.Forms.ToolStripMenuItem();
            this.mi_download = new System.Windows.Forms.ToolStripMenuItem();
            this.mi_grassMaster = new System.Windows.Forms.ToolStripMenuItem();
            this.mi_firmwareVersion = new System.Windows.Forms.ToolStripMenuItem();
            this.mi_updateFirmware = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.t_gmStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.t_status = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusBar = new System.Windows.Forms.ToolStripProgressBar();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.l_farmWalks = new System.Windows.Forms.Label();
            this.lb_farmWalks = new System.Windows.Forms.ListBox();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tp_chart = new System.Windows.Forms.TabPage();
            this.tp_rawData = new System.Windows.Forms.TabPage();
            this.tp_upload = new System.Windows.Forms.TabPage();
            this.chart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.cm_chart = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mi_hidePaddock = new System.Windows.Forms.ToolStripMenuItem();
            this.mi_showAllPaddocks = new System.Windows.Forms.ToolStripMenuItem();
            this.p_chartFilters = new System.Windows.Forms.Panel();
            this.l_dates = new System.Windows.Forms.Label();
            this.dtp_startDate = new System.Windows.Forms.DateTimePicker();
            this.dtp_endDate = new System.Windows.Forms.DateTimePicker();
            this.l_paddocks = new System.Windows.Forms.Label();
            this.nud_minPaddock = new System.Windows.Forms.NumericUpDown();
            this.nud_maxPaddock = new System.Windows.Forms.NumericUpDown();
            this.clb_grassTypes = new System.Windows.Forms.CheckedListBox();
            this.b_grassTypeColour = new System.Windows.Forms.Button();
            this.b_resetZoom = new System.Windows.Forms.Button();
            this.l_feedWedge = new System.Windows.Forms.Label();
            this.nud_preGraze = new System.Windows.Forms.NumericUpDown();
            this.nud_postGraze = new System.Windows.Forms.NumericUpDown();
            this.cb_showFeedWedge = new System.Windows.Forms.CheckBox();
            this.cb_highlightBelow = new System.Windows.Forms.CheckBox();
            this.l_surplusTotal = new System.Windows.Forms.Label();
            this.dgv_rawData = new System.Windows.Forms.DataGridView();
            this.p_uploadEntry = new System.Windows.Forms.Panel();
            this.l_uploadEntry = new System.Windows.Forms.Label();
            this.nud_paddockNumber = new System.Windows.Forms.NumericUpDown();
            this.t_paddockName = new System.Windows.Forms.TextBox();
            this.nud_paddockArea = new System.Windows.Forms.NumericUpDown();
            this.cb_grassType = new System.Windows.Forms.ComboBox();
            this.b_add = new System.Windows.Forms.Button();
            this.b_upload = new System.Windows.Forms.Button();
            this.dgv_uploadData = new System.Windows.Forms.DataGridView();
            this.serialPort = new System.IO.Ports.SerialPort(this.components);
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.bw_firmware = new System.ComponentModel.BackgroundWorker();
            this.chartToolTip = new GrassTrack.Chart_Classes.ChartToolTip();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.openHexFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.menuStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.mi_file, this.mi_data, this.mi_grassMaster });
            this.menuStrip.Name = "menuStrip";
            this.mi_file.Text = "&File";
            this.mi_file.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.mi_options, this.mi_exit });
            this.mi_options.Text = "&Options";
            this.mi_options.Click += new System.EventHandler(this.mi_options_Click);
            this.mi_exit.Text = "E&xit";
            this.mi_exit.Click += new System.EventHandler(this.mi_exit_Click);
            this.mi_data.Text = "&Data";
            this.mi_data.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.mi_download });
            this.mi_download.Text = "&Download";
            this.mi_download.Click += new System.EventHandler(this.mi_download_Click);
            this.mi_grassMaster.Text = "&GrassMaster";
            this.mi_grassMaster.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.mi_firmwareVersion, this.mi_updateFirmware });
            this.mi_firmwareVersion.Text = "Firmware &version";
            this.mi_firmwareVersion.Click += new System.EventHandler(this.mi_firmwareVersion_Click);
            this.mi_updateFirmware.Text = "&Update firmware";
            this.mi_updateFirmware.Click += new System.EventHandler(this.mi_updateFirmware_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.t_gmStatus, this.t_status, this.statusBar });
            this.statusStrip.Name = "statusStrip";
            this.t_gmStatus.Name = "t_gmStatus";
            this.t_gmStatus.Text = "GrassMaster disconnected";
            this.t_status.Name = "t_status";
            this.t_status.Spring = true;
            this.t_status.Text = "Ready";
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(150, 16);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Size = new System.Drawing.Size(1100, 604);
            this.splitContainer.SplitterDistance = 200;
            this.splitContainer.Panel1.Controls.Add(this.lb_farmWalks);
            this.splitContainer.Panel1.Controls.Add(this.l_farmWalks);
            this.splitContainer.Panel2.Controls.Add(this.tabControl);
            this.l_farmWalks.Dock = System.Windows.Forms.DockStyle.Top;
            this.l_farmWalks.Text = "Farm walks";
            this.lb_farmWalks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lb_farmWalks.Name = "lb_farmWalks";
            this.lb_farmWalks.SelectedIndexChanged += new System.EventHandler(this.lb_farmWalks_SelectedIndexChanged);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tp_chart);
            this.tabControl.Controls.Add(this.tp_rawData);
            this.tabControl.Controls.Add(this.tp_upload);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Name = "tabControl";
            this.tp_chart.Text = "Chart";
            this.tp_chart.Controls.Add(this.chart);
            this.tp_chart.Controls.Add(this.p_chartFilters);
            this.tp_rawData.Text = "Raw data";
            this.tp_rawData.Controls.Add(this.dgv_rawData);
            this.tp_upload.Text = "Upload";
            this.tp_upload.Controls.Add(this.dgv_uploadData);
            this.tp_upload.Controls.Add(this.p_uploadEntry);
            // 
            // chart
            // 
            chartArea1.Name = "ChartArea1";
            this.chart.ChartAreas.Add(chartArea1);
            series1.Name = "ChartData";
            this.chart.Series.Add(series1);
            this.chart.ContextMenuStrip = this.cm_chart;
            this.chart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chart.Name = "chart";
            this.chart.Paint += new System.Windows.Forms.PaintEventHandler(this.chart_Paint);
            this.chart.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chart_MouseMove);
            this.chart.MouseClick += new System.Windows.Forms.MouseEventHandler(this.chart_MouseClick);
            this.chart.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.chart_MouseWheel);
            this.chart.MouseEnter += new System.EventHandler(this.chart_MouseEnter);
            this.chart.MouseLeave += new System.EventHandler(this.chart_MouseLeave);
            this.cm_chart.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.mi_hidePaddock, this.mi_showAllPaddocks });
            this.cm_chart.Opening += new System.ComponentModel.CancelEventHandler(this.cm_chart_Opening);
            this.mi_hidePaddock.Text = "Hide paddock";
            this.mi_hidePaddock.Click += new System.EventHandler(this.mi_hidePaddock_Click);
            this.mi_showAllPaddocks.Text = "Show all paddocks";
            this.mi_showAllPaddocks.Click += new System.EventHandler(this.mi_showAllPaddocks_Click);
            this.chartToolTip.Draw += new System.Windows.Forms.DrawToolTipEventHandler(this.chartToolTip_Draw);
            // 
            // p_chartFilters
            // 
            this.p_chartFilters.Dock = System.Windows.Forms.DockStyle.Top;
            this.p_chartFilters.Height = 92;
            this.p_chartFilters.Controls.AddRange(new System.Windows.Forms.Control[] { this.l_dates, this.dtp_startDate, this.dtp_endDate, this.l_paddocks, this.nud_minPaddock, this.nud_maxPaddock,
                this.clb_grassTypes, this.b_grassTypeColour, this.b_resetZoom, this.l_feedWedge, this.nud_preGraze, this.nud_postGraze, this.cb_showFeedWedge, this.cb_highlightBelow, this.l_surplusTotal });
            this.l_dates.Location = new System.Drawing.Point(4, 8);
            this.l_dates.Size = new System.Drawing.Size(60, 20);
            this.l_dates.Text = "Dates";
            this.dtp_startDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtp_startDate.Location = new System.Drawing.Point(66, 4);
            this.dtp_startDate.Name = "dtp_startDate";
            this.dtp_startDate.Size = new System.Drawing.Size(100, 20);
            this.dtp_startDate.ValueChanged += new System.EventHandler(this.ChartFilter_Changed);
            this.dtp_endDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtp_endDate.Location = new System.Drawing.Point(170, 4);
            this.dtp_endDate.Name = "dtp_endDate";
            this.dtp_endDate.Size = new System.Drawing.Size(100, 20);
            this.dtp_endDate.ValueChanged += new System.EventHandler(this.ChartFilter_Changed);
            this.l_paddocks.Location = new System.Drawing.Point(4, 34);
            this.l_paddocks.Size = new System.Drawing.Size(60, 20);
            this.l_paddocks.Text = "Paddocks";
            this.nud_minPaddock.Location = new System.Drawing.Point(66, 30);
            this.nud_minPaddock.Maximum = new decimal(999);
            this.nud_minPaddock.Name = "nud_minPaddock";
            this.nud_minPaddock.Size = new System.Drawing.Size(100, 20);
            this.nud_minPaddock.ValueChanged += new System.EventHandler(this.ChartFilter_Changed);
            this.nud_maxPaddock.Location = new System.Drawing.Point(170, 30);
            this.nud_maxPaddock.Maximum = new decimal(999);
            this.nud_maxPaddock.Value = new decimal(999);
            this.nud_maxPaddock.Name = "nud_maxPaddock";
            this.nud_maxPaddock.Size = new System.Drawing.Size(100, 20);
            this.nud_maxPaddock.ValueChanged += new System.EventHandler(this.ChartFilter_Changed);
            this.clb_grassTypes.CheckOnClick = true;
            this.clb_grassTypes.Location = new System.Drawing.Point(280, 4);
            this.clb_grassTypes.Name = "clb_grassTypes";
            this.clb_grassTypes.Size = new System.Drawing.Size(130, 84);
            this.b_grassTypeColour.Location = new System.Drawing.Point(4, 58);
            this.b_grassTypeColour.Name = "b_grassTypeColour";
            this.b_grassTypeColour.Size = new System.Drawing.Size(130, 24);
            this.b_grassTypeColour.Text = "Grass type colour...";
            this.b_grassTypeColour.Click += new System.EventHandler(this.b_grassTypeColour_Click);
            this.b_resetZoom.Location = new System.Drawing.Point(140, 58);
            this.b_resetZoom.Name = "b_resetZoom";
            this.b_resetZoom.Size = new System.Drawing.Size(130, 24);
            this.b_resetZoom.Text = "Reset zoom";
            this.b_resetZoom.Click += new System.EventHandler(this.b_resetZoom_Click);
            this.l_feedWedge.Location = new System.Drawing.Point(420, 8);
            this.l_feedWedge.Size = new System.Drawing.Size(140, 20);
            this.l_feedWedge.Text = "Pre / post-graze cover";
            this.nud_preGraze.Location = new System.Drawing.Point(560, 4);
            this.nud_preGraze.Maximum = new decimal(20000);
            this.nud_preGraze.Value = new decimal(3000);
            this.nud_preGraze.Name = "nud_preGraze";
            this.nud_preGraze.Size = new System.Drawing.Size(70, 20);
            this.nud_preGraze.ValueChanged += new System.EventHandler(this.FeedWedge_Changed);
            this.nud_postGraze.Location = new System.Drawing.Point(634, 4);
            this.nud_postGraze.Maximum = new decimal(20000);
            this.nud_postGraze.Value = new decimal(1500);
            this.nud_postGraze.Name = "nud_postGraze";
            this.nud_postGraze.Size = new System.Drawing.Size(70, 20);
            this.nud_postGraze.ValueChanged += new System.EventHandler(this.FeedWedge_Changed);
            this.cb_showFeedWedge.Location = new System.Drawing.Point(420, 30);
            this.cb_showFeedWedge.Name = "cb_showFeedWedge";
            this.cb_showFeedWedge.Size = new System.Drawing.Size(140, 20);
            this.cb_showFeedWedge.Text = "Show feed wedge";
            this.cb_showFeedWedge.CheckedChanged += new System.EventHandler(this.FeedWedge_Changed);
            this.cb_highlightBelow.Location = new System.Drawing.Point(560, 30);
            this.cb_highlightBelow.Name = "cb_highlightBelow";
            this.cb_highlightBelow.Size = new System.Drawing.Size(180, 20);
            this.cb_highlightBelow.Text = "Highlight paddocks below";
            this.cb_highlightBelow.CheckedChanged += new System.EventHandler(this.FeedWedge_Changed);
            this.l_surplusTotal.Location = new System.Drawing.Point(420, 58);
            this.l_surplusTotal.Name = "l_surplusTotal";
            this.l_surplusTotal.Size = new System.Drawing.Size(300, 20);
            // 
            // dgv_rawData
            // 
            this.dgv_rawData.AllowUserToAddRows = false;
            this.dgv_rawData.AllowUserToDeleteRows = false;
            this.dgv_rawData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_rawData.Name = "dgv_rawData";
            this.dgv_rawData.ReadOnly = true;
            this.dgv_rawData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // p_uploadEntry
            // 
            this.p_uploadEntry.Dock = System.Windows.Forms.DockStyle.Top;
            this.p_uploadEntry.Height = 34;
            this.p_uploadEntry.Controls.AddRange(new System.Windows.Forms.Control[] { this.l_uploadEntry, this.nud_paddockNumber, this.t_paddockName, this.nud_paddockArea, this.cb_grassType, this.b_add, this.b_upload });
            this.l_uploadEntry.Location = new System.Drawing.Point(4, 8);
            this.l_uploadEntry.Size = new System.Drawing.Size(150, 20);
            this.l_uploadEntry.Text = "Paddock #, name, area, type";
            this.nud_paddockNumber.Location = new System.Drawing.Point(156, 6);
            this.nud_paddockNumber.Maximum = new decimal(999);
            this.nud_paddockNumber.Name = "nud_paddockNumber";
            this.nud_paddockNumber.Size = new System.Drawing.Size(60, 20);
            this.t_paddockName.Location = new System.Drawing.Point(220, 6);
            this.t_paddockName.MaxLength = 11;
            this.t_paddockName.Name = "t_paddockName";
            this.t_paddockName.Size = new System.Drawing.Size(110, 20);
            this.nud_paddockArea.DecimalPlaces = 1;
            this.nud_paddockArea.Location = new System.Drawing.Point(334, 6);
            this.nud_paddockArea.Maximum = new decimal(9999);
            this.nud_paddockArea.Name = "nud_paddockArea";
            this.nud_paddockArea.Size = new System.Drawing.Size(70, 20);
            this.cb_grassType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_grassType.Items.AddRange(new object[] { "Rye/Clover", "Ryegrass", "Chicory", "Plantain", "Lucerne", "Kikuyu", "Cocksfoot", "Tall Fescue", "Bluegrass", "Timothy" });
            this.cb_grassType.Location = new System.Drawing.Point(408, 6);
            this.cb_grassType.Name = "cb_grassType";
            this.cb_grassType.Size = new System.Drawing.Size(110, 20);
            this.b_add.Location = new System.Drawing.Point(522, 4);
            this.b_add.Name = "b_add";
            this.b_add.Size = new System.Drawing.Size(60, 24);
            this.b_add.Text = "Add";
            this.b_add.Click += new System.EventHandler(this.b_add_Click);
            this.b_upload.Location = new System.Drawing.Point(586, 4);
            this.b_upload.Name = "b_upload";
            this.b_upload.Size = new System.Drawing.Size(80, 24);
            this.b_upload.Text = "Upload";
            this.b_upload.Click += new System.EventHandler(this.b_upload_Click);
            // 
            // dgv_uploadData
            // 
            this.dgv_uploadData.AllowUserToAddRows = false;
            this.dgv_uploadData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_uploadData.Name = "dgv_uploadData";
            this.dgv_uploadData.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_uploadData_CellContentClick);
            // 
            // timer
            // 
            this.timer.Interval = 100;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // bw_firmware
            // 
            this.bw_firmware.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bw_firmware_DoWork);
            // 
            // openHexFileDialog
            // 
            this.openHexFileDialog.Filter = "Intel HEX files (*.hex)|*.hex|All files (*.*)|*.*";
            this.openHexFileDialog.Title = "Choose the firmware file";
            // 
            // GrassTrackForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1100, 650);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "GrassTrackForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "GrassTrack";
            this.Shown += new System.EventHandler(this.GrassTrackForm_Shown);
            this.menuStrip.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem mi_file;
        private System.Windows.Forms.ToolStripMenuItem mi_options;
        private System.Windows.Forms.ToolStripMenuItem mi_exit;
        private System.Windows.Forms.ToolStripMenuItem mi_data;
        private System.Windows.Forms.ToolStripMenuItem mi_download;
        private System.Windows.Forms.ToolStripMenuItem mi_grassMaster;
        private System.Windows.Forms.ToolStripMenuItem mi_firmwareVersion;
        private System.Windows.Forms.ToolStripMenuItem mi_updateFirmware;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel t_gmStatus;
        private System.Windows.Forms.ToolStripStatusLabel t_status;
        private System.Windows.Forms.ToolStripProgressBar statusBar;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.Label l_farmWalks;
        private System.Windows.Forms.ListBox lb_farmWalks;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tp_chart;
        private System.Windows.Forms.TabPage tp_rawData;
        private System.Windows.Forms.TabPage tp_upload;
        private System.Windows.Forms.DataVisualization.Charting.Chart chart;
        private System.Windows.Forms.ContextMenuStrip cm_chart;
        private System.Windows.Forms.ToolStripMenuItem mi_hidePaddock;
        private System.Windows.Forms.ToolStripMenuItem mi_showAllPaddocks;
        private System.Windows.Forms.Panel p_chartFilters;
        private System.Windows.Forms.Label l_dates;
        private System.Windows.Forms.DateTimePicker dtp_startDate;
        private System.Windows.Forms.DateTimePicker dtp_endDate;
        private System.Windows.Forms.Label l_paddocks;
        private System.Windows.Forms.NumericUpDown nud_minPaddock;
        private System.Windows.Forms.NumericUpDown nud_maxPaddock;
        private System.Windows.Forms.CheckedListBox clb_grassTypes;
        private System.Windows.Forms.Button b_grassTypeColour;
        private System.Windows.Forms.Button b_resetZoom;
        private System.Windows.Forms.Label l_feedWedge;
        private System.Windows.Forms.NumericUpDown nud_preGraze;
        private System.Windows.Forms.NumericUpDown nud_postGraze;
        private System.Windows.Forms.CheckBox cb_showFeedWedge;
        private System.Windows.Forms.CheckBox cb_highlightBelow;
        private System.Windows.Forms.Label l_surplusTotal;
        private System.Windows.Forms.DataGridView dgv_rawData;
        private System.Windows.Forms.Panel p_uploadEntry;
        private System.Windows.Forms.Label l_uploadEntry;
        private System.Windows.Forms.NumericUpDown nud_paddockNumber;
        private System.Windows.Forms.TextBox t_paddockName;
        private System.Windows.Forms.NumericUpDown nud_paddockArea;
        private System.Windows.Forms.ComboBox cb_grassType;
        private System.Windows.Forms.Button b_add;
        private System.Windows.Forms.Button b_upload;
        private System.Windows.Forms.DataGridView dgv_uploadData;
        private System.IO.Ports.SerialPort serialPort;
        private System.Windows.Forms.Timer timer;
        private System.ComponentModel.BackgroundWorker bw_firmware;
        private GrassTrack.Chart_Classes.ChartToolTip chartToolTip;
        private System.Windows.Forms.ColorDialog colorDialog;
        private System.Windows.Forms.OpenFileDialog openHexFileDialog;
    }
}
