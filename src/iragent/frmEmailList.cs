/*
 * Lets the user add, edit and delete mail accounts on a working copy of an axMailSettings
 * collection, showing each account by name in a list box. InitForm must run before the form is
 * shown: it keeps the knowledge base settings for the account dialog, copies the accounts and
 * fills the list. Add and Edit open frmEmailItem through EditItem and store its MailItem result
 * only on OK, and every change rebuilds the list from the copy. The caller reads the result
 * through MailSettings.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using axAgent.Responder;

namespace iragent
{
	/// <summary>
	/// Tools > Email Accounts: the list of mail accounts.
	/// </summary>
	public class frmEmailList : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox lstAccounts;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnEdit;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private axMailSettings m_MailSettings;
		private axKBSettings m_KBSettings;

		public frmEmailList()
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
			this.lstAccounts = new System.Windows.Forms.ListBox();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnEdit = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lstAccounts
			// 
			this.lstAccounts.Location = new System.Drawing.Point(8, 8);
			this.lstAccounts.Name = "lstAccounts";
			this.lstAccounts.Size = new System.Drawing.Size(216, 160);
			this.lstAccounts.TabIndex = 0;
			// 
			// btnAdd
			// 
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			this.btnAdd.Location = new System.Drawing.Point(232, 8);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(75, 23);
			this.btnAdd.TabIndex = 1;
			this.btnAdd.Text = "&Add...";
			// 
			// btnEdit
			// 
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			this.btnEdit.Location = new System.Drawing.Point(232, 40);
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Size = new System.Drawing.Size(75, 23);
			this.btnEdit.TabIndex = 2;
			this.btnEdit.Text = "&Edit...";
			// 
			// btnDelete
			// 
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			this.btnDelete.Location = new System.Drawing.Point(232, 72);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(75, 23);
			this.btnDelete.TabIndex = 3;
			this.btnDelete.Text = "&Delete";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(152, 176);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(232, 176);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			// 
			// frmEmailList
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(316, 208);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				 this.lstAccounts,
				 this.btnAdd,
				 this.btnEdit,
				 this.btnDelete,
				 this.btnOK,
				 this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEmailList";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Email Accounts";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Works on a copy of the account list, so Cancel leaves mailSettings as it was.
		/// </summary>
		public void InitForm(axRespSettings respSettings, axMailSettings mailSettings, axKBSettings kbSettings)
		{
			m_KBSettings = kbSettings;
			// Only the collection is new, and its entries are the same item objects as in
			// mailSettings. They stay untouched because Edit replaces an entry with the new item
			// from the account dialog instead of changing it.
			m_MailSettings = new axMailSettings();
			IEnumerator itor = mailSettings.GetEnumerator();
			while (itor.MoveNext())
			{
				m_MailSettings.Add((axMailSettingsItem) itor.Current);
			}
			FillList();
		}

		public axMailSettings MailSettings
		{
			get
			{
				return m_MailSettings;
			}
		}

		private void FillList()
		{
			lstAccounts.Items.Clear();
			IEnumerator itor = m_MailSettings.GetEnumerator();
			while (itor.MoveNext())
			{
				// Names go in enumeration order, and Edit and Delete treat the list's selected
				// index as the index into m_MailSettings, so the two orders must match.
				lstAccounts.Items.Add(((axMailSettingsItem) itor.Current).Name);
			}
		}

		/// <summary>
		/// Opens the account dialog on item; returns the edited copy, or null on Cancel.
		/// </summary>
		private axMailSettingsItem EditItem(axMailSettingsItem item)
		{
			frmEmailItem fm = new frmEmailItem();
			fm.InitForm(item, m_KBSettings);
			return fm.ShowDialog() == DialogResult.OK ? fm.MailItem : null;
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			axMailSettingsItem item = EditItem(new axMailSettingsItem());
			if (item != null)
			{
				m_MailSettings.Add(item);
				FillList();
			}
		}

		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			int nIndex = lstAccounts.SelectedIndex;
			if (nIndex >= 0)
			{
				axMailSettingsItem item = EditItem(m_MailSettings[nIndex]);
				if (item != null)
				{
					m_MailSettings[nIndex] = item;
					FillList();
				}
			}
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			if (lstAccounts.SelectedIndex >= 0)
			{
				m_MailSettings.RemoveAt(lstAccounts.SelectedIndex);
				FillList();
			}
		}
	}
}
