namespace SoftwareUpdateTool
{
    partial class frmSUPTool
    {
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSUPTool));
            this.btnCheckScript = new System.Windows.Forms.Button();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.cCollName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cADName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cSUG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cDeploymentAvailable = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cStartTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.btnRunScript = new System.Windows.Forms.Button();
            this.txtSiteCode = new System.Windows.Forms.TextBox();
            this.lblSiteServer = new System.Windows.Forms.Label();
            this.lblSiteCode = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblUser = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.txtUser = new System.Windows.Forms.TextBox();
            this.txtConnInfo = new System.Windows.Forms.TextBox();
            this.lblConnInfo = new System.Windows.Forms.Label();
            this.lblExceptionGrp = new System.Windows.Forms.Label();
            this.cboSiteServer = new System.Windows.Forms.ComboBox();
            this.lstSUGs = new System.Windows.Forms.ListBox();
            this.lstADGroups = new System.Windows.Forms.ListBox();
            this.txtOU = new System.Windows.Forms.TextBox();
            this.btnFindGroups = new System.Windows.Forms.Button();
            this.btnFindSUGs = new System.Windows.Forms.Button();
            this.lblOU = new System.Windows.Forms.Label();
            this.txtDomain = new System.Windows.Forms.TextBox();
            this.lblDomain = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aDGroupsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collectionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.allowInstallRebbotOutsideMaintenanceWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dualEnvironmentToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.addMaintenanceWindowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearAllMaintenanceWindowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lblINFO = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.chkNoReboot = new System.Windows.Forms.CheckBox();
            this.directoryEntry1 = new System.DirectoryServices.DirectoryEntry();
            this.chkSavePW = new System.Windows.Forms.CheckBox();
            this.lstPatchMonth = new System.Windows.Forms.ListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnDeselect = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.txtInfo = new System.Windows.Forms.TextBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblUpdateCount = new System.Windows.Forms.Label();
            this.lblCount = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCheckScript
            // 
            this.btnCheckScript.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCheckScript.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCheckScript.Location = new System.Drawing.Point(11, 408);
            this.btnCheckScript.Name = "btnCheckScript";
            this.btnCheckScript.Size = new System.Drawing.Size(215, 34);
            this.btnCheckScript.TabIndex = 4;
            this.btnCheckScript.Text = "Get Schedule";
            this.btnCheckScript.UseVisualStyleBackColor = false;
            this.btnCheckScript.Click += new System.EventHandler(this.btnCheckScript_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView1.BackgroundColor = System.Drawing.Color.SteelBlue;
            this.dataGridView1.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.MidnightBlue;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.cCollName,
            this.cADName,
            this.cSUG,
            this.cDeploymentAvailable,
            this.cStartTime});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dataGridView1.Location = new System.Drawing.Point(237, 300);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(923, 400);
            this.dataGridView1.TabIndex = 6;
            // 
            // cCollName
            // 
            this.cCollName.HeaderText = "Collection Name";
            this.cCollName.Name = "cCollName";
            this.cCollName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            this.cCollName.Width = 300;
            // 
            // cADName
            // 
            this.cADName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.cADName.HeaderText = "AD Group Name";
            this.cADName.Name = "cADName";
            this.cADName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // cSUG
            // 
            this.cSUG.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.cSUG.HeaderText = "Software Update Group Name";
            this.cSUG.Name = "cSUG";
            this.cSUG.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // cDeploymentAvailable
            // 
            this.cDeploymentAvailable.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.cDeploymentAvailable.HeaderText = "Available Time";
            this.cDeploymentAvailable.Name = "cDeploymentAvailable";
            this.cDeploymentAvailable.ReadOnly = true;
            // 
            // cStartTime
            // 
            this.cStartTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.cStartTime.HeaderText = "Start Time";
            this.cStartTime.Name = "cStartTime";
            this.cStartTime.ReadOnly = true;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // btnRunScript
            // 
            this.btnRunScript.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Maroon;
            this.btnRunScript.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRunScript.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRunScript.Location = new System.Drawing.Point(11, 449);
            this.btnRunScript.Name = "btnRunScript";
            this.btnRunScript.Size = new System.Drawing.Size(215, 47);
            this.btnRunScript.TabIndex = 8;
            this.btnRunScript.Text = "DEPLOY";
            this.btnRunScript.UseVisualStyleBackColor = false;
            this.btnRunScript.Click += new System.EventHandler(this.btnRunScript_Click);
            // 
            // txtSiteCode
            // 
            this.txtSiteCode.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSiteCode.Location = new System.Drawing.Point(16, 194);
            this.txtSiteCode.Name = "txtSiteCode";
            this.txtSiteCode.Size = new System.Drawing.Size(61, 36);
            this.txtSiteCode.TabIndex = 10;
            this.txtSiteCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblSiteServer
            // 
            this.lblSiteServer.AutoSize = true;
            this.lblSiteServer.Location = new System.Drawing.Point(13, 123);
            this.lblSiteServer.Name = "lblSiteServer";
            this.lblSiteServer.Size = new System.Drawing.Size(129, 29);
            this.lblSiteServer.TabIndex = 11;
            this.lblSiteServer.Text = "Site Server";
            // 
            // lblSiteCode
            // 
            this.lblSiteCode.AutoSize = true;
            this.lblSiteCode.Location = new System.Drawing.Point(14, 173);
            this.lblSiteCode.Name = "lblSiteCode";
            this.lblSiteCode.Size = new System.Drawing.Size(113, 29);
            this.lblSiteCode.TabIndex = 12;
            this.lblSiteCode.Text = "Site Code";
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(16, 74);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(114, 29);
            this.lblPassword.TabIndex = 17;
            this.lblPassword.Text = "Password";
            // 
            // lblUser
            // 
            this.lblUser.AutoSize = true;
            this.lblUser.Location = new System.Drawing.Point(16, 26);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(62, 29);
            this.lblUser.TabIndex = 16;
            this.lblUser.Text = "User";
            // 
            // txtPassword
            // 
            this.txtPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtPassword.Location = new System.Drawing.Point(16, 95);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(108, 36);
            this.txtPassword.TabIndex = 15;
            this.txtPassword.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
            // 
            // txtUser
            // 
            this.txtUser.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtUser.Location = new System.Drawing.Point(16, 46);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new System.Drawing.Size(151, 36);
            this.txtUser.TabIndex = 14;
            this.txtUser.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtConnInfo
            // 
            this.txtConnInfo.BackColor = System.Drawing.Color.Black;
            this.txtConnInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtConnInfo.Location = new System.Drawing.Point(16, 240);
            this.txtConnInfo.Multiline = true;
            this.txtConnInfo.Name = "txtConnInfo";
            this.txtConnInfo.Size = new System.Drawing.Size(202, 43);
            this.txtConnInfo.TabIndex = 18;
            // 
            // lblConnInfo
            // 
            this.lblConnInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lblConnInfo.AutoSize = true;
            this.lblConnInfo.Location = new System.Drawing.Point(19, 220);
            this.lblConnInfo.Name = "lblConnInfo";
            this.lblConnInfo.Size = new System.Drawing.Size(180, 29);
            this.lblConnInfo.TabIndex = 19;
            this.lblConnInfo.Text = "Connection Info";
            // 
            // lblExceptionGrp
            // 
            this.lblExceptionGrp.AutoSize = true;
            this.lblExceptionGrp.Location = new System.Drawing.Point(760, 5);
            this.lblExceptionGrp.Name = "lblExceptionGrp";
            this.lblExceptionGrp.Size = new System.Drawing.Size(108, 29);
            this.lblExceptionGrp.TabIndex = 21;
            this.lblExceptionGrp.Text = "[GROUP]";
            // 
            // cboSiteServer
            // 
            this.cboSiteServer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cboSiteServer.FormattingEnabled = true;
            this.cboSiteServer.Items.AddRange(new object[] {
            "siteserver01.example",
            "siteserver02.example",
            "siteserver03.example",
            "siteserver04.example"});
            this.cboSiteServer.Location = new System.Drawing.Point(16, 143);
            this.cboSiteServer.Name = "cboSiteServer";
            this.cboSiteServer.Size = new System.Drawing.Size(152, 37);
            this.cboSiteServer.TabIndex = 23;
            this.cboSiteServer.SelectedIndexChanged += new System.EventHandler(this.cboSiteServer_SelectedIndexChanged);
            this.cboSiteServer.MouseLeave += new System.EventHandler(this.cboSiteServer_SelectedIndexChanged);
            // 
            // lstSUGs
            // 
            this.lstSUGs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lstSUGs.FormattingEnabled = true;
            this.lstSUGs.ItemHeight = 29;
            this.lstSUGs.Location = new System.Drawing.Point(304, 56);
            this.lstSUGs.Name = "lstSUGs";
            this.lstSUGs.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstSUGs.Size = new System.Drawing.Size(337, 176);
            this.lstSUGs.TabIndex = 24;
            // 
            // lstADGroups
            // 
            this.lstADGroups.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lstADGroups.FormattingEnabled = true;
            this.lstADGroups.ItemHeight = 29;
            this.lstADGroups.Location = new System.Drawing.Point(764, 56);
            this.lstADGroups.Name = "lstADGroups";
            this.lstADGroups.Size = new System.Drawing.Size(400, 176);
            this.lstADGroups.TabIndex = 25;
            // 
            // txtOU
            // 
            this.txtOU.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtOU.Font = new System.Drawing.Font("Segoe UI", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtOU.Location = new System.Drawing.Point(764, 28);
            this.txtOU.Name = "txtOU";
            this.txtOU.Size = new System.Drawing.Size(400, 31);
            this.txtOU.TabIndex = 26;
            this.txtOU.Text = "OU=SCCM Maintenance Windows,OU=SCCM Groups";
            this.txtOU.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtOU.TextChanged += new System.EventHandler(this.txtOU_TextChanged);
            // 
            // btnFindGroups
            // 
            this.btnFindGroups.Location = new System.Drawing.Point(651, 60);
            this.btnFindGroups.Name = "btnFindGroups";
            this.btnFindGroups.Size = new System.Drawing.Size(102, 66);
            this.btnFindGroups.TabIndex = 27;
            this.btnFindGroups.Text = "Find Maintenance Window Groups";
            this.btnFindGroups.UseVisualStyleBackColor = false;
            this.btnFindGroups.Click += new System.EventHandler(this.btnFindGroups_Click);
            // 
            // btnFindSUGs
            // 
            this.btnFindSUGs.Location = new System.Drawing.Point(212, 58);
            this.btnFindSUGs.Name = "btnFindSUGs";
            this.btnFindSUGs.Size = new System.Drawing.Size(86, 66);
            this.btnFindSUGs.TabIndex = 28;
            this.btnFindSUGs.Text = "Find Software Update Groups";
            this.btnFindSUGs.UseVisualStyleBackColor = false;
            this.btnFindSUGs.Click += new System.EventHandler(this.btnFindSUGs_Click);
            // 
            // lblOU
            // 
            this.lblOU.AutoSize = true;
            this.lblOU.Location = new System.Drawing.Point(664, 31);
            this.lblOU.Name = "lblOU";
            this.lblOU.Size = new System.Drawing.Size(136, 29);
            this.lblOU.TabIndex = 29;
            this.lblOU.Text = "Starting OU";
            // 
            // txtDomain
            // 
            this.txtDomain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtDomain.Location = new System.Drawing.Point(304, 22);
            this.txtDomain.Name = "txtDomain";
            this.txtDomain.Size = new System.Drawing.Size(337, 36);
            this.txtDomain.TabIndex = 30;
            this.txtDomain.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblDomain
            // 
            this.lblDomain.AutoSize = true;
            this.lblDomain.Location = new System.Drawing.Point(234, 25);
            this.lblDomain.Name = "lblDomain";
            this.lblDomain.Size = new System.Drawing.Size(93, 29);
            this.lblDomain.TabIndex = 31;
            this.lblDomain.Text = "Domain";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(307, 274);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(853, 17);
            this.progressBar1.TabIndex = 34;
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 10000;
            this.toolTip1.InitialDelay = 1000;
            this.toolTip1.ReshowDelay = 100;
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.Color.SteelBlue;
            this.menuStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.helpToolStripMenuItem,
            this.optionsToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(271, 40);
            this.menuStrip1.TabIndex = 37;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aDGroupsToolStripMenuItem,
            this.collectionsToolStripMenuItem});
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(75, 36);
            this.newToolStripMenuItem.Text = "New";
            // 
            // aDGroupsToolStripMenuItem
            // 
            this.aDGroupsToolStripMenuItem.Name = "aDGroupsToolStripMenuItem";
            this.aDGroupsToolStripMenuItem.Size = new System.Drawing.Size(207, 36);
            this.aDGroupsToolStripMenuItem.Text = "AD Groups";
            this.aDGroupsToolStripMenuItem.Click += new System.EventHandler(this.aDGroupsToolStripMenuItem_Click);
            // 
            // collectionsToolStripMenuItem
            // 
            this.collectionsToolStripMenuItem.Name = "collectionsToolStripMenuItem";
            this.collectionsToolStripMenuItem.Size = new System.Drawing.Size(207, 36);
            this.collectionsToolStripMenuItem.Text = "Collections";
            this.collectionsToolStripMenuItem.Click += new System.EventHandler(this.collectionsToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem,
            this.helpToolStripMenuItem1});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(77, 36);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(155, 36);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem1
            // 
            this.helpToolStripMenuItem1.Name = "helpToolStripMenuItem1";
            this.helpToolStripMenuItem1.Size = new System.Drawing.Size(155, 36);
            this.helpToolStripMenuItem1.Text = "Help";
            this.helpToolStripMenuItem1.Click += new System.EventHandler(this.helpToolStripMenuItem1_Click);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.allowInstallRebbotOutsideMaintenanceWindowToolStripMenuItem,
            this.dualEnvironmentToolStripMenuItem1,
            this.addMaintenanceWindowsToolStripMenuItem,
            this.clearAllMaintenanceWindowsToolStripMenuItem});
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(111, 36);
            this.optionsToolStripMenuItem.Text = "Options";
            // 
            // allowInstallRebbotOutsideMaintenanceWindowToolStripMenuItem
            // 
            this.allowInstallRebbotOutsideMaintenanceWindowToolStripMenuItem.CheckOnClick = true;
            this.allowInstallRebbotOutsideMaintenanceWindowToolStripMenuItem.Name = "allowInstallRebbotOutsideMaintenanceWindowToolStripMenuItem";
            this.allowInstallRebbotOutsideMaintenanceWindowToolStripMenuItem.Size = new System.Drawing.Size(662, 36);
            this.allowInstallRebbotOutsideMaintenanceWindowToolStripMenuItem.Text = "Allow install and reboot outside maintenance window";
            // 
            // dualEnvironmentToolStripMenuItem1
            // 
            this.dualEnvironmentToolStripMenuItem1.Checked = true;
            this.dualEnvironmentToolStripMenuItem1.CheckOnClick = true;
            this.dualEnvironmentToolStripMenuItem1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.dualEnvironmentToolStripMenuItem1.Name = "dualEnvironmentToolStripMenuItem1";
            this.dualEnvironmentToolStripMenuItem1.Size = new System.Drawing.Size(662, 36);
            this.dualEnvironmentToolStripMenuItem1.Text = "Dual Environment";
            this.dualEnvironmentToolStripMenuItem1.Click += new System.EventHandler(this.dualEnvironmentToolStripMenuItem1_Click);
            // 
            // addMaintenanceWindowsToolStripMenuItem
            // 
            this.addMaintenanceWindowsToolStripMenuItem.CheckOnClick = true;
            this.addMaintenanceWindowsToolStripMenuItem.Name = "addMaintenanceWindowsToolStripMenuItem";
            this.addMaintenanceWindowsToolStripMenuItem.Size = new System.Drawing.Size(662, 36);
            this.addMaintenanceWindowsToolStripMenuItem.Text = "Add Maintenance Windows";
            this.addMaintenanceWindowsToolStripMenuItem.Click += new System.EventHandler(this.addMaintenanceWindowsToolStripMenuItem_Click);
            // 
            // clearAllMaintenanceWindowsToolStripMenuItem
            // 
            this.clearAllMaintenanceWindowsToolStripMenuItem.Name = "clearAllMaintenanceWindowsToolStripMenuItem";
            this.clearAllMaintenanceWindowsToolStripMenuItem.Size = new System.Drawing.Size(662, 36);
            this.clearAllMaintenanceWindowsToolStripMenuItem.Text = "Clear All Maintenance Windows";
            this.clearAllMaintenanceWindowsToolStripMenuItem.Click += new System.EventHandler(this.clearAllMaintenanceWindowsToolStripMenuItem_Click);
            // 
            // lblINFO
            // 
            this.lblINFO.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lblINFO.AutoSize = true;
            this.lblINFO.Location = new System.Drawing.Point(16, 292);
            this.lblINFO.Name = "lblINFO";
            this.lblINFO.Size = new System.Drawing.Size(137, 29);
            this.lblINFO.TabIndex = 38;
            this.lblINFO.Text = "Information";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(653, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(210, 29);
            this.label1.TabIndex = 39;
            this.label1.Text = "Exception Group : ";
            // 
            // chkNoReboot
            // 
            this.chkNoReboot.AutoSize = true;
            this.chkNoReboot.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkNoReboot.Location = new System.Drawing.Point(651, 132);
            this.chkNoReboot.Name = "chkNoReboot";
            this.chkNoReboot.Size = new System.Drawing.Size(152, 33);
            this.chkNoReboot.TabIndex = 40;
            this.chkNoReboot.Text = "No Reboot";
            this.chkNoReboot.UseVisualStyleBackColor = true;
            // 
            // chkSavePW
            // 
            this.chkSavePW.AutoSize = true;
            this.chkSavePW.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkSavePW.Location = new System.Drawing.Point(130, 99);
            this.chkSavePW.Name = "chkSavePW";
            this.chkSavePW.Size = new System.Drawing.Size(91, 33);
            this.chkSavePW.TabIndex = 42;
            this.chkSavePW.Text = "Save";
            this.chkSavePW.UseVisualStyleBackColor = true;
            this.chkSavePW.CheckedChanged += new System.EventHandler(this.chkSavePW_CheckedChanged);
            // 
            // lstPatchMonth
            // 
            this.lstPatchMonth.FormattingEnabled = true;
            this.lstPatchMonth.ItemHeight = 29;
            this.lstPatchMonth.Items.AddRange(new object[] {
            "January",
            "February",
            "March",
            "April",
            "May",
            "June",
            "July",
            "August",
            "September",
            "October",
            "November",
            "December"});
            this.lstPatchMonth.Location = new System.Drawing.Point(143, 523);
            this.lstPatchMonth.Name = "lstPatchMonth";
            this.lstPatchMonth.Size = new System.Drawing.Size(75, 149);
            this.lstPatchMonth.TabIndex = 0;
            this.lstPatchMonth.SelectedValueChanged += new System.EventHandler(this.lstPatchMonth_SelectedValueChanged);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(136, 503);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(145, 29);
            this.label2.TabIndex = 44;
            this.label2.Text = "Patch Month";
            // 
            // btnDeselect
            // 
            this.btnDeselect.Location = new System.Drawing.Point(651, 160);
            this.btnDeselect.Name = "btnDeselect";
            this.btnDeselect.Size = new System.Drawing.Size(102, 33);
            this.btnDeselect.TabIndex = 46;
            this.btnDeselect.Text = "Deselect";
            this.btnDeselect.UseVisualStyleBackColor = false;
            this.btnDeselect.Click += new System.EventHandler(this.btnDeselect_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(224, 274);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(128, 29);
            this.label3.TabIndex = 47;
            this.label3.Text = "PROGRESS";
            // 
            // txtInfo
            // 
            this.txtInfo.BackColor = System.Drawing.Color.Black;
            this.txtInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtInfo.Location = new System.Drawing.Point(16, 316);
            this.txtInfo.Multiline = true;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.Size = new System.Drawing.Size(202, 88);
            this.txtInfo.TabIndex = 11;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::SoftwareUpdateTool.Properties.Resources.SCCMImage1;
            this.pictureBox1.Location = new System.Drawing.Point(6, 510);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(133, 189);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 48;
            this.pictureBox1.TabStop = false;
            // 
            // lblUpdateCount
            // 
            this.lblUpdateCount.AutoSize = true;
            this.lblUpdateCount.Location = new System.Drawing.Point(653, 196);
            this.lblUpdateCount.Name = "lblUpdateCount";
            this.lblUpdateCount.Size = new System.Drawing.Size(158, 29);
            this.lblUpdateCount.TabIndex = 50;
            this.lblUpdateCount.Text = "Update Count";
            // 
            // lblCount
            // 
            this.lblCount.AutoSize = true;
            this.lblCount.Location = new System.Drawing.Point(688, 220);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new System.Drawing.Size(39, 29);
            this.lblCount.TabIndex = 51;
            this.lblCount.Text = "[ ]";
            // 
            // frmSUPTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(13F, 29F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.SteelBlue;
            this.ClientSize = new System.Drawing.Size(1176, 706);
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.lblUpdateCount);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnDeselect);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lstPatchMonth);
            this.Controls.Add(this.chkSavePW);
            this.Controls.Add(this.chkNoReboot);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblINFO);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.lblDomain);
            this.Controls.Add(this.txtDomain);
            this.Controls.Add(this.lblOU);
            this.Controls.Add(this.btnFindSUGs);
            this.Controls.Add(this.btnFindGroups);
            this.Controls.Add(this.txtOU);
            this.Controls.Add(this.lstADGroups);
            this.Controls.Add(this.lstSUGs);
            this.Controls.Add(this.txtInfo);
            this.Controls.Add(this.cboSiteServer);
            this.Controls.Add(this.lblExceptionGrp);
            this.Controls.Add(this.lblConnInfo);
            this.Controls.Add(this.txtConnInfo);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.txtUser);
            this.Controls.Add(this.lblSiteCode);
            this.Controls.Add(this.lblSiteServer);
            this.Controls.Add(this.txtSiteCode);
            this.Controls.Add(this.btnRunScript);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.btnCheckScript);
            this.Controls.Add(this.menuStrip1);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "frmSUPTool";
            this.Text = "Software Update Tool";
            this.Load += new System.EventHandler(this.frmSUPTool_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnCheckScript;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Button btnRunScript;
        private System.Windows.Forms.TextBox txtSiteCode;
        private System.Windows.Forms.Label lblSiteServer;
        private System.Windows.Forms.Label lblSiteCode;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.TextBox txtUser;
        private System.Windows.Forms.Label lblConnInfo;
        private System.Windows.Forms.Label lblExceptionGrp;
        private System.Windows.Forms.ComboBox cboSiteServer;
        private System.Windows.Forms.ListBox lstSUGs;
        private System.Windows.Forms.ListBox lstADGroups;
        private System.Windows.Forms.TextBox txtOU;
        private System.Windows.Forms.Button btnFindGroups;
        private System.Windows.Forms.Button btnFindSUGs;
        private System.Windows.Forms.Label lblOU;
        private System.Windows.Forms.TextBox txtDomain;
        private System.Windows.Forms.Label lblDomain;
        public  System.Windows.Forms.DataGridView dataGridView1;
        public System.Windows.Forms.TextBox txtConnInfo;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aDGroupsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem collectionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.Label lblINFO;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkNoReboot;
        private System.DirectoryServices.DirectoryEntry directoryEntry1;
        private System.Windows.Forms.CheckBox chkSavePW;
        private System.Windows.Forms.ListBox lstPatchMonth;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnDeselect;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox pictureBox1;
        public System.Windows.Forms.TextBox txtInfo;
        private System.Windows.Forms.Label lblUpdateCount;
        private System.Windows.Forms.Label lblCount;
        private System.Windows.Forms.DataGridViewTextBoxColumn cCollName;
        private System.Windows.Forms.DataGridViewTextBoxColumn cADName;
        private System.Windows.Forms.DataGridViewTextBoxColumn cSUG;
        private System.Windows.Forms.DataGridViewTextBoxColumn cDeploymentAvailable;
        private System.Windows.Forms.DataGridViewTextBoxColumn cStartTime;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem allowInstallRebbotOutsideMaintenanceWindowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dualEnvironmentToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem addMaintenanceWindowsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearAllMaintenanceWindowsToolStripMenuItem;


    }
}
