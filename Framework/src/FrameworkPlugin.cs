using System;
using System.Windows.Forms;
using CommInterface;


namespace Framework
{
    /// <summary>
    /// A FrameworkPlugin is a holder for information about visible plugins.
    /// </summary>
    public class FrameworkPlugin
    {
        private CommInterface.IPlugin pluginInstance = null;
        private string strID = "";
        private string strPluginFileName = "";
        private bool bInitialized = false;
        private TreeNode _TreeNode = null;
        private bool _HasMultipleInstances = false;

        public CommInterface.IPlugin Instance
        {
            get { return pluginInstance; }
            set { pluginInstance = value; }
        }

        public string PluginID
        {
            get { return strID; }
            set { strID = value; }
        }

        public string PluginFileName
        {
            get { return strPluginFileName; }
            set { strPluginFileName = value; }
        }

        public Boolean Initialized
        {
            get { return bInitialized; }
            set { bInitialized = value; }
        }

        /// <summary>
        /// Stores TreeNode information about the type of plugin it is.
        /// </summary>
        public TreeNode TreeNode
        {
            get { return _TreeNode; }
            set { _TreeNode = value; }
        }

        /// <summary>
        /// Stores fact about whether this plugin has multiple instances running or not.
        /// </summary>
        public bool HasMultipleInstances
        {
            get { return _HasMultipleInstances; }
            set { _HasMultipleInstances = value; }
        }
    }
}
