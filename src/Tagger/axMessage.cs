/*
 * Holds one incoming message as an ordered list of tagged statements, plus the flag the responder
 * sets when any statement found a FAQ answer. ConceptLine needs ExtractConcepts to have run first,
 * since each statement's concept line reads the concept statement that call creates.
 */
namespace axAgent.Tagger
{
	/// <summary>
	/// Summary description for axMessage.
	/// </summary>
	public class axMessage : System.Collections.IEnumerable
	{
		private bool m_bProcessed = false;
		private System.Collections.ArrayList m_arrStmtList = new System.Collections.ArrayList();

		public axMessage()
		{}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return m_arrStmtList.GetEnumerator();
		}

		public string TagLine
		{
			get
			{
				string strTagLine = "";
				
				System.Collections.IEnumerator itor = m_arrStmtList.GetEnumerator();
				while (itor.MoveNext())
				{
					axParsedStatement objStmt = (axParsedStatement) itor.Current;
					// Each statement's tag line is followed by ". ", so tag lines "a" and "b" give
					// "a. b. ".
					strTagLine += objStmt.TagLine + ". ";
				}
				return strTagLine;
			}
		}

		public string ConceptLine
		{
			get
			{
				string strConceptLine = "";
				System.Collections.IEnumerator itor = m_arrStmtList.GetEnumerator();
				while (itor.MoveNext())
				{
					axParsedStatement objStmt = (axParsedStatement) itor.Current;
					strConceptLine += objStmt.ConceptLine + "\r\n";
				}
				return strConceptLine;
			}
		}

		public bool Processed
		{
			get
			{
				return m_bProcessed;
			}
			set
			{
				m_bProcessed = value;
			}
		}

		public void Add(axParsedStatement objStmt)
		{
			this.m_arrStmtList.Add(objStmt);
		}

		public void ExtractConcepts()
		{
			System.Collections.IEnumerator itor = m_arrStmtList.GetEnumerator();
			while (itor.MoveNext())
			{
				axParsedStatement objStmt = (axParsedStatement) itor.Current;
				objStmt.ExtractConcepts();
			}
		}
	}
}
