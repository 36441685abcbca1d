/*
 * Matches the statements of an incoming message against the FAQ entries of one knowledge-base item
 * and builds the reply text. Settings load from one binary file in fixed order: responder
 * settings, mail settings and their items, then KB settings and their items, whose FAQ statements
 * are tagged and given concepts as they load. Per message, PreProcess tags the text, FormResponse
 * scores each statement against one KB item's entries and keeps the best ones that reach a passing
 * score, and GetResponse formats them or falls back to a default message. The calls must come in
 * that order, since each uses the state the one before it stored.
 */
using System;
using System.IO;
using axAgent.Tagger;
using axAgent.Mail;
using axAgent.Responder;

namespace axAgent.Responder
{
	/// <summary>
	/// Summary description for axResponder.
	/// </summary>
	public class axResponder
	{
		private axAgent.Tagger.axTagger m_Tagger = null;
		private axMailSettings m_MailSettings = new axMailSettings();
		private axRespSettings m_RespSettings = new axRespSettings();
		private axKBSettings m_KBSettings = new axKBSettings();
		
		private axMessage m_currMsg;
		private axOutMessage m_outMsg;

		private enum FieldType
		{
			None,
			Item,
			ItemId,
			Lead,
			Text,
		}


		public axResponder(string strFileName)
		{
			// Created from the default settings' lexicon file name; LoadSettings builds it again
			// from the lexicon that the loaded settings name.
			m_Tagger = new axTagger(m_RespSettings.LexFileName, 1);
			LoadSettings(strFileName);
		}
		~axResponder()
		{
			m_Tagger.Close();
		}

		public axMailSettings MailSettings
		{
			get
			{
				return m_MailSettings;
			}
			set
			{
				m_MailSettings = value;
			}
		}

		public axRespSettings RespSettings
		{
			get
			{
				return m_RespSettings;
			}
			set
			{
				m_RespSettings = value;
			}
		}

		public axTagger Tagger
		{
			get
			{
				return m_Tagger;
			}
			set
			{
				m_Tagger = value;
			}
		}

		public axKBSettings KBList
		{
			get
			{
				return m_KBSettings;
			}
			set
			{
				m_KBSettings = value;
			}
		}

		/// <summary>
		/// Writes in the order LoadSettings reads; LoadSettings reads as many items as
		/// MailItemCount and KBItemCount report, so those counts must match the items written here.
		/// </summary>
		public void SaveSettings(string strFileName)
		{   
			System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

			Stream stream = new FileStream(strFileName, FileMode.Create, FileAccess.Write, FileShare.None);

			try
			{
				formatter.Serialize(stream, m_RespSettings);
				formatter.Serialize(stream, m_MailSettings);
				System.Collections.IEnumerator itor = m_MailSettings.GetEnumerator();
				while (itor.MoveNext())
				{
					axMailSettingsItem mi = (axMailSettingsItem) itor.Current;
					formatter.Serialize(stream, mi);
				}

				formatter.Serialize(stream, m_KBSettings);
				System.Collections.IEnumerator itor1 = m_KBSettings.GetEnumerator();
				while (itor1.MoveNext())
				{
					axKBItem ki = (axKBItem) itor1.Current;
					formatter.Serialize(stream, ki);
				}
			}
			finally
			{
				stream.Close();
			}
		}

		public void LoadSettings(string strFileName)
		{   
			try
			{
				System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				formatter.Binder = new SettingsBinder();

				Stream stream = new FileStream(strFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				try
				{
					m_RespSettings = (axRespSettings) formatter.Deserialize(stream);
					// Rebuilt from the loaded lexicon before the knowledge-base items load, so
					// their FAQ statements are tagged with it.
					m_Tagger = new axTagger(m_RespSettings.LexFileName, 1);
					m_MailSettings = (axMailSettings) formatter.Deserialize(stream);
					for (int i = 0; i < m_MailSettings.MailItemCount; ++i)
					{
						axMailSettingsItem mi = (axMailSettingsItem) formatter.Deserialize(stream);
						m_MailSettings.Add(mi);
					}
				
					m_KBSettings = (axKBSettings) formatter.Deserialize(stream);
					for (int i = 0; i < m_KBSettings.KBItemCount; ++i)
					{
						axKBItem ki = (axKBItem) formatter.Deserialize(stream);
						System.Collections.IEnumerator itor = ki.GetEnumerator();
						while (itor.MoveNext())
						{
							axAnswer txtStmt = (axAnswer) itor.Current;
							// Each FAQ entry is tagged and given concepts as it loads; an entry
							// without concepts scores 0 in Compare.
							m_Tagger.ProcessStatement(txtStmt);
							txtStmt.ExtractConcepts();
						}
						m_KBSettings.Add(ki);
					}
				}
				finally
				{
					stream.Close();
				}
			}
			catch (Exception e)
			{
				// On failure all the settings go back to their defaults.
				m_RespSettings = new axRespSettings();
				m_MailSettings = new axMailSettings();
				m_KBSettings = new axKBSettings();
			}
		}

		/// <summary>
		/// Resolves each named type and admits it only if IsAllowed passes; an unresolved or
		/// refused type throws, and LoadSettings then falls back to defaults.
		/// </summary>
		private sealed class SettingsBinder : System.Runtime.Serialization.SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				Type type = Type.GetType(typeName + ", " + assemblyName, false);
				if (type != null && IsAllowed(type))
				{
					return type;
				}
				throw new System.Runtime.Serialization.SerializationException("Unexpected type in settings file: " + typeName);
			}

