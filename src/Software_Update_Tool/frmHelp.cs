/*
 * Displays a borderless window with one fixed help label that describes the tool's order of work;
 * the constructor builds the controls and keeps the owning form.
 */
namespace SoftwareUpdateTool
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class frmHelp : Form
    {
        private Button btnClose;
        private IContainer components = null;
        private Label lblHelp;
        public frmSUPTool m_parent;

        public frmHelp(frmSUPTool frm1)
        {
            this.InitializeComponent();
            this.m_parent = frm1;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The form has no border or title bar, so this button is its on-screen way to close.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void InitializeComponent()
        {
            this.lblHelp = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblHelp
            // 
            this.lblHelp.Location = new System.Drawing.Point(13, 13);
            this.lblHelp.Name = "lblHelp";
            this.lblHelp.Size = new System.Drawing.Size(520, 300);
            this.lblHelp.TabIndex = 0;
            this.lblHelp.Text = "Work in this order: New -> AD Groups, New -> Collections, Get Schedule, DEPLOY.\r\n\r\n" +
                "New -> AD Groups creates, under the Starting OU, the maintenance window groups of the template: ttt-SCCM ttt-nn-nnnn-nnnn " +
                "(site, environment PRD or NPD, day, start time, end time) for each window, and ttt-SCCM ttt-nn-NoReboot, for the 14 days " +
                "nn counted from patch Sunday (01 is patch Sunday, the Sunday after patch Tuesday), and the exception group. Members of the " +
                "exception group are left out of every collection.\r\n\r\n" +
                "Find Maintenance Window Groups lists the groups; tick No Reboot to list the NoReboot groups instead.\r\n\r\n" +
                "New -> Collections creates a collection for each listed group, tied to it by a query. With Options -> Dual Environment, " +
                "NPD collections are created from week 1 (WK1, WK2) and PRD collections from week 3 (WK3, WK4); without it every " +
                "collection starts at week 1.\r\n\r\n" +
                "Find Software Update Groups lists the update groups whose names end in _MSUpdates.\r\n\r\n" +
                "Patch Month picks the month whose patch Sunday the schedule counts from. Get Schedule shows the deployments of the " +
                "selected update group to all AD groups, or to the selected ones; DEPLOY creates them, with maintenance windows when " +
                "Options -> Add Maintenance Windows is ticked.";
            // 
            // btnClose
            // 
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Location = new System.Drawing.Point(468, 322);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(65, 26);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frmHelp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.RoyalBlue;
            this.ClientSize = new System.Drawing.Size(548, 360);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblHelp);
            this.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmHelp";
            this.Text = "Help";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
