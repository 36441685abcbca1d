/*
 * Integration tests that run POP3 on port 11110 and SMTP on port 10025 on the local machine,
 * through stubs/mailservers.sh. The script runs in a temporary folder that all tests in
 * MailServerTests share through an xunit class fixture. The fixture drops two messages into
 * mail/agent/new. The tests read sent mail as files in the sent folder, where each carries an
 * X-Rcpt-To header. Tests that receive into the shared folder change what later receives report as
 * processed before, so each such test uses its own LocalDir, or, in the first test, checks that
 * state itself.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using axAgent.Mail;
using axAgent.Responder;
using Xunit;

namespace axAgent.Tests
{
	/// <summary>
	/// The stand-in servers, started by stubs/mailservers.sh in a folder of their own, with
	/// two messages in the mailbox.
	/// </summary>
	public class MailServers : IDisposable
	{
		/// <summary>
		/// It ends with a separator because the other paths are built by plain string
		/// concatenation.
		/// </summary>
		public string m_strDir = Path.Combine(Path.GetTempPath(), "iragent-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

		public MailServers()
		{
			// The servers are started first, so the mailbox folder exists for Drop to write into.
			Run("start");
			Drop("1", "Ann Lee <ann@example.org>", "How can I reset my password?");
			Drop("2", "bob@example.org", "The weather is nice.");
		}

		public void Dispose()
		{
			Run("stop");
		}

		private void Run(string strCommand)
		{
			// Walks up from the test binaries' folder until it reaches one that contains stubs.
			string strRoot = AppDomain.CurrentDomain.BaseDirectory;
			while (!Directory.Exists(Path.Combine(strRoot, "stubs")))
			{
				strRoot = Path.GetDirectoryName(strRoot.TrimEnd(Path.DirectorySeparatorChar));
			}
			// Waiting for the script means the servers are up, or down, before the test goes on.
			Process.Start("bash", Path.Combine(strRoot, "stubs", "mailservers.sh") + " " + strCommand + " " + m_strDir).WaitForExit();
		}

		private void Drop(string strName, string strFrom, string strBody)
		{
			File.WriteAllText(m_strDir + "mail/agent/new/" + strName, "From: " + strFrom + "\r\nTo: help@example.com\r\nSubject: Question " + strName +
				"\r\nMessage-ID: <" + strName + "@example.org>\r\n\r\n" + strBody + "\r\n");
		}
	}

	public class MailServerTests : IClassFixture<MailServers>
	{
		private string m_strDir;

		public MailServerTests(MailServers servers)
		{
			m_strDir = servers.m_strDir;
		}

		/// <summary>
		/// Receive runs synchronously here, so the handlers have run by the time it returns. The
		/// result is null when RecvPop3Event never fired, and error holds the last exception
		/// reported.
		/// </summary>
		private ArrayList Receive(string strPass, out Exception error)
		{
			ArrayList arrReceived = null;
			Exception expFound = null;
			axPop3 pop3 = new axPop3();
			pop3.LogPop3Event += delegate(string strText) {};
			pop3.RecvPop3Event += delegate(object objTag, ArrayList arrMsg) { arrReceived = arrMsg; };
			pop3.ExpPop3Event += delegate(object objTag, Exception expPop) { expFound = expPop; };
			pop3.Receive("127.0.0.1", 11110, "agent", strPass, m_strDir);
			error = expFound;
			return arrReceived;
		}

		[Fact]
		public void AnswersTheFaqQuestionAndRemembersBothMessages()
		{
			axMailSettingsItem account;
			axResponder responder = ResponderTests.MakeResponder(out account);
			account.OutputMsg = "%A";
			// The sent folder is emptied so the single file counted below comes from this test.
			Array.ForEach(Directory.GetFiles(m_strDir + "sent"), File.Delete);
			Exception error;
			ArrayList arrMsg = Receive("secret", out error);
			Assert.Null(error);
			Assert.Equal(2, arrMsg.Count);

			IEnumerator itor = arrMsg.GetEnumerator();
			while (itor.MoveNext())
			{
				axMailMessage inMessage = (axMailMessage) itor.Current;
				// This holds only while no earlier test has received into m_strDir with the right
				// password.
				Assert.False(inMessage.ProcessedBefore);
				// Both plain and HTML text go to the responder; other parts are left out.
				responder.PreProcess(inMessage.GetTextParts(true, true, false));
				responder.FormResponse(account.KBItemId, account.PassingScore);
				string strReply = responder.GetResponse(account, new axTextOutputFormatter());
				// A null reply means no answer passed the account's score, so only the password
				// question is answered.
				if (strReply != null)
				{
					axMailMessage outMessage = new axMailMessage();
					outMessage.From = "<help@example.com>";
					outMessage.To = inMessage.From;
					outMessage.ToName = inMessage.FromName;
					outMessage.Body = strReply;
					axSmtp smtp = new axSmtp();
					smtp.AuthLogin = true;
					smtp.Username = "agent";
					smtp.Password = "secret";
					smtp.Add(ref outMessage);
					smtp.Send("127.0.0.1", 10025);
				}
			}

			string[] arrSent = Directory.GetFiles(m_strDir + "sent");
			Assert.Single(arrSent);
			string strSent = File.ReadAllText(arrSent[0]);
			// The server records the recipient without angle brackets, while the To header keeps
			// the name the reply copied.
			Assert.Contains("X-Rcpt-To: ann@example.org\r\n", strSent);
			Assert.Contains("To: Ann Lee <ann@example.org>\r\n", strSent);
			Assert.Contains("Use the reset link on the login page.", strSent);

			// A second receive into the same folder finds both messages marked as already seen.
			arrMsg = Receive("secret", out error);
			Assert.Equal(2, arrMsg.Count);
			Assert.True(((axMailMessage) arrMsg[0]).ProcessedBefore);
			Assert.True(((axMailMessage) arrMsg[1]).ProcessedBefore);
		}

		[Fact]
		public void ProgramListsAndAnswersNewMailOnStart()
		{
			// The program reads lexicon.txt and settings.bin from its current directory, so both
			// are placed in this folder. lexicon.txt is copied from the directory that is current
			// before the switch.
			string strWork = Directory.CreateDirectory(m_strDir + "work").FullName;
			File.Copy("lexicon.txt", Path.Combine(strWork, "lexicon.txt"));
			axMailSettingsItem account;
			axResponder responder = ResponderTests.MakeResponder(out account);
			account.InServer = account.OutServer = "127.0.0.1";
			account.InPort = 11110;
			account.OutPort = 10025;
			account.InUsername = account.OutUsername = "agent";
			account.InPassword = account.OutPassword = "secret";
			account.OutAuthentication = true;
			account.Forward = true;
			account.ForwardTo = "boss@example.com";
			account.ForwardToName = "Boss";
			responder.RespSettings.LogSmtp = true;
			responder.MailSettings.Add(account);
			responder.SaveSettings(Path.Combine(strWork, "settings.bin"));

			string strOld = Directory.GetCurrentDirectory();
			Directory.SetCurrentDirectory(strWork);
			iragent.frmIRAgent fm = new iragent.frmIRAgent();
			try
			{
				fm.Show();
				// Clicks the first item of the first menu, then pumps messages below, because the
				// work finishes on later events.
				fm.Menu.MenuItems[0].MenuItems[0].PerformClick();
				ListView listEmails = (ListView) fm.Controls.Find("listEmails", true)[0];
				DateTime dtEnd = DateTime.Now.AddSeconds(30);
				// Polls for up to 30 seconds, until two rows exist and the second has its status
				// column, index 4.
				while ((listEmails.Items.Count < 2 || listEmails.Items[1].SubItems.Count < 5) && DateTime.Now < dtEnd)
				{
					Application.DoEvents();
				}
				Assert.Equal("Responded", listEmails.Items[0].SubItems[4].Text);
				Assert.Equal("No response", listEmails.Items[1].SubItems[4].Text);
				// With LogSmtp on, the forwarding session's RCPT command appears in the log.
				Assert.Contains("RCPT TO: <boss@example.com>\r\n", fm.Controls.Find("edtLog", true)[0].Text);
				string strForward = Array.Find(Directory.GetFiles(m_strDir + "sent"), delegate(string strFile) { return File.ReadAllText(strFile).Contains("X-Rcpt-To: boss@example.com\r\n"); });
				// The forward's To header joins ForwardToName and the address with no space.
				Assert.Contains("To: Boss<boss@example.com>\r\n", File.ReadAllText(strForward));
			}
			finally
			{
				// The finally block restores the current directory even on failure, since other
				// code here uses relative paths such as "lexicon.txt".
				fm.Close();
				Directory.SetCurrentDirectory(strOld);
			}
		}

		[Fact]
		public void ReceiveNeedsNoHandlers()
		{
			string strDir = Directory.CreateDirectory(m_strDir + "bare").FullName + Path.DirectorySeparatorChar;
			axPop3 pop3 = new axPop3();
			pop3.Receive("127.0.0.1", 11110, "agent", "secret", strDir);
			// Both messages are counted even with no event handlers attached.
			Assert.Equal(2, pop3.Count);
			// A failed login with no ExpPop3Event handler must not throw out of Receive.
			pop3.Receive("127.0.0.1", 11110, "agent", "wrong", strDir);
		}

		[Fact]
		public void SecondReceiveOnOneReceiverKeepsItsSession()
		{
			axPop3 pop3 = new axPop3();
			pop3.Server = "127.0.0.1";
			pop3.Port = 11110;
			pop3.User = "agent";
			pop3.Pass = "secret";
			pop3.LocalDir = Directory.CreateDirectory(m_strDir + "twice").FullName + Path.DirectorySeparatorChar;
			// Both threads call the parameterless Receive on the same instance, which uses the
			// properties set above.
			Thread thrSecond = new Thread(new ThreadStart(pop3.Receive));
			ManualResetEvent evtSecondIn = new ManualResetEvent(false);
			ManualResetEvent evtFirstDone = new ManualResetEvent(false);
			int nReceived = 0;
			Exception expFound = null;
			// The second receive starts while the first hands on its mail, and holds its
			// session open until the first has ended.
			pop3.LogPop3Event += delegate(string strText)
			{
				// Only on the second thread's first log line: it signals that it has started, then
				// holds its session for up to 2 seconds until the first thread is done.
				if (Thread.CurrentThread == thrSecond && !evtSecondIn.WaitOne(0))
				{
					evtSecondIn.Set();
					evtFirstDone.WaitOne(2000);
				}
			};
			pop3.RecvPop3Event += delegate(object objTag, ArrayList arrMsg)
			{
				if (Thread.CurrentThread == thrSecond)
				{
					nReceived = arrMsg.Count;
					return;
				}
				// The first thread's handler starts the second receive and waits up to 10 seconds
				// until that receive has logged, so the two overlap.
				thrSecond.Start();
				evtSecondIn.WaitOne(10000);
			};
			pop3.ExpPop3Event += delegate(object objTag, Exception expPop) { expFound = expPop; };
			Thread thrFirst = new Thread(new ThreadStart(pop3.Receive));
			thrFirst.Start();
			thrFirst.Join();
			// Released only after the first thread has fully returned, so the second session
			// outlives the first.
			evtFirstDone.Set();
			thrSecond.Join();
			Assert.Null(expFound);
			Assert.Equal(2, nReceived);
		}

		[Fact]
		public void WrongPasswordEndsInTheServersError()
		{
			Exception error;
			// A rejected password raises no RecvPop3Event, so the result is null and the error
			// carries the server's -ERR reply.
			Assert.Null(Receive("wrong", out error));
			Assert.IsType<axMailException>(error);
			Assert.Contains("-ERR", error.Message);
		}
	}
}
