namespace axAgent.Tagger
{
	/// <summary>
	/// Summary description for axParsedWord.
	/// </summary>
	public class axParsedWord
	{
		private string m_strWord;
		private char m_cTag;
		private int m_nPos;
		/// <summary>
		/// Marks words already used by the concept matcher.
		/// </summary>
		private bool m_bLCSDone = false;

		public axParsedWord(string strWord, char cTag, int nPos)
		{
			m_strWord = strWord;
			m_cTag = cTag;
			m_nPos = nPos;
		}

		public bool LCSDone
		{
			get
			{
				return m_bLCSDone;
			}
			set
			{
				m_bLCSDone = value;
			}
		}

		public bool IsNoun()
		{
			return m_cTag == 'N';
		}

		public bool IsPron()
		{
			return m_cTag == 'P';
		}

		public bool IsVerb()
		{
			return m_cTag == 'V';
		}

		public bool IsConj()
		{
			return m_cTag == 'C';
		}

		public bool IsAdv()
		{
			return m_cTag == 'R';
		}

		public bool IsAdj()
		{
			return m_cTag == 'J';
		}

		public bool IsArt()
		{
			return m_cTag == 'A';
		}

		public bool IsPrep()
		{
			return m_cTag == 'I';
		}

		public string Word
		{
			get
			{
				return m_strWord;
			}
			set
			{
				m_strWord = value;
			}
		}

		public char Tag
		{
			get
			{
				return m_cTag;
			}
			set
			{
				m_cTag = value;
			}
		}

		public int Pos
		{
			get
			{
				return m_nPos;
			}
			set
			{
				m_nPos = value;
			}
		}
	}
}
