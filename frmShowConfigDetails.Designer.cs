namespace Zentadex
{
    partial class frmShowConfigDetails
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmShowConfigDetails));
            this.TitleBarContainer = new System.Windows.Forms.Panel();
            this.TitleBarLabelCaptionText = new System.Windows.Forms.Label();
            this.TitleBarButtonMinimize = new System.Windows.Forms.Label();
            this.TitleBarButtonMaximizeRestore = new System.Windows.Forms.Label();
            this.TitleBarButtonExit = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtDefaultIMP = new System.Windows.Forms.TextBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.dgvProviders = new System.Windows.Forms.DataGridView();
            this.refreshTimer = new System.Windows.Forms.Timer(this.components);
            this.clmName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmActive = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TitleBarContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProviders)).BeginInit();
            this.SuspendLayout();
            // 
            // TitleBarContainer
            // 
            this.TitleBarContainer.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.TitleBarContainer.Controls.Add(this.TitleBarLabelCaptionText);
            this.TitleBarContainer.Controls.Add(this.TitleBarButtonMinimize);
            this.TitleBarContainer.Controls.Add(this.TitleBarButtonMaximizeRestore);
            this.TitleBarContainer.Controls.Add(this.TitleBarButtonExit);
            this.TitleBarContainer.Dock = System.Windows.Forms.DockStyle.Top;
            this.TitleBarContainer.Location = new System.Drawing.Point(0, 0);
            this.TitleBarContainer.Margin = new System.Windows.Forms.Padding(0);
            this.TitleBarContainer.Name = "TitleBarContainer";
            this.TitleBarContainer.Size = new System.Drawing.Size(670, 30);
            this.TitleBarContainer.TabIndex = 1;
            // 
            // TitleBarLabelCaptionText
            // 
            this.TitleBarLabelCaptionText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.TitleBarLabelCaptionText.AutoSize = true;
            this.TitleBarLabelCaptionText.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TitleBarLabelCaptionText.Location = new System.Drawing.Point(12, 9);
            this.TitleBarLabelCaptionText.Name = "TitleBarLabelCaptionText";
            this.TitleBarLabelCaptionText.Size = new System.Drawing.Size(130, 15);
            this.TitleBarLabelCaptionText.TabIndex = 3;
            this.TitleBarLabelCaptionText.Text = "Busylight for MS Teams";
            // 
            // TitleBarButtonMinimize
            // 
            this.TitleBarButtonMinimize.Dock = System.Windows.Forms.DockStyle.Right;
            this.TitleBarButtonMinimize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.TitleBarButtonMinimize.Font = new System.Drawing.Font("Arial Narrow", 15F);
            this.TitleBarButtonMinimize.Image = ((System.Drawing.Image)(resources.GetObject("TitleBarButtonMinimize.Image")));
            this.TitleBarButtonMinimize.Location = new System.Drawing.Point(535, 0);
            this.TitleBarButtonMinimize.Margin = new System.Windows.Forms.Padding(0);
            this.TitleBarButtonMinimize.Name = "TitleBarButtonMinimize";
            this.TitleBarButtonMinimize.Size = new System.Drawing.Size(45, 30);
            this.TitleBarButtonMinimize.TabIndex = 2;
            this.TitleBarButtonMinimize.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.TitleBarButtonMinimize.Visible = false;
            // 
            // TitleBarButtonMaximizeRestore
            // 
            this.TitleBarButtonMaximizeRestore.Dock = System.Windows.Forms.DockStyle.Right;
            this.TitleBarButtonMaximizeRestore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.TitleBarButtonMaximizeRestore.Font = new System.Drawing.Font("Arial Narrow", 15F);
            this.TitleBarButtonMaximizeRestore.Image = ((System.Drawing.Image)(resources.GetObject("TitleBarButtonMaximizeRestore.Image")));
            this.TitleBarButtonMaximizeRestore.Location = new System.Drawing.Point(580, 0);
            this.TitleBarButtonMaximizeRestore.Margin = new System.Windows.Forms.Padding(0);
            this.TitleBarButtonMaximizeRestore.Name = "TitleBarButtonMaximizeRestore";
            this.TitleBarButtonMaximizeRestore.Size = new System.Drawing.Size(45, 30);
            this.TitleBarButtonMaximizeRestore.TabIndex = 1;
            this.TitleBarButtonMaximizeRestore.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.TitleBarButtonMaximizeRestore.Visible = false;
            // 
            // TitleBarButtonExit
            // 
            this.TitleBarButtonExit.Dock = System.Windows.Forms.DockStyle.Right;
            this.TitleBarButtonExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.TitleBarButtonExit.Font = new System.Drawing.Font("Arial Narrow", 15F);
            this.TitleBarButtonExit.Image = ((System.Drawing.Image)(resources.GetObject("TitleBarButtonExit.Image")));
            this.TitleBarButtonExit.Location = new System.Drawing.Point(625, 0);
            this.TitleBarButtonExit.Margin = new System.Windows.Forms.Padding(0);
            this.TitleBarButtonExit.Name = "TitleBarButtonExit";
            this.TitleBarButtonExit.Size = new System.Drawing.Size(45, 30);
            this.TitleBarButtonExit.TabIndex = 0;
            this.TitleBarButtonExit.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(70, 303);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(98, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Default IM Provider";
            // 
            // txtDefaultIMP
            // 
            this.txtDefaultIMP.Location = new System.Drawing.Point(174, 300);
            this.txtDefaultIMP.Name = "txtDefaultIMP";
            this.txtDefaultIMP.Size = new System.Drawing.Size(233, 20);
            this.txtDefaultIMP.TabIndex = 4;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(567, 404);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // dgvProviders
            // 
            this.dgvProviders.AllowUserToAddRows = false;
            this.dgvProviders.AllowUserToDeleteRows = false;
            this.dgvProviders.BackgroundColor = System.Drawing.Color.White;
            this.dgvProviders.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvProviders.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmName,
            this.clmActive});
            this.dgvProviders.Location = new System.Drawing.Point(131, 52);
            this.dgvProviders.Name = "dgvProviders";
            this.dgvProviders.ReadOnly = true;
            this.dgvProviders.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvProviders.Size = new System.Drawing.Size(347, 205);
            this.dgvProviders.TabIndex = 6;
            // 
            // refreshTimer
            // 
            this.refreshTimer.Interval = 500;
            this.refreshTimer.Tick += new System.EventHandler(this.refreshTimer_Tick);
            // 
            // clmName
            // 
            this.clmName.DataPropertyName = "name";
            this.clmName.HeaderText = "IM Provider";
            this.clmName.Name = "clmName";
            this.clmName.ReadOnly = true;
            this.clmName.Width = 200;
            // 
            // clmActive
            // 
            this.clmActive.DataPropertyName = "upandrunning";
            this.clmActive.HeaderText = "Active";
            this.clmActive.Name = "clmActive";
            this.clmActive.ReadOnly = true;
            // 
            // frmShowConfigDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.ClientSize = new System.Drawing.Size(670, 450);
            this.Controls.Add(this.dgvProviders);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.txtDefaultIMP);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.TitleBarContainer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmShowConfigDetails";
            this.Text = "frmShowConfigDetails";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmShowConfigDetails_FormClosing);
            this.Shown += new System.EventHandler(this.frmShowConfigDetails_Shown);
            this.TitleBarContainer.ResumeLayout(false);
            this.TitleBarContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProviders)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel TitleBarContainer;
        private System.Windows.Forms.Label TitleBarLabelCaptionText;
        private System.Windows.Forms.Label TitleBarButtonMinimize;
        private System.Windows.Forms.Label TitleBarButtonMaximizeRestore;
        private System.Windows.Forms.Label TitleBarButtonExit;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtDefaultIMP;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.DataGridView dgvProviders;
        private System.Windows.Forms.Timer refreshTimer;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmName;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmActive;
    }
}
