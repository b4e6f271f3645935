/*
 * On construction, loads the licensing XML file from the data folder. It exposes the LicenseKey
 * element's text for reading and changing, and SaveUpdates writes the whole document back to the
 * same file.
 */
using System.Xml;

namespace reporterCRMI
{
	/// <summary>
	/// Summary description for Licensing.
	/// </summary>
	public class Licensing
	{
        protected XmlNode nodeLic;
        protected XmlDocument doc;
        public string LicenseKey
        {
            set
            {
                // Changes only the in-memory document; nothing reaches disk until SaveUpdates
                // runs.
                nodeLic.InnerText = value;
            }
            get
            {
                return nodeLic.InnerText;
            }
        }
        protected string licenseFile = @"\toolcfg_licensing.xml";
        public Licensing()
        {
            licenseFile = Config.DataFolder + licenseFile;
            doc = new XmlDocument();
            doc.Load( licenseFile );
            nodeLic = doc.SelectSingleNode("ReporterConfiguration/Configuration[@Section=\"Licensing\"]/LicenseKey");
        }

        #region IRepLicensing Members
        public int SaveUpdates()
        {
            doc.Save(licenseFile);
            return 0;
        }
        #endregion
    }
}
