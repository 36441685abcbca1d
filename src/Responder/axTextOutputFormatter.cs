using System;

namespace axAgent.Responder
{
	/// <summary>
	/// Summary description for axTextOutputFormatter.
	/// </summary>
	public class axTextOutputFormatter : axOutputFormatter
	{
		public axTextOutputFormatter(){}

		/// <summary>
		/// Fills the %S, %C, %Q and %A placeholders of the template once for every answer, and
		/// joins the results.
		/// </summary>
		public override string Format(axMailSettingsItem item, axAgent.Tagger.axOutMessage currMsg)
		{				
			string strAnswers = "";
			System.Collections.IEnumerator itor = currMsg.GetEnumerator();
			while(itor.MoveNext())
			{
				axAgent.Responder.axAnswer answer = (axAgent.Responder.axAnswer) itor.Current;
				string strFormatted = item.OutputMsg;
				strFormatted = strFormatted.Replace("%S", answer.OriginalText);
				strFormatted = strFormatted.Replace("%C", answer.Score.ToString());
				strFormatted = strFormatted.Replace("%Q", answer.Question);
				strFormatted = strFormatted.Replace("%A", answer.Answer);
				strAnswers += strFormatted;
			}
			return item.OutputHeader + strAnswers + item.OutputFooter;
		}
	}
}
