/*
 * Joins the tokens of a line split on the PUNCT characters with one space before each token,
 * except that a comma, period or dash followed by a token that doesn't start with whitespace is
 * glued to both of its neighbours. A comma, period or dash followed by whitespace gets a space
 * before it instead.
 */
using System;

namespace axAgent.Tagger
{
	public class axPreTokeniser
	{
		public static  char[] PUNCT = {'!','"' , '£', '$', '%' , '^', '&', '*', '(',')', '_' ,'+', '=', '#', '{', '}', '[' ,']', ':','/','?',',' ,'\t' ,'\n' ,'\r'};
	
		public static string Tokenise(string line)
		{
			axTokens tokens = new axTokens(line, PUNCT);
			System.Collections.IEnumerator itor = tokens.GetEnumerator();
			// The loop appends each token one step late; the empty first one adds nothing.
			string currToken = "";
			string prevToken = " ";
			bool isSpecial = true;
			string tokenisedLine =  "";
			
			while (itor.MoveNext())
			{
				prevToken = currToken;
				currToken = (string) itor.Current;
						
				if( prevToken == ",") 
				{
					if( Char.IsWhiteSpace(currToken[0])) 
					{
						prevToken = " " + prevToken;
					}
					else 
					{
						isSpecial = true;
					}
				}
				else if( prevToken == ".") 
				{
					if( Char.IsWhiteSpace(currToken[0])) 
					{
						prevToken = " " + prevToken;
					}
					else 
					{
						isSpecial = true;
					}
				}
				else if( prevToken == "-") 
				{
					if( Char.IsWhiteSpace(currToken[0])) 
					{
						prevToken = " " + prevToken;
					}
					else 
					{
						isSpecial = true;
					}
				}
				else 
				{
					if( !isSpecial) 
					{
						prevToken = " " + prevToken;
					}
					isSpecial = false;			
				}
				tokenisedLine += prevToken;
			}

			// Tokens "a", ",", "b" give "", then " a", then "," with isSpecial set, so "b" is
			// added with no space and the result is " a,b".
			if( !isSpecial) 
			{
				currToken = " " + currToken;
			}
			
			tokenisedLine += currToken;
			return tokenisedLine;
		}
	}
}
