namespace axAgent.Responder
{
	/// <summary>
	/// Summary description for axAnswer.
	/// </summary>
	public class axAnswer : axAgent.Tagger.axParsedStatement
	{
		private string m_strAnswer;
		private string m_strQuestion;
		private int m_nScore;
		private int m_nSType;


		/// <summary>
		/// Shares the word list and concept statement of txtStmt through the copy constructor, not
		/// copies of them.
		/// </summary>
		public axAnswer(axAgent.Tagger.axParsedStatement txtStmt, string strAnswer, int nSType) : base(ref txtStmt)
		{
			m_strAnswer = strAnswer;
			m_nSType = nSType;
		}

		public string Answer
		{
			get
			{
				return m_strAnswer;
			}
			set
			{
				m_strAnswer = value;
			}
		}
        
		public string Question
		{
			get
			{
				return m_strQuestion;
			}
			set
			{
				m_strQuestion = value;
			}
		}

		public int Score
		{
			get
			{
				return m_nScore;
			}
			set
			{
				m_nScore = value;
			}
		}

		public int SType
		{
			get
			{
				return m_nSType;
			}
			set
			{
				m_nSType = value;
			}
		}
		
		/// <summary>
		/// A FAQ entry's own text; in an answer that FindAnswer puts in a reply, the customer's
		/// statement.
		/// </summary>
		public override string ToString()
		{
			return m_strOriginalText;
		}
	}
}
