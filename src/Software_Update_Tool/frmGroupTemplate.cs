/*
 * A borderless dialog collects up to three time-window rows plus an exception group, shows preview
 * names built from them, and stores the values as strings under one subkey of HKEY_CURRENT_USER.
 * On load, getRegValue fills the boxes, and their change handlers rebuild the preview and unlock
 * later rows. Row 2's time boxes unlock once all four row-1 boxes are filled, and row 3's unlock
 * once both row-2 times are filled. Apply writes the fields back through setRegValue and closes.
 * Clear deletes the stored values and relocks rows 2 and 3. Cancel sets the parent's abort flag.
 */
namespace SoftwareUpdateTool
{
    using Microsoft.Win32;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    public class frmGroupTemplate : Form
    {
        private Button btnApplyTemplate;
        private Button btnCancel;
        private Button btnClear;
        private IContainer components = null;
        private Label label1;
        private Label label10;
        private Label label11;
        private Label label12;
        private Label label13;
        private Label label14;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label label8;
        private Label label9;
        /// <summary>
        /// Preview rebuilt from row 1 as SITE-SCCM ENV-01-START-END in upper case, e.g. "abc",
        /// "prd", "0100", "0300" gives "ABC-SCCM PRD-01-0100-0300".
        /// </summary>
        private Label lblExample;
        /// <summary>
        /// Its text is both displayed and stored as NOREBOOT. It is set when focus leaves the
        /// environment box and restored from the registry on load.
        /// </summary>
        private Label lblNoReboot;
        /// <summary>
        /// Only its abort flag is used here, set by Cancel.
        /// </summary>
        public frmSUPTool m_parent;
        private TextBox txtEndTime1;
        private TextBox txtEndTime2;
        private TextBox txtEndTime3;
        private TextBox txtEnv1;
        private TextBox txtEnv2;
        private TextBox txtEnv3;
        private TextBox txtException;
        private TextBox txtSC1;
        private TextBox txtSC2;
        private TextBox txtSC3;
        private TextBox txtStTime1;
        private TextBox txtStTime2;
        private TextBox txtStTime3;

        /// <summary>
        /// The controls must exist before the Load handler writes registry values into them, so
        /// InitializeComponent runs before anything else.
        /// </summary>
        public frmGroupTemplate(frmSUPTool frm1)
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

        private void btnApplyTemplate_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            // Only row 1 and the exception group are required. Row 2 and row 3 times are written
            // as they stand, so an empty box stores an empty string rather than removing the
            // value.
            if (this.txtEnv1.Text == "" || this.txtSC1.Text == "" || this.txtStTime1.Text == "" || this.txtEndTime1.Text == "" || this.txtException.Text == "")
            {
                MessageBox.Show("Please ensure all boxes have been populated.", "Unpopulated Template", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                // Site and environment are stored upper-cased; times and the exception group are
                // stored verbatim.
                this.setRegValue("SITE", this.txtSC1.Text.ToUpper());
                this.setRegValue("ENVIRONMENT", this.txtEnv1.Text.ToUpper());
                this.setRegValue("ST1", this.txtStTime1.Text);
                this.setRegValue("ET1", this.txtEndTime1.Text);
                this.setRegValue("ST2", this.txtStTime2.Text);
                this.setRegValue("ET2", this.txtEndTime2.Text);
                this.setRegValue("ST3", this.txtStTime3.Text);
                this.setRegValue("ET3", this.txtEndTime3.Text);
                this.setRegValue("EXCEPTION", this.txtException.Text);
                // The no-reboot name comes from the label, so it holds whatever the environment
                // box's Leave handler last built or Load restored.
                this.setRegValue("NOREBOOT", this.lblNoReboot.Text);
                base.Close();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure you wish to cancel without creating an AD template?", "Cancel Template", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                // Setting abort before disposing tells the owning form that no template was
                // created; nothing is written to the registry on this path.
                this.m_parent.abort = true;
                base.Dispose();
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            // Rows 2 and 3 are blanked by Line2Disabled and Line3Disabled below. The exception box
            // and no-reboot label keep their on-screen text even though their stored values are
            // deleted.
            this.txtSC1.Text = "";
            this.txtEnv1.Text = "";
            this.txtStTime1.Text = "";
            this.txtEndTime1.Text = "";
            this.delKey("ENVIRONMENT");
            this.delKey("ET1");
            this.delKey("ET2");
            this.delKey("ET3");
            this.delKey("ST1");
            this.delKey("ST2");
            this.delKey("ST3");
            this.delKey("SITE");
            this.delKey("EXCEPTION");
            this.delKey("NOREBOOT");
            this.Line2Disabled();
            this.Line3Disabled();
        }

        private void delKey(string Name)
        {
            // Opened writable so values can be removed; the empty catch swallows the error
            // DeleteValue raises for a value that is not there, so pressing Clear twice does no
            // harm.
            RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Lorbelor\SoftwareUpdateTool", true);
            try
            {
                key.DeleteValue(Name);
            }
            catch
            {
            }
        }

        private void enableLine2()
        {
            // All four row-1 boxes must be non-empty. Otherwise nothing changes, so row 2 stays
            // unlocked if a row-1 box is later emptied.
            if (this.txtEnv1.Text != "" && this.txtSC1.Text != "" && this.txtStTime1.Text != "" && this.txtEndTime1.Text != "")
            {
                this.Line2Enabled();
            }
        }

        private void enableLine3()
        {
            // Row 3 depends only on row 2's two time boxes being non-empty, not on row 1.
            if (this.txtStTime2.Text != "" && this.txtEndTime2.Text != "")
            {
                this.Line3Enabled();
            }
        }

        private void frmGroupTemplate_Load(object sender, EventArgs e)
        {
            // Each assignment fires that box's TextChanged handler. Row 1 is loaded before row 2,
            // so once ET1 arrives row 2 can unlock, and the ST2/ET2 assignments can then unlock
            // row 3.
            this.txtSC1.Text = this.getRegValue("SITE");
            this.txtEnv1.Text = this.getRegValue("ENVIRONMENT");
            this.txtStTime1.Text = this.getRegValue("ST1");
            this.txtEndTime1.Text = this.getRegValue("ET1");
            this.txtStTime2.Text = this.getRegValue("ST2");
            this.txtEndTime2.Text = this.getRegValue("ET2");
            this.txtStTime3.Text = this.getRegValue("ST3");
            this.txtEndTime3.Text = this.getRegValue("ET3");
            this.txtException.Text = this.getRegValue("EXCEPTION");
            this.lblNoReboot.Text = this.getRegValue("NOREBOOT");
        }

        /// <summary>
        /// Returns the stored value for one of ten known names as a string. An absent value, an
        /// unknown name or null gives an empty string. Each branch reads the value once to test it
        /// and again to convert it.
        /// </summary>
        private string getRegValue(string name)
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Lorbelor\SoftwareUpdateTool");
            string result = "";
            if (name != null)
            {
                if (name != "SITE")
                {
                    if (name != "ENVIRONMENT")
                    {
                        if (name == "ET1")
                        {
                            if (key.GetValue("ET1", null) == null)
                            {
                                return result;
                            }
                            return key.GetValue("ET1").ToString();
                        }
                        if (name == "ET2")
                        {
                            if (key.GetValue("ET2", null) == null)
                            {
                                return result;
                            }
                            return key.GetValue("ET2").ToString();
                        }
                        if (name == "ET3")
                        {
                            if (key.GetValue("ET3", null) == null)
                            {
                                return result;
                            }
                            return key.GetValue("ET3").ToString();
                        }
                        if (name == "ST1")
                        {
                            if (key.GetValue("ST1", null) == null)
                            {
                                return result;
                            }
                            return key.GetValue("ST1").ToString();
                        }
                        if (name == "ST2")
                        {
                            if (key.GetValue("ST2", null) == null)
                            {
                                return result;
                            }
                            return key.GetValue("ST2").ToString();
                        }
                        if (name == "ST3")
                        {
                            if (key.GetValue("ST3", null) == null)
                            {
                                return result;
                            }
                            return key.GetValue("ST3").ToString();
                        }
                        if (name == "EXCEPTION")
                        {
                            if (key.GetValue("EXCEPTION", null) == null)
                            {
                                return result;
                            }
                            return key.GetValue("EXCEPTION").ToString();
                        }
                        if (name == "NOREBOOT")
                        {
                            // Unlike the other branches this one assigns result and falls through
                            // to the common return.
                            if (key.GetValue("NOREBOOT", null) != null)
                            {
                                result = key.GetValue("NOREBOOT").ToString();
                            }
                        }
                    }
                    else
                    {
                        if (key.GetValue("ENVIRONMENT", null) == null)
                        {
                            return result;
                        }
                        return key.GetValue("ENVIRONMENT").ToString();
                    }
                }
                else
                {
                    if (key.GetValue("SITE", null) == null)
                    {
                        return result;
                    }
                    return key.GetValue("SITE").ToString();
                }
            }
            return result;
        }

        private void InitializeComponent()
        {
            this.txtEnv1 = new System.Windows.Forms.TextBox();
            this.txtStTime1 = new System.Windows.Forms.TextBox();
            this.txtStTime2 = new System.Windows.Forms.TextBox();
            this.txtEnv2 = new System.Windows.Forms.TextBox();
            this.txtStTime3 = new System.Windows.Forms.TextBox();
            this.txtEnv3 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtEndTime3 = new System.Windows.Forms.TextBox();
            this.txtEndTime2 = new System.Windows.Forms.TextBox();
            this.txtEndTime1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.txtSC3 = new System.Windows.Forms.TextBox();
            this.txtSC2 = new System.Windows.Forms.TextBox();
            this.txtSC1 = new System.Windows.Forms.TextBox();
            this.btnApplyTemplate = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.lblExample = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.txtException = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.lblNoReboot = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtEnv1
            // 
            this.txtEnv1.Location = new System.Drawing.Point(106, 31);
            this.txtEnv1.MaxLength = 3;
            this.txtEnv1.Name = "txtEnv1";
            this.txtEnv1.Size = new System.Drawing.Size(80, 21);
            this.txtEnv1.TabIndex = 2;
            this.txtEnv1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtEnv1.TextChanged += new System.EventHandler(this.txtEnv1_TextChanged);
            this.txtEnv1.Leave += new System.EventHandler(this.txtEnv1_Leave);
            // 
            // txtStTime1
            // 
            this.txtStTime1.Location = new System.Drawing.Point(197, 31);
            this.txtStTime1.MaxLength = 4;
            this.txtStTime1.Name = "txtStTime1";
            this.txtStTime1.Size = new System.Drawing.Size(63, 21);
            this.txtStTime1.TabIndex = 3;
            this.txtStTime1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtStTime1.TextChanged += new System.EventHandler(this.txtStTime1_TextChanged);
            // 
            // txtStTime2
            // 
            this.txtStTime2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtStTime2.Enabled = false;
            this.txtStTime2.Location = new System.Drawing.Point(197, 55);
            this.txtStTime2.MaxLength = 4;
            this.txtStTime2.Name = "txtStTime2";
            this.txtStTime2.Size = new System.Drawing.Size(63, 21);
            this.txtStTime2.TabIndex = 7;
            this.txtStTime2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtStTime2.TextChanged += new System.EventHandler(this.txtStTime2_TextChanged);
            // 
            // txtEnv2
            // 
            this.txtEnv2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtEnv2.Enabled = false;
            this.txtEnv2.Location = new System.Drawing.Point(106, 55);
            this.txtEnv2.MaxLength = 3;
            this.txtEnv2.Name = "txtEnv2";
            this.txtEnv2.Size = new System.Drawing.Size(80, 21);
            this.txtEnv2.TabIndex = 6;
            this.txtEnv2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtStTime3
            // 
            this.txtStTime3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtStTime3.Enabled = false;
            this.txtStTime3.Location = new System.Drawing.Point(197, 81);
            this.txtStTime3.MaxLength = 4;
            this.txtStTime3.Name = "txtStTime3";
            this.txtStTime3.Size = new System.Drawing.Size(63, 21);
            this.txtStTime3.TabIndex = 11;
            this.txtStTime3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtEnv3
            // 
            this.txtEnv3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtEnv3.Enabled = false;
            this.txtEnv3.Location = new System.Drawing.Point(106, 81);
            this.txtEnv3.MaxLength = 3;
            this.txtEnv3.Name = "txtEnv3";
            this.txtEnv3.Size = new System.Drawing.Size(80, 21);
            this.txtEnv3.TabIndex = 10;
            this.txtEnv3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(95, 34);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(10, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "-";
            // 
            // txtEndTime3
            // 
            this.txtEndTime3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtEndTime3.Enabled = false;
            this.txtEndTime3.Location = new System.Drawing.Point(273, 81);
            this.txtEndTime3.MaxLength = 4;
            this.txtEndTime3.Name = "txtEndTime3";
            this.txtEndTime3.Size = new System.Drawing.Size(63, 21);
            this.txtEndTime3.TabIndex = 12;
            this.txtEndTime3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtEndTime2
            // 
            this.txtEndTime2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtEndTime2.Enabled = false;
            this.txtEndTime2.Location = new System.Drawing.Point(273, 55);
            this.txtEndTime2.MaxLength = 4;
            this.txtEndTime2.Name = "txtEndTime2";
            this.txtEndTime2.Size = new System.Drawing.Size(63, 21);
            this.txtEndTime2.TabIndex = 8;
            this.txtEndTime2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtEndTime2.TextChanged += new System.EventHandler(this.txtEndTime2_TextChanged);
            // 
            // txtEndTime1
            // 
            this.txtEndTime1.Location = new System.Drawing.Point(273, 31);
            this.txtEndTime1.MaxLength = 4;
            this.txtEndTime1.Name = "txtEndTime1";
            this.txtEndTime1.Size = new System.Drawing.Size(63, 21);
            this.txtEndTime1.TabIndex = 4;
            this.txtEndTime1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtEndTime1.TextChanged += new System.EventHandler(this.txtEndTime1_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(95, 58);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(10, 13);
            this.label2.TabIndex = 13;
            this.label2.Text = "-";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(95, 84);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(10, 13);
            this.label3.TabIndex = 14;
            this.label3.Text = "-";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(187, 35);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(10, 13);
            this.label4.TabIndex = 15;
            this.label4.Text = "-";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(187, 58);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(10, 13);
            this.label5.TabIndex = 16;
            this.label5.Text = "-";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(187, 85);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(10, 13);
            this.label6.TabIndex = 17;
            this.label6.Text = "-";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(262, 85);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(10, 13);
            this.label7.TabIndex = 18;
            this.label7.Text = "-";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(262, 58);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(10, 13);
            this.label8.TabIndex = 19;
            this.label8.Text = "-";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(263, 35);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(10, 13);
            this.label9.TabIndex = 20;
            this.label9.Text = "-";
            // 
            // txtSC3
            // 
            this.txtSC3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtSC3.Enabled = false;
            this.txtSC3.Location = new System.Drawing.Point(13, 80);
            this.txtSC3.MaxLength = 3;
            this.txtSC3.Name = "txtSC3";
            this.txtSC3.Size = new System.Drawing.Size(80, 21);
            this.txtSC3.TabIndex = 9;
            this.txtSC3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSC2
            // 
            this.txtSC2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtSC2.Enabled = false;
            this.txtSC2.Location = new System.Drawing.Point(13, 54);
            this.txtSC2.MaxLength = 3;
            this.txtSC2.Name = "txtSC2";
            this.txtSC2.Size = new System.Drawing.Size(80, 21);
            this.txtSC2.TabIndex = 5;
            this.txtSC2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtSC1
            // 
            this.txtSC1.Location = new System.Drawing.Point(13, 30);
            this.txtSC1.MaxLength = 3;
            this.txtSC1.Name = "txtSC1";
            this.txtSC1.Size = new System.Drawing.Size(80, 21);
            this.txtSC1.TabIndex = 1;
            this.txtSC1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtSC1.TextChanged += new System.EventHandler(this.txtSC1_TextChanged);
            // 
            // btnApplyTemplate
            // 
            this.btnApplyTemplate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnApplyTemplate.Location = new System.Drawing.Point(88, 196);
            this.btnApplyTemplate.Name = "btnApplyTemplate";
            this.btnApplyTemplate.Size = new System.Drawing.Size(173, 26);
            this.btnApplyTemplate.TabIndex = 24;
            this.btnApplyTemplate.Text = "Apply Template";
            this.btnApplyTemplate.UseVisualStyleBackColor = true;
            this.btnApplyTemplate.Click += new System.EventHandler(this.btnApplyTemplate_Click);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(29, 9);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(50, 13);
            this.label10.TabIndex = 25;
            this.label10.Text = "SITECODE";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(108, 9);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(74, 13);
            this.label11.TabIndex = 26;
            this.label11.Text = "ENVIRONMENT";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(200, 11);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(57, 13);
            this.label12.TabIndex = 27;
            this.label12.Text = "START TIME";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(280, 11);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(50, 13);
            this.label13.TabIndex = 28;
            this.label13.Text = "END TIME";
            // 
            // lblExample
            // 
            this.lblExample.AutoSize = true;
            this.lblExample.Font = new System.Drawing.Font("Calibri", 12F);
            this.lblExample.Location = new System.Drawing.Point(69, 108);
            this.lblExample.Name = "lblExample";
            this.lblExample.Size = new System.Drawing.Size(181, 19);
            this.lblExample.TabIndex = 29;
            this.lblExample.Text = "ttt-SCCM ttt-nn-nnnn-nnnn";
            // 
            // btnCancel
            // 
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Location = new System.Drawing.Point(269, 196);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(65, 26);
            this.btnCancel.TabIndex = 30;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnClear
            // 
            this.btnClear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClear.Location = new System.Drawing.Point(16, 196);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(66, 27);
            this.btnClear.TabIndex = 31;
            this.btnClear.Text = "Clear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // txtException
            // 
            this.txtException.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtException.Location = new System.Drawing.Point(134, 166);
            this.txtException.MaxLength = 255;
            this.txtException.Name = "txtException";
            this.txtException.Size = new System.Drawing.Size(187, 21);
            this.txtException.TabIndex = 32;
            this.txtException.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Font = new System.Drawing.Font("Calibri", 10F);
            this.label14.Location = new System.Drawing.Point(7, 165);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(101, 17);
            this.label14.TabIndex = 33;
            this.label14.Text = "Exception Group";
            // 
            // lblNoReboot
            // 
            this.lblNoReboot.AutoSize = true;
            this.lblNoReboot.Font = new System.Drawing.Font("Calibri", 12F);
            this.lblNoReboot.Location = new System.Drawing.Point(69, 131);
            this.lblNoReboot.Name = "lblNoReboot";
            this.lblNoReboot.Size = new System.Drawing.Size(176, 19);
            this.lblNoReboot.TabIndex = 34;
            this.lblNoReboot.Text = "ttt-SCCM ttt-nn-NoReboot";
            // 
            // frmGroupTemplate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.RoyalBlue;
            this.ClientSize = new System.Drawing.Size(348, 235);
            this.Controls.Add(this.lblNoReboot);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.txtException);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblExample);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.btnApplyTemplate);
            this.Controls.Add(this.txtSC3);
            this.Controls.Add(this.txtSC2);
            this.Controls.Add(this.txtSC1);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtEndTime3);
            this.Controls.Add(this.txtEndTime2);
            this.Controls.Add(this.txtEndTime1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtStTime3);
            this.Controls.Add(this.txtEnv3);
            this.Controls.Add(this.txtStTime2);
            this.Controls.Add(this.txtEnv2);
            this.Controls.Add(this.txtStTime1);
            this.Controls.Add(this.txtEnv1);
            this.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmGroupTemplate";
            this.Text = "AD Group Template";
            this.Load += new System.EventHandler(this.frmGroupTemplate_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        /// <summary>
        /// Blanks all four row-2 boxes but greys and locks only the time boxes. The site and
        /// environment boxes are disabled in the designer and only receive copies of row 1.
        /// </summary>
        private void Line2Disabled()
        {
            this.txtSC2.Text = "";
            this.txtEnv2.Text = "";
            this.txtStTime2.Text = "";
            this.txtEndTime2.Text = "";
            this.txtStTime2.Enabled = false;
            this.txtEndTime2.Enabled = false;
            this.txtStTime2.BackColor = Color.WhiteSmoke;
            this.txtEndTime2.BackColor = Color.WhiteSmoke;
        }

        private void Line2Enabled()
        {
            // Row 2 shares row 1's site and environment, so only its times are editable.
            this.txtSC2.Text = this.txtSC1.Text;
            this.txtEnv2.Text = this.txtEnv1.Text;
            this.txtStTime2.Enabled = true;
            this.txtEndTime2.Enabled = true;
            this.txtStTime2.BackColor = Color.White;
            this.txtEndTime2.BackColor = Color.White;
        }

        /// <summary>
        /// Same as Line2Disabled, for row 3.
        /// </summary>
        private void Line3Disabled()
        {
            this.txtSC3.Text = "";
            this.txtEnv3.Text = "";
            this.txtStTime3.Text = "";
            this.txtEndTime3.Text = "";
            this.txtStTime3.Enabled = false;
            this.txtEndTime3.Enabled = false;
            this.txtStTime3.BackColor = Color.WhiteSmoke;
            this.txtEndTime3.BackColor = Color.WhiteSmoke;
        }

        private void Line3Enabled()
        {
            // Row 3 also copies row 1, not row 2.
            this.txtSC3.Text = this.txtSC1.Text;
            this.txtEnv3.Text = this.txtEnv1.Text;
            this.txtStTime3.Enabled = true;
            this.txtEndTime3.Enabled = true;
            this.txtStTime3.BackColor = Color.White;
            this.txtEndTime3.BackColor = Color.White;
        }

        private void setRegValue(string name, string value)
        {
            // CreateSubKey opens the subkey for writing and creates it when missing, so Apply
            // works even when nothing has been stored yet.
            RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Lorbelor\SoftwareUpdateTool");
            key.SetValue(name, value);
        }

        private void txtEnv1_Leave(object sender, EventArgs e)
        {
            // Matches PRD or NPD exactly, in any case. For example, "prd" passes, while "PR" and
            // "PRDX" fail.
            string pattern = @"^(PRD|NPD)$";
            if (new Regex(pattern, RegexOptions.IgnoreCase).Match(this.txtEnv1.Text).Success)
            {
                this.lblExample.Text = (this.txtSC1.Text + "-SCCM " + this.txtEnv1.Text + "-01-" + this.txtStTime1.Text + "-" + this.txtEndTime1.Text).ToUpper();
                // Unlike the preview this is not upper-cased. For example, "abc" and "prd" give
                // "abc-SCCM prd-xx-NoReboot".
                this.lblNoReboot.Text = this.txtSC1.Text + "-SCCM " + this.txtEnv1.Text + "-xx" + "-NoReboot";
                this.enableLine2();
            }
            else
            {
                // Focus goes back to the box before the message, so the user must correct the code
                // before moving on.
                this.txtEnv1.Focus();
                MessageBox.Show("Environment must be 'NPD' or 'PRD'", "Incorrect environment code", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Wired in the designer but empty; the environment is only checked on Leave, which is also
        /// the only place it updates the preview.
        /// </summary>
        private void txtEnv1_TextChanged(object sender, EventArgs e)
        {
        }

        private void txtEndTime1_TextChanged(object sender, EventArgs e)
        {
            // Same preview expression as the site and start-time handlers, so the label follows
            // each keystroke in these three boxes.
            this.lblExample.Text = (this.txtSC1.Text + "-SCCM " + this.txtEnv1.Text + "-01-" + this.txtStTime1.Text + "-" + this.txtEndTime1.Text).ToUpper();
            this.enableLine2();
        }

        private void txtEndTime2_TextChanged(object sender, EventArgs e)
        {
            // Either row-2 time changing re-evaluates whether row 3 unlocks.
            this.enableLine3();
        }

        private void txtSC1_TextChanged(object sender, EventArgs e)
        {
            // Besides the preview, the site handler re-checks both rows, so a new site code is
            // copied into rows 2 and 3 when their conditions already hold.
            this.lblExample.Text = (this.txtSC1.Text + "-SCCM " + this.txtEnv1.Text + "-01-" + this.txtStTime1.Text + "-" + this.txtEndTime1.Text).ToUpper();
            this.enableLine2();
            this.enableLine3();
        }

        private void txtStTime1_TextChanged(object sender, EventArgs e)
        {
            // Same preview update, then re-checks whether row 2 can unlock.
            this.lblExample.Text = (this.txtSC1.Text + "-SCCM " + this.txtEnv1.Text + "-01-" + this.txtStTime1.Text + "-" + this.txtEndTime1.Text).ToUpper();
            this.enableLine2();
        }

        private void txtStTime2_TextChanged(object sender, EventArgs e)
        {
            // Mirrors the end-time handler for row 2.
            this.enableLine3();
        }
    }
}
