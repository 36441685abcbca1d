/*
 * Turns the answers collected for one message into reply text: the base Format returns an empty
 * string, and the debug variant writes a fixed heading, then for each answer the customer's
 * statement, the matched FAQ text with its score, and the answer, ending with a fixed sign-off.
 */
namespace axAgent.Responder
{
	/// <summary>
	/// Summary description for axOutputFormatter.
	/// </summary>
	public class axOutputFormatter
	{
		public axOutputFormatter()
		{}

		public virtual string Format(axMailSettingsItem item, axAgent.Tagger.axOutMessage currMsg)
		{
			string strFormatted = "";
			return strFormatted;
		}
	}

	public class axDebugOutputFormatter : axOutputFormatter
	{
		public axDebugOutputFormatter()
		{}

		/// <summary>
		/// The mail settings item is not read here.
		/// </summary>
		public override string Format(axMailSettingsItem item, axAgent.Tagger.axOutMessage currMsg)
		{
			string strFormatted = "****  Intelligent Response Agent found related FAQs to some of your questions.\r\n" + 
			"Questions will be reviewed again and answered by technical support staff shortly.\r\n\r\n";
			System.Collections.IEnumerator itor = currMsg.GetEnumerator();
			while(itor.MoveNext())
			{
				axAgent.Responder.axAnswer answer = (axAgent.Responder.axAnswer) itor.Current;
				strFormatted += "Statement: " + answer.OriginalText + "\r\n";
				strFormatted += "FAQ match (accuracy " + answer.Score + "%): " + answer.Question + "\r\n";
				strFormatted += "Answer: " + answer.Answer + "\r\n\r\n"; 
			}
			return strFormatted + "\r\nRaldebex Inc.";
		}
	}
}
