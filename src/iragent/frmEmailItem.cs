/*
 * Edits the settings of one mail account in a fixed dialog: incoming and outgoing server details,
 * the knowledge base and passing score, which message parts to read, forwarding, a default reply
 * and the reply template, header and footer. InitForm copies an axMailSettingsItem into the
 * controls and fills the knowledge base list, while MailItem reads the controls back into a fresh
 * item. The knowledge base combo shows names only, so m_arrKBIds keeps the matching ids in the
 * same order, letting a selected index be turned back into an id. OK and Cancel close the dialog
 * through their DialogResult.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using axAgent.Responder;

namespace iragent
{
	/// <summary>
	/// One mail account, opened by the Email Accounts dialog to add or edit it.
	/// </summary>
	public class frmEmailItem : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblInServer;
		private System.Windows.Forms.TextBox txtInServer;
		private System.Windows.Forms.Label lblInPort;
		private System.Windows.Forms.NumericUpDown numInPort;
		private System.Windows.Forms.Label lblInUsername;
		private System.Windows.Forms.TextBox txtInUsername;
		private System.Windows.Forms.Label lblInPassword;
		private System.Windows.Forms.TextBox txtInPassword;
		private System.Windows.Forms.Label lblOutServer;
		private System.Windows.Forms.TextBox txtOutServer;
		private System.Windows.Forms.Label lblOutPort;
		private System.Windows.Forms.NumericUpDown numOutPort;
		private System.Windows.Forms.CheckBox chkOutAuthentication;
		private System.Windows.Forms.Label lblOutUsername;
		private System.Windows.Forms.TextBox txtOutUsername;
		private System.Windows.Forms.Label lblOutPassword;
		private System.Windows.Forms.TextBox txtOutPassword;
		private System.Windows.Forms.Label lblOutFrom;
		private System.Windows.Forms.TextBox txtOutFrom;
		private System.Windows.Forms.Label lblOutFromName;
		private System.Windows.Forms.TextBox txtOutFromName;
		private System.Windows.Forms.Label lblKB;
		private System.Windows.Forms.ComboBox cmbKB;
		private System.Windows.Forms.Label lblPassingScore;
		private System.Windows.Forms.NumericUpDown numPassingScore;
		private System.Windows.Forms.CheckBox chkContentText;
		private System.Windows.Forms.CheckBox chkContentHtml;
		private System.Windows.Forms.CheckBox chkContentBinary;
		private System.Windows.Forms.CheckBox chkForward;
		private System.Windows.Forms.Label lblForwardTo;
		private System.Windows.Forms.TextBox txtForwardTo;
		private System.Windows.Forms.Label lblForwardToName;
		private System.Windows.Forms.TextBox txtForwardToName;
		private System.Windows.Forms.CheckBox chkDefault;
		private System.Windows.Forms.Label lblDefaultMsg;
		private System.Windows.Forms.TextBox txtDefaultMsg;
		private System.Windows.Forms.Label lblOutputMsg;
		private System.Windows.Forms.TextBox txtOutputMsg;
		private System.Windows.Forms.Label lblOutputHeader;
		private System.Windows.Forms.TextBox txtOutputHeader;
		private System.Windows.Forms.Label lblOutputFooter;
		private System.Windows.Forms.TextBox txtOutputFooter;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Ids of the knowledge bases listed in cmbKB, in the same order as its items, so combo
		/// entry i has id m_arrKBIds[i].
		/// </summary>
		private ArrayList m_arrKBIds = new ArrayList();

		public frmEmailItem()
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
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblInServer = new System.Windows.Forms.Label();
			this.txtInServer = new System.Windows.Forms.TextBox();
			this.lblInPort = new System.Windows.Forms.Label();
			this.numInPort = new System.Windows.Forms.NumericUpDown();
			this.lblInUsername = new System.Windows.Forms.Label();
			this.txtInUsername = new System.Windows.Forms.TextBox();
			this.lblInPassword = new System.Windows.Forms.Label();
			this.txtInPassword = new System.Windows.Forms.TextBox();
			this.lblOutServer = new System.Windows.Forms.Label();
			this.txtOutServer = new System.Windows.Forms.TextBox();
			this.lblOutPort = new System.Windows.Forms.Label();
			this.numOutPort = new System.Windows.Forms.NumericUpDown();
			this.chkOutAuthentication = new System.Windows.Forms.CheckBox();
			this.lblOutUsername = new System.Windows.Forms.Label();
			this.txtOutUsername = new System.Windows.Forms.TextBox();
			this.lblOutPassword = new System.Windows.Forms.Label();
			this.txtOutPassword = new System.Windows.Forms.TextBox();
			this.lblOutFrom = new System.Windows.Forms.Label();
			this.txtOutFrom = new System.Windows.Forms.TextBox();
			this.lblOutFromName = new System.Windows.Forms.Label();
			this.txtOutFromName = new System.Windows.Forms.TextBox();
			this.lblKB = new System.Windows.Forms.Label();
			this.cmbKB = new System.Windows.Forms.ComboBox();
			this.lblPassingScore = new System.Windows.Forms.Label();
			this.numPassingScore = new System.Windows.Forms.NumericUpDown();
			this.chkContentText = new System.Windows.Forms.CheckBox();
			this.chkContentHtml = new System.Windows.Forms.CheckBox();
			this.chkContentBinary = new System.Windows.Forms.CheckBox();
			this.chkForward = new System.Windows.Forms.CheckBox();
			this.lblForwardTo = new System.Windows.Forms.Label();
			this.txtForwardTo = new System.Windows.Forms.TextBox();
			this.lblForwardToName = new System.Windows.Forms.Label();
			this.txtForwardToName = new System.Windows.Forms.TextBox();
			this.chkDefault = new System.Windows.Forms.CheckBox();
			this.lblDefaultMsg = new System.Windows.Forms.Label();
			this.txtDefaultMsg = new System.Windows.Forms.TextBox();
			this.lblOutputMsg = new System.Windows.Forms.Label();
			this.txtOutputMsg = new System.Windows.Forms.TextBox();
			this.lblOutputHeader = new System.Windows.Forms.Label();
			this.txtOutputHeader = new System.Windows.Forms.TextBox();
			this.lblOutputFooter = new System.Windows.Forms.Label();
			this.txtOutputFooter = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numInPort)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numOutPort)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numPassingScore)).BeginInit();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(8, 12);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(112, 16);
			this.lblName.Text = "Account name";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(120, 8);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(176, 20);
			this.txtName.TabIndex = 0;
			this.txtName.Text = "";
			// 
			// lblInServer
			// 
			this.lblInServer.Location = new System.Drawing.Point(8, 36);
			this.lblInServer.Name = "lblInServer";
			this.lblInServer.Size = new System.Drawing.Size(112, 16);
			this.lblInServer.Text = "POP3 server";
			// 
			// txtInServer
			// 
			this.txtInServer.Location = new System.Drawing.Point(120, 32);
			this.txtInServer.Name = "txtInServer";
			this.txtInServer.Size = new System.Drawing.Size(176, 20);
			this.txtInServer.TabIndex = 1;
			this.txtInServer.Text = "";
			// 
			// lblInPort
			// 
			this.lblInPort.Location = new System.Drawing.Point(8, 60);
			this.lblInPort.Name = "lblInPort";
			this.lblInPort.Size = new System.Drawing.Size(112, 16);
			this.lblInPort.Text = "POP3 port";
			// 
			// numInPort
			// 
			this.numInPort.Maximum = new decimal(new int[] {65535, 0, 0, 0});
			this.numInPort.Minimum = new decimal(new int[] {1, 0, 0, 0});
			this.numInPort.Value = new decimal(new int[] {1, 0, 0, 0});
			this.numInPort.Location = new System.Drawing.Point(120, 56);
			this.numInPort.Name = "numInPort";
			this.numInPort.Size = new System.Drawing.Size(72, 20);
			this.numInPort.TabIndex = 2;
			// 
			// lblInUsername
			// 
			this.lblInUsername.Location = new System.Drawing.Point(8, 84);
			this.lblInUsername.Name = "lblInUsername";
			this.lblInUsername.Size = new System.Drawing.Size(112, 16);
			this.lblInUsername.Text = "POP3 user";
			// 
			// txtInUsername
			// 
			this.txtInUsername.Location = new System.Drawing.Point(120, 80);
			this.txtInUsername.Name = "txtInUsername";
			this.txtInUsername.Size = new System.Drawing.Size(176, 20);
			this.txtInUsername.TabIndex = 3;
			this.txtInUsername.Text = "";
			// 
			// lblInPassword
			// 
			this.lblInPassword.Location = new System.Drawing.Point(8, 108);
			this.lblInPassword.Name = "lblInPassword";
			this.lblInPassword.Size = new System.Drawing.Size(112, 16);
			this.lblInPassword.Text = "POP3 password";
			// 
			// txtInPassword
			// 
			this.txtInPassword.PasswordChar = '*';
			this.txtInPassword.Location = new System.Drawing.Point(120, 104);
			this.txtInPassword.Name = "txtInPassword";
			this.txtInPassword.Size = new System.Drawing.Size(176, 20);
			this.txtInPassword.TabIndex = 4;
			this.txtInPassword.Text = "";
			// 
			// lblOutServer
			// 
			this.lblOutServer.Location = new System.Drawing.Point(8, 132);
			this.lblOutServer.Name = "lblOutServer";
			this.lblOutServer.Size = new System.Drawing.Size(112, 16);
			this.lblOutServer.Text = "SMTP server";
			// 
			// txtOutServer
			// 
			this.txtOutServer.Location = new System.Drawing.Point(120, 128);
			this.txtOutServer.Name = "txtOutServer";
			this.txtOutServer.Size = new System.Drawing.Size(176, 20);
			this.txtOutServer.TabIndex = 5;
			this.txtOutServer.Text = "";
			// 
			// lblOutPort
			// 
			this.lblOutPort.Location = new System.Drawing.Point(8, 156);
			this.lblOutPort.Name = "lblOutPort";
			this.lblOutPort.Size = new System.Drawing.Size(112, 16);
			this.lblOutPort.Text = "SMTP port";
			// 
			// numOutPort
			// 
			this.numOutPort.Maximum = new decimal(new int[] {65535, 0, 0, 0});
			this.numOutPort.Minimum = new decimal(new int[] {1, 0, 0, 0});
			this.numOutPort.Value = new decimal(new int[] {1, 0, 0, 0});
			this.numOutPort.Location = new System.Drawing.Point(120, 152);
			this.numOutPort.Name = "numOutPort";
			this.numOutPort.Size = new System.Drawing.Size(72, 20);
			this.numOutPort.TabIndex = 6;
			// 
			// chkOutAuthentication
			// 
			this.chkOutAuthentication.Location = new System.Drawing.Point(8, 176);
			this.chkOutAuthentication.Name = "chkOutAuthentication";
			this.chkOutAuthentication.Size = new System.Drawing.Size(288, 20);
			this.chkOutAuthentication.TabIndex = 7;
			this.chkOutAuthentication.Text = "SMTP server needs AUTH LOGIN";
			// 
			// lblOutUsername
			// 
			this.lblOutUsername.Location = new System.Drawing.Point(8, 204);
			this.lblOutUsername.Name = "lblOutUsername";
			this.lblOutUsername.Size = new System.Drawing.Size(112, 16);
			this.lblOutUsername.Text = "SMTP user";
			// 
			// txtOutUsername
			// 
			this.txtOutUsername.Location = new System.Drawing.Point(120, 200);
			this.txtOutUsername.Name = "txtOutUsername";
			this.txtOutUsername.Size = new System.Drawing.Size(176, 20);
			this.txtOutUsername.TabIndex = 8;
			this.txtOutUsername.Text = "";
			// 
			// lblOutPassword
			// 
			this.lblOutPassword.Location = new System.Drawing.Point(8, 228);
			this.lblOutPassword.Name = "lblOutPassword";
			this.lblOutPassword.Size = new System.Drawing.Size(112, 16);
			this.lblOutPassword.Text = "SMTP password";
			// 
			// txtOutPassword
			// 
			this.txtOutPassword.PasswordChar = '*';
			this.txtOutPassword.Location = new System.Drawing.Point(120, 224);
			this.txtOutPassword.Name = "txtOutPassword";
			this.txtOutPassword.Size = new System.Drawing.Size(176, 20);
			this.txtOutPassword.TabIndex = 9;
			this.txtOutPassword.Text = "";
			// 
			// lblOutFrom
			// 
			this.lblOutFrom.Location = new System.Drawing.Point(8, 252);
			this.lblOutFrom.Name = "lblOutFrom";
			this.lblOutFrom.Size = new System.Drawing.Size(112, 16);
			this.lblOutFrom.Text = "Reply from address";
			// 
			// txtOutFrom
			// 
			this.txtOutFrom.Location = new System.Drawing.Point(120, 248);
			this.txtOutFrom.Name = "txtOutFrom";
			this.txtOutFrom.Size = new System.Drawing.Size(176, 20);
			this.txtOutFrom.TabIndex = 10;
			this.txtOutFrom.Text = "";
			// 
			// lblOutFromName
			// 
			this.lblOutFromName.Location = new System.Drawing.Point(8, 276);
			this.lblOutFromName.Name = "lblOutFromName";
			this.lblOutFromName.Size = new System.Drawing.Size(112, 16);
			this.lblOutFromName.Text = "Reply from name";
			// 
			// txtOutFromName
			// 
			this.txtOutFromName.Location = new System.Drawing.Point(120, 272);
			this.txtOutFromName.Name = "txtOutFromName";
			this.txtOutFromName.Size = new System.Drawing.Size(176, 20);
			this.txtOutFromName.TabIndex = 11;
			this.txtOutFromName.Text = "";
			// 
			// lblKB
			// 
			this.lblKB.Location = new System.Drawing.Point(304, 12);
			this.lblKB.Name = "lblKB";
			this.lblKB.Size = new System.Drawing.Size(112, 16);
			this.lblKB.Text = "Knowledge base";
			// 
			// cmbKB
			// 
			this.cmbKB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbKB.Location = new System.Drawing.Point(416, 8);
			this.cmbKB.Name = "cmbKB";
			this.cmbKB.Size = new System.Drawing.Size(176, 21);
			this.cmbKB.TabIndex = 12;
			// 
			// lblPassingScore
			// 
			this.lblPassingScore.Location = new System.Drawing.Point(304, 36);
			this.lblPassingScore.Name = "lblPassingScore";
			this.lblPassingScore.Size = new System.Drawing.Size(112, 16);
			this.lblPassingScore.Text = "Passing score (%)";
			// 
			// numPassingScore
			// 
			this.numPassingScore.Maximum = new decimal(new int[] {100, 0, 0, 0});
			this.numPassingScore.Minimum = new decimal(new int[] {1, 0, 0, 0});
			this.numPassingScore.Value = new decimal(new int[] {1, 0, 0, 0});
			this.numPassingScore.Location = new System.Drawing.Point(416, 32);
			this.numPassingScore.Name = "numPassingScore";
			this.numPassingScore.Size = new System.Drawing.Size(72, 20);
			this.numPassingScore.TabIndex = 13;
			// 
			// chkContentText
			// 
			this.chkContentText.Location = new System.Drawing.Point(304, 56);
			this.chkContentText.Name = "chkContentText";
			this.chkContentText.Size = new System.Drawing.Size(288, 20);
			this.chkContentText.TabIndex = 14;
			this.chkContentText.Text = "Read plain text parts";
			// 
			// chkContentHtml
			// 
			this.chkContentHtml.Location = new System.Drawing.Point(304, 80);
			this.chkContentHtml.Name = "chkContentHtml";
			this.chkContentHtml.Size = new System.Drawing.Size(288, 20);
			this.chkContentHtml.TabIndex = 15;
			this.chkContentHtml.Text = "Read HTML parts";
			// 
			// chkContentBinary
			// 
			this.chkContentBinary.Location = new System.Drawing.Point(304, 104);
			this.chkContentBinary.Name = "chkContentBinary";
			this.chkContentBinary.Size = new System.Drawing.Size(288, 20);
			this.chkContentBinary.TabIndex = 16;
			this.chkContentBinary.Text = "Read other parts";
			// 
			// chkForward
			// 
			this.chkForward.Location = new System.Drawing.Point(304, 128);
			this.chkForward.Name = "chkForward";
			this.chkForward.Size = new System.Drawing.Size(288, 20);
			this.chkForward.TabIndex = 17;
			this.chkForward.Text = "Forward replies";
			// 
			// lblForwardTo
			// 
			this.lblForwardTo.Location = new System.Drawing.Point(304, 156);
			this.lblForwardTo.Name = "lblForwardTo";
			this.lblForwardTo.Size = new System.Drawing.Size(112, 16);
			this.lblForwardTo.Text = "Forward to address";
			// 
			// txtForwardTo
			// 
			this.txtForwardTo.Location = new System.Drawing.Point(416, 152);
			this.txtForwardTo.Name = "txtForwardTo";
			this.txtForwardTo.Size = new System.Drawing.Size(176, 20);
			this.txtForwardTo.TabIndex = 18;
			this.txtForwardTo.Text = "";
			// 
			// lblForwardToName
			// 
			this.lblForwardToName.Location = new System.Drawing.Point(304, 180);
			this.lblForwardToName.Name = "lblForwardToName";
			this.lblForwardToName.Size = new System.Drawing.Size(112, 16);
			this.lblForwardToName.Text = "Forward to name";
			// 
			// txtForwardToName
			// 
			this.txtForwardToName.Location = new System.Drawing.Point(416, 176);
			this.txtForwardToName.Name = "txtForwardToName";
			this.txtForwardToName.Size = new System.Drawing.Size(176, 20);
			this.txtForwardToName.TabIndex = 19;
			this.txtForwardToName.Text = "";
			// 
			// chkDefault
			// 
			this.chkDefault.Location = new System.Drawing.Point(304, 200);
			this.chkDefault.Name = "chkDefault";
			this.chkDefault.Size = new System.Drawing.Size(288, 20);
			this.chkDefault.TabIndex = 20;
			this.chkDefault.Text = "Send a default reply when nothing matches";
			// 
			// lblDefaultMsg
			// 
			this.lblDefaultMsg.Location = new System.Drawing.Point(304, 228);
			this.lblDefaultMsg.Name = "lblDefaultMsg";
			this.lblDefaultMsg.Size = new System.Drawing.Size(112, 16);
			this.lblDefaultMsg.Text = "Default reply";
			// 
			// txtDefaultMsg
			// 
			this.txtDefaultMsg.Location = new System.Drawing.Point(416, 224);
			this.txtDefaultMsg.Name = "txtDefaultMsg";
			this.txtDefaultMsg.Size = new System.Drawing.Size(176, 20);
			this.txtDefaultMsg.TabIndex = 21;
			this.txtDefaultMsg.Text = "";
			// 
			// lblOutputMsg
			// 
			this.lblOutputMsg.Location = new System.Drawing.Point(8, 300);
			this.lblOutputMsg.Name = "lblOutputMsg";
			this.lblOutputMsg.Size = new System.Drawing.Size(584, 16);
			this.lblOutputMsg.Text = "Reply template (%S statement, %C score, %Q question, %A answer)";
			// 
			// txtOutputMsg
			// 
			this.txtOutputMsg.Multiline = true;
			this.txtOutputMsg.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtOutputMsg.Location = new System.Drawing.Point(8, 316);
			this.txtOutputMsg.Name = "txtOutputMsg";
			this.txtOutputMsg.Size = new System.Drawing.Size(584, 48);
			this.txtOutputMsg.TabIndex = 22;
			this.txtOutputMsg.Text = "";
			// 
			// lblOutputHeader
			// 
			this.lblOutputHeader.Location = new System.Drawing.Point(8, 368);
			this.lblOutputHeader.Name = "lblOutputHeader";
			this.lblOutputHeader.Size = new System.Drawing.Size(584, 16);
			this.lblOutputHeader.Text = "Reply header";
			// 
			// txtOutputHeader
			// 
			this.txtOutputHeader.Multiline = true;
			this.txtOutputHeader.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtOutputHeader.Location = new System.Drawing.Point(8, 384);
			this.txtOutputHeader.Name = "txtOutputHeader";
			this.txtOutputHeader.Size = new System.Drawing.Size(584, 48);
			this.txtOutputHeader.TabIndex = 23;
			this.txtOutputHeader.Text = "";
			// 
			// lblOutputFooter
			// 
			this.lblOutputFooter.Location = new System.Drawing.Point(8, 436);
			this.lblOutputFooter.Name = "lblOutputFooter";
			this.lblOutputFooter.Size = new System.Drawing.Size(584, 16);
			this.lblOutputFooter.Text = "Reply footer";
			// 
			// txtOutputFooter
			// 
			this.txtOutputFooter.Multiline = true;
			this.txtOutputFooter.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtOutputFooter.Location = new System.Drawing.Point(8, 452);
			this.txtOutputFooter.Name = "txtOutputFooter";
			this.txtOutputFooter.Size = new System.Drawing.Size(584, 48);
			this.txtOutputFooter.TabIndex = 24;
			this.txtOutputFooter.Text = "";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(436, 504);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 25;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(516, 504);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 26;
			this.btnCancel.Text = "Cancel";
			// 
			// frmEmailItem
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(600, 536);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				 this.lblName,
				 this.txtName,
				 this.lblInServer,
				 this.txtInServer,
				 this.lblInPort,
				 this.numInPort,
				 this.lblInUsername,
				 this.txtInUsername,
				 this.lblInPassword,
				 this.txtInPassword,
				 this.lblOutServer,
				 this.txtOutServer,
				 this.lblOutPort,
				 this.numOutPort,
				 this.chkOutAuthentication,
				 this.lblOutUsername,
				 this.txtOutUsername,
				 this.lblOutPassword,
				 this.txtOutPassword,
				 this.lblOutFrom,
				 this.txtOutFrom,
				 this.lblOutFromName,
				 this.txtOutFromName,
				 this.lblKB,
				 this.cmbKB,
				 this.lblPassingScore,
				 this.numPassingScore,
				 this.chkContentText,
				 this.chkContentHtml,
				 this.chkContentBinary,
				 this.chkForward,
				 this.lblForwardTo,
				 this.txtForwardTo,
				 this.lblForwardToName,
				 this.txtForwardToName,
				 this.chkDefault,
				 this.lblDefaultMsg,
				 this.txtDefaultMsg,
				 this.lblOutputMsg,
				 this.txtOutputMsg,
				 this.lblOutputHeader,
				 this.txtOutputHeader,
				 this.lblOutputFooter,
				 this.txtOutputFooter,
				 this.btnOK,
				 this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEmailItem";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Email Account";
			((System.ComponentModel.ISupportInitialize)(this.numInPort)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numOutPort)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numPassingScore)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows item, with the knowledge bases of kbSettings to choose from by name.
		/// </summary>
		public void InitForm(axMailSettingsItem item, axKBSettings kbSettings)
		{
			txtName.Text = item.Name;
			txtInServer.Text = item.InServer;
			// InPort and OutPort must lie within 1 to 65535, the range set on both port controls,
			// because assigning Value outside Minimum to Maximum throws.
			numInPort.Value = item.InPort;
			txtInUsername.Text = item.InUsername;
			txtInPassword.Text = item.InPassword;
			txtOutServer.Text = item.OutServer;
			numOutPort.Value = item.OutPort;
			chkOutAuthentication.Checked = item.OutAuthentication;
			txtOutUsername.Text = item.OutUsername;
			txtOutPassword.Text = item.OutPassword;
			txtOutFrom.Text = item.OutFrom;
			txtOutFromName.Text = item.OutFromName;
			// Call InitForm once per form: the id list and the combo items are only appended to
			// here, never cleared, so a second call would list each knowledge base twice.
			IEnumerator itor = kbSettings.GetEnumerator();
			while (itor.MoveNext())
			{
				axKBItem kbItem = (axKBItem) itor.Current;
				m_arrKBIds.Add(kbItem.Id);
				cmbKB.Items.Add(kbItem.Name);
			}
			// IndexOf returns -1 when the account's KBItemId is not among the ids, which leaves
			// the combo with no selection, and MailItem then writes 0.
			cmbKB.SelectedIndex = m_arrKBIds.IndexOf(item.KBItemId);
			// Math.Max lifts a stored score below 1 to the control's minimum of 1, so a stored 0
			// shows as 1.
			numPassingScore.Value = Math.Max(1, item.PassingScore);
			chkContentText.Checked = item.ContentText;
			chkContentHtml.Checked = item.ContentHtml;
			chkContentBinary.Checked = item.ContentBinary;
			chkForward.Checked = item.Forward;
			// Trim removes any '<' and '>' at either end, so a stored "<x>" shows as "x", and
			// MailItem writes the text back without them.
			txtForwardTo.Text = item.ForwardTo.Trim('<', '>');
			txtForwardToName.Text = item.ForwardToName;
			chkDefault.Checked = item.Default;
			txtDefaultMsg.Text = item.DefaultMsg;
			txtOutputMsg.Text = item.OutputMsg;
			txtOutputHeader.Text = item.OutputHeader;
			txtOutputFooter.Text = item.OutputFooter;
		}

		/// <summary>
		/// A new account made from what the dialog shows.
		/// </summary>
		public axMailSettingsItem MailItem
		{
			get
			{
				// Each read builds a new item, so the account passed to InitForm is never changed
				// by this form.
				axMailSettingsItem item = new axMailSettingsItem();
				item.Name = txtName.Text;
				item.InServer = txtInServer.Text;
				item.InPort = (int) numInPort.Value;
				item.InUsername = txtInUsername.Text;
				item.InPassword = txtInPassword.Text;
				item.OutServer = txtOutServer.Text;
				item.OutPort = (int) numOutPort.Value;
				item.OutAuthentication = chkOutAuthentication.Checked;
				item.OutUsername = txtOutUsername.Text;
				item.OutPassword = txtOutPassword.Text;
				item.OutFrom = txtOutFrom.Text;
				item.OutFromName = txtOutFromName.Text;
				// Maps the selected combo position back to a knowledge base id through m_arrKBIds,
				// and with no selection the id is 0.
				item.KBItemId = cmbKB.SelectedIndex >= 0 ? (int) m_arrKBIds[cmbKB.SelectedIndex] : 0;
				item.PassingScore = (int) numPassingScore.Value;
				item.ContentText = chkContentText.Checked;
				item.ContentHtml = chkContentHtml.Checked;
				item.ContentBinary = chkContentBinary.Checked;
				item.Forward = chkForward.Checked;
				item.ForwardTo = txtForwardTo.Text;
				item.ForwardToName = txtForwardToName.Text;
				item.Default = chkDefault.Checked;
				item.DefaultMsg = txtDefaultMsg.Text;
				item.OutputMsg = txtOutputMsg.Text;
				item.OutputHeader = txtOutputHeader.Text;
				item.OutputFooter = txtOutputFooter.Text;
				return item;
			}
		}
	}
}
