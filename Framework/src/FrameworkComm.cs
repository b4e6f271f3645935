namespace Framework
{
	using System;
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;
	using System.Reflection;
	using CommInterface;
	
	using System.Collections.Generic;
	using GarreNo;

	/// <summary>
	/// This class contains all the interface implementions
	/// to the plug-ins.
	/// </summary>
	public class FrameworkComm : CommInterface.IFramework	
	{
		public mainForm formMain;
		// List of all plug-ins loaded in the application
		FrameworkPlugins frameworkPlugins = new FrameworkPlugins();
		
		public FrameworkComm()
		{
		}

		/// <summary>
		/// A set of FrameworkPlugin where each instance
		/// represents a plug-in tha has been loaded into the application
		/// </summary>
		public FrameworkPlugins Plugins
		{
			get
			{
				return frameworkPlugins;
			}
			set
			{
				frameworkPlugins = value;
			}
		}

		/// <summary>
		/// Go through the loaded plug-ins and 
		/// dispose the plug-ins
		/// that have been initialised/loaded
		/// </summary>
		public void ClosePlugins()
		{
			LANDETROLog.LogEntry( LANDETROLogType.gfilogInformation,">>");
			
			foreach (FrameworkPlugin plugin in frameworkPlugins)
			{
				if (plugin.Initialized == true)
				{
					// Dispose plug-in
					plugin.Instance.Dispose();
				}
				plugin.Instance = null;
			}
			// No more plug-ins
			frameworkPlugins.Clear();
			LANDETROLog.LogEntry( LANDETROLogType.gfilogInformation,"<<");
		}

		
		/// <summary>
		/// Load an assembly, find all plug-in entities inside it 
		/// add these, one per plug-in in the assemblies, to the list of plug-ins
		/// </summary>
		/// <param name="PluginID"></param>
		/// <param name="FileName"></param>
		/// <param name="Parameters"></param>
		public FrameworkPlugin AddPlugin(string PluginID,string FileName,string Parameters)
		{
	
			if(!File.Exists(FileName))
				return null;
			LANDETROLog.LogEntry( LANDETROLogType.gfilogInformation,">>");
			
			FrameworkPlugin frameworkPlugin=null;
			
			// load the assembly
			Assembly assembly =Assembly.LoadFrom(FileName);
			
			// now check each type in this assembly to see if it is a valid plugin
			bool			bLoadedPlugin= false;
			foreach (Type type in assembly.GetTypes())
			{
				if (type.IsPublic)
				{
					// Build a plug-in object for each type in
					// the assembly
					if(type.IsAbstract==false)
					{
						// Check if IPlugin is in the list of interfaces
						// which this type support
						Type checkInterface = type.GetInterface("CommInterface.IPlugin", true);
						if(checkInterface!=null)
						{
							// we have found a valid plugin so add it
							FrameworkPlugin plugin = new FrameworkPlugin();
							plugin.PluginID = PluginID;
							plugin.PluginFileName = FileName;
							plugin.Instance=(IPlugin)Activator.CreateInstance(assembly.GetType(type.ToString()));
							bLoadedPlugin = true;
							plugin.Instance.Framework = (CommInterface.IFramework) this;
							plugin.Instance.PluginID = plugin.PluginID;
							plugin.Instance.Parameters = Parameters; 
							frameworkPlugins.Add(plugin);
							frameworkPlugin = plugin;
							plugin=null;
						}// if(checkInterface!=null)
					}// if(type.IsAbstract==false)
				}// if (type.IsPublic)
			}// foreach (Type type in assembly.GetTypes())
			
			
			assembly = null;
			if(!bLoadedPlugin)
				LANDETROLog.LogEntry( LANDETROLogType.gfilogError, "Failed to load the pluginId {0} pluginPath {1} parameters {2} ", PluginID,FileName,Parameters);
			
			LANDETROLog.LogEntry( LANDETROLogType.gfilogInformation,"<<");
			return frameworkPlugin;
		}
		
		/// <summary>
		/// Add a subnode to the node identified by "parentId"
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="parentId"></param>
		/// <param name="pluginName"></param>
		/// <param name="pluginId"></param>
		/// <param name="icon"></param>
		/// <param name="selectedIcon"></param>
		public void AddSubnodes  (IPlugin sender, string parentId, string pluginName, string pluginId, Bitmap icon, Bitmap selectedIcon)
		{
			// find the plugin which the subnode is to be added to
			FrameworkPlugin frameworkPlugin = frameworkPlugins.Find(parentId);

			if (frameworkPlugin != null)
			{
				frameworkPlugin.HasMultipleInstances = true;

				TreeNode newNode = new TreeNode(pluginName);

				FrameworkPlugin plugin = new FrameworkPlugin();
				plugin.Initialized = true;
				// pointer to the actual plugin object
				plugin.Instance = sender;
				// pointer to the plugin object GUI
				if (plugin.Instance.PluginControl != null)
				{
					plugin.Instance.PluginControl.Dock = DockStyle.Fill;
				}
				plugin.PluginID = pluginId;
				// node in THE main tree
				plugin.TreeNode = newNode;
				plugin.HasMultipleInstances = true;
                if (icon != null)
                {
                    formMain.imageListMain.Images.Add(icon);
                    newNode.ImageIndex = formMain.imageListMain.Images.Count - 1;
                    if (selectedIcon == null)
                        newNode.SelectedImageIndex = newNode.ImageIndex;
                    else
                    {
                        formMain.imageListMain.Images.Add(selectedIcon);
                        newNode.SelectedImageIndex = formMain.imageListMain.Images.Count - 1;
                    }
                }
				frameworkPlugins.Add(plugin);
				
				// tag the node with a pointer to the plugin object
				newNode.Tag = plugin;

				// add a node to the parent node
				frameworkPlugin.TreeNode.Nodes.Add(newNode);
				frameworkPlugin.TreeNode.Expand();
			}
		}
		
		/// <summary>
		/// Method that is called from a plugin when
		/// a request is sent to another plugin.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="recipient"></param>
		/// <param name="method"></param>
		/// <param name="list"></param>
		/// <returns></returns>
		public int SendRequest(IPlugin sender, string recipient, string method, bool bringToFront, params object[] list)
		{
			if (recipient.Equals("MainApp"))
			{
				if(method.Equals("RefreshNode"))
				{
					// refresh tree view node
					TreeNode tn = formMain.toolsTree.SelectedNode;

					formMain.RefreshNode(tn);
				}

				if(method.Equals("BeginUpdate"))
				{
					formMain.toolsTree.BeginUpdate();
				}

				if(method.Equals("EndUpdate"))
				{
					formMain.toolsTree.EndUpdate();
				}

				if(method.Equals("UpdateToolbar"))
				{
					formMain.toolsTree_Enter(null, null);
				}

			}
			else
			{
				// Pass on the request to the plugin in question
				// if it is found in the framework
				FrameworkPlugin plugin =  frameworkPlugins.Find(recipient);

				if (plugin != null)
				{
					if (plugin.Instance != null)
					{
						// Set focus to the plugin being targeted
						if (bringToFront == true)
						{
							TreeNode node = plugin.TreeNode;
							if (node != null)
							{
								// Set focus to the item being targeted
								formMain.toolsTree.SelectedNode = node;
							}
						}
						
						IPlugin		ip = plugin.Instance;
						return ip.OnRequest(sender, method, list);
					}
				}
			}
			return 0;
		}
		
		/// <summary>
		/// Update the status bar
		/// </summary>
		/// <param name="sender">Not Used</param>
		public void SetStatuBarText(IPlugin sender, int nPanelIndex, string status)
		{
			if (nPanelIndex >= 0 && nPanelIndex < 2)
			{
				formMain.statusBarMain.Panels[nPanelIndex].Text = status;
			}
		}

		/// <summary>
		/// Renames a node in the tools tree.
		/// </summary>
		/// <param name="pluginId">The pluginId of the node to be renamed.</param>
		/// <param name="newName">The new name of the node.</param>
		public void RenameNode(string pluginId, string newName)
		{
			FrameworkPlugin plugin = frameworkPlugins.Find(pluginId);
			if (plugin != null)
			{
				plugin.TreeNode.Text = newName;
				if (pluginId.StartsWith("filterPlugIn"))
				{
					TreeNode parent = plugin.TreeNode.Parent;
					plugin.PluginID = "filterPlugIn" + (parent.Tag as FrameworkPlugin).PluginID + newName;
				}
			}
		}

		/// <summary>
		/// Deletes the node(plugin) in the tools tree.
		/// </summary>
		/// <param name="pluginId">The pluginId of the node to be deleted.</param>
		public void DeleteNode(string pluginId)
		{
			FrameworkPlugin plugin = frameworkPlugins.Find(pluginId);
			if (plugin != null)
			{
				plugin.TreeNode.Remove();
				frameworkPlugins.Remove(plugin);
			}
		}
	}
}
