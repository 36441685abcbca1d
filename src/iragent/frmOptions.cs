/*
 * A dialog that edits a set of responder settings in place. InitForm keeps the axRespSettings
 * object it is given and loads its start, interval and logging fields into the controls. Only
 * btnOK_Click writes the controls back into that same object, so Cancel leaves it as it was.
 * Fields the dialog has no control for keep their values. RespSettings returns that same object.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using axAgent.Responder;

namespace iragent
{
	/// <summary>
	/// Tools > Options: when mail is checked and what is logged.
	/// </summary>
	public class frmOptions : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox chkAutoStart;
		private System.Windows.Forms.CheckBox chkAutoMinimize;
		private System.Windows.Forms.Label lblInterval;
		private System.Windows.Forms.NumericUpDown numInterval;
		private System.Windows.Forms.CheckBox chkLogComplete;
		private System.Windows.Forms.CheckBox chkLogPop3;
		private System.Windows.Forms.CheckBox chkLogSmtp;
		private System.Windows.Forms.CheckBox chkLogMsg;
		private System.Windows.Forms.CheckBox chkLogFile;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// This is the caller's own object, not a copy, so an OK changes it for everyone who holds
		/// it.
		/// </summary>
		private axRespSettings m_RespSettings;

		public frmOptions()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.chkAutoStart = new System.Windows.Forms.CheckBox();
			this.chkAutoMinimize = new System.Windows.Forms.CheckBox();
			this.lblInterval = new System.Windows.Forms.Label();
			this.numInterval = new System.Windows.Forms.NumericUpDown();
			this.chkLogComplete = new System.Windows.Forms.CheckBox();
			this.chkLogPop3 = new System.Windows.Forms.CheckBox();
			this.chkLogSmtp = new System.Windows.Forms.CheckBox();
			this.chkLogMsg = new System.Windows.Forms.CheckBox();
			this.chkLogFile = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numInterval)).BeginInit();
			this.SuspendLayout();
			// 
			// chkAutoStart
			// 
			this.chkAutoStart.Location = new System.Drawing.Point(8, 8);
			this.chkAutoStart.Name = "chkAutoStart";
			this.chkAutoStart.Size = new System.Drawing.Size(300, 20);
			this.chkAutoStart.TabIndex = 0;
			this.chkAutoStart.Text = "Start checking mail when the program starts";
			// 
			// chkAutoMinimize
			// 
			this.chkAutoMinimize.Location = new System.Drawing.Point(8, 32);
			this.chkAutoMinimize.Name = "chkAutoMinimize";
			this.chkAutoMinimize.Size = new System.Drawing.Size(300, 20);
			this.chkAutoMinimize.TabIndex = 1;
			this.chkAutoMinimize.Text = "Minimize to the tray when the program starts";
			// 
			// lblInterval
			// 
			this.lblInterval.Location = new System.Drawing.Point(8, 60);
			this.lblInterval.Name = "lblInterval";
			this.lblInterval.Size = new System.Drawing.Size(160, 16);
			this.lblInterval.Text = "Check mail every (minutes)";
			// 
			// numInterval
			// 
			this.numInterval.Maximum = new decimal(new int[] {1440, 0, 0, 0});
			this.numInterval.Minimum = new decimal(new int[] {1, 0, 0, 0});
			this.numInterval.Value = new decimal(new int[] {1, 0, 0, 0});
			this.numInterval.Location = new System.Drawing.Point(176, 56);
			this.numInterval.Name = "numInterval";
			this.numInterval.Size = new System.Drawing.Size(64, 20);
			this.numInterval.TabIndex = 2;
			// 
			// chkLogComplete
			// 
			this.chkLogComplete.Location = new System.Drawing.Point(8, 88);
			this.chkLogComplete.Name = "chkLogComplete";
			this.chkLogComplete.Size = new System.Drawing.Size(300, 20);
			this.chkLogComplete.TabIndex = 3;
			this.chkLogComplete.Text = "Log when an account is processed";
			// 
			// chkLogPop3
			// 
			this.chkLogPop3.Location = new System.Drawing.Point(8, 112);
			this.chkLogPop3.Name = "chkLogPop3";
			this.chkLogPop3.Size = new System.Drawing.Size(300, 20);
			this.chkLogPop3.TabIndex = 4;
			this.chkLogPop3.Text = "Log POP3 commands";
			// 
			// chkLogSmtp
			// 
			this.chkLogSmtp.Location = new System.Drawing.Point(8, 136);
			this.chkLogSmtp.Name = "chkLogSmtp";
			this.chkLogSmtp.Size = new System.Drawing.Size(300, 20);
			this.chkLogSmtp.TabIndex = 5;
			this.chkLogSmtp.Text = "Log SMTP commands";
			// 
			// chkLogMsg
			// 
			this.chkLogMsg.Location = new System.Drawing.Point(8, 160);
			this.chkLogMsg.Name = "chkLogMsg";
			this.chkLogMsg.Size = new System.Drawing.Size(300, 20);
			this.chkLogMsg.TabIndex = 6;
			this.chkLogMsg.Text = "Log the reply messages";
			// 
			// chkLogFile
			// 
			this.chkLogFile.Location = new System.Drawing.Point(8, 184);
			this.chkLogFile.Name = "chkLogFile";
			this.chkLogFile.Size = new System.Drawing.Size(300, 20);
			this.chkLogFile.TabIndex = 7;
			this.chkLogFile.Text = "Write the log to log.txt as well";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.btnOK.Location = new System.Drawing.Point(152, 216);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 8;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(232, 216);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 9;
			this.btnCancel.Text = "Cancel";
			// 
			// frmOptions
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(316, 248);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				 this.chkAutoStart,
				 this.chkAutoMinimize,
				 this.lblInterval,
				 this.numInterval,
				 this.chkLogComplete,
				 this.chkLogPop3,
				 this.chkLogSmtp,
				 this.chkLogMsg,
				 this.chkLogFile,
				 this.btnOK,
				 this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmOptions";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
			((System.ComponentModel.ISupportInitialize)(this.numInterval)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows the settings; they are changed only when OK is chosen, and LexFileName and
		/// LicenseType are left as they are.
		/// </summary>
		public void InitForm(axRespSettings respSettings)
		{
			m_RespSettings = respSettings;
			chkAutoStart.Checked = m_RespSettings.AutoStart;
			chkAutoMinimize.Checked = m_RespSettings.AutoMinimize;
			// numInterval accepts 1 to 1440, and a stored interval of 0 or less is shown as 1.
			numInterval.Value = Math.Max(1, m_RespSettings.TimerInterval);
			chkLogComplete.Checked = m_RespSettings.LogComplete;
			chkLogPop3.Checked = m_RespSettings.LogPop3;
			chkLogSmtp.Checked = m_RespSettings.LogSmtp;
			chkLogMsg.Checked = m_RespSettings.LogMsg;
			chkLogFile.Checked = m_RespSettings.LogFile;
		}

		public axRespSettings RespSettings
		{
			get
			{
				return m_RespSettings;
			}
		}

		/// <summary>
		/// Wired to OK only; Cancel has no handler, so nothing reaches m_RespSettings unless OK is
		/// clicked.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			m_RespSettings.AutoStart = chkAutoStart.Checked;
			m_RespSettings.AutoMinimize = chkAutoMinimize.Checked;
			// The control's range keeps this between 1 and 1440.
			m_RespSettings.TimerInterval = (int) numInterval.Value;
			m_RespSettings.LogComplete = chkLogComplete.Checked;
			m_RespSettings.LogPop3 = chkLogPop3.Checked;
			m_RespSettings.LogSmtp = chkLogSmtp.Checked;
			m_RespSettings.LogMsg = chkLogMsg.Checked;
			m_RespSettings.LogFile = chkLogFile.Checked;
		}
	}
}
