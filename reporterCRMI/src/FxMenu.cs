/*
 * Wraps a menu XML element, giving access to its attributes and a cursor over its menu children,
 * each returned as a new FxMenu. GetFirstChildMenu resets the index that GetNextChildMenu
 * advances, and each count read refreshes the cached list.
 */
using System.Xml;

namespace reporterCRMI
{
	/// <summary>
	/// Summary description for FxMenu.
	/// </summary>
	public class FxMenu
	{
		protected XmlNode curNode;
		protected XmlNodeList nodes;
		protected int index;


		public long ChildMenusCount
		{
			get
			{
				nodes = curNode.SelectNodes("menu");
				return nodes.Count;
			}
		}

		internal FxMenu(XmlNode node)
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

		public FxMenu GetFirstChildMenu()
		{
			if ( ChildMenusCount < 1)
				return null;
			
			index = 0;

			FxMenu f = new FxMenu( nodes[0]);
			return f;
		}

		public FxMenu GetNextChildMenu()
		{
			if ( ++index >= ChildMenusCount)
				return null;

			FxMenu f = new FxMenu( nodes[index]);
			return f;
		}

	}
}
