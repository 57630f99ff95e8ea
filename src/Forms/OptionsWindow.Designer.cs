namespace GrassTrack.Forms
{
    partial class OptionsWindow
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.l_model = new System.Windows.Forms.Label();
            this.cb_model = new System.Windows.Forms.ComboBox();
            this.l_connection = new System.Windows.Forms.Label();
            this.cb_connection = new System.Windows.Forms.ComboBox();
            this.l_port = new System.Windows.Forms.Label();
            this.cb_port = new System.Windows.Forms.ComboBox();
            this.l_units = new System.Windows.Forms.Label();
            this.cb_units = new System.Windows.Forms.ComboBox();
            this.l_chartType = new System.Windows.Forms.Label();
            this.cb_chartType = new System.Windows.Forms.ComboBox();
            this.l_chartOrder = new System.Windows.Forms.Label();
            this.cb_chartOrder = new System.Windows.Forms.ComboBox();
            this.cb_chartInteraction = new System.Windows.Forms.CheckBox();
            this.b_ok = new System.Windows.Forms.Button();
            this.b_cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labels and choices, one row each
            // 
            this.l_model.Location = new System.Drawing.Point(10, 13);
            this.l_model.Size = new System.Drawing.Size(130, 20);
            this.l_model.Text = "GrassMaster model";
            this.cb_model.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_model.Items.AddRange(new object[] { "PRO", "2", "1" });
            this.cb_model.Location = new System.Drawing.Point(145, 10);
            this.cb_model.Name = "cb_model";
            this.cb_model.Size = new System.Drawing.Size(150, 21);
            this.l_connection.Location = new System.Drawing.Point(10, 43);
            this.l_connection.Size = new System.Drawing.Size(130, 20);
            this.l_connection.Text = "Connection";
            this.cb_connection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_connection.Items.AddRange(new object[] { "Automatic", "Manual" });
            this.cb_connection.Location = new System.Drawing.Point(145, 40);
            this.cb_connection.Name = "cb_connection";
            this.cb_connection.Size = new System.Drawing.Size(150, 21);
            this.l_port.Location = new System.Drawing.Point(10, 73);
            this.l_port.Size = new System.Drawing.Size(130, 20);
            this.l_port.Text = "Manual port";
            this.cb_port.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_port.Location = new System.Drawing.Point(145, 70);
            this.cb_port.Name = "cb_port";
            this.cb_port.Size = new System.Drawing.Size(150, 21);
            this.l_units.Location = new System.Drawing.Point(10, 103);
            this.l_units.Size = new System.Drawing.Size(130, 20);
            this.l_units.Text = "Units";
            this.cb_units.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_units.Items.AddRange(new object[] { "kg/ha", "lb/ac" });
            this.cb_units.Location = new System.Drawing.Point(145, 100);
            this.cb_units.Name = "cb_units";
            this.cb_units.Size = new System.Drawing.Size(150, 21);
            this.l_chartType.Location = new System.Drawing.Point(10, 133);
            this.l_chartType.Size = new System.Drawing.Size(130, 20);
            this.l_chartType.Text = "Chart type";
            this.cb_chartType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_chartType.Items.AddRange(new object[] { "Mass per area", "Mass" });
            this.cb_chartType.Location = new System.Drawing.Point(145, 130);
            this.cb_chartType.Name = "cb_chartType";
            this.cb_chartType.Size = new System.Drawing.Size(150, 21);
            this.l_chartOrder.Location = new System.Drawing.Point(10, 163);
            this.l_chartOrder.Size = new System.Drawing.Size(130, 20);
            this.l_chartOrder.Text = "Chart order";
            this.cb_chartOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_chartOrder.Items.AddRange(new object[] { "Grass value", "Paddock number" });
            this.cb_chartOrder.Location = new System.Drawing.Point(145, 160);
            this.cb_chartOrder.Name = "cb_chartOrder";
            this.cb_chartOrder.Size = new System.Drawing.Size(150, 21);
            this.cb_chartInteraction.Location = new System.Drawing.Point(145, 190);
            this.cb_chartInteraction.Name = "cb_chartInteraction";
            this.cb_chartInteraction.Size = new System.Drawing.Size(150, 20);
            this.cb_chartInteraction.Text = "Chart interaction";
            // 
            // b_ok
            // 
            this.b_ok.Location = new System.Drawing.Point(139, 222);
            this.b_ok.Name = "b_ok";
            this.b_ok.Size = new System.Drawing.Size(75, 23);
            this.b_ok.Text = "OK";
            this.b_ok.Click += new System.EventHandler(this.b_ok_Click);
            // 
            // b_cancel
            // 
            this.b_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.b_cancel.Location = new System.Drawing.Point(220, 222);
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Size = new System.Drawing.Size(75, 23);
            this.b_cancel.Text = "Cancel";
            // 
            // OptionsWindow
            // 
            this.AcceptButton = this.b_ok;
            this.CancelButton = this.b_cancel;
            this.ClientSize = new System.Drawing.Size(305, 255);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.l_model, this.cb_model, this.l_connection, this.cb_connection, this.l_port, this.cb_port,
                this.l_units, this.cb_units, this.l_chartType, this.cb_chartType, this.l_chartOrder, this.cb_chartOrder, this.cb_chartInteraction, this.b_ok, this.b_cancel });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label l_model;
        private System.Windows.Forms.ComboBox cb_model;
        private System.Windows.Forms.Label l_connection;
        private System.Windows.Forms.ComboBox cb_connection;
        private System.Windows.Forms.Label l_port;
        private System.Windows.Forms.ComboBox cb_port;
        private System.Windows.Forms.Label l_units;
        private System.Windows.Forms.ComboBox cb_units;
        private System.Windows.Forms.Label l_chartType;
        private System.Windows.Forms.ComboBox cb_chartType;
        private System.Windows.Forms.Label l_chartOrder;
        private System.Windows.Forms.ComboBox cb_chartOrder;
        private System.Windows.Forms.CheckBox cb_chartInteraction;
        private System.Windows.Forms.Button b_ok;
        private System.Windows.Forms.Button b_cancel;
    }
}
