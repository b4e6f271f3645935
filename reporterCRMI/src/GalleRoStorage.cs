/*
 * Keeps a configuration XML document that is stored on disk as DES-encrypted bytes, using a key
 * and IV supplied by the caller. Load must run before GetValue, SetValue or RemoveValue, because
 * those read the "Storage" configuration node that Load selects. Save serializes the whole
 * document back through the encryptor to the same path. Each value is a string element keyed by
 * its id attribute.
 */
using System.Xml;
using System.IO;
using System.Security.Cryptography;
using GarreNo;


namespace reporterCRMI
{
	/// <summary>
	/// Implments a class to encrypt / decrypt a configuration file.
	/// FIles are encrypted with DES algorithm.
	/// </summary>
	public class GalleRoStorage
	{
		protected const int chunkSize = 10240;
		
		//the xml document and node
		protected XmlDocument doc;
		protected XmlNode nodeConf;

		protected string storageFile = @"\gallero.dta";

		public GalleRoStorage( string p_strDTAFile)
		{
			// The path given here replaces the default file name.
			storageFile = p_strDTAFile;
			doc = new XmlDocument();
		}
		
		// Load encrypted info from file and decrypt it using DES algorithm
		public int Load( byte[] p_desKey,byte[] p_desIV) {

			FileStream fi = new FileStream( storageFile, FileMode.Open,
				FileAccess.Read );

			System.Security.Cryptography.DES tr_DES = new System.Security.Cryptography.DESCryptoServiceProvider();
			System.Security.Cryptography.ICryptoTransform decrypter = tr_DES.CreateDecryptor(p_desKey, p_desIV);
			CryptoStream DesStream = 
				new CryptoStream(fi, decrypter, CryptoStreamMode.Read);

			// The XML is parsed straight from the decrypting stream, so a wrong key or IV surfaces
			// here as an exception, which this method does not catch.
			doc.Load(DesStream);
			// If no matching element exists, nodeConf is null, and the value methods then throw.
			nodeConf = doc.SelectSingleNode(@"GalleRoConfiguration/Configuration[@Section=""Storage""]");

			DesStream.Close();
			fi.Close();

			return 0;
		}

		// Save info into file and encrypt it using DES algorithm
		public int Save( byte[] p_desKey,byte[] p_desIV ) {

			MemoryStream memStream = new MemoryStream();
			// FileMode.Create truncates any existing file.
			FileStream fo = 
				new FileStream( storageFile, FileMode.Create, FileAccess.Write );

			System.Security.Cryptography.DES tr_DES = new System.Security.Cryptography.DESCryptoServiceProvider();
			System.Security.Cryptography.ICryptoTransform encrypter = tr_DES.CreateEncryptor(p_desKey, p_desIV);
			CryptoStream DesStream = 
				new CryptoStream(fo, encrypter, CryptoStreamMode.Write);

			doc.Save(memStream);

			memStream.WriteTo(DesStream);

			// Closing the CryptoStream writes the final padded block, so it must happen before the
			// file is closed.
			DesStream.Close();
			memStream.Close();
			fo.Close();
			return 0;
		}

		public string GetValue(string name) {

			XmlNode nodeString = nodeConf.SelectSingleNode(@"string[@id=""" + name + @"""]"); 

			if ( null == nodeString )
				return "";

			return nodeString.InnerText;
		}

		public void SetValue(string name,string val) {

			XmlNode nodeString = nodeConf.SelectSingleNode(@"string[@id=""" + name + @"""]"); 

			if ( null == nodeString ) {
				nodeString = doc.CreateElement("string");
				XmlAttribute nodeIDAttrib = doc.CreateAttribute("id");
				nodeIDAttrib.InnerText = name;
				nodeString.Attributes.Append(nodeIDAttrib);
				XmlCDataSection wrapper = doc.CreateCDataSection("");
				nodeString.AppendChild(wrapper);
				nodeConf.AppendChild(nodeString);
			}
			
			// For a new element, the first child is the CDATA section just added, so
			// SetValue("a","x") yields <string id="a"><![CDATA[x]]></string>.
			nodeString.ChildNodes[0].InnerText = val;
		}

		public bool RemoveValue(string name) {

			XmlNode nodeString = nodeConf.SelectSingleNode(@"string[@id=""" + name + @"""]"); 

			if ( null == nodeString ) {
				return false;
			}

			nodeConf.RemoveChild(nodeString);

			return true;
		}

	} // GalleRoStorage
} // namespace reporterCRMI
