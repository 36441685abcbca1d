/*
 * Polls the configured POP3 accounts, writes automatic replies from the responder's knowledge base
 * and sends them by SMTP, showing each handled message as a list row and each event in a log pane.
 * Load builds the axResponder from settings.bin in the working directory, and the handlers read
 * settings, log flags and responses from that shared object. RunAgent switches the timer off and
 * starts one background receive per account. The receive, error and log events return to the UI
 * thread through Invoke, and those handlers switch the timer back on unless Stop was chosen. Each
 * row's Tag holds an axMailMessagePair, which DisplayMailMessage reads to show the received
 * message or the reply.
 */
using System ;
using System.ComponentModel ;
using System.Drawing ;
using System.Collections ;
using System.IO ;
using System.Timers ;
using System.Windows.Forms ;
using System.Threading ;
using axAgent.Responder ;
using axAgent.Mail ;



namespace iragent
{
    public class frmIRAgent : System.Windows.Forms.Form
    {
		/// <summary>
		/// Appended to a reply body only when the license type ranks below Standard.
		/// </summary>
		private const string m_ccOutputFooter = "\r\n\r\n________________\r\nVisit http://www.freeresponder.example to get free email autoresponder";

		private System.Windows.Forms.MenuItem menuItem1;
		/// <summary>
		/// Holds the last Normal or Maximized state recorded by Resize, so restoring from the tray
		/// brings back that state rather than Minimized.
		/// </summary>
		private System.Windows.Forms.FormWindowState m_enLastFormState = FormWindowState.Normal ;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem mnuSettings;
		private System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MainMenu mnuMain;
		private System.Windows.Forms.MenuItem mnuAbout;
		private System.Windows.Forms.MenuItem mnuStart;
		private System.Windows.Forms.MenuItem mnuStop;
		/// <summary>
		/// Null until Load creates it, so no handler that dereferences it may run before Load.
		/// </summary>
		private axAgent.Responder.axResponder	m_Responder = null ;
		/// <summary>
		/// Cleared only when an automatic minimize is actually done, so at most one activation
		/// minimizes the window.
		/// </summary>
		private bool							m_bFirstTime = true ;
		/// <summary>
		/// Set by Stop and cleared by Start; receive handlers that finish after Stop read it and
		/// leave the timer off.
		/// </summary>
		private bool							m_bStopped = false ;
		/// <summary>
		/// SynchronizingObject is the form, so Elapsed is raised on the UI thread and RunAgent can
		/// touch controls directly.
		/// </summary>
		private System.Timers.Timer tmrAgent;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem mnuEditKB;
		private System.Windows.Forms.MenuItem mnuHelpIndex;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem mnuCopy;
		private System.Windows.Forms.MenuItem mnuClearAll;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem mnuEmailAccounts;
		private System.Windows.Forms.TabPage Emails;
		private System.Windows.Forms.TabPage Logs;
		private System.Windows.Forms.TextBox edtLog;
		private System.Windows.Forms.ImageList imgTree;
		private System.Windows.Forms.ContextMenu mnuTree;
		private System.Windows.Forms.MenuItem mnuAdd;
		private System.Windows.Forms.MenuItem mnuDelete;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.ListView listEmails;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.StatusBarPanel progStatus;
        /// <summary>
        /// Only icoEmails is made visible; icoLogs and icoErrors lend their icons to the status
        /// panel to show ready and error states.
        /// </summary>
        private System.Windows.Forms.NotifyIcon icoEmails;
        private System.Windows.Forms.NotifyIcon icoLogs;
        private System.Windows.Forms.ContextMenu mnuEmailsMsg;
        private System.Windows.Forms.MenuItem menuItem12;
        private System.Windows.Forms.MenuItem mnuResponseMsg;
        private System.Windows.Forms.MenuItem mnuReceivedMsg;
        private System.Windows.Forms.MenuItem mnuDeleteMsg;
        private System.Windows.Forms.TextBox edtEmailMsg;
        private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.TabControl tabCtrl;
		private System.Windows.Forms.NotifyIcon icoErrors;
		private System.Windows.Forms.StatusBar statusBar;
        private System.ComponentModel.IContainer components;


