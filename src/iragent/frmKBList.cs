/*
 * A dialog that edits knowledge bases and their FAQ entries on a private list, which the caller
 * reads back through KBList after the dialog closes. InitForm builds a new axKBItem for each
 * knowledge base in kbSettings, with the same Id and Name, and fills it with that item's answers.
 * m_arrKBList and lstKB hold the knowledge bases in the same order, and every add or delete
 * changes both at one index. lstFAQ shows the OriginalText of each answer in the selected
 * knowledge base, in that base's own order. Add FAQ builds its answer through the responder that
 * InitForm stored, so InitForm must run before the dialog is used.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using axAgent.Responder;

namespace iragent
{
	/// <summary>
	/// Tools > Knowledge Base: the knowledge bases and their FAQ entries.
	/// </summary>
	public class frmKBList : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblKB;
		private System.Windows.Forms.ListBox lstKB;
		private System.Windows.Forms.TextBox txtKBName;
		private System.Windows.Forms.Button btnAddKB;
		private System.Windows.Forms.Button btnDeleteKB;
		private System.Windows.Forms.Label lblFAQ;
		private System.Windows.Forms.ListBox lstFAQ;
		private System.Windows.Forms.Label lblStatement;
		private System.Windows.Forms.TextBox txtStatement;
		private System.Windows.Forms.Label lblAnswer;
		private System.Windows.Forms.TextBox txtAnswer;
		private System.Windows.Forms.Label lblType;
		private System.Windows.Forms.ComboBox cmbType;
		private System.Windows.Forms.Button btnAddFAQ;
		private System.Windows.Forms.Button btnDeleteFAQ;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set only by InitForm and used only to build answers in btnAddFAQ_Click.
		/// </summary>
		private axResponder m_Responder;
		/// <summary>
		/// Entry i is the knowledge base shown as row i of lstKB, so both lists must always change
		/// together.
		/// </summary>
		private ArrayList m_arrKBList = new ArrayList();

		public frmKBList()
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
			this.lblKB = new System.Windows.Forms.Label();
			this.lstKB = new System.Windows.Forms.ListBox();
			this.txtKBName = new System.Windows.Forms.TextBox();
			this.btnAddKB = new System.Windows.Forms.Button();
			this.btnDeleteKB = new System.Windows.Forms.Button();
			this.lblFAQ = new System.Windows.Forms.Label();
			this.lstFAQ = new System.Windows.Forms.ListBox();
			this.lblStatement = new System.Windows.Forms.Label();
			this.txtStatement = new System.Windows.Forms.TextBox();
			this.lblAnswer = new System.Windows.Forms.Label();
			this.txtAnswer = new System.Windows.Forms.TextBox();
			this.lblType = new System.Windows.Forms.Label();
			this.cmbType = new System.Windows.Forms.ComboBox();
			this.btnAddFAQ = new System.Windows.Forms.Button();
			this.btnDeleteFAQ = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblKB
			// 
			this.lblKB.Location = new System.Drawing.Point(8, 8);
			this.lblKB.Name = "lblKB";
			this.lblKB.Size = new System.Drawing.Size(200, 16);
			this.lblKB.Text = "Knowledge bases";
			// 
			// lstKB
			// 
			this.lstKB.SelectedIndexChanged += new System.EventHandler(this.lstKB_SelectedIndexChanged);
			this.lstKB.Location = new System.Drawing.Point(8, 24);
			this.lstKB.Name = "lstKB";
			this.lstKB.Size = new System.Drawing.Size(200, 160);
			this.lstKB.TabIndex = 0;
			// 
			// txtKBName
			// 
			this.txtKBName.Location = new System.Drawing.Point(8, 192);
			this.txtKBName.Name = "txtKBName";
			this.txtKBName.Size = new System.Drawing.Size(200, 20);
			this.txtKBName.TabIndex = 1;
			this.txtKBName.Text = "";
			// 
			// btnAddKB
			// 
			this.btnAddKB.Click += new System.EventHandler(this.btnAddKB_Click);
			this.btnAddKB.Location = new System.Drawing.Point(8, 216);
			this.btnAddKB.Name = "btnAddKB";
			this.btnAddKB.Size = new System.Drawing.Size(96, 23);
			this.btnAddKB.TabIndex = 2;
			this.btnAddKB.Text = "Add";
			// 
			// btnDeleteKB
			// 
			this.btnDeleteKB.Click += new System.EventHandler(this.btnDeleteKB_Click);
			this.btnDeleteKB.Location = new System.Drawing.Point(112, 216);
			this.btnDeleteKB.Name = "btnDeleteKB";
			this.btnDeleteKB.Size = new System.Drawing.Size(96, 23);
			this.btnDeleteKB.TabIndex = 3;
			this.btnDeleteKB.Text = "Delete";
			// 
			// lblFAQ
			// 
			this.lblFAQ.Location = new System.Drawing.Point(216, 8);
			this.lblFAQ.Name = "lblFAQ";
			this.lblFAQ.Size = new System.Drawing.Size(368, 16);
			this.lblFAQ.Text = "FAQ entries";
			// 
			// lstFAQ
			// 
			this.lstFAQ.Location = new System.Drawing.Point(216, 24);
			this.lstFAQ.Name = "lstFAQ";
			this.lstFAQ.Size = new System.Drawing.Size(368, 160);
			this.lstFAQ.TabIndex = 4;
			// 
			// lblStatement
			// 
			this.lblStatement.Location = new System.Drawing.Point(216, 196);
			this.lblStatement.Name = "lblStatement";
			this.lblStatement.Size = new System.Drawing.Size(64, 16);
			this.lblStatement.Text = "Statement";
			// 
			// txtStatement
			// 
			this.txtStatement.Location = new System.Drawing.Point(280, 192);
			this.txtStatement.Name = "txtStatement";
			this.txtStatement.Size = new System.Drawing.Size(304, 20);
			this.txtStatement.TabIndex = 5;
			this.txtStatement.Text = "";
			// 
			// lblAnswer
			// 
			this.lblAnswer.Location = new System.Drawing.Point(216, 220);
			this.lblAnswer.Name = "lblAnswer";
			this.lblAnswer.Size = new System.Drawing.Size(64, 16);
			this.lblAnswer.Text = "Answer";
			// 
			// txtAnswer
			// 
			this.txtAnswer.Multiline = true;
			this.txtAnswer.Location = new System.Drawing.Point(280, 216);
			this.txtAnswer.Name = "txtAnswer";
			this.txtAnswer.Size = new System.Drawing.Size(304, 48);
			this.txtAnswer.TabIndex = 6;
			this.txtAnswer.Text = "";
			// 
			// lblType
			// 
			this.lblType.Location = new System.Drawing.Point(216, 276);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(64, 16);
			this.lblType.Text = "Type";
			// 
			// cmbType
			// 
			this.cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbType.Items.AddRange(new object[] {"Any", "Question", "Statement"});
			this.cmbType.Location = new System.Drawing.Point(280, 272);
			this.cmbType.Name = "cmbType";
			this.cmbType.Size = new System.Drawing.Size(96, 21);
			this.cmbType.TabIndex = 7;
			// 
			// btnAddFAQ
			// 
			this.btnAddFAQ.Click += new System.EventHandler(this.btnAddFAQ_Click);
			this.btnAddFAQ.Location = new System.Drawing.Point(408, 272);
			this.btnAddFAQ.Name = "btnAddFAQ";
			this.btnAddFAQ.Size = new System.Drawing.Size(84, 23);
			this.btnAddFAQ.TabIndex = 8;
			this.btnAddFAQ.Text = "Add FAQ";
			// 
			// btnDeleteFAQ
			// 
			this.btnDeleteFAQ.Click += new System.EventHandler(this.btnDeleteFAQ_Click);
			this.btnDeleteFAQ.Location = new System.Drawing.Point(500, 272);
			this.btnDeleteFAQ.Name = "btnDeleteFAQ";
			this.btnDeleteFAQ.Size = new System.Drawing.Size(84, 23);
			this.btnDeleteFAQ.TabIndex = 9;
			this.btnDeleteFAQ.Text = "Delete FAQ";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(428, 312);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 10;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(508, 312);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 11;
			this.btnCancel.Text = "Cancel";
			// 
			// frmKBList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(592, 344);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				 this.lblKB,
				 this.lstKB,
				 this.txtKBName,
				 this.btnAddKB,
				 this.btnDeleteKB,
				 this.lblFAQ,
				 this.lstFAQ,
				 this.lblStatement,
				 this.txtStatement,
				 this.lblAnswer,
				 this.txtAnswer,
				 this.lblType,
				 this.cmbType,
				 this.btnAddFAQ,
				 this.btnDeleteFAQ,
				 this.btnOK,
				 this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmKBList";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Knowledge Base";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Works on copies of the knowledge bases, so Cancel leaves kbSettings as it was; new
		/// FAQ entries are made and tagged by responder.
		/// </summary>
		public void InitForm(ref axResponder responder, axKBSettings kbSettings)
		{
			m_Responder = responder;
			// Starts on the first type, "Any"; the chosen index is what CreateAnswer receives as
			// the type.
			cmbType.SelectedIndex = 0;
			IEnumerator itor = kbSettings.GetEnumerator();
			while (itor.MoveNext())
			{
				axKBItem kbItem = (axKBItem) itor.Current;
				// A new item with the same Id and Name, so adding or removing answers here leaves
				// the item in kbSettings unchanged.
				axKBItem kbCopy = new axKBItem(kbItem.Id, kbItem.Name);
				IEnumerator itorAnswer = kbItem.GetEnumerator();
				while (itorAnswer.MoveNext())
				{
					kbCopy.Add((axAnswer) itorAnswer.Current);
				}
				// Adding to the list and to lstKB in the same loop keeps their indexes aligned.
				m_arrKBList.Add(kbCopy);
				lstKB.Items.Add(kbCopy.Name);
			}
		}

		/// <summary>
		/// The edited knowledge bases, as axKBItem objects.
		/// </summary>
		public ArrayList KBList
		{
			get
			{
				return m_arrKBList;
			}
		}

		/// <summary>
		/// Null while no row is selected (SelectedIndex -1); the handlers below check this before
		/// using it.
		/// </summary>
		private axKBItem SelectedKB
		{
			get
			{
				return lstKB.SelectedIndex >= 0 ? (axKBItem) m_arrKBList[lstKB.SelectedIndex] : null;
			}
		}

		private void lstKB_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Cleared first, so a knowledge base with no answers, or no selection, shows an empty
			// list.
			lstFAQ.Items.Clear();
			if (SelectedKB != null)
			{
				IEnumerator itor = SelectedKB.GetEnumerator();
				while (itor.MoveNext())
				{
					lstFAQ.Items.Add(((axAnswer) itor.Current).OriginalText);
				}
			}
		}

		private void btnAddKB_Click(object sender, System.EventArgs e)
		{
			// A blank or whitespace-only name adds nothing.
			if (txtKBName.Text.Trim().Length == 0)
			{
				return;
			}
			// Ids stay unique: the new one is one above the highest in use.
			int nId = 0;
			IEnumerator itor = m_arrKBList.GetEnumerator();
			while (itor.MoveNext())
			{
				// For example, ids 1, 4 and 2 leave nId at 4, so the new base gets 5; with an
				// empty list it gets 1.
				nId = Math.Max(nId, ((axKBItem) itor.Current).Id);
			}
			m_arrKBList.Add(new axKBItem(nId + 1, txtKBName.Text.Trim()));
			// Items.Add returns the new row's index; selecting it runs lstKB_SelectedIndexChanged,
			// which empties lstFAQ for the new base.
			lstKB.SelectedIndex = lstKB.Items.Add(txtKBName.Text.Trim());
			txtKBName.Clear();
		}

		private void btnDeleteKB_Click(object sender, System.EventArgs e)
		{
			int nIndex = lstKB.SelectedIndex;
			if (nIndex >= 0)
			{
				// The same index is removed from both lists so they stay aligned.
				m_arrKBList.RemoveAt(nIndex);
				lstKB.Items.RemoveAt(nIndex);
				lstFAQ.Items.Clear();
			}
		}

		private void btnAddFAQ_Click(object sender, System.EventArgs e)
		{
			if (SelectedKB != null && txtStatement.Text.Trim().Length > 0)
			{
				// The statement is trimmed but the answer text is passed as typed; the type is the
				// combo index, 0 to 2.
				SelectedKB.Add(m_Responder.CreateAnswer(txtStatement.Text.Trim(), txtAnswer.Text, cmbType.SelectedIndex));
				lstFAQ.Items.Add(txtStatement.Text.Trim());
				txtStatement.Clear();
				txtAnswer.Clear();
			}
		}

		private void btnDeleteFAQ_Click(object sender, System.EventArgs e)
		{
			if (SelectedKB != null && lstFAQ.SelectedIndex >= 0)
			{
				// The answer and its row are removed at one index, which holds because lstFAQ
				// lists the answers in the knowledge base's order.
				SelectedKB.RemoveAt(lstFAQ.SelectedIndex);
				lstFAQ.Items.RemoveAt(lstFAQ.SelectedIndex);
			}
		}
	}
}
