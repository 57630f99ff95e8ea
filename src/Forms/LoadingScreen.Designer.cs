namespace GrassTrack.Forms
{
    partial class LoadingScreen
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.l_name = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox (a blank placeholder image)
            // 
            this.pictureBox.Image = new System.Drawing.Bitmap(280, 120);
            this.pictureBox.Location = new System.Drawing.Point(10, 10);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(280, 120);
            // 
            // l_name
            // 
            this.l_name.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F);
            this.l_name.Location = new System.Drawing.Point(10, 135);
            this.l_name.Name = "l_name";
            this.l_name.Size = new System.Drawing.Size(280, 40);
            this.l_name.Text = "GrassTrack";
            this.l_name.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // LoadingScreen
            // 
            this.ClientSize = new System.Drawing.Size(300, 185);
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.l_name);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "LoadingScreen";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "GrassTrack";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.Label l_name;
    }
}
