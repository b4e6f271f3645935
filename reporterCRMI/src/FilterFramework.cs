/*
 * Navigates a tools root element whose tool children each hold a filter element and a Filters
 * container of further filter elements, and hands out Filter wrappers over those nodes. All
 * members share a current tool and indexes into cached tool and filter lists. The count properties
 * refresh those lists on each read, so methods read a count before indexing. MoveToTool, or
 * MoveFirstTool and MoveNextTool, choose the tool that the filter members then work on. AddFilter,
 * RemoveFilter and SaveFilters edit and persist the shared document.
 */
using System;
using System.Xml;

namespace reporterCRMI
{
    /// <summary>
    /// Summary description for FilterFramework.
    /// </summary>
    public class FilterFramework
    {
		protected XmlDocument m_xmlDoc;
        protected XmlNode m_xmlToolsRoot = null;
        protected XmlNode m_xmlCurentTool = null;
        protected XmlNodeList m_xmlNodesTool = null;
        protected XmlNodeList m_xmlNodesFilters = null;
        protected int m_nIndexTools = 0;
        protected int m_nIndexFilters = 0;


        public int ChildFiltersCount
		{
			get
			{
                if ( m_xmlCurentTool != null)
                {
                    // When no tool is current, this returns 0 and leaves the previously cached
                    // filter list in place.
                    m_xmlNodesFilters = m_xmlCurentTool.SelectNodes("Filters/filter");
                    return m_xmlNodesFilters.Count;
                }
                return 0;
            }
		}
        public long ChildToolsCount
		{
			get
			{
                m_xmlNodesTool = m_xmlToolsRoot.SelectNodes("tool");
				return m_xmlNodesTool.Count;
			}
		}
        public bool NodeExists(string p_strNodeName, string p_strNodeId, string p_strReportId)
        {
            // Checks whether another node under the given tool already uses this name. A match
            // needs equal names and different ids, both compared trimmed and case-insensitively.
            // For example, name "Sales " with id "3" matches a filter named "sales" with id "7",
            // but not the filter whose id is "3".
            bool bNodeExists = false;
            MoveToTool(p_strReportId);
            if(m_xmlCurentTool != null)
            {
                // The tool's own filter element is checked before the filters in its Filters
                // container.
                Filter filter = GetToolFilter();
                if ((p_strNodeName.Trim().ToLower().Equals(filter.GetProperty("name", false).Trim().ToLower()))
                    && (!p_strNodeId.Trim().ToLower().Equals(filter.GetProperty("id", false).Trim().ToLower())))
                {
                    return true;
                }
                filter = GetFirstChildFilter();
                while((filter != null) && !bNodeExists)
                {                   
                    if ((p_strNodeName.Trim().ToLower().Equals(filter.GetProperty("name", false).Trim().ToLower()))
                        && (!p_strNodeId.Trim().ToLower().Equals(filter.GetProperty("id", false).Trim().ToLower())))
                    {
                        bNodeExists = true;
                    }
                    filter = GetNextChildFilter();
                }
            }
            return bNodeExists;
        }
        public FilterFramework( XmlNode node, XmlDocument doc)
		{
            m_xmlDoc = doc;
            m_xmlToolsRoot = node;
		}
        public string GetParentID()
        {
            // Valid only while the tool index is in range, for example after MoveToTool has found
            // a tool.
            XmlAttribute xmlAttr = m_xmlNodesTool[m_nIndexTools].Attributes["toolId"];
            return xmlAttr.InnerText;
        }

