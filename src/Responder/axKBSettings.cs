using System;
using System.Collections;
using System.Runtime.Serialization;
using axAgent.Tagger;

namespace axAgent.Responder
{
	/// <summary>
	/// One knowledge base: its FAQ entries as axAnswer objects. Only each entry's lead text,
	/// answer and SType are serialized; loading rebuilds the entries from that text, untagged,
	/// and LoadSettings tags them again.
	/// </summary>
	[Serializable()]
	public class axKBItem : ISerializable, IEnumerable
	{
		private int m_nId;
		private string m_strName;
		private ArrayList m_arrAnswers = new ArrayList();

		public axKBItem(int nId, string strName)
		{
			m_nId = nId;
			m_strName = strName;
		}

		//Deserialization constructor.
		internal axKBItem(SerializationInfo info, StreamingContext context)
		{
			m_nId = info.GetInt32("m_nId");
			m_strName = info.GetString("m_strName");
			int nCount = info.GetInt32("m_nCount");
			for (int i = 0; i < nCount; ++i)
			{
				axParsedStatement objLead = new axParsedStatement(info.GetString("m_strLead" + i.ToString()));
				m_arrAnswers.Add(new axAnswer(objLead, info.GetString("m_strAnswer" + i.ToString()), info.GetInt32("m_nSType" + i.ToString())));
			}
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("m_nId", m_nId);
			info.AddValue("m_strName", m_strName);
			info.AddValue("m_nCount", m_arrAnswers.Count);
			int nCount = 0;
			IEnumerator itor = m_arrAnswers.GetEnumerator();
			while (itor.MoveNext())
			{
				axAnswer objAnswer = (axAnswer) itor.Current;
				info.AddValue("m_strLead" + nCount.ToString(), objAnswer.OriginalText);
				info.AddValue("m_strAnswer" + nCount.ToString(), objAnswer.Answer);
				info.AddValue("m_nSType" + nCount.ToString(), objAnswer.SType);
				++nCount;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return m_arrAnswers.GetEnumerator();
		}

		/// <summary>
		/// Unique among the knowledge bases; an account's KBItemId names it.
		/// </summary>
		public int Id
		{
			get
			{
				return m_nId;
			}
		}

		public string Name
		{
			get
			{
				return m_strName;
			}
			set
			{
				m_strName = value;
			}
		}

		public void Add(axAnswer objAnswer)
		{
			m_arrAnswers.Add(objAnswer);
		}

		public void RemoveAt(int nIndex)
		{
			m_arrAnswers.RemoveAt(nIndex);
		}
	}

	/// <summary>
	/// The knowledge bases. Only the count is serialized: SaveSettings writes the items after
	/// it, and LoadSettings reads KBItemCount of them and adds each.
	/// </summary>
	[Serializable()]
	public class axKBSettings : ISerializable, IEnumerable
	{
		private ArrayList m_arrItems = new ArrayList();
		private int m_nKBItemCount = 0;

		public axKBSettings(){}

		//Deserialization constructor.
		internal axKBSettings(SerializationInfo info, StreamingContext context)
		{
			m_nKBItemCount = info.GetInt32("m_nKBItemCount");
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("m_nKBItemCount", m_arrItems.Count);
		}

		public IEnumerator GetEnumerator()
		{
			return m_arrItems.GetEnumerator();
		}

		/// <summary>
		/// The number of items that followed this object in the settings file it was loaded
		/// from; Add leaves it as it is.
		/// </summary>
		public int KBItemCount
		{
			get
			{
				return m_nKBItemCount;
			}
		}

		public void Add(axKBItem item)
		{
			m_arrItems.Add(item);
		}

		/// <summary>
		/// Adds every axKBItem of arrItems, such as the list the knowledge-base dialog hands back.
		/// </summary>
		public void AddRange(ICollection arrItems)
		{
			m_arrItems.AddRange(arrItems);
		}

		public void RemoveAt(int nIndex)
		{
			m_arrItems.RemoveAt(nIndex);
		}

		public void Clear()
		{
			m_arrItems.Clear();
		}

		/// <summary>
		/// Returns null when no knowledge base has this id.
		/// </summary>
		public axKBItem FindKBItemById(int nId)
		{
			IEnumerator itor = m_arrItems.GetEnumerator();
			while (itor.MoveNext())
			{
				axKBItem item = (axKBItem) itor.Current;
				if (item.Id == nId)
				{
					return item;
				}
			}
			return null;
		}
	}
}