			/// <summary>
			/// Arrays and List&lt;T&gt; are checked through their element types, so int[] passes
			/// while a Dictionary of allowed types is refused; otherwise this assembly's types and
			/// a short fixed set of framework types pass.
			/// </summary>
			private static bool IsAllowed(Type type)
			{
				if (type.IsArray)
				{
					return IsAllowed(type.GetElementType());
				}
				if (type.IsGenericType)
				{
					if (type.GetGenericTypeDefinition() != typeof(System.Collections.Generic.List<>))
					{
						return false;
					}
					foreach (Type arg in type.GetGenericArguments())
					{
						if (!IsAllowed(arg))
						{
							return false;
						}
					}
					return true;
				}
				if (type.Assembly == typeof(axResponder).Assembly)
				{
					return true;
				}
				return type.IsPrimitive || type == typeof(string) || type == typeof(decimal) ||
					type == typeof(DateTime) || type == typeof(TimeSpan) ||
					type == typeof(System.Collections.ArrayList) || type == typeof(System.Collections.Hashtable);
			}
		}

		public void PreProcess(string strText)
		{
			m_currMsg = m_Tagger.ProcessMessage(strText);
		}

		/// <summary>
		/// Uses the message from PreProcess and the answers from the last FormResponse; with no
		/// answer kept, the item's default message is returned when Default is set, else null.
		/// </summary>
		public string GetResponse(axMailSettingsItem mailItem, axOutputFormatter baseFormatter)
		{
			if (!m_currMsg.Processed)
			{
				if (mailItem.Default)
				{
					return mailItem.DefaultMsg;
				}
				return null;
			}
			return baseFormatter.Format(mailItem, m_outMsg);
		}
		
		/// <summary>
		/// nType becomes SType, which FindAnswer reads as 0 for any statement, 1 for questions only
		/// and 2 for other statements only.
		/// </summary>
		public axAnswer CreateAnswer(string strLead, string strText, int nType)
		{
			axParsedStatement objAnswerStmt = new axParsedStatement(strLead);
			m_Tagger.ProcessStatement(objAnswerStmt);
			objAnswerStmt.ExtractConcepts();
			axAnswer objAnswer = new axAnswer(objAnswerStmt, strText, nType);

			return objAnswer;
		}

		public void Remove(int nIndex)
		{
			m_KBSettings.RemoveAt(nIndex);
		}
		
		public void FormResponse(int KBItemId, int nPassingScore)
		{
			axKBItem kbItem = m_KBSettings.FindKBItemById(KBItemId);
			// An unknown KB id returns here without touching Processed or the collected answers.
			if (kbItem == null)
			{
				return;
			}

			m_currMsg.Processed = false;
			m_outMsg = new axOutMessage();
			System.Collections.IEnumerator itor = m_currMsg.GetEnumerator();
			while (itor.MoveNext())
			{
				axParsedStatement txtStmt = (axParsedStatement) itor.Current;
				FindAnswer(kbItem, nPassingScore, txtStmt);
			}
		}

		/// <summary>
		/// Keeps the highest-scoring eligible FAQ entry for one statement; the counter i is
		/// 1-based, and the strict &gt; keeps the first entry on ties.
		/// </summary>
		private void FindAnswer(axKBItem kbItem, int nPassingScore, axParsedStatement txtStmt)
		{
			System.Collections.IEnumerator itor1 = kbItem.GetEnumerator();
			int nMaxScore = 0;
			int nLCS = 0;
			axAnswer objAnswerFound = null;
			int nFoundIndex = 0;
			int i = 0;

			while (itor1.MoveNext())
			{
				++i;
				axAnswer objAnswerFAQ = (axAnswer) itor1.Current;
				
				if (txtStmt.IsQuestion() && objAnswerFAQ.SType != 0 && objAnswerFAQ.SType != 1 ||
					!txtStmt.IsQuestion() && objAnswerFAQ.SType != 0 && objAnswerFAQ.SType != 2)
				{
					continue;
				}
				
				nLCS = objAnswerFAQ.Compare(txtStmt);
				if (nLCS > nMaxScore)
				{
					nFoundIndex = i;
					objAnswerFound = objAnswerFAQ;
					nMaxScore = nLCS;
				}
			}
	
			// The FAQ position is the key: if an earlier statement of this message matched entry 3
			// at 70 and this one scores 85, it replaces that answer; at 70 or less it is dropped.
			if (nMaxScore >= nPassingScore && !m_outMsg.IsAlreadyAdded(nFoundIndex, nMaxScore))
			{
				// The reply gets its own answer, sharing the FAQ entry's concepts: the entry
				// keeps its own text, and the answer holds the customer's.
				axAnswer objAnswerOut = new axAnswer(objAnswerFound, objAnswerFound.Answer, objAnswerFound.SType);
				objAnswerOut.Question = objAnswerFound.OriginalText;
				objAnswerOut.OriginalText = txtStmt.OriginalText;
				objAnswerOut.Score = nMaxScore;

				m_outMsg.Add(nFoundIndex, objAnswerOut);
				m_currMsg.Processed = true;
			}
		}
	}
}
