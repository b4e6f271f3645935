using System.Drawing;

namespace CommInterface
{
	/// <summary>
	/// Description of IFramework.
	/// </summary>
	public interface IFramework
	{
		/// <summary>
		/// Send a request to plugin with the specified id
		/// </summary>
		/// <param name="sender">the plugin who send the request</param>
		/// <param name="recipient">the plugin which shall get the request</param>
		/// <param name="method">the method in sender for return</param>
		/// <param name="bringToFront">bring the frame to front</param>
		/// <param name="list">the parameter list</param>
		/// <returns>if the message was resolved</returns>
		int SendRequest(IPlugin sender, string recipient, string method, bool bringToFront, params object[] list);

		/// <summary>
		/// Set text to StatusBar's panel
		/// </summary>
		void SetStatuBarText(IPlugin sender, int nPanelIndex, string status);

		/// <summary>
		/// Add subnode into the tree
		/// </summary>
		/// <param name="parentId">parent node id. If parentId = "" add to ROOT</param>
		/// <param name="pluginName"></param>
		/// <param name="pluginId"></param>
		/// <param name="icon">icon</param>
		/// <param name="selectedIcon">selected icon</param>
		void AddSubnodes(IPlugin sender, string parentId, string pluginName, string pluginId, Bitmap icon, Bitmap selectedIcon);

		/// <summary>
		/// Rename node in the tree control
		/// </summary>
		/// <param name="pluginId">the node pluginId</param>
		/// <param name="newName">the new name</param>
		void RenameNode(string pluginId, string newName);
		
		/// <summary>
		/// Delete node in the tree control
		/// </summary>
		/// <param name="pluginId">the node pluginId</param>
		void DeleteNode(string pluginId);

	}
}
