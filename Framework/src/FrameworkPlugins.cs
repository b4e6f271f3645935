/*
 * Keeps FrameworkPlugin entries in a list and looks them up by their PluginID string.
 */
using System.Collections;

namespace Framework
{
    /// <summary>
    /// Collection of FrameworkPlugin objects
    /// </summary>
    public class FrameworkPlugins : System.Collections.CollectionBase
    {
        public void Add(FrameworkPlugin pluginToAdd)
        {
            this.List.Add(pluginToAdd);
        }

        public void Remove(FrameworkPlugin pluginToRemove)
        {
            this.List.Remove(pluginToRemove);
        }

        /// <summary>
        /// Returns the first entry whose PluginID equals the argument with a case-sensitive match,
        /// or null if none does, so later duplicates are never returned.
        /// </summary>
        public FrameworkPlugin Find(string pluginID)
        {
            FrameworkPlugin retPlugin = null;
            foreach (FrameworkPlugin p in this.List)
            {
                if (p.PluginID.Equals(pluginID))
                {
                    retPlugin = p;
                    break;
                }
            }

            return retPlugin;
        }
    }
}
