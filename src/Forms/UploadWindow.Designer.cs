namespace GrassTrack.Forms
{
    partial class UploadWindow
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UploadWindow));
            this.b_cancel = new System.Windows.Forms.Button();
            this.statusBar = new System.Windows.Forms.ProgressBar();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.t_status = new RichTextBoxViewOnly();
            this.t_uploadMessage = new RichTextBoxViewOnly();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // b_cancel
            // 
            this.b_cancel.Location = new System.Drawing.Point(55, 84);
            this.b_cancel.Name = "b_cancel";
            this.b_cancel.Size = new System.Drawing.Size(75, 23);
            this.b_cancel.TabIndex = 0;
            this.b_cancel.Text = "Cancel";
            this.b_cancel.UseVisualStyleBackColor = true;
            this.b_cancel.Click += new System.EventHandler(this.b_cancel_Click);
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(6, 35);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(168, 23);
            this.statusBar.TabIndex = 2;
            // 
            // timer
            // 
            this.timer.Interval = 50;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.t_status);
            this.groupBox1.Controls.Add(this.b_cancel);
            this.groupBox1.Controls.Add(this.t_uploadMessage);
            this.groupBox1.Controls.Add(this.statusBar);
            this.groupBox1.Location = new System.Drawing.Point(3, -2);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(1);
            this.groupBox1.Size = new System.Drawing.Size(182, 113);
            this.groupBox1.TabIndex = 17;
            this.groupBox1.TabStop = false;
            // 
            // t_status
            // 
            this.t_status.BackColor = System.Drawing.SystemColors.Control;
            this.t_status.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.t_status.Location = new System.Drawing.Point(72, 63);
            this.t_status.Margin = new System.Windows.Forms.Padding(2);
            this.t_status.Name = "t_status";
            this.t_status.Size = new System.Drawing.Size(45, 16);
            this.t_status.TabIndex = 18;
            this.t_status.Text = "0%";
            // 
            // t_uploadMessage
            // 
            this.t_uploadMessage.BackColor = System.Drawing.SystemColors.Control;
            this.t_uploadMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.t_uploadMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.t_uploadMessage.Location = new System.Drawing.Point(6, 11);
            this.t_uploadMessage.Margin = new System.Windows.Forms.Padding(2);
            this.t_uploadMessage.Name = "t_uploadMessage";
            this.t_uploadMessage.Size = new System.Drawing.Size(168, 15);
            this.t_uploadMessage.TabIndex = 16;
            this.t_uploadMessage.Text = "Uploading...";
            // 
            // UploadWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(188, 115);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UploadWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Upload Paddocks";
            this.Load += new System.EventHandler(this.UploadWindow_Load);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button b_cancel;
        private System.Windows.Forms.ProgressBar statusBar;
        private System.Windows.Forms.Timer timer;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private RichTextBoxViewOnly t_uploadMessage;
        private System.Windows.Forms.GroupBox groupBox1;
        private RichTextBoxViewOnly t_status;
    }
}
