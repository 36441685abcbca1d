using System;
using System.Collections;

namespace axAgent.Tagger
{
	/// <summary>
	/// The concepts of a tagged statement: its content words, in order.
	/// </summary>
	public class axConceptStatement
	{
		private ArrayList m_arrConcepts = new ArrayList();

		public axConceptStatement(){}

		/// <summary>
		/// Adds the content words of objStmt from nIndex on (nouns, verbs, adjectives and
		/// adverbs; articles, pronouns, prepositions and conjunctions are left out) and leaves
		/// nIndex past the last word. An enclosing concept statement, when given, gets them too.
		/// </summary>
		public void Parse(axParsedStatement objStmt, ref int nIndex, axConceptStatement cEnclosing)
		{
			for (; nIndex < objStmt.Count(); ++nIndex)
			{
				axParsedWord objWord = objStmt[nIndex];
				if (objWord.IsNoun() || objWord.IsVerb() || objWord.IsAdj() || objWord.IsAdv())
				{
					m_arrConcepts.Add(objWord);
					if (cEnclosing != null)
					{
						cEnclosing.m_arrConcepts.Add(objWord);
					}
				}
			}
		}

		/// <summary>
		/// Scores 0 to 100 how many of this statement's concepts stand, in the same order, in
		/// cOther: their longest common subsequence, case-insensitive and with a plural "s"
		/// ignored. The words of that subsequence are marked LCSDone on both sides.
		/// </summary>
		public int Compare(axConceptStatement cOther)
		{
			if (cOther == null || m_arrConcepts.Count == 0)
			{
				return 0;
			}
			int n = m_arrConcepts.Count;
			int m = cOther.m_arrConcepts.Count;
			int[,] arrLCS = new int[n + 1, m + 1];
			for (int i = n - 1; i >= 0; --i)
			{
				for (int j = m - 1; j >= 0; --j)
				{
					arrLCS[i, j] = IsSame(i, cOther, j) ? arrLCS[i + 1, j + 1] + 1 : Math.Max(arrLCS[i + 1, j], arrLCS[i, j + 1]);
				}
			}

			ClearLCSDone(m_arrConcepts);
			ClearLCSDone(cOther.m_arrConcepts);
			for (int i = 0, j = 0; i < n && j < m; )
			{
				if (IsSame(i, cOther, j))
				{
					((axParsedWord) m_arrConcepts[i++]).LCSDone = true;
					((axParsedWord) cOther.m_arrConcepts[j++]).LCSDone = true;
				}
				else if (arrLCS[i + 1, j] >= arrLCS[i, j + 1])
				{
					++i;
				}
				else
				{
					++j;
				}
			}
			return arrLCS[0, 0] * 100 / n;
		}

		private static void ClearLCSDone(ArrayList arrWords)
		{
			IEnumerator itor = arrWords.GetEnumerator();
			while (itor.MoveNext())
			{
				((axParsedWord) itor.Current).LCSDone = false;
			}
		}

		private bool IsSame(int i, axConceptStatement cOther, int j)
		{
			return Stem(((axParsedWord) m_arrConcepts[i]).Word) == Stem(((axParsedWord) cOther.m_arrConcepts[j]).Word);
		}

		private static string Stem(string strWord)
		{
			strWord = strWord.ToLower();
			return strWord.Length > 1 && strWord.EndsWith("s") ? strWord.Substring(0, strWord.Length - 1) : strWord;
		}

		/// <summary>
		/// The concepts, separated by spaces.
		/// </summary>
		public override string ToString()
		{
			string strLine = "";
			IEnumerator itor = m_arrConcepts.GetEnumerator();
			while (itor.MoveNext())
			{
				strLine += (strLine.Length > 0 ? " " : "") + ((axParsedWord) itor.Current).Word;
			}
			return strLine;
		}
	}
}
