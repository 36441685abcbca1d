using System;

namespace axAgent.Responder
{
	/// <summary>
	/// Licence levels in rising order; frmIRAgent adds its footer to replies below Standard.
	/// </summary>
	public enum axResponderLicense
	{
		Free,
		Standard,
	}

	/// <summary>
	/// The program's own options, saved first in settings.bin. TimerInterval is in minutes and
	/// must stay at least 1. LexFileName is read from the working directory.
	/// </summary>
	[Serializable()]
	public class axRespSettings
	{
		private string m_strLexFileName = "lexicon.txt";
		private bool m_bAutoStart = false;
		private bool m_bAutoMinimize = false;
		private int m_nTimerInterval = 5;
		private bool m_bLogComplete = true;
		private bool m_bLogPop3 = false;
		private bool m_bLogSmtp = false;
		private bool m_bLogMsg = false;
		private bool m_bLogFile = false;
		private axResponderLicense m_enLicenseType = axResponderLicense.Free;

		public axRespSettings(){}

		public string LexFileName
		{
			get
			{
				return m_strLexFileName;
			}
			set
			{
				m_strLexFileName = value;
			}
		}

		public bool AutoStart
		{
			get
			{
				return m_bAutoStart;
			}
			set
			{
				m_bAutoStart = value;
			}
		}

		public bool AutoMinimize
		{
			get
			{
				return m_bAutoMinimize;
			}
			set
			{
				m_bAutoMinimize = value;
			}
		}

		public int TimerInterval
		{
			get
			{
				return m_nTimerInterval;
			}
			set
			{
				m_nTimerInterval = value;
			}
		}

		public bool LogComplete
		{
			get
			{
				return m_bLogComplete;
			}
			set
			{
				m_bLogComplete = value;
			}
		}

		public bool LogPop3
		{
			get
			{
				return m_bLogPop3;
			}
			set
			{
				m_bLogPop3 = value;
			}
		}

		public bool LogSmtp
		{
			get
			{
				return m_bLogSmtp;
			}
			set
			{
				m_bLogSmtp = value;
			}
		}

		public bool LogMsg
		{
			get
			{
				return m_bLogMsg;
			}
			set
			{
				m_bLogMsg = value;
			}
		}

		public bool LogFile
		{
			get
			{
				return m_bLogFile;
			}
			set
			{
				m_bLogFile = value;
			}
		}

		/// <summary>
		/// New settings start at Free, and nothing in the program raises it.
		/// </summary>
		public axResponderLicense LicenseType
		{
			get
			{
				return m_enLicenseType;
			}
		}
	}
}
