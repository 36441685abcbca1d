/*
 * Holds one tagged statement: its original text, the ordered tagged words, a tag line, a question
 * flag and, once ExtractConcepts runs, a concept statement built from the words. Compare scores
 * this statement against another through their concept statements, giving 0 when this one has
 * none. The copy constructor shares the word list and concept statement with its source rather
 * than copying them, so an axAnswer built from a statement sees the same words and concepts.
 */
namespace axAgent.Tagger
{
	/// <summary>
	/// Summary description for axParsedStatement.
	/// </summary>
	public class axParsedStatement : System.Collections.IEnumerable
	{
		protected string m_strOriginalText;
		private string m_strTagLine;
		private axConceptStatement m_cStmt = null;
		private bool m_bQuestion = false;
		private System.Collections.ArrayList m_arrWords = new System.Collections.ArrayList();

		public axParsedStatement(string strOriginalText)
		{
			m_strOriginalText = strOriginalText;
		}
		
		public System.Collections.IEnumerator GetEnumerator()
		{
			return m_arrWords.GetEnumerator();
		}

		public axParsedStatement(ref axParsedStatement right)
		{
			m_cStmt = right.m_cStmt;
			m_strOriginalText = right.m_strOriginalText;
			m_arrWords = right.m_arrWords;
			m_strTagLine = right.m_strTagLine;
			m_bQuestion = right.m_bQuestion;
		}

		public axParsedWord this[int nIndex]
		{
			get
			{
				return (axParsedWord) m_arrWords[nIndex];
			}
			set
			{
				m_arrWords[nIndex] = value;
			}
		}

		public bool IsQuestion()
		{
			return m_bQuestion;
		}

		public void SetQuestion(bool bQuestion)
		{
			m_bQuestion = bQuestion;
		}

		public int Count()
		{
			return m_arrWords.Count;
		}

		public string OriginalText
		{
			get
			{
				return m_strOriginalText;
			}
			set
			{
				m_strOriginalText = value;
			}
		}

		public string TagLine
		{
			get
			{
				return m_strTagLine;
			}
			set
			{
				m_strTagLine = value;
			}
		}

		public void Add(axParsedWord objWord)
		{
			this.m_arrWords.Add(objWord);
		}

		public axConceptStatement ConceptStatement 
		{
			get
			{
				return m_cStmt;
			}
		}

		/// <summary>
		/// Calling this before ExtractConcepts throws a NullReferenceException.
		/// </summary>
		public string ConceptLine
		{
			get
			{
				return m_cStmt.ToString();
			}
		}

		/// <summary>
		/// Replaces any earlier concept statement, parsing the words from index 0.
		/// </summary>
		public void ExtractConcepts()
		{
			int nIndex = 0;		
			m_cStmt = new axConceptStatement();
			m_cStmt.Parse(this, ref nIndex, null);
		}

		public int Compare(axParsedStatement txtStmt)
		{
			if (m_cStmt == null)
			{
				return 0;
			}
			return m_cStmt.Compare(txtStmt.ConceptStatement);
		}

	}
}
