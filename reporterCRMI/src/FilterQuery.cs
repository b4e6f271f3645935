/*
 * Walks the Query child elements of a node by their Name attribute, and the Choices/Choice
 * elements of the current query by their Condition attribute, keeping one index into each list.
 * The count properties refresh the cached lists, and the condition list follows whichever query
 * the query index points at. MoveToQuery and MoveToCondition position these indexes by scanning
 * from the first entry.
 */
using System;
using System.Xml; 

namespace reporterCRMI
{
	/// <summary>
	/// Summary description for FilterQuery.
	/// </summary>
	public class FilterQuery
	{
        protected XmlNode curNode;
        protected XmlNodeList nodesQuery = null;
        protected XmlNodeList nodesConditions = null;
        protected int m_nIndexQuery = 0;
        protected int m_nIndexConditons = 0;

        
		public long ChildQueriesCount
		{
			get
			{
				nodesQuery = curNode.SelectNodes("Query");
				return nodesQuery.Count;
			}
		}
		public long ChildConditionsCount
		{
			get
			{
				if( m_nIndexQuery < ChildQueriesCount)
				{
					nodesConditions = nodesQuery[m_nIndexQuery].SelectNodes("Choices/Choice");
					return nodesConditions.Count;
				}
                return 0;
			}
		}

		public FilterQuery(XmlNode node)
		{
            curNode = node;
            m_nIndexConditons = 0;
		}
		public string GetConditionProperty(string name)
		{
			XmlNode node = nodesConditions[m_nIndexConditons].Attributes[name];

			if ( node == null)
				return "";
			else
				return node.InnerText;

		}
		public string GetQueryProperty(string name)
		{
			XmlNode node = nodesQuery[m_nIndexQuery].Attributes[name];

			if ( node == null)
				return "";
			else
				return node.InnerText;
		}
		public string GetFirstCondition()
		{
			if ( ChildConditionsCount < 1)
				return null;
			
			m_nIndexConditons = 0;
			return GetConditionProperty("Condition");
		}
		public string GetNextCondition()
		{
			// Unlike Filter's cursor, the index is never advanced past the end. For example, with
			// three conditions at index 2, the check 2 >= 2 returns null and the index stays at 2.
			if ( m_nIndexConditons >= ChildConditionsCount - 1)
				return null;
			
			m_nIndexConditons++;
			return GetConditionProperty("Condition");
		}
		public string GetFirstQuery()
		{
			if ( ChildQueriesCount < 1)
				return null;
			
			m_nIndexQuery = 0;
			return GetQueryProperty("Name");
		}
		public string GetNextQuery()
		{
			if ( m_nIndexQuery >= ChildQueriesCount - 1)
				return null;
			
			m_nIndexQuery++;
			return GetQueryProperty("Name");
		}
		public bool MoveToQuery(string p_strQuery)
		{
			string strQuery = GetFirstQuery();
			// A missing Name attribute reads as an empty string, so it matches only an empty
			// argument. When nothing matches, the index is left on the last query.
			while (strQuery != null && !strQuery.Equals(p_strQuery))
				strQuery = GetNextQuery();

			if (strQuery!=null)
				return true;
			return false;
		}
		public bool MoveToCondition(string p_strCondition)
		{
			string strCondition = GetFirstCondition();
			while (strCondition != null && !strCondition.Equals(p_strCondition))
				strCondition = GetNextCondition();

			if (strCondition!=null)
				return true;
			return false;
		}
	}
}
