using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace axAgent.Tagger
{
	/// <summary>
	/// Tags the words of statements from a lexicon file: a word and its tag a line, with the
	/// tags axParsedWord knows (N P V C R J A I). Words the lexicon lacks are nouns.
	/// </summary>
	public class axTagger
	{
		private static string[] m_arrQuestionWords = { "what", "when", "where", "which", "who", "whom", "whose", "why", "how",
			"is", "are", "was", "were", "am", "do", "does", "did", "can", "could", "will", "would", "shall", "should",
			"may", "might", "must", "have", "has", "had" };

		private Hashtable m_hashLexicon = new Hashtable();
		private int m_nContext;

		/// <summary>
		/// nContext is how many words before a verb are looked at for an article: one found
		/// there makes the verb a noun, as in "the reset".
		/// </summary>
		public axTagger(string strLexFile, int nContext)
		{
			m_nContext = nContext;
			StreamReader sr = new StreamReader(strLexFile);
			try
			{
				string strLine;
				while ((strLine = sr.ReadLine()) != null)
				{
					string[] arrParts = strLine.Split((char[]) null, StringSplitOptions.RemoveEmptyEntries);
					if (arrParts.Length == 2)
					{
						m_hashLexicon[arrParts[0].ToLower()] = arrParts[1][0];
					}
				}
			}
			finally
			{
				sr.Close();
			}
		}

		/// <summary>
		/// Adds a tagged word for every word of the statement's text, sets its TagLine (one tag
		/// a word) and marks it a question when it ends in "?" or starts with a question word
		/// or an auxiliary verb.
		/// </summary>
		public void ProcessStatement(axParsedStatement objStmt)
		{
			string[] arrTokens = axPreTokeniser.Tokenise(objStmt.OriginalText).Split((char[]) null, StringSplitOptions.RemoveEmptyEntries);
			StringBuilder sbTags = new StringBuilder();
			int nPos = 0;
			IEnumerator itor = arrTokens.GetEnumerator();
			while (itor.MoveNext())
			{
				string strToken = (string) itor.Current;
				if (!Regex.IsMatch(strToken, "\\w"))
				{
					continue;
				}
				object objTag = m_hashLexicon[strToken.ToLower()];
				char cTag = objTag == null ? 'N' : (char) objTag;
				for (int i = 1; cTag == 'V' && i <= m_nContext && nPos - i >= 0; ++i)
				{
					if (objStmt[nPos - i].IsArt())
					{
						cTag = 'N';
					}
				}
				objStmt.Add(new axParsedWord(strToken, cTag, nPos++));
				sbTags.Append(cTag);
			}
			objStmt.TagLine = sbTags.ToString();
			objStmt.SetQuestion(objStmt.OriginalText.Trim().EndsWith("?") ||
				objStmt.Count() > 0 && Array.IndexOf(m_arrQuestionWords, objStmt[0].Word.ToLower()) >= 0);
		}

		/// <summary>
		/// Splits the text into statements at sentence ends and line breaks, tags each and
		/// extracts their concepts.
		/// </summary>
		public axMessage ProcessMessage(string strText)
		{
			axMessage objMsg = new axMessage();
			IEnumerator itor = Regex.Split(strText, "(?<=[.!?])\\s+|[\\r\\n]+").GetEnumerator();
			while (itor.MoveNext())
			{
				string strStmt = ((string) itor.Current).Trim();
				if (strStmt.Length > 0)
				{
					axParsedStatement objStmt = new axParsedStatement(strStmt);
					ProcessStatement(objStmt);
					objMsg.Add(objStmt);
				}
			}
			objMsg.ExtractConcepts();
			return objMsg;
		}

		public void Close()
		{
			m_hashLexicon.Clear();
		}
	}
}
