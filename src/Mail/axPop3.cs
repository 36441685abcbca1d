/*
 * Fetches each message listed on a POP3 server over a TCP connection and marks it as seen before
 * or new by its Id, keeping the seen ids with their time stamps in a binary file in the local
 * folder between runs. Receive loads that file, sends USER and PASS, reads the LIST sizes to make
 * one message object per entry, retrieves each by position with RETR, parses it and checks or
 * records its Id unless Suspended is set, then sends QUIT and writes the file back. Commands are
 * picked by index into a command table, so the counter's steps fix the order. Results leave
 * through events: the list through RecvPop3Event, any exception through ExpPop3Event, and each
 * successful command through LogPop3Event.
 */
using System;
using System.Collections;
using System.Net.Sockets;
using System.Text;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace axAgent.Mail
{
	/// <summary>
	/// Summary description for axPop3MsgId.
	/// </summary>
	public class axPop3MsgId
	{
		private string m_strId;
		private long m_nTimeStamp;
		public axPop3MsgId(string strId, long nTimeStamp)
		{
			m_strId = strId;
			m_nTimeStamp = nTimeStamp;
		}

		public axPop3MsgId(string strId)
		{
			m_strId = strId;
			// Ids added during a receive are stamped with the current local time as a file time,
			// the same units as the cutoff applied on load.
			m_nTimeStamp = DateTime.Now.ToFileTime();
		}

		public string Id
		{
			get
			{
				return m_strId;
			}
			set
			{
				m_strId = value;
			}
		}

		public long TimeStamp
		{
			get
			{
				return m_nTimeStamp;
			}
			set
			{
				m_nTimeStamp = value;
			}
		}
	}

	[Serializable()]
	public class axPop3MsgIdMap : System.Runtime.Serialization.ISerializable
	{
		/// <summary>
		/// Keyed by the message id string with the id object as value; Hashtable.Add throws on a
		/// duplicate or null key, so Receive checks ContainsKey first.
		/// </summary>
		private Hashtable m_arrMsgIds = new Hashtable();
		public axPop3MsgIdMap(){}


		//Deserialization constructor.
		internal axPop3MsgIdMap(SerializationInfo info, StreamingContext context) 
		{
			// Reads back the numbered names GetObjectData wrote: m_nCount, then m_strId0 and
			// m_nTimeStamp0, m_strId1 and m_nTimeStamp1, and so on.
			int nCount = info.GetInt32("m_nCount");
			// The cutoff is 90 hours back; older ids are dropped on load, so such mail would count
			// as new again.
			long nCutoff = DateTime.Now.Subtract(new TimeSpan(90, 0, 0)).ToFileTime();
			for (int i = 0; i < nCount; ++i)
			{
				string strId = info.GetString("m_strId" + i.ToString());
				long nTimeStamp = info.GetInt64("m_nTimeStamp" + i.ToString());

				if (nTimeStamp > nCutoff)
				{
					axPop3MsgId mid = new axPop3MsgId(strId, nTimeStamp);
					m_arrMsgIds.Add(strId, mid);
				}
			}
		}


		public virtual void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			info.AddValue("m_nCount", m_arrMsgIds.Count);
			int nCount = 0;
			System.Collections.IEnumerator itor = m_arrMsgIds.GetEnumerator();
			while (itor.MoveNext())
			{
				DictionaryEntry de = (DictionaryEntry) itor.Current;
				axPop3MsgId mid = (axPop3MsgId) de.Value;
				info.AddValue("m_strId" + nCount.ToString(), mid.Id);
				info.AddValue("m_nTimeStamp" + nCount.ToString(), mid.TimeStamp);
				++nCount;
			}
		}

		public void Add(string strId)
		{
			axPop3MsgId mid = new axPop3MsgId(strId);
			m_arrMsgIds.Add(strId, mid);
		}

		public bool ContainsKey(string strId)
		{
			return m_arrMsgIds.ContainsKey(strId);
		}
	}

	public delegate void Pop3LogEventHandler(string Message);
	public delegate void Pop3RecvEventHandler(object Tag, ArrayList mailList);
	public delegate void Pop3ExpEventHandler(object Tag, Exception error);

	/// <summary>
	/// Summary description for axPop3.
	/// </summary>
	public class axPop3 : axMailProtocolBasic
	{
		public event Pop3LogEventHandler LogPop3Event;
		public event Pop3RecvEventHandler RecvPop3Event;
		public event Pop3ExpEventHandler ExpPop3Event;

		/// <summary>
		/// Indexed by the counter in Receive: 0 USER, 1 PASS, 2 LIST, 3 RETR, 4 DELE, 5 QUIT.
		/// </summary>
		private string[] strCmdArray	=	{ "USER ", "PASS ", "LIST", "RETR ", "DELE ", "QUIT" };
		private axPop3MsgIdMap m_msgMap;
		private bool m_bSuspended = false;
	
		private enum FieldType
		{
			None,
			Id,
		};

		private string m_strServer;
		private string m_strUser;
		private string m_strPass;
		private string m_strLocalDir;
		private int m_nPort;
		private object m_objTag;


		public axPop3()
		{}

		public bool Suspended
		{
			get
			{
				return m_bSuspended;
			}
			set
			{
				m_bSuspended = value;
			}
		}

		//Public properties.
		public string Server
		{
			get
			{
				return m_strServer;
			}
			set
			{
				m_strServer = value;
			}
		}

		public string User
		{
			get
			{
				return m_strUser;
			}
			set
			{
				m_strUser = value;
			}
		}

		public string Pass
		{
			get
			{
				return m_strPass;
			}
			set
			{
				m_strPass = value;
			}
		}

		public string LocalDir
		{
			get
			{
				return m_strLocalDir;
			}
			set
			{
				m_strLocalDir = value;
			}
		}
		
		public int Port
		{
			get
			{
				return m_nPort;
			}
			set
			{
				m_nPort = value;
			}
		}

		public object Tag
		{
			get
			{
				return m_objTag;
			}
			set
			{
				m_objTag = value;
			}
		}

		public void SaveMsgIds(string strFileName)
		{   
			IFormatter formatter = new BinaryFormatter();

			Stream stream = new FileStream(strFileName, FileMode.Create, FileAccess.Write, FileShare.None);

			try
			{
				formatter.Serialize(stream, m_msgMap);
			}
			finally
			{
				stream.Close();
			}
		}

		/// <summary>
		/// Any failure, whether a missing file, unreadable content or a rejected type, leaves an
		/// empty map, so a first run starts with no known ids.
		/// </summary>
		public void LoadMsgIds(string strFileName)
		{   
			try
			{
				IFormatter formatter = new BinaryFormatter();
				formatter.Binder = new MsgIdMapBinder();

				Stream stream = new FileStream(strFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				try
				{
					m_msgMap = (axPop3MsgIdMap) formatter.Deserialize(stream);
				}
				finally
				{
					stream.Close();
				}
			}
			catch(Exception e)
			{
				m_msgMap = new axPop3MsgIdMap();
			}
		}

		/// <summary>
		/// Accepts only the map type by its full name and ignores the assembly name; the map's
		/// GetObjectData stores only an int, strings and longs, so any other type named in the file
		/// throws and LoadMsgIds falls back to an empty map.
		/// </summary>
		private sealed class MsgIdMapBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				if (typeName == typeof(axPop3MsgIdMap).FullName)
				{
					return typeof(axPop3MsgIdMap);
				}
				throw new SerializationException("Unexpected type in message id file: " + typeName);
			}
		}

		public void Receive(string strServer, int nPort, string strUser, string strPass, string strLocalDir)
		{
			m_strServer = strServer;
			m_nPort = nPort;
			m_strUser = strUser;
			m_strPass = strPass;
			m_strLocalDir = strLocalDir;
			
			Receive();
		}

		public void Receive()
		{
			TcpClient tc = null;
			try
			{
				// Keeps two receives on this object from using the shared stream, reader, message
				// list and id map at once.
				lock (this)
				{
					// LocalDir is joined by plain concatenation, so it needs a trailing path
					// separator.
					LoadMsgIds(m_strLocalDir + "msgid.bin");
					m_msgList.Clear();
					string strLine = "";
					int nCmd = 0;
					
					tc = new TcpClient(m_strServer, m_nPort);
					m_ns = tc.GetStream();
					m_sr = new StreamReader(m_ns);
					m_sr.ReadLine();
			
					ExecCommand(nCmd++, m_strUser);
					ExecCommand(nCmd++, m_strPass);
					strLine = ExecCommand(nCmd++, "");

					while (true)
					{
						strLine = m_sr.ReadLine();
						strLine.TrimStart(null);
						strLine.TrimEnd(null);
						if (strLine.Equals("") || strLine.Equals("."))
						{
							break;
						}

						char[] chSep = {' '};
						string[] strSplit = strLine.Split(chSep);
						// Each listing line is the message number, a space and its size; only the
						// size is kept, and the list position later supplies the number sent with
						// RETR.
						long nSize = long.Parse(strSplit[1]);

						axMailMessage mailMsg = new axMailMessage(nSize);
						m_msgList.Add(mailMsg);
					}
				
					int nIndex = 0;
					System.Collections.IEnumerator itor = m_msgList.GetEnumerator();
					while (itor.MoveNext())
					{
						string strBatch = "";

						++nIndex;
						axMailMessage mailMsg = (axMailMessage) itor.Current;
						// nCmd is 3 here, so this sends RETR with the 1-based position; the status
						// line it returns becomes the first line of the batch, each line prefixed
						// with CRLF.
						strLine = ExecCommand(nCmd, nIndex.ToString());
						
						while (true)
						{
							if (strLine.Equals("."))
							{
								break;
							}
							strBatch += "\r\n" + strLine;
							strLine = m_sr.ReadLine();
						}
						
						mailMsg.Parse(strBatch);

						// While suspended, ids are neither checked nor recorded, so
						// ProcessedBefore is left as the message object had it.
						if (!m_bSuspended)
						{
							// Handle MsgId here.
							if (m_msgMap.ContainsKey(mailMsg.Id))
							{
								mailMsg.ProcessedBefore = true;
							}
							else
							{
								mailMsg.ProcessedBefore = false;
								m_msgMap.Add(mailMsg.Id);
							}
						}
					}
					
					// Moves the counter from 3 to 5, the QUIT slot, past DELE.
					++nCmd;++nCmd;
			
					ExecCommand(nCmd, "");
				
					// Saving MsgIds.
					SaveMsgIds(m_strLocalDir + "msgid.bin");
				}

				// Raised outside the lock with the object's own list, which the next Receive
				// clears.
				if (RecvPop3Event != null)
					RecvPop3Event(m_objTag, m_msgList);

			}
			catch(Exception e)
			{
				// Any failure, including an -ERR reply, skips both the save and RecvPop3Event, so
				// ids recorded in memory during this session are not written.
				if (ExpPop3Event != null)
					ExpPop3Event(m_objTag, e);
			}
			finally
			{
				// The streams are shared with any other receive on this object, so they are
				// closed under the same lock that the session holds.
				lock (this)
				{
					if (m_sr != null)
					{
						m_sr.Close();
					}
					if (m_ns != null)
					{
						m_ns.Close();
					}
				}
				if (tc != null)
				{
					tc.Close();
				}
			}
		}

		/// <summary>
		/// Sends one table command plus its argument and reads one reply line; a reply containing
		/// -ERR anywhere throws axMailException, otherwise the exchange is logged with the PASS
		/// argument shown as ****.
		/// </summary>
		private string ExecCommand(int nCmdNum, string strInput)
		{
			string strCommandLine = strCmdArray[nCmdNum] + strInput + "\r\n";
			byte[] outStream = Encoding.ASCII.GetBytes(strCommandLine.ToCharArray());
			m_ns.Write(outStream, 0, outStream.Length);
			string strResponse = m_sr.ReadLine();
			if (strResponse.IndexOf("-ERR") >= 0)
			{
				throw new axMailException("Receiving, " + strResponse);
			}
			else
			{
				if (LogPop3Event != null)
					LogPop3Event((nCmdNum == 1 ? strCmdArray[nCmdNum] + "****\r\n" : strCommandLine) + strResponse + "\r\n");
			}
			return strResponse;
		}
	}
}
