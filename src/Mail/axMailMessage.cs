using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;

namespace axAgent.Mail
{
	/// <summary>
	/// One mail message: parsed from what axPop3 receives, or built by the caller and formatted
	/// for axSmtp. Addresses are kept bracketed, as "&lt;ann@example.org&gt;", with the display
	/// name apart.
	/// </summary>
	public class axMailMessage
	{
		private long m_nSize = 0;
		private bool m_bProcessedBefore = false;
		private string m_strId = "";
		private string m_strFrom = "";
		private string m_strFromName = "";
		private string m_strTo = "";
		private string m_strToName = "";
		private string m_strSubject = "";
		private string m_strBody = "";
		private Hashtable m_hashHeader = new Hashtable();

		public axMailMessage(){}

		/// <summary>
		/// nSize is the size the POP3 server gave in its LIST reply.
		/// </summary>
		public axMailMessage(long nSize)
		{
			m_nSize = nSize;
		}

		public string Id
		{
			get
			{
				return m_strId;
			}
		}

		public bool ProcessedBefore
		{
			get
			{
				return m_bProcessedBefore;
			}
			set
			{
				m_bProcessedBefore = value;
			}
		}

		public string From
		{
			get
			{
				return m_strFrom;
			}
			set
			{
				m_strFrom = value;
			}
		}

		public string FromName
		{
			get
			{
				return m_strFromName;
			}
			set
			{
				m_strFromName = value;
			}
		}

		public string To
		{
			get
			{
				return m_strTo;
			}
			set
			{
				m_strTo = value;
			}
		}

		public string ToName
		{
			get
			{
				return m_strToName;
			}
			set
			{
				m_strToName = value;
			}
		}

		public string Subject
		{
			get
			{
				return m_strSubject;
			}
			set
			{
				m_strSubject = value;
			}
		}

		public string Body
		{
			get
			{
				return m_strBody;
			}
			set
			{
				m_strBody = value;
			}
		}

		public bool HasFromAddress
		{
			get
			{
				return m_strFrom.Length > 0;
			}
		}

		/// <summary>
		/// Takes a RETR batch as axPop3 gathers it: lines joined by CRLF, starting with an empty
		/// line and the "+OK" status line, then the header, a blank line and the body, whose
		/// lines that start ".." stand for ".".
		/// </summary>
		public void Parse(string strBatch)
		{
			string[] arrLines = strBatch.Split(new string[] { "\r\n" }, StringSplitOptions.None);
			int nIndex = 2;
			m_hashHeader = ParseHeader(arrLines, ref nIndex);

			for (int i = nIndex; i < arrLines.Length; ++i)
			{
				if (arrLines[i].StartsWith(".."))
				{
					arrLines[i] = arrLines[i].Substring(1);
				}
			}
			m_strBody = String.Join("\r\n", arrLines, nIndex, arrLines.Length - nIndex);

			m_strId = GetHeader(m_hashHeader, "message-id");
			m_strSubject = GetHeader(m_hashHeader, "subject");
			SplitAddress(GetHeader(m_hashHeader, "from"), out m_strFromName, out m_strFrom);
			SplitAddress(GetHeader(m_hashHeader, "to"), out m_strToName, out m_strTo);
		}

		/// <summary>
		/// Reads header lines from nIndex up to the blank line that ends them, joining folded
		/// lines to the one before; nIndex is left on the first line after the blank one. Names
		/// are kept in lower case.
		/// </summary>
		private static Hashtable ParseHeader(string[] arrLines, ref int nIndex)
		{
			Hashtable hashHeader = new Hashtable();
			string strName = null;
			for (; nIndex < arrLines.Length; ++nIndex)
			{
				string strLine = arrLines[nIndex];
				if (strLine.Length == 0)
				{
					++nIndex;
					break;
				}
				if ((strLine[0] == ' ' || strLine[0] == '\t') && strName != null)
				{
					hashHeader[strName] = (string) hashHeader[strName] + " " + strLine.Trim();
					continue;
				}
				int nColon = strLine.IndexOf(':');
				if (nColon > 0)
				{
					strName = strLine.Substring(0, nColon).Trim().ToLower();
					if (!hashHeader.ContainsKey(strName))
					{
						hashHeader[strName] = strLine.Substring(nColon + 1).Trim();
					}
				}
			}
			return hashHeader;
		}

		private static string GetHeader(Hashtable hashHeader, string strName)
		{
			string strValue = (string) hashHeader[strName];
			return strValue == null ? "" : strValue;
		}

		/// <summary>
		/// "Ann Lee &lt;ann@example.org&gt;" gives "Ann Lee " and "&lt;ann@example.org&gt;"; a bare
		/// address gets its brackets and an empty name.
		/// </summary>
		private static void SplitAddress(string strValue, out string strName, out string strAddress)
		{
			int nOpen = strValue.IndexOf('<');
			int nClose = strValue.IndexOf('>', nOpen + 1);
			if (nOpen >= 0 && nClose > nOpen)
			{
				strName = strValue.Substring(0, nOpen);
				strAddress = strValue.Substring(nOpen, nClose - nOpen + 1);
			}
			else
			{
				strName = "";
				strAddress = strValue.Length > 0 ? "<" + strValue + ">" : "";
			}
		}

		/// <summary>
		/// Returns parameter strParam of a header value such as "multipart/mixed; boundary=x",
		/// or "" when it has none.
		/// </summary>
		private static string GetParam(string strValue, string strParam)
		{
			Match m = Regex.Match(strValue, ";\\s*" + strParam + "\\s*=\\s*(\"([^\"]*)\"|[^;\\s]*)", RegexOptions.IgnoreCase);
			if (!m.Success)
			{
				return "";
			}
			return m.Groups[2].Success ? m.Groups[2].Value : m.Groups[1].Value;
		}

