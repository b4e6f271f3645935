/*
 * Loads the branding XML file from the General folder when constructed and answers property
 * lookups from child elements of its Branding configuration section.
 */
using System;
using System.Xml;
using System.Runtime.InteropServices;

namespace reporterCRMI
{
	/// <summary>
	/// Summary description for RepBranding.
	/// </summary>
	[GuidAttribute("09C6684A-50EE-4207-8E57-A76B51CFC96A")]
    public class RepBranding : reporterCRMI.IRepBranding
    {
        protected XmlNode nodeMain;
        protected XmlDocument doc;
        protected string brandingFile = @"\branding.xml";

        
        public RepBranding()
        {
            brandingFile = Config.GeneralFolder + brandingFile;
            doc = new XmlDocument();
            doc.Load(brandingFile);
            nodeMain = doc.SelectSingleNode("ReporterConfiguration/Configuration[@Section=\"Branding\"]");
        }
        #region IRepBranding Members

        public string GetProperty(string name)
        {
            // "Registry" returns the registry root from Config without touching the file. Other
            // names are used as an XPath relative to the section, and a missing section or element
            // gives an empty string.
            if (name.Equals("Registry"))
                return Config.RegistryHome;

            if (nodeMain == null)
                return "";
            XmlNode nodeProp = nodeMain.SelectSingleNode(name);
            if (nodeProp == null)
                return "";
            return nodeProp.InnerText;
        }
        #endregion
    }
}