		public frmIRAgent()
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
				if (components != null) 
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmIRAgent));
			this.mnuMain = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mnuStart = new System.Windows.Forms.MenuItem();
			this.mnuStop = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.mnuExit = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.mnuCopy = new System.Windows.Forms.MenuItem();
			this.mnuClearAll = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.mnuEditKB = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.mnuEmailAccounts = new System.Windows.Forms.MenuItem();
			this.mnuSettings = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.mnuHelpIndex = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.mnuAbout = new System.Windows.Forms.MenuItem();
			this.tmrAgent = new System.Timers.Timer();
			this.mnuTree = new System.Windows.Forms.ContextMenu();
			this.mnuAdd = new System.Windows.Forms.MenuItem();
			this.mnuDelete = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.imgTree = new System.Windows.Forms.ImageList(this.components);
			this.tabCtrl = new System.Windows.Forms.TabControl();
			this.Emails = new System.Windows.Forms.TabPage();
			this.listEmails = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.mnuEmailsMsg = new System.Windows.Forms.ContextMenu();
			this.mnuResponseMsg = new System.Windows.Forms.MenuItem();
			this.mnuReceivedMsg = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.mnuDeleteMsg = new System.Windows.Forms.MenuItem();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.edtEmailMsg = new System.Windows.Forms.TextBox();
			this.Logs = new System.Windows.Forms.TabPage();
			this.edtLog = new System.Windows.Forms.TextBox();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.progStatus = new System.Windows.Forms.StatusBarPanel();
			this.icoEmails = new System.Windows.Forms.NotifyIcon(this.components);
			this.icoLogs = new System.Windows.Forms.NotifyIcon(this.components);
			this.icoErrors = new System.Windows.Forms.NotifyIcon(this.components);
			((System.ComponentModel.ISupportInitialize)(this.tmrAgent)).BeginInit();
			this.tabCtrl.SuspendLayout();
			this.Emails.SuspendLayout();
			this.Logs.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.progStatus)).BeginInit();
			this.SuspendLayout();
			// 
			// mnuMain
			// 
			this.mnuMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.menuItem1,
																					this.menuItem4,
																					this.menuItem6,
																					this.menuItem2});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuStart,
																					  this.mnuStop,
																					  this.menuItem3,
																					  this.mnuExit});
			this.menuItem1.Text = "&File";
			this.menuItem1.Popup += new System.EventHandler(this.menuItem1_Popup);
			// 
			// mnuStart
			// 
			this.mnuStart.Index = 0;
			this.mnuStart.Shortcut = System.Windows.Forms.Shortcut.CtrlR;
			this.mnuStart.Text = "&Start";
			this.mnuStart.Click += new System.EventHandler(this.mnuStart_Click);
			// 
			// mnuStop
			// 
			this.mnuStop.Index = 1;
			this.mnuStop.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.mnuStop.Text = "Sto&p";
			this.mnuStop.Click += new System.EventHandler(this.mnuStop_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.Text = "-";
			// 
			// mnuExit
			// 
			this.mnuExit.Index = 3;
			this.mnuExit.Text = "E&xit";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 1;
			this.menuItem4.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuCopy,
																					  this.mnuClearAll});
			this.menuItem4.Text = "&Edit";
			// 
			// mnuCopy
			// 
			this.mnuCopy.Index = 0;
			this.mnuCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.mnuCopy.Text = "&Copy";
			this.mnuCopy.Click += new System.EventHandler(this.mnuCopy_Click);
			// 
			// mnuClearAll
			// 
			this.mnuClearAll.Index = 1;
			this.mnuClearAll.Shortcut = System.Windows.Forms.Shortcut.CtrlD;
			this.mnuClearAll.Text = "Clear &All";
			this.mnuClearAll.Click += new System.EventHandler(this.mnuClearAll_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 2;
			this.menuItem6.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuEditKB,
																					  this.menuItem9,
																					  this.mnuEmailAccounts,
																					  this.mnuSettings});
			this.menuItem6.Text = "&Tools";
			// 
			// mnuEditKB
			// 
			this.mnuEditKB.Index = 0;
			this.mnuEditKB.Shortcut = System.Windows.Forms.Shortcut.CtrlK;
			this.mnuEditKB.Text = "&Knowledge Base";
			this.mnuEditKB.Click += new System.EventHandler(this.mnuEditKB_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 1;
			this.menuItem9.Text = "-";
			// 
			// mnuEmailAccounts
			// 
			this.mnuEmailAccounts.Index = 2;
			this.mnuEmailAccounts.Shortcut = System.Windows.Forms.Shortcut.CtrlE;
			this.mnuEmailAccounts.Text = "&Email Accounts";
			this.mnuEmailAccounts.Click += new System.EventHandler(this.mnuEmailAccounts_Click);
			// 
			// mnuSettings
			// 
			this.mnuSettings.Index = 3;
			this.mnuSettings.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.mnuSettings.Text = "&Options";
			this.mnuSettings.Click += new System.EventHandler(this.mnuSettings_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 3;
			this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuHelpIndex,
																					  this.menuItem8,
																					  this.mnuAbout});
			this.menuItem2.Text = "&Help";
			// 
			// mnuHelpIndex
			// 
			this.mnuHelpIndex.Index = 0;
			this.mnuHelpIndex.Shortcut = System.Windows.Forms.Shortcut.F1;
			this.mnuHelpIndex.Text = "Help &Index";
			this.mnuHelpIndex.Click += new System.EventHandler(this.mnuHelpIndex_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 1;
			this.menuItem8.Text = "-";
			// 
			// mnuAbout
			// 
			this.mnuAbout.Index = 2;
			this.mnuAbout.RadioCheck = true;
			this.mnuAbout.Text = "&About";
			this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
			// 
			// tmrAgent
			// 
			this.tmrAgent.Enabled = true;
			this.tmrAgent.Interval = 60000;
			this.tmrAgent.SynchronizingObject = this;
			this.tmrAgent.Elapsed += new System.Timers.ElapsedEventHandler(this.tmrMain_Elapsed);
			// 
			// mnuTree
			// 
			this.mnuTree.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuAdd,
																					this.mnuDelete,
																					this.menuItem10,
																					this.menuItem11});
			// 
			// mnuAdd
			// 
			this.mnuAdd.Index = 0;
			this.mnuAdd.Text = "Add...";
			// 
			// mnuDelete
			// 
			this.mnuDelete.Index = 1;
			this.mnuDelete.Text = "Delete...";
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 2;
			this.menuItem10.Text = "-";
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 3;
			this.menuItem11.Text = "Properties...";
			// 
			// imgTree
			// 
			this.imgTree.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imgTree.ImageSize = new System.Drawing.Size(16, 16);
			this.imgTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgTree.ImageStream")));
			this.imgTree.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// tabCtrl
			// 
			this.tabCtrl.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.Emails,
																				  this.Logs});
			this.tabCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabCtrl.Name = "tabCtrl";
			this.tabCtrl.SelectedIndex = 0;
			this.tabCtrl.Size = new System.Drawing.Size(688, 333);
			this.tabCtrl.TabIndex = 3;
			// 
			// Emails
			// 
			this.Emails.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.listEmails,
																				 this.splitter1,
																				 this.edtEmailMsg});
			this.Emails.Location = new System.Drawing.Point(4, 22);
			this.Emails.Name = "Emails";
			this.Emails.Size = new System.Drawing.Size(680, 307);
			this.Emails.TabIndex = 0;
			this.Emails.Text = "Emails";
			// 
			// listEmails
			// 
			this.listEmails.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						 this.columnHeader1,
																						 this.columnHeader2,
																						 this.columnHeader3,
																						 this.columnHeader4,
																						 this.columnHeader5});
			this.listEmails.ContextMenu = this.mnuEmailsMsg;
			this.listEmails.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listEmails.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.listEmails.FullRowSelect = true;
			this.listEmails.GridLines = true;
			this.listEmails.HideSelection = false;
			this.listEmails.MultiSelect = false;
			this.listEmails.Name = "listEmails";
			this.listEmails.Size = new System.Drawing.Size(680, 176);
			this.listEmails.TabIndex = 0;
			this.listEmails.View = System.Windows.Forms.View.Details;
			this.listEmails.SelectedIndexChanged += new System.EventHandler(this.listEmails_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "From";
			this.columnHeader1.Width = 150;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "To";
			this.columnHeader2.Width = 150;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Subject";
			this.columnHeader3.Width = 142;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Received";
			this.columnHeader4.Width = 110;
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "Action";
			this.columnHeader5.Width = 97;
			// 
			// mnuEmailsMsg
			// 
			this.mnuEmailsMsg.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.mnuResponseMsg,
																						 this.mnuReceivedMsg,
																						 this.menuItem12,
																						 this.mnuDeleteMsg});
			// 
			// mnuResponseMsg
			// 
			this.mnuResponseMsg.DefaultItem = true;
			this.mnuResponseMsg.Index = 0;
			this.mnuResponseMsg.Text = "Response Message";
			this.mnuResponseMsg.Click += new System.EventHandler(this.mnuResponseMsg_Click);
			// 
			// mnuReceivedMsg
			// 
			this.mnuReceivedMsg.Index = 1;
			this.mnuReceivedMsg.Text = "Received Message";
			this.mnuReceivedMsg.Click += new System.EventHandler(this.mnuReceivedMsg_Click);
			// 
			// menuItem12
			// 
			this.menuItem12.Index = 2;
			this.menuItem12.Text = "-";
			// 
			// mnuDeleteMsg
			// 
			this.mnuDeleteMsg.Index = 3;
			this.mnuDeleteMsg.Text = "Delete";
			this.mnuDeleteMsg.Click += new System.EventHandler(this.mnuDeleteMsg_Click);
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter1.Location = new System.Drawing.Point(0, 176);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(680, 3);
			this.splitter1.TabIndex = 2;
			this.splitter1.TabStop = false;
			// 
			// edtEmailMsg
			// 
			this.edtEmailMsg.BackColor = System.Drawing.SystemColors.HighlightText;
			this.edtEmailMsg.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.edtEmailMsg.Location = new System.Drawing.Point(0, 179);
			this.edtEmailMsg.Multiline = true;
			this.edtEmailMsg.Name = "edtEmailMsg";
			this.edtEmailMsg.ReadOnly = true;
			this.edtEmailMsg.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.edtEmailMsg.Size = new System.Drawing.Size(680, 128);
			this.edtEmailMsg.TabIndex = 1;
			this.edtEmailMsg.Text = "";
			// 
			// Logs
			// 
			this.Logs.Controls.AddRange(new System.Windows.Forms.Control[] {
																			   this.edtLog});
			this.Logs.Location = new System.Drawing.Point(4, 22);
			this.Logs.Name = "Logs";
			this.Logs.Size = new System.Drawing.Size(680, 307);
			this.Logs.TabIndex = 1;
			this.Logs.Text = "Logs";
			// 
			// edtLog
			// 
			this.edtLog.BackColor = System.Drawing.SystemColors.Window;
			this.edtLog.Dock = System.Windows.Forms.DockStyle.Fill;
			this.edtLog.Multiline = true;
			this.edtLog.Name = "edtLog";
			this.edtLog.ReadOnly = true;
			this.edtLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.edtLog.Size = new System.Drawing.Size(680, 307);
			this.edtLog.TabIndex = 0;
			this.edtLog.Text = "";
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 333);
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						 this.progStatus});
			this.statusBar.ShowPanels = true;
			this.statusBar.Size = new System.Drawing.Size(688, 20);
			this.statusBar.TabIndex = 4;
			// 
			// progStatus
			// 
			this.progStatus.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.progStatus.Icon = ((System.Drawing.Icon)(resources.GetObject("progStatus.Icon")));
			this.progStatus.Text = "Ready";
			this.progStatus.Width = 672;
			// 
			// icoEmails
			// 
			this.icoEmails.Icon = ((System.Drawing.Icon)(resources.GetObject("icoEmails.Icon")));
			this.icoEmails.Text = "IntelliEmail Agent";
			this.icoEmails.Visible = true;
			// 
			// icoLogs
			// 
			this.icoLogs.Icon = ((System.Drawing.Icon)(resources.GetObject("icoLogs.Icon")));
			this.icoLogs.Text = "";
			// 
			// icoErrors
			// 
			this.icoErrors.Icon = ((System.Drawing.Icon)(resources.GetObject("icoErrors.Icon")));
			this.icoErrors.Text = "";
			// 
			// frmIRAgent
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(688, 353);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.tabCtrl,
																		  this.statusBar});
			this.HelpButton = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mnuMain;
			this.Name = "frmIRAgent";
			this.ShowInTaskbar = false;
			this.Text = "IntelliEmail Agent";
			this.Resize += new System.EventHandler(this.frmIRAgent_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmIRAgent_Closing);
			this.Load += new System.EventHandler(this.frmIRAgent_Load);
			this.Activated += new System.EventHandler(this.frmIRAgent_Activated);
			((System.ComponentModel.ISupportInitialize)(this.tmrAgent)).EndInit();
			this.tabCtrl.ResumeLayout(false);
			this.Emails.ResumeLayout(false);
			this.Logs.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.progStatus)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// The message loop ends when the form closes, because Closing calls Application.Exit.
			Application.Run(new frmIRAgent());
		}

		/// <summary>
		/// Called once from Load. Double-clicking the tray icon or choosing Show restores the
		/// window, and Exit takes the same Close path as the File menu.
		/// </summary>
		private void InitNotifyIcon( )
		{
			icoEmails.DoubleClick += new EventHandler( mnuShow_Click );
			icoEmails.ContextMenu = 
				new ContextMenu
				(
				new MenuItem[] { 
				new MenuItem("&Show", new EventHandler(mnuShow_Click), Shortcut.None) { DefaultItem = true }, 
				new MenuItem("-"),
				new MenuItem("E&xit", new EventHandler(mnuExit_Click), Shortcut.None)
								}
				);
		}

		private void mnuShow_Click(object sender, System.EventArgs e)
		{
			// Show comes first because minimizing hides the form; setting WindowState alone would
			// leave it hidden.
			Show() ;
			WindowState = m_enLastFormState ;
		}

		private void mnuExit_Click(object sender, System.EventArgs e)
		{
            Close();
		}

		private void mnuAbout_Click(object sender, System.EventArgs e)
		{
			frmAbout fm = new frmAbout() ;
			fm.ShowDialog() ;
		}

		/// <summary>
		/// Working directory with a trailing separator, taken at Load; settings.bin, log.txt and
		/// index.htm are resolved against it, and it is passed to each axPop3.
		/// </summary>
		string m_strLocalDir = "" ;

		private void frmIRAgent_Load(object sender, System.EventArgs e)
		{
			m_strLocalDir = Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar ;
			m_Responder = new axResponder(m_strLocalDir + "settings.bin") ;

			InitNotifyIcon() ;
			// With AutoStart the first poll comes about 5 seconds after start, and RunAgent then
			// switches to the configured interval. Without it, nothing polls until Start is
			// chosen.
			if (m_Responder.RespSettings.AutoStart)
			{
				tmrAgent.Interval = 5000 ;
				tmrAgent.Enabled  = true ;
			}
			else 
			{
				tmrAgent.Enabled  = false ;
			}
			if (m_Responder.RespSettings.LicenseType == axResponderLicense.Standard)
			{
				this.Text += " Plus" ;
			}
		}

		private void ResetTimer(  )
		{
			// TimerInterval is in minutes: 5 gives 5 * 60000 = 300000 ms. It must be positive,
			// since the timer rejects an interval of zero or less. Enabled is left as it was.
			tmrAgent.Interval = m_Responder.RespSettings.TimerInterval * 60000 ;
		}

		private void frmIRAgent_Closing(object sender, CancelEventArgs e)
		{
            // Closing the main form ends the whole application, including any receive threads
            // still running. Mono's Application.Exit closes the open forms again, so the handler
            // comes off first; the tray icon goes while the display is still open.
            Closing -= new CancelEventHandler(this.frmIRAgent_Closing);
            icoEmails.Dispose();
            Application.Exit();
		}

		private void tmrMain_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			// Reached only on the UI thread, because of the timer's SynchronizingObject.
			RunAgent() ;
		}

		private string GetFWSeparator()
		{
			return "\r\n\r\n>>>>>>>>>>\r\n" ;
		}
		
		/// <summary>
		/// Runs from the timer and from Start. It starts one receive per account and returns at
		/// once, without waiting for any of them.
		/// </summary>
		private void RunAgent()
		{
			// Disabled before the accounts are walked so a run that takes longer than the interval
			// is not started again over itself. ReceivePop3 and ExpPop3 turn it back on, so each
			// started account re-enables the timer when it finishes or fails, unless Stop was
			// chosen.
			tmrAgent.Enabled = false ;
			// This replaces the 5-second startup interval with the configured one before any
			// account re-enables the timer.
			ResetTimer() ;

			int nRunCount = 0 ;
			IEnumerator emSetting = m_Responder.MailSettings.GetEnumerator() ;
			while (emSetting.MoveNext())
			{
				nRunCount++ ;
				axMailSettingsItem mailSettings = (axMailSettingsItem) emSetting.Current ;
				// An account without a POP3 server ends the walk. Later accounts are not started,
				// and the timer stays off unless an account started earlier in this run turns it
				// back on.
				if (mailSettings.InServer == null || mailSettings.InServer == "")
				{
					WriteLog("Error: POP3 server is not set. Go to <Options> to set it.") ;
					return ;
				}

				axPop3 pop3 = new axPop3() ;
				// Invoke is synchronous, so the receive thread waits while ReceivePop3 builds and
				// sends replies on the UI thread.
				pop3.LogPop3Event += delegate(string strText) { Invoke(new axAgent.Mail.Pop3LogEventHandler(WriteLogPop3), new object[] { strText }) ; } ;
				pop3.RecvPop3Event += delegate(object objTag, ArrayList arrMsg) { Invoke(new axAgent.Mail.Pop3RecvEventHandler(ReceivePop3), new object[] { objTag, arrMsg }) ; } ;
				pop3.ExpPop3Event += delegate(object objTag, Exception expPop) { Invoke(new axAgent.Mail.Pop3ExpEventHandler(ExpPop3), new object[] { objTag, expPop }) ; } ;
				
				progStatus.Icon = icoEmails.Icon ;
				progStatus.Text = "Processing -- " + mailSettings.Name ;
				// Refresh repaints the status bar now, because the loop holds the UI thread until
				// it returns.
				statusBar.Refresh() ;
				
				pop3.Server		= mailSettings.InServer ;
				pop3.Port		= mailSettings.InPort ;
				pop3.User		= mailSettings.InUsername ;
				pop3.Pass		= mailSettings.InPassword ;
				pop3.LocalDir	= m_strLocalDir ;
				
				// The settings item travels as the tag and comes back as the object argument of
				// the receive and error events, where it is cast back.
				pop3.Tag		= mailSettings ;
				
				// Each account is received on its own background thread so the form stays
				// responsive. The receive, log and error events are raised by axPop3 on that
				// thread, and the handlers update controls and share m_Responder, so each is
				// marshalled to the UI thread through Invoke above.
				Thread thread	= new Thread(new ThreadStart(pop3.Receive));
				thread.IsBackground = true ;
				thread.Start() ;
			}

			// With no accounts no thread is started, so besides the message the timer also stays
			// off until Start.
			if (nRunCount == 0)
			{
				MessageBox.Show("Please add email accounts to the application") ;
			}
		}

		private void ExpPop3(object obj, System.Exception expPop)
		{
			axMailSettingsItem mailSettings = (axMailSettingsItem) obj ;
			progStatus.Icon = icoErrors.Icon ;
			progStatus.Text = "Errors. Please check the logs";
			// Socket errors get a hint about server settings; any other error is logged with its
			// message only.
			if (expPop is System.Net.Sockets.SocketException)
			{
				WriteLog("Error Communication: (" + mailSettings.Name + ") " + expPop.Message + ". Check your Inbox, Outbox settings and server names") ;
			}
			else 
			{
				WriteLog("Error: (" + mailSettings.Name + ") " + expPop.Message) ;
			}
			// Polling also resumes after a receive error, unless Stop was chosen.
			tmrAgent.Enabled = !m_bStopped ;
		}

		/// <summary>
		/// For each message that was not processed before and has a sender, it adds a row. Filtered
		/// messages get no reply. Otherwise the account's chosen content parts are preprocessed, a
		/// response is formed against the account's knowledge base item and passing score, and
		/// GetResponse gives the reply text or null.
		/// </summary>
		private void ReceivePop3(object obj, System.Collections.ArrayList arrMsg)
		{
			axMailSettingsItem ms = (axMailSettingsItem) obj ;
			// Declared outside the try so the catch blocks can mark the most recently added row as
			// Failed.
			ListViewItem lvi = null ;

			try 
			{
				IEnumerator emList = arrMsg.GetEnumerator() ;
				while (emList.MoveNext())
				{
					axMailMessage inMessageObj = (axMailMessage) emList.Current ;

					// Messages skipped here get no row and no reply.
					if (!inMessageObj.ProcessedBefore && inMessageObj.HasFromAddress)
					{
						lvi = listEmails.Items.Add(inMessageObj.FromName + inMessageObj.From) ;
						axMailMessagePair mailpair = new axMailMessagePair(inMessageObj) ;
						lvi.Tag = mailpair ;
						lvi.SubItems.Add(inMessageObj.ToName + inMessageObj.To) ;
						lvi.SubItems.Add(inMessageObj.Subject) ;
						// The Received column shows when this handler saw the message, not a date
						// taken from the message.
						lvi.SubItems.Add(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString())  ;

						if (ms.Filter(inMessageObj))
						{
							lvi.SubItems.Add("Filtered") ;
							WriteLog("Filtered message from: " + inMessageObj.FromName + " " + inMessageObj.From + " Subject: " + inMessageObj.Subject) ;
						}
						else 
						{
							m_Responder.PreProcess(
									inMessageObj.GetTextParts(ms.ContentText, ms.ContentHtml, ms.ContentBinary)) ;
							m_Responder.FormResponse(ms.KBItemId, ms.PassingScore) ;

							axTextOutputFormatter outputFormatter = new axTextOutputFormatter() ;
							string str = m_Responder.GetResponse(ms, outputFormatter) ;

							// Null means nothing passed the score, and the row is marked No
							// response with no mail sent.
							if (str != null)
							{
								axMailMessage outMessage = new axMailMessage() ;
								outMessage.From = "<" + ms.OutFrom + ">" ;
								outMessage.FromName = ms.OutFromName ;
								outMessage.To = inMessageObj.From ;
								outMessage.ToName = inMessageObj.FromName ;

								outMessage.Subject = "Re: " + inMessageObj.Subject ;
								// The comparison uses the enum's underlying values, so any license
								// type declared below Standard gets the footer.
								if (m_Responder.RespSettings.LicenseType < axResponderLicense.Standard)
								{
									str += m_ccOutputFooter ;
								}
								outMessage.Body = str ;

								axSmtp smtp = new axSmtp() ;
								smtp.LogSmtpEvent += new SmtpLogEventHandler(WriteLogSmtp) ;
								if (ms.OutAuthentication)
								{
									smtp.AuthLogin	= true ;
									smtp.Username	= ms.OutUsername ;
									smtp.Password	= ms.OutPassword ;
								}
								// The body is logged before sending, so it appears in the log even
								// when the send fails.
								WriteLogMsg(outMessage.Body) ;
									
								// The message is handed over by reference. The forward below
								// changes To and ToName on the same object, sends again and puts
								// them back, so mailpair.OutMessage keeps the reply's recipient.
								smtp.Add(ref outMessage) ;
								smtp.Send(ms.OutServer, ms.OutPort) ;

								// The row gets Responded and OutMessage is set only after Send
								// returns. If Send throws, the catch adds Failed and the pair
								// keeps a null reply.
								lvi.SubItems.Add("Responded") ;
								lvi.BackColor = System.Drawing.Color.Beige ;
								mailpair.OutMessage = outMessage ;

								if (ms.Forward)
								{
									outMessage.To	 = ms.ForwardTo ;
									outMessage.ToName= ms.ForwardToName ;
									smtp.Send(ms.OutServer, ms.OutPort) ;
									outMessage.To	 = inMessageObj.From ;
									outMessage.ToName= inMessageObj.FromName ;
								}
							}
							else 
							{
								lvi.SubItems.Add("No response") ;
							}
						}
					}
				}
				// This runs after every message of the batch, whether or not any of them got a
				// reply.
				if (m_Responder.RespSettings.LogComplete)
				{
					WriteLog(ms.Name + " send and receive processing complete") ;
				}
				progStatus.Icon = icoLogs.Icon ;
				progStatus.Text = "Ready";
			}
			catch (axMailException mexpR)
			{
				// The three catch blocks set the same error status and mark the row; they differ
				// only in the log text.
				progStatus.Icon = icoErrors.Icon ;
				progStatus.Text = "Errors. Please check the logs";
				if (lvi != null)
				{
					lvi.SubItems.Add("Failed");
				}

				WriteLog("Error: (" + ms.Name + ") " + mexpR.Message) ;
			}
			catch (System.Net.Sockets.SocketException sockEx)
			{
				progStatus.Icon = icoErrors.Icon ;
				progStatus.Text = "Errors. Please check the logs";
				if (lvi != null)
				{
					lvi.SubItems.Add("Failed");
				}

				WriteLog("Error Communication: (" + ms.Name + ") " + sockEx.Message + ". Check your Inbox, Outbox settings and server names") ;
			}
			catch (System.Exception expGeneral)
			{
				progStatus.Icon = icoErrors.Icon ;
				progStatus.Text = "Errors. Please check the logs";
				if (lvi != null)
				{
					lvi.SubItems.Add("Failed");
				}

				WriteLog("ERROR CRITICAL (Please contact technical support) details: " + expGeneral.Message) ;
			}
			// Runs on success and after every handled exception, so polling continues after a
			// failed account, unless Stop was chosen.
			tmrAgent.Enabled = !m_bStopped ;
		}

		/// <summary>
		/// Each of these three wrappers passes text to WriteLog only when its own log flag in the
		/// settings is on.
		/// </summary>
		private void WriteLogPop3(string strTextOut)
		{
			if (m_Responder.RespSettings.LogPop3)
			{
				WriteLog(strTextOut) ;
			}
		}

		private void WriteLogSmtp(string strTextOut)
		{
			if (m_Responder.RespSettings.LogSmtp)
			{
				WriteLog(strTextOut) ;
			}
		}

		private void WriteLogMsg(string strTextOut)
		{
			if (m_Responder.RespSettings.LogMsg)
			{
				WriteLog(strTextOut) ;
			}
		}

		/// <summary>
		/// Wraps the text as "[date time]\r\n" + text + "\r\n", appends it to the Logs pane and,
		/// when LogFile is on, to log.txt. The file is opened and closed on each call, and the
		/// finally block closes it even when Write throws.
		/// </summary>
		private void WriteLog(string strTextOut)
		{
			DateTime  t = DateTime.Now ;
			string ds = t.ToShortDateString() + " " + t.ToShortTimeString() ;
			strTextOut = "[" + ds + "]\r\n" + strTextOut + "\r\n" ;

			// The pane text keeps growing until Clear All empties it.
			edtLog.Text += strTextOut ;
			if (m_Responder.RespSettings.LogFile)
			{
				TextWriter tw = File.AppendText(m_strLocalDir + "log.txt") ;
				try 
				{
					tw.Write(strTextOut) ;
				}
				finally 
				{
					tw.Close() ;
				}
			}
		}

		/// <summary>
		/// Runs at once instead of waiting for the next tick; the receive handlers then keep the
		/// timer going.
		/// </summary>
		private void mnuStart_Click(object sender, System.EventArgs e)
		{
			m_bStopped = false ;
			RunAgent() ;
		}

		private void mnuStop_Click(object sender, System.EventArgs e)
		{
			// Receives already running still finish and send replies; only the timer restart is
			// blocked.
			m_bStopped = true ;
			tmrAgent.Enabled = false ;
		}

		private void menuItem1_Popup(object sender, System.EventArgs e)
		{
			// The timer is off while a run is in progress, so Start is offered then as well.
			mnuStart.Enabled = !tmrAgent.Enabled ;
			mnuStop.Enabled  = tmrAgent.Enabled  ;
		}

		/// <summary>
		/// Settings are saved and the interval reset only on OK; Enabled is not changed, so a
		/// stopped agent stays stopped.
		/// </summary>
		private void mnuSettings_Click(object sender, System.EventArgs e)
		{
			frmOptions fm = new frmOptions();
			fm.InitForm(m_Responder.RespSettings) ;

			DialogResult drModal = fm.ShowDialog() ;
			if (drModal == DialogResult.OK)
			{
				m_Responder.RespSettings = fm.RespSettings ;
				m_Responder.SaveSettings( m_strLocalDir + "settings.bin") ;
				ResetTimer() ;
			}
		}

		private void frmIRAgent_Resize(object sender, System.EventArgs e)
		{
			// Hiding leaves only the tray icon, because Show from the tray menu is the way back.
			if (WindowState == FormWindowState.Minimized)
			{
				Hide() ;
			}

			// Minimized is never recorded, so restoring always returns to Normal or Maximized.
			if (WindowState == FormWindowState.Maximized || 
				WindowState == FormWindowState.Normal)
			{
				m_enLastFormState = WindowState ;
			}
		}

		private void mnuCopy_Click(object sender, System.EventArgs e)
		{
			// Index 0 is the Emails tab and 1 is the Logs tab; each copies the selected text of
			// that tab's text box.
			if (tabCtrl.SelectedIndex == 0)
			{
				edtEmailMsg.Copy() ;
			}
			else if (tabCtrl.SelectedIndex == 1) 
			{
				edtLog.Copy() ;
			}
		}

		/// <summary>
		/// Clears the rows together with their message pairs; log.txt is not touched.
		/// </summary>
		private void mnuClearAll_Click(object sender, System.EventArgs e)
		{
			edtLog.Clear() ;
			listEmails.Items.Clear() ;
			edtEmailMsg.Clear() ;
		}

		private void frmIRAgent_Activated(object sender, System.EventArgs e)
		{
			// The designer sets ShowInTaskbar false, and every activation sets it back to true.
			ShowInTaskbar = true ;
			if (m_bFirstTime && m_Responder.RespSettings.AutoMinimize)
			{
				m_bFirstTime = false ;
				// Minimizing here raises Resize, which hides the form into the tray.
				WindowState = FormWindowState.Minimized ;
			}
		}

		private void mnuEditKB_Click(object sender, System.EventArgs e)
		{
			frmKBList fm = new frmKBList() ;
			// On OK the list's contents are replaced in place, not the list object, and then saved
			// together with the other settings.
			fm.InitForm(ref m_Responder, m_Responder.KBList) ;

			DialogResult drModal = fm.ShowDialog() ;
			if (drModal == DialogResult.OK)
			{
				m_Responder.KBList.Clear() ;
				m_Responder.KBList.AddRange(fm.KBList) ;
				
				m_Responder.SaveSettings( m_strLocalDir + "settings.bin") ;
			}
		}

		private void mnuHelpIndex_Click(object sender, System.EventArgs e)
		{
			// Mono does not hand a document to the desktop, so on Unix xdg-open is asked to open it.
			if (Environment.OSVersion.Platform == PlatformID.Unix)
			{
				// The path is quoted so a directory containing spaces reaches xdg-open as one
				// argument.
				System.Diagnostics.Process.Start("xdg-open", "\"" + m_strLocalDir + "index.htm\"") ;
			}
			else
			{
				System.Diagnostics.Process.Start(m_strLocalDir + "index.htm") ;
			}
		}

		private void mnuEmailAccounts_Click(object sender, System.EventArgs e)
		{
			frmEmailList fm = new frmEmailList() ;
			fm.InitForm(m_Responder.RespSettings, m_Responder.MailSettings,
				m_Responder.KBList) ;

			DialogResult drModal = fm.ShowDialog() ;
			if (drModal == DialogResult.OK)
			{
				// The new account list is used from the next RunAgent on; receives already running
				// keep their old settings item.
				m_Responder.MailSettings = fm.MailSettings ;
				m_Responder.SaveSettings( m_strLocalDir + "settings.bin") ;
				ResetTimer() ;
			}
		}

		#region Management of received msg object and logs

		/// <summary>
		/// bOutMessage picks the reply or the received message, and bPopup picks a dialog or the
		/// lower pane. A null reply, which comes from a filtered message, no response or a failed
		/// send, shows a notice instead. With no selection nothing changes.
		/// </summary>
		public void DisplayMailMessage(bool bOutMessage, bool bPopup)
		{
			ListView.SelectedListViewItemCollection svm = listEmails.SelectedItems ;
			if (svm != null && svm.Count > 0 && svm[0].Tag != null)
			{
				axMailMessagePair mpair = (axMailMessagePair) svm[0].Tag ;
				axMailMessage mmsg = (bOutMessage) ? mpair.OutMessage : mpair.InMessage ;
				if (mmsg == null)
				{
					if (bPopup)
					{
						MessageBox.Show("No automatic response message was generated") ;
					}
					else 
					{
						edtEmailMsg.Text = "No automatic response was generated" ;
					}
					return ;
				}

				if (bPopup)
				{
					frmMsgView fm = new frmMsgView() ;
					fm.MailMessage = mmsg ;

					fm.ShowDialog() ;
				}
				else 
				{
					edtEmailMsg.Text = mmsg.Body ;
				}
			}
		}

		private void mnuResponseMsg_Click(object sender, System.EventArgs e)
		{
			DisplayMailMessage(true, true) ;
		}

		private void mnuReceivedMsg_Click(object sender, System.EventArgs e)
		{
			DisplayMailMessage(false, true) ;
		}

		private void mnuDeleteMsg_Click(object sender, System.EventArgs e)
		{
			ListView.SelectedListViewItemCollection svm = listEmails.SelectedItems ;
			// MultiSelect is off, so at most one row is selected and removed, and the preview pane
			// is cleared with it.
			if (svm != null && svm.Count > 0 && svm[0] != null)
			{
				edtEmailMsg.Clear() ;

				listEmails.Items.Remove(svm[0]) ;
			}
		}

		private void listEmails_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Selecting a row previews its reply in the lower pane. When the selection is cleared,
			// the pane keeps its old text.
			DisplayMailMessage(true, false) ;
		}
		#endregion
	}
}
