using System;

namespace axAgent.Tagger
{
	/// <summary>
	/// Splits a line into the tokens axPreTokeniser.Tokenise rebuilds: words, each delimiter
	/// and each ".", "," and "-" on its own, and each run of white space as one token.
	/// </summary>
	public class axTokens : System.Collections.IEnumerable
	{
		private System.Collections.ArrayList m_arrTokens = new System.Collections.ArrayList();

		public axTokens(string strLine, char[] arrDelimiters)
		{
			int nStart = 0;
			while (nStart < strLine.Length)
			{
				int nEnd = nStart + 1;
				char ch = strLine[nStart];
				if (Char.IsWhiteSpace(ch))
				{
					while (nEnd < strLine.Length && Char.IsWhiteSpace(strLine[nEnd]))
					{
						++nEnd;
					}
				}
				else if (!IsDelimiter(ch, arrDelimiters))
				{
					while (nEnd < strLine.Length && !Char.IsWhiteSpace(strLine[nEnd]) && !IsDelimiter(strLine[nEnd], arrDelimiters))
					{
						++nEnd;
					}
				}
				m_arrTokens.Add(strLine.Substring(nStart, nEnd - nStart));
				nStart = nEnd;
			}
		}

		private static bool IsDelimiter(char ch, char[] arrDelimiters)
		{
			return ch == '.' || ch == ',' || ch == '-' || Array.IndexOf(arrDelimiters, ch) >= 0;
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return m_arrTokens.GetEnumerator();
		}
	}
}
