using System;

namespace axAgent.Responder
{
	/// <summary>
	/// Summary description for axOutputTextFormatter.
	/// </summary>
	public class axTextOutputFormatter : axOutputFormatter
	{
		public axTextOutputFormatter(){}

		/// <summary>
		/// Each Replace changes every occurrence, so only the first answer fills the %S, %C, %Q and
		/// %A placeholders; later answers find none left.
		/// </summary>
		public override string Format(axMailSettingsItem item, axAgent.Tagger.axOutMessage currMsg)
		{				
			string strFormatted = item.OutputMsg;
			System.Collections.IEnumerator itor = currMsg.GetEnumerator();
			while(itor.MoveNext())
			{
				axAgent.Responder.axAnswer answer = (axAgent.Responder.axAnswer) itor.Current;
				strFormatted = strFormatted.Replace("%S", answer.OriginalText);
				strFormatted = strFormatted.Replace("%C", answer.Score.ToString());
				strFormatted = strFormatted.Replace("%Q", answer.Question);
				strFormatted = strFormatted.Replace("%A", answer.Answer);
			}
			return item.OutputHeader + strFormatted + item.OutputFooter;
		}
	}
}
