/*
 * Sends queued messages over SMTP, sharing with the POP3 client a base class that holds the
 * network stream, its line reader and the message list. Add queues messages; Send connects, sends
 * HELO with the local IP address, optionally logs in with AUTH LOGIN using the Base64 name and
 * password, then for each message sends MAIL FROM, RCPT TO, DATA and the formatted text, and ends
 * with QUIT. Each command is a slot in a table walked by a counter, and a reply not starting with
 * 2 or 3 throws, stopping the rest of the batch. Errors are reported only through LogSmtpEvent.
 */
using System;
using System.Collections;
using System.Net.Sockets;
using System.Text;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace axAgent.Mail
{
	/// <summary>
	/// Summary description for axMailException.
	/// </summary>
	public class axMailException : Exception
	{
		public axMailException(string strError) : base(strError){}
	}

	public class axMailProtocolBasic : System.Collections.IEnumerable
	{
		protected NetworkStream m_ns;
		protected StreamReader m_sr;
		protected System.Collections.ArrayList m_msgList = new System.Collections.ArrayList();

		public axMailProtocolBasic(){}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return m_msgList.GetEnumerator();
		}

		public int Count
		{
			get
			{
				return m_msgList.Count;
			}
		}
	}
	
	public delegate void SmtpLogEventHandler(string Message);
	/// <summary>
	/// Summary description for axSmtp.
	/// </summary>
	public class axSmtp : axMailProtocolBasic
	{
		public event SmtpLogEventHandler LogSmtpEvent;
		/// <summary>
		/// Empty slots send only their argument: 2 and 3 the Base64 name and password, 7 the
		/// formatted message after DATA.
		/// </summary>
		private string[] strCmdArray	=	{ "HELO ", "AUTH LOGIN " , "", "", "MAIL FROM: ", "RCPT TO: ", "DATA", "", "QUIT" };

		private bool m_bAuthLogin = false;
		private string m_strUsername;
		private string m_strPassword;

		public axSmtp(){}

		public bool AuthLogin
		{
			get
			{
				return m_bAuthLogin;
			}
			set
			{
				m_bAuthLogin = value;
			}
		}
		public string Username
		{
			get
			{
				return m_strUsername;
			}
			set
			{
				m_strUsername = value;
			}
		}

		public string Password
		{
			get
			{
				return m_strPassword;
			}
			set
			{
				m_strPassword = value;
			}
		}

		public void Add(ref axMailMessage msg)
		{
			m_msgList.Add(msg);
		}

		public void Send(string strServer, int nPort)
		{
			int nCmd = 0;
			// The constructor connects, so a failed connection throws here, outside the try, to
			// the caller rather than to the log.
			ExtTcpClient tc = new ExtTcpClient(strServer, nPort);
			try
			{
				m_ns = tc.GetStream();
				m_sr = new StreamReader(m_ns);
				m_sr.ReadLine();

				string strLocalAddress = ((System.Net.IPEndPoint) tc.GetSocket().LocalEndPoint).Address.ToString();
				ExecCommand(nCmd++, strLocalAddress);
				
				if (m_bAuthLogin)
				{
					axBase64Coder base64 = new axBase64Coder();
					ExecCommand(nCmd++, "");
					ExecCommand(nCmd++, base64.encode64(m_strUsername));
					ExecCommand(nCmd++, base64.encode64(m_strPassword));
				}
				else
				{	
					nCmd += 3;
				}

				System.Collections.IEnumerator itor = m_msgList.GetEnumerator();
				while (itor.MoveNext())
				{
					// Each message restarts at slot 4 and uses 4 MAIL FROM, 5 RCPT TO, 6 DATA and
					// 7 the message text.
					nCmd = 4;
					axMailMessage msg = (axMailMessage) itor.Current;
					ExecCommand(nCmd++, msg.From);
					ExecCommand(nCmd++, msg.To);
					ExecCommand(nCmd++, "");
					ExecCommand(nCmd++, msg.GetFormatted());
				}
				ExecCommand(strCmdArray.Length - 1, "");	
			}
			catch(Exception e)
			{
				if (LogSmtpEvent != null)
					LogSmtpEvent("Error: " + e.Message + "\r\n");
			}
			finally
			{
				m_sr.Close();
				m_ns.Close();
				tc.Close();
			}
		}

		/// <summary>
		/// The reply is logged before it is checked, so failures show in the log too, and slot 3 is
		/// logged as **** alone; an empty reply throws from the index and reaches Send's catch like
		/// any other error.
		/// </summary>
		private string ExecCommand(int nCmdNum, string strInput)
		{
			string strCommandLine = strCmdArray[nCmdNum] + strInput + "\r\n";
			byte[] outStream = Encoding.ASCII.GetBytes(strCommandLine.ToCharArray());
			m_ns.Write(outStream, 0, outStream.Length);
			string strResponse = m_sr.ReadLine();

			if (LogSmtpEvent != null)
				LogSmtpEvent((nCmdNum == 3 ? "****\r\n" : strCommandLine) + strResponse + "\r\n");

			if(strResponse[0] == '2' || strResponse[0] == '3')
			{
				return strResponse;
			}
			else
			{
				throw new axMailException("Sending, " + strResponse);
			}
		}

		public class ExtTcpClient : TcpClient
		{
			public ExtTcpClient(string strAddress, int nPort) : base(strAddress, nPort)
			{

			}
			public Socket GetSocket()
			{
				return this.Client;
			}
		}
	}
}
