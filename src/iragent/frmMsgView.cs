/*
 * A read-only dialog that shows one mail message. Setting MailMessage fills the From, To, Subject
 * and Body boxes from the message, and the getter returns that same object.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using axAgent.Mail;

namespace iragent
{
	/// <summary>
	/// Shows a received message or the reply sent for it.
	/// </summary>
	public class frmMsgView : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblFrom;
		private System.Windows.Forms.TextBox txtFrom;
		private System.Windows.Forms.Label lblTo;
		private System.Windows.Forms.TextBox txtTo;
		private System.Windows.Forms.Label lblSubject;
		private System.Windows.Forms.TextBox txtSubject;
		private System.Windows.Forms.TextBox txtBody;
		private System.Windows.Forms.Button btnOK;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Kept only so the getter can return the message that was shown.
		/// </summary>
		private axMailMessage m_MailMessage;

		public frmMsgView()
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
			this.lblFrom = new System.Windows.Forms.Label();
			this.txtFrom = new System.Windows.Forms.TextBox();
			this.lblTo = new System.Windows.Forms.Label();
			this.txtTo = new System.Windows.Forms.TextBox();
			this.lblSubject = new System.Windows.Forms.Label();
			this.txtSubject = new System.Windows.Forms.TextBox();
			this.txtBody = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblFrom
			// 
			this.lblFrom.Location = new System.Drawing.Point(8, 8);
			this.lblFrom.Name = "lblFrom";
			this.lblFrom.Size = new System.Drawing.Size(56, 16);
			this.lblFrom.Text = "From";
			// 
			// txtFrom
			// 
			this.txtFrom.ReadOnly = true;
			this.txtFrom.Location = new System.Drawing.Point(64, 8);
			this.txtFrom.Name = "txtFrom";
			this.txtFrom.Size = new System.Drawing.Size(416, 20);
			this.txtFrom.TabIndex = 0;
			this.txtFrom.Text = "";
			// 
			// lblTo
			// 
			this.lblTo.Location = new System.Drawing.Point(8, 32);
			this.lblTo.Name = "lblTo";
			this.lblTo.Size = new System.Drawing.Size(56, 16);
			this.lblTo.Text = "To";
			// 
			// txtTo
			// 
			this.txtTo.ReadOnly = true;
			this.txtTo.Location = new System.Drawing.Point(64, 32);
			this.txtTo.Name = "txtTo";
			this.txtTo.Size = new System.Drawing.Size(416, 20);
			this.txtTo.TabIndex = 1;
			this.txtTo.Text = "";
			// 
			// lblSubject
			// 
			this.lblSubject.Location = new System.Drawing.Point(8, 56);
			this.lblSubject.Name = "lblSubject";
			this.lblSubject.Size = new System.Drawing.Size(56, 16);
			this.lblSubject.Text = "Subject";
			// 
			// txtSubject
			// 
			this.txtSubject.ReadOnly = true;
			this.txtSubject.Location = new System.Drawing.Point(64, 56);
			this.txtSubject.Name = "txtSubject";
			this.txtSubject.Size = new System.Drawing.Size(416, 20);
			this.txtSubject.TabIndex = 2;
			this.txtSubject.Text = "";
			// 
			// txtBody
			// 
			this.txtBody.Multiline = true;
			this.txtBody.ReadOnly = true;
			this.txtBody.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtBody.Location = new System.Drawing.Point(8, 80);
			this.txtBody.Name = "txtBody";
			this.txtBody.Size = new System.Drawing.Size(472, 256);
			this.txtBody.TabIndex = 3;
			this.txtBody.Text = "";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(405, 344);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			// 
			// frmMsgView
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(488, 376);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				 this.lblFrom,
				 this.txtFrom,
				 this.lblTo,
				 this.txtTo,
				 this.lblSubject,
				 this.txtSubject,
				 this.txtBody,
				 this.btnOK});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmMsgView";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Message";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The message shown, read-only.
		/// </summary>
		public axMailMessage MailMessage
		{
			get
			{
				return m_MailMessage;
			}
			set
			{
				// The setter reads every field straight away, so the value must not be null.
				m_MailMessage = value;
				txtFrom.Text = m_MailMessage.FromName + m_MailMessage.From;
				txtTo.Text = m_MailMessage.ToName + m_MailMessage.To;
				txtSubject.Text = m_MailMessage.Subject;
				txtBody.Text = m_MailMessage.Body;
			}
		}
	}
}