		public string GetProperty(string p_strProperty)
		{
            // Returns null both past the last tool and when the attribute is missing, unlike
            // Filter.GetProperty, which returns an empty string.
            if( m_nIndexTools < ChildToolsCount)
            {
			XmlNode node = m_xmlNodesTool[m_nIndexTools].Attributes[p_strProperty];

                if( node == null)
					return null;
				else
					return node.InnerText;
			}
            return null;
        }
        public void MoveToTool( string p_strToolId)
        {
            m_nIndexTools = 0;
            // Stops at the first tool whose toolId equals the argument, or at a tool whose Filters
            // contain a filter with that id; in the second case FindFilter also moves the filter
            // index to that filter. If nothing matches, the current tool becomes null.
            while ( (m_nIndexTools < ChildToolsCount) &&( m_xmlNodesTool[m_nIndexTools].Attributes["toolId"].InnerText != p_strToolId))
            {
                m_xmlCurentTool = m_xmlNodesTool[m_nIndexTools];
                if( FindFilter( p_strToolId) != null)
                    break;
                m_nIndexTools++;
            }
            if ( m_nIndexTools < ChildToolsCount)
                m_xmlCurentTool = m_xmlNodesTool[m_nIndexTools];
            else
                m_xmlCurentTool = null; 
        }
        public void MoveFirstTool()
        {
            m_nIndexTools = 0;
            if (ChildToolsCount > 0)
                m_xmlCurentTool = m_xmlNodesTool[m_nIndexTools];
            else
                m_xmlCurentTool = null; 
        }
        public void MoveNextTool()
        {
            if ( ++m_nIndexTools >= ChildToolsCount)
                m_xmlCurentTool = null;
            else
                m_xmlCurentTool = m_xmlNodesTool[m_nIndexTools];
        }
        public Filter FindFilter( string p_strFilterId)
        {
            for ( int i = 0; i < ChildFiltersCount; i++)
            {
                // Each filter must carry an id attribute, because it is read without a null check.
                XmlAttribute xmlAttr = m_xmlNodesFilters[i].Attributes["id"];
                string strTemp = xmlAttr.InnerText;
                if (strTemp.Equals( p_strFilterId))
                {
                    m_nIndexFilters = i;
                    Filter f = new Filter( m_xmlNodesFilters[i], m_xmlDoc);
                    return f;
                }
            }
            return null;

        }
        public Filter GetFirstChildFilter()
		{
			if ( ChildFiltersCount < 1)
				return null;

            m_nIndexFilters = 0;


			Filter f = new Filter( m_xmlNodesFilters[ 0], m_xmlDoc);
			return f;
		}
		public Filter GetNextChildFilter()
		{
			if ( ++ m_nIndexFilters >= ChildFiltersCount)
				return null;

			Filter f = new Filter( m_xmlNodesFilters[ m_nIndexFilters], m_xmlDoc);
			return f;
		}
        public Filter GetToolFilter( )
        {
            return new Filter( m_xmlCurentTool.SelectSingleNode( "filter"), m_xmlDoc);
        }

		public Filter AddFilter( string p_strFilterName)
		{
            XmlNode node = m_xmlDoc.CreateNode( "element", "filter", "");
            m_xmlCurentTool.SelectSingleNode("Filters").AppendChild( node );
            // Reading the count after appending refreshes the cached list, so the last index is
            // the new element. This needs a current tool that has a Filters child.
            m_nIndexFilters = ChildFiltersCount -1;
            Filter f = new Filter( m_xmlNodesFilters[m_nIndexFilters], m_xmlDoc);
            f.SetProperty("name", false, p_strFilterName);
            return f;
        }
        public void SaveFilters( string p_strXMlFileName)
        {
            m_xmlDoc.Save( Config.DataFolder + p_strXMlFileName );
        }
        public void RemoveFilter( string p_strFilterId)
        {
            Filter found = FindFilter( p_strFilterId);

            // FindFilter has already set the index. The count read re-reads the list before the
            // node at that index is removed, and afterwards the index is reset to the first
            // filter.
            if( found != null && m_nIndexFilters < ChildFiltersCount)
            {
                m_xmlCurentTool.SelectSingleNode( "Filters").RemoveChild( m_xmlNodesFilters[m_nIndexFilters]);
                m_nIndexFilters = 0;
            }
        }
    }
}
