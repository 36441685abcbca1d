using System;
using System.Collections;
using System.Runtime.Serialization;
using axAgent.Mail;

namespace axAgent.Responder
{
	/// <summary>
	/// One mail account: where mail is read and sent, which knowledge base answers it, and how
	/// the reply is made. OutputMsg is the template axTextOutputFormatter fills: %S statement,
	/// %C score, %Q FAQ question, %A answer.
	/// </summary>
	[Serializable()]
	public class axMailSettingsItem
	{
		private string m_strName = "New account";
		private string m_strInServer = "";
		private int m_nInPort = 110;
		private string m_strInUsername = "";
		private string m_strInPassword = "";
		private string m_strOutServer = "";
		private int m_nOutPort = 25;
		private string m_strOutFrom = "";
		private string m_strOutFromName = "";
		private bool m_bOutAuthentication = false;
		private string m_strOutUsername = "";
		private string m_strOutPassword = "";
		private bool m_bForward = false;
		private string m_strForwardTo = "";
		private string m_strForwardToName = "";
		private int m_nKBItemId = 0;
		private int m_nPassingScore = 50;
		private bool m_bContentText = true;
		private bool m_bContentHtml = true;
		private bool m_bContentBinary = false;
		private bool m_bDefault = false;
		private string m_strDefaultMsg = "";
		private string m_strOutputMsg = "%Q\r\n\r\n%A\r\n";
		private string m_strOutputHeader = "";
		private string m_strOutputFooter = "";
		public axMailSettingsItem(){}

		public string Name
		{
			get
			{
				return m_strName;
			}
			set
			{
				m_strName = value;
			}
		}

		public string InServer
		{
			get
			{
				return m_strInServer;
			}
			set
			{
				m_strInServer = value;
			}
		}

		public int InPort
		{
			get
			{
				return m_nInPort;
			}
			set
			{
				m_nInPort = value;
			}
		}

		public string InUsername
		{
			get
			{
				return m_strInUsername;
			}
			set
			{
				m_strInUsername = value;
			}
		}

		public string InPassword
		{
			get
			{
				return m_strInPassword;
			}
			set
			{
				m_strInPassword = value;
			}
		}

		public string OutServer
		{
			get
			{
				return m_strOutServer;
			}
			set
			{
				m_strOutServer = value;
			}
		}

		public int OutPort
		{
			get
			{
				return m_nOutPort;
			}
			set
			{
				m_nOutPort = value;
			}
		}

		public string OutFrom
		{
			get
			{
				return m_strOutFrom;
			}
			set
			{
				m_strOutFrom = value;
			}
		}

		public string OutFromName
		{
			get
			{
				return m_strOutFromName;
			}
			set
			{
				m_strOutFromName = value;
			}
		}

		public bool OutAuthentication
		{
			get
			{
				return m_bOutAuthentication;
			}
			set
			{
				m_bOutAuthentication = value;
			}
		}

		public string OutUsername
		{
			get
			{
				return m_strOutUsername;
			}
			set
			{
				m_strOutUsername = value;
			}
		}

		public string OutPassword
		{
			get
			{
				return m_strOutPassword;
			}
			set
			{
				m_strOutPassword = value;
			}
		}

		public bool Forward
		{
			get
			{
				return m_bForward;
			}
			set
			{
				m_bForward = value;
			}
		}

		/// <summary>
		/// The forward address as typed, handed out in angle brackets, as axMailMessage keeps
		/// the address of a received From.
		/// </summary>
		public string ForwardTo
		{
			get
			{
				return "<" + m_strForwardTo + ">";
			}
			set
			{
				m_strForwardTo = value;
			}
		}

		public string ForwardToName
		{
			get
			{
				return m_strForwardToName;
			}
			set
			{
				m_strForwardToName = value;
			}
		}

		public int KBItemId
		{
			get
			{
				return m_nKBItemId;
			}
			set
			{
				m_nKBItemId = value;
			}
		}

		public int PassingScore
		{
			get
			{
				return m_nPassingScore;
			}
			set
			{
				m_nPassingScore = value;
			}
		}

		public bool ContentText
		{
			get
			{
				return m_bContentText;
			}
			set
			{
				m_bContentText = value;
			}
		}

		public bool ContentHtml
		{
			get
			{
				return m_bContentHtml;
			}
			set
			{
				m_bContentHtml = value;
			}
		}

		public bool ContentBinary
		{
			get
			{
				return m_bContentBinary;
			}
			set
			{
				m_bContentBinary = value;
			}
		}

		public bool Default
		{
			get
			{
				return m_bDefault;
			}
			set
			{
				m_bDefault = value;
			}
		}

		public string DefaultMsg
		{
			get
			{
				return m_strDefaultMsg;
			}
			set
			{
				m_strDefaultMsg = value;
			}
		}

		public string OutputMsg
		{
			get
			{
				return m_strOutputMsg;
			}
			set
			{
				m_strOutputMsg = value;
			}
		}

		public string OutputHeader
		{
			get
			{
				return m_strOutputHeader;
			}
			set
			{
				m_strOutputHeader = value;
			}
		}

		public string OutputFooter
		{
			get
			{
				return m_strOutputFooter;
			}
			set
			{
				m_strOutputFooter = value;
			}
		}

		/// <summary>
		/// True for mail the account must not answer: mail from its own OutFrom address, whose
		/// answer would loop.
		/// </summary>
		public bool Filter(axMailMessage msg)
		{
			return String.Compare(msg.From, "<" + m_strOutFrom + ">", true) == 0;
		}
	}

	/// <summary>
	/// The mail accounts. Only the count is serialized: SaveSettings writes the items after
	/// it, and LoadSettings reads MailItemCount of them and adds each.
	/// </summary>
	[Serializable()]
	public class axMailSettings : ISerializable, IEnumerable
	{
		private ArrayList m_arrItems = new ArrayList();
		private int m_nMailItemCount = 0;

		public axMailSettings(){}

		//Deserialization constructor.
		internal axMailSettings(SerializationInfo info, StreamingContext context)
		{
			m_nMailItemCount = info.GetInt32("m_nMailItemCount");
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("m_nMailItemCount", m_arrItems.Count);
		}

		public IEnumerator GetEnumerator()
		{
			return m_arrItems.GetEnumerator();
		}

		/// <summary>
		/// The number of items that followed this object in the settings file it was loaded
		/// from; Add leaves it as it is.
		/// </summary>
		public int MailItemCount
		{
			get
			{
				return m_nMailItemCount;
			}
		}

		public axMailSettingsItem this[int nIndex]
		{
			get
			{
				return (axMailSettingsItem) m_arrItems[nIndex];
			}
			set
			{
				m_arrItems[nIndex] = value;
			}
		}

		public void Add(axMailSettingsItem item)
		{
			m_arrItems.Add(item);
		}

		public void RemoveAt(int nIndex)
		{
			m_arrItems.RemoveAt(nIndex);
		}
	}
}
