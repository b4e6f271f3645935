/*
 * Wraps a tool XML element the same way FxMenu wraps menus, with a cursor over its tool children
 * and a lookup by id, each returning a new FxTool wrapper.
 */
using System.Xml;

namespace reporterCRMI
{
	/// <summary>
	/// Summary description for FxTool.
	/// </summary>
	public class FxTool
	{
		protected XmlNode curNode;
		protected XmlNodeList nodes;
		protected int index;

		public long ChildToolsCount
		{
			get
			{
				nodes = curNode.SelectNodes("tool");
				return nodes.Count;
			}
		}

		internal FxTool(XmlNode node)
		{
			curNode = node;
		}

		public string GetProperty(string name)
		{
			XmlNode node = curNode.Attributes[name];

			if ( node == null)
				return "";
			else
				return node.InnerText;

		}

		public FxTool GetFirstChildTool()
		{
			if ( ChildToolsCount < 1)
				return null;
			
			index = 0;

			FxTool f = new FxTool( nodes[0]);
			return f;
		}

		public FxTool GetNextChildTool()
		{
			if ( ++index >= ChildToolsCount)
				return null;

			FxTool f = new FxTool( nodes[index]);
			return f;
		}
		public FxTool FindTool(string p_strToolID)
		{
			if (ChildToolsCount < 1)
				return null;

			int nIndex =0;
			// Every child tool must have an id attribute, because it is read without a null check.
			// The scan compares ids exactly and case-sensitively.
			while(nIndex < ChildToolsCount && 
				nodes[nIndex].Attributes["id"].InnerText != p_strToolID)
			{
				nIndex++;
			}
			if (nIndex >= ChildToolsCount)
				return null;
			
			FxTool f = new FxTool( nodes[nIndex]);
			return f;

		}
	}
}
