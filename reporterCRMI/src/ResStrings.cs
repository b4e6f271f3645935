/*
 * Looks up strings by id in the module strings XML file, scoped to a module chosen with SetModule.
 * When the chosen module lacks the id, it falls back to the General module.
 */
using System.Xml;


namespace reporterCRMI
{
	/// <summary>
	/// Summary description for ResStrings.
	/// </summary>
	public class ResStrings : IResStrings
    {
        protected string module = null;
        protected XmlDocument doc;
        protected XmlNode moduleNode = null;

        public ResStrings()
        {
            
            doc = new XmlDocument();
            doc.Load( Config.ModuleStringsFile );
        }
        public void SetModule( string module)
        {
            string moduleFilter = "modulestrings/module[@id=\"" + module + "\"]";
            moduleNode = doc.SelectSingleNode(moduleFilter);
            this.module = module;
        }
        public string GetFormatedString(string id, params object[] args)
        {
            string strString = GetString( id);
            return string.Format(strString, args);
        }
        public string GetString(string id)
        {
            string stringFilter = "string[@id=\"" + id + "\"]";
            XmlNode res = moduleNode == null ? null : moduleNode.SelectSingleNode(stringFilter);
            if (res == null)
            {
                // Try with general
                if ( "General" == module)
                    return "";
                // The fallback switches to General for one recursive lookup and then restores the
                // caller's module. For example, an id missing from module Reports is read from
                // General, and the module then goes back to Reports. A miss inside General returns
                // an empty string, which ends the recursion.
                string oldModule = module;
                SetModule("General");
                string newRes = GetString( id);
                SetModule(oldModule);
                return newRes;
                
            }

            return res.InnerText;
        }
	}
}
