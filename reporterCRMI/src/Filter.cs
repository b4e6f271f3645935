/*
 * Wraps one filter XML element and lets callers read and write its attributes, the attributes of
 * one named child tab element, and the query elements under that tab's queries child. SelectTab
 * sets the current tab and must run before any tab or query member, because they all start from
 * it. ChildQueriesCount re-reads the query list into a shared field, and the cursor members move
 * an index into that list. A typical edit is SelectTab, then RemoveAllQueries, then AddQuery
 * followed by SetQueryProperty calls. Changes stay in the shared XmlDocument until SaveFilters
 * writes it.
 */
using System;
using System.Xml;



namespace reporterCRMI
{
    /// <summary>
    /// Summary description for Filter.
    /// 
    /// </summary>
    public class Filter
	{
		protected XmlDocument m_xmlDoc;
		protected XmlNode curNode  = null;
        protected XmlNode curTab = null;
		protected XmlNodeList nodes = null;
		protected int m_nIndex = 0;
        

        public int ChildQueriesCount
		{
			get
			{
                // Each read refreshes the cached list, so the query members see queries appended
                // since the last read.
                nodes = curTab.SelectNodes("queries/query");
				return nodes.Count;
			}
		}

		public Filter(XmlNode node, XmlDocument doc)
		{
            m_xmlDoc = doc;
            curNode = node;
            curTab = null;
		}
		public void SaveFilters( string p_strXMlFileName)
		{
            // The whole owning document is written, not just this filter. The name is appended
            // directly to the folder, so it needs its own leading backslash, like the relative
            // names in Config.
            m_xmlDoc.Save( Config.DataFolder + p_strXMlFileName );
		}
        public void RemoveAllQueries()
        {
            // Creates the queries container when it is missing; AddQuery depends on this, since it
            // appends to that element without checking for it.
            XmlNode nodeQueries = curTab.SelectSingleNode("queries");
            if( nodeQueries == null)
            {
                XmlNode spawnNode = m_xmlDoc.CreateNode( "element", "queries", "");
                nodeQueries = curTab.AppendChild( spawnNode );
            }

            // Now we remove all the child nodes
            nodeQueries.RemoveAll();

        }
        // Add a query
        public void AddQuery()
        {
            XmlNode nodeQueries = curTab.SelectSingleNode("queries");
            XmlNode spawnNode = m_xmlDoc.CreateNode( "element", "query", "");
            nodeQueries.AppendChild( spawnNode );
            // Reading the count refreshes the list, so the index points at the element just
            // appended. For example, with two existing queries it becomes 2.
            m_nIndex = ChildQueriesCount -1;
        }
        // Properties for query nodes
        public void SetQueryProperty(string name, string strValue)
        {
            // A null name writes the query's inner text instead of an attribute. The list used
            // here is the one cached by the last count read.
            if ( name == null)
            {
                nodes[m_nIndex].InnerText  = strValue;
                return;
            }
            
            XmlAttribute attr = nodes[m_nIndex].Attributes[name];
            if ( attr == null)
            {
                // We have to create the xmlattribute node
                attr = m_xmlDoc.CreateAttribute( name);
                nodes[m_nIndex].Attributes.Append( attr );

            }
            attr.Value = strValue;
        }

		public string GetQueryProperty(string name)
		{
            // Reading the count here refreshes the list. An index past the end, such as after
            // MoveNextQuery returned false, yields an empty string.
            if (m_nIndex >= ChildQueriesCount)
                return "";
            XmlNode node;
            if ( name == null)
            {
                node = nodes[m_nIndex];
            }
            else
            {
                node = nodes[m_nIndex].Attributes[name];
            }

			if ( node == null)
				return "";
			else
				return node.InnerText;
		}
        public string GetProperty(string name, bool bTab)
        {
            //returns the attribute value for this filter, if tab parameter is true,
            //it returns the property of the tab, else it returns the property of the node

            XmlNode spawnNode;
            if (bTab)
                spawnNode = curTab;
            else
                spawnNode = curNode;

            XmlNode node = spawnNode.Attributes[name];
            if( node == null)
				return "";
			else
				return node.InnerText;
		}
        public void SetProperty(string name, bool bTab, string strValue)
        {
            //sets the attribute value for this filter, if tab parameter is true,
            //it sets the property of the tab, else it sets the property of the node

            XmlNode spawnNode;
            if (bTab)
                spawnNode = curTab;
            else
                spawnNode = curNode;

            XmlAttribute attr = spawnNode.Attributes[name];
            if ( attr == null)
            {
                // We have to create the xmlattribute node
                attr = m_xmlDoc.CreateAttribute( name);
                spawnNode.Attributes.Append( attr );

            }
            attr.InnerText = strValue;
        }
        public void SelectTab(string p_strTab)
        {
            // Searching for tab p_strTab
            curTab = curNode.SelectSingleNode( p_strTab);

            // A missing tab is created as an empty child element, so tab and query members have a
            // node to work on after this call.
            if( curTab == null)
            {
              // Creating tab p_strTab
              XmlNode spawnNode = m_xmlDoc.CreateNode( "element", p_strTab, "");
              curTab  = curNode.AppendChild( spawnNode );
            }
        }
        public bool MoveFirstQuery()
        {
            if ( ChildQueriesCount < 1)
                return false;
            
            m_nIndex = 0;
            return true;

        }
        public bool MoveNextQuery()
        {
            // The index is advanced even when this returns false, which leaves it one past the
            // last query.
            if ( ++m_nIndex >= ChildQueriesCount )
                return false;

            return true;
        }
        public bool MoveToQuery( int p_nQueryIndex)
        {
            if( p_nQueryIndex < ChildQueriesCount)
            {
                m_nIndex = p_nQueryIndex;
                return true;
            }
            return false;
        }
        public bool QueryExist( string p_strAttribute, string p_strValue)
        {
            
            bool bFound = false;
            // Iterates with the shared cursor. On a match the current query stays on the found
            // element; otherwise the index ends one past the last query.
            for (bool bMore = MoveFirstQuery(); bMore; bMore = MoveNextQuery())
			{
				string strValue = GetQueryProperty( p_strAttribute );
				if ( strValue != null)
				{
					if (strValue.Equals(p_strValue))
					{
						bFound = true;
						break;
					}
				}
			}
            return bFound;
        }
    }
}
