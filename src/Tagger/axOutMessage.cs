/*
 * Collects the answers for one reply, at most one per FAQ key, in insertion order for enumeration.
 * IsAlreadyAdded records the best score per key and must be asked before Add: it returns false
 * when the key is new or the score beats the kept one, and true otherwise.
 */
namespace axAgent.Tagger
{
	/// <summary>
	/// Summary description for axOutMessage.
	/// </summary>
	public class axOutMessage : System.Collections.IEnumerable
	{
		private System.Collections.ArrayList m_arrAnswerList = new System.Collections.ArrayList();
		private System.Collections.Hashtable m_hashAnswerKeys = new System.Collections.Hashtable();
		private System.Collections.Hashtable m_hashAnswers = new System.Collections.Hashtable();

		public axOutMessage()
		{
		}

		/// <summary>
		/// An answer under a key that already has one takes the earlier one's place.
		/// </summary>
		public void Add(int nKey, axAgent.Responder.axAnswer objAnswer)
		{
			// For a new key the indexer gives null, which the list doesn't hold, so nothing is
			// removed; a replaced answer moves to the end of the order.
			this.m_arrAnswerList.Remove(m_hashAnswers[nKey]);
			m_hashAnswers[nKey] = objAnswer;
			this.m_arrAnswerList.Add(objAnswer);
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return m_arrAnswerList.GetEnumerator();
		}

		public bool IsAlreadyAdded(int nKey, int nScore)
		{
			if (!m_hashAnswerKeys.ContainsKey(nKey))
			{
				m_hashAnswerKeys.Add(nKey, nScore);
			}
			else
			{	
				// With 70 kept, a score of 85 replaces it and returns false, while 70 returns
				// true.
				int nKeptScore = (int) m_hashAnswerKeys[nKey];
				if (nKeptScore < nScore)
				{
					m_hashAnswerKeys.Remove(nKey);
					m_hashAnswerKeys.Add(nKey, nScore);
				}
				else
				{
					return true;
				}
			}
			return false;
		}
	}
}