		/// <summary>
		/// The text the responder reads: text/plain content when bText, text/html content with
		/// its tags removed when bHtml, and the content of other parts when bBinary. A missing
		/// Content-Type counts as text/plain, multipart content is split at its boundary, and
		/// base64 or quoted-printable content is decoded.
		/// </summary>
		public string GetTextParts(bool bText, bool bHtml, bool bBinary)
		{
			StringBuilder sbText = new StringBuilder();
			AddTextParts(m_hashHeader, m_strBody, bText, bHtml, bBinary, sbText);
			return sbText.ToString();
		}

		private static void AddTextParts(Hashtable hashHeader, string strContent, bool bText, bool bHtml, bool bBinary, StringBuilder sbText)
		{
			string strType = GetHeader(hashHeader, "content-type");
			string strMime = strType.Split(';')[0].Trim().ToLower();
			if (strMime.StartsWith("multipart/"))
			{
				string strBoundary = "--" + GetParam(strType, "boundary");
				string[] arrLines = strContent.Split(new string[] { "\r\n" }, StringSplitOptions.None);
				int nIndex = 0;
				while (nIndex < arrLines.Length && arrLines[nIndex] != strBoundary)
				{
					++nIndex;
				}
				while (nIndex < arrLines.Length && arrLines[nIndex] == strBoundary)
				{
					++nIndex;
					Hashtable hashPart = ParseHeader(arrLines, ref nIndex);
					int nStart = nIndex;
					while (nIndex < arrLines.Length && !arrLines[nIndex].StartsWith(strBoundary))
					{
						++nIndex;
					}
					AddTextParts(hashPart, String.Join("\r\n", arrLines, nStart, nIndex - nStart), bText, bHtml, bBinary, sbText);
				}
				return;
			}

			bool bPlain = strMime.Length == 0 || strMime == "text/plain";
			bool bIsHtml = strMime == "text/html";
			if (bPlain && !bText || bIsHtml && !bHtml || !bPlain && !bIsHtml && !bBinary)
			{
				return;
			}

			string strDecoded = Decode(strContent, GetHeader(hashHeader, "content-transfer-encoding").ToLower(), GetParam(strType, "charset"));
			if (bIsHtml)
			{
				strDecoded = System.Net.WebUtility.HtmlDecode(Regex.Replace(strDecoded, "<[^>]*>", " "));
			}
			sbText.Append(strDecoded + "\r\n");
		}

		private static string Decode(string strContent, string strEncoding, string strCharset)
		{
			Encoding enc = Encoding.UTF8;
			try
			{
				if (strCharset.Length > 0)
				{
					enc = Encoding.GetEncoding(strCharset);
				}
			}
			catch (ArgumentException)
			{
			}

			if (strEncoding == "base64")
			{
				return enc.GetString(Convert.FromBase64String(Regex.Replace(strContent, "\\s", "")));
			}
			if (strEncoding == "quoted-printable")
			{
				string strJoined = strContent.Replace("=\r\n", "");
				byte[] arrBytes = new byte[strJoined.Length];
				int nCount = 0;
				for (int i = 0; i < strJoined.Length; ++i)
				{
					int nHex;
					if (strJoined[i] == '=' && i + 2 < strJoined.Length && Int32.TryParse(strJoined.Substring(i + 1, 2), System.Globalization.NumberStyles.HexNumber, null, out nHex))
					{
						arrBytes[nCount++] = (byte) nHex;
						i += 2;
					}
					else
					{
						arrBytes[nCount++] = (byte) strJoined[i];
					}
				}
				return enc.GetString(arrBytes, 0, nCount);
			}
			return strContent;
		}

		/// <summary>
		/// What axSmtp sends after DATA: the From, To, Subject and Date headers, a blank line and
		/// the body with CRLF line ends and dot-stuffing, ending in "\r\n." so that the CRLF
		/// axSmtp adds closes the data.
		/// </summary>
		public string GetFormatted()
		{
			StringBuilder sbOut = new StringBuilder();
			sbOut.Append("From: " + m_strFromName + m_strFrom + "\r\n");
			sbOut.Append("To: " + m_strToName + m_strTo + "\r\n");
			sbOut.Append("Subject: " + m_strSubject + "\r\n");
			sbOut.Append("Date: " + DateTime.UtcNow.ToString("r") + "\r\n\r\n");

			string[] arrLines = m_strBody.Replace("\r\n", "\n").Split('\n');
			IEnumerator itor = arrLines.GetEnumerator();
			while (itor.MoveNext())
			{
				string strLine = (string) itor.Current;
				sbOut.Append((strLine.StartsWith(".") ? "." : "") + strLine + "\r\n");
			}
			sbOut.Append(".");
			return sbOut.ToString();
		}
	}

	/// <summary>
	/// Base64 for SMTP AUTH LOGIN.
	/// </summary>
	public class axBase64Coder
	{
		public axBase64Coder(){}

		public string encode64(string strText)
		{
			return Convert.ToBase64String(Encoding.ASCII.GetBytes(strText == null ? "" : strText));
		}
	}

	/// <summary>
	/// A received message and the reply sent for it, which stays null when none was sent.
	/// </summary>
	public class axMailMessagePair
	{
		private axMailMessage m_InMessage;
		private axMailMessage m_OutMessage = null;

		public axMailMessagePair(axMailMessage inMessage)
		{
			m_InMessage = inMessage;
		}

		public axMailMessage InMessage
		{
			get
			{
				return m_InMessage;
			}
		}

		public axMailMessage OutMessage
		{
			get
			{
				return m_OutMessage;
			}
			set
			{
				m_OutMessage = value;
			}
		}
	}
}
