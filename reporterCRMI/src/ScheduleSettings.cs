using System;
using System.Xml;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using GarreNo;

namespace reporterCRMI
{

	/// <summary>
	/// Implements methods for handling configuration from the XML config file
	/// The config file contains the scheduling configuration for each user
	/// </summary>
	///
	public class ScheduleSettings
	{
		protected XmlDocument  m_xmlDoc;
		protected XmlNode      m_xmlRoot;
		protected XmlNode      m_xmlCurrentNode;
		protected XmlNode      m_xmlCurrentScheduledReport;
		
		protected XmlNodeList  m_xmlNodesFilter;
		protected int          m_nCurrentReport;

		public ScheduleSettings(XmlNode node, XmlDocument doc)
		{
			m_xmlDoc = doc;
			m_xmlRoot = node;
			m_xmlCurrentScheduledReport = null;
			m_xmlCurrentNode = null;

		}
		
		// move the current working node to a section in the config file specified by a string
		//
		// ex: SetWorkingNode("ScheduledReporting") -> xml node "/GalleRoConfiguration/Configuration[@Section="Storage"]/ScheduledReporting" returned
		//
		public void SetWorkingNode(string p_strNode)
		{
			// select the node specified by the string parameter
			m_xmlCurrentNode = this.m_xmlRoot.SelectSingleNode(p_strNode);

			// if the node cannot be selected, it was probably not part of the XML structure
			// then, create it and append it to parent node
			if (m_xmlCurrentNode == null)
			{
				XmlNode auxNodeConfiguration = m_xmlDoc.CreateNode(XmlNodeType.Element, p_strNode, "");
				m_xmlCurrentNode = m_xmlRoot.AppendChild(auxNodeConfiguration);
			}
		}

		public string GetProperty(string p_strProperty)
		{
			if (this.m_xmlCurrentNode == null)
				return null;

			XmlNode node = m_xmlCurrentNode.Attributes[p_strProperty];
			if (node == null)
				return "";

			return node.InnerText;
		}

		public void SetProperty(string p_strProperty, string p_strValue)
		{
			if (this.m_xmlCurrentNode == null)
				return;

			XmlAttribute regAttrib = m_xmlCurrentNode.Attributes[p_strProperty];
			if (regAttrib == null)
			{
				regAttrib = m_xmlDoc.CreateAttribute(p_strProperty);
				this.m_xmlCurrentNode.Attributes.Append(regAttrib);
			}
			regAttrib.Value = p_strValue;
		}

		// Saves the XML configuration file
		public void SaveConfigFile(string p_strXMlFileName)
		{
			try
			{
				m_xmlDoc.Save(Config.DataFolder + p_strXMlFileName);
			}
			catch (Exception exc)
			{
				LANDETROLog.LogEntry(LANDETROLogType.gfilogInformation, "ScheduleSettings.SaveConfigFile - An exception has occured: {0}", exc.Message);
			}

		} // end SaveConfigFile


		public bool MoveToReport(string p_strSchedFilterId)
		{
			// if root is Null, quit function
			if (this.m_xmlRoot == null)
				return false;

			// if there is no filter ID, quit
			if (p_strSchedFilterId == null || p_strSchedFilterId.Length <= 0)
				return false;


			string strPath = "report[@id='" + p_strSchedFilterId + "']";
			m_xmlCurrentScheduledReport = m_xmlRoot.SelectSingleNode(strPath);
			m_xmlCurrentNode = m_xmlCurrentScheduledReport;

			if (m_xmlCurrentNode == null)
				return false;            //cannot move to specible report
			else
				return true;
		}

		public void SetScheduledWorkingNode(string p_strNode)
		{
			// select the node specified by the string parameter
			m_xmlCurrentNode = this.m_xmlCurrentScheduledReport.SelectSingleNode(p_strNode);

			// if the node cannot be selected, it was probably not part of the XML structure
			// then, create it and append it to parent node
			if (m_xmlCurrentNode == null)
			{
				XmlNode auxNodeConfiguration = m_xmlDoc.CreateNode(XmlNodeType.Element, p_strNode, "");
				m_xmlCurrentNode = m_xmlCurrentScheduledReport.AppendChild(auxNodeConfiguration);
			}
		}

		//Create Node for a scheduled report
		public void CreateScheduledReportNode()
		{
			//calculate ID
			int theId = 0;
			while (MoveToReport("sched" + theId.ToString())) theId++;

			//create report element
			XmlNode auxNodeConfiguration = m_xmlDoc.CreateNode(XmlNodeType.Element, "report", "");
			XmlAttribute regAttrib = m_xmlDoc.CreateAttribute("id");
			auxNodeConfiguration.Attributes.Append(regAttrib);
			regAttrib.Value = "sched" + theId;

			m_xmlCurrentScheduledReport = m_xmlRoot.AppendChild(auxNodeConfiguration);
			m_xmlCurrentNode = m_xmlCurrentScheduledReport;
		}

		// read only property - returns the number of report childs of the m_xmlRoot, on the first level
		public long ChildReportsCount
		{
			get
			{
				this.m_xmlNodesFilter	= m_xmlRoot.SelectNodes("report");
				return this.m_xmlNodesFilter.Count;
			}
		}

		//move to the first report node
		public bool MoveFirstReport()
		{
			if (ChildReportsCount <= 0)
				return false;

			if (this.m_xmlNodesFilter == null)
				return false;

			m_nCurrentReport = 0;

			m_xmlCurrentScheduledReport = this.m_xmlNodesFilter[this.m_nCurrentReport];
		
			// update current node
			m_xmlCurrentNode = this.m_xmlCurrentScheduledReport;

			if (m_xmlCurrentScheduledReport != null)
				return true;

			return false;
		}

		//move to next report node
		public bool MoveNextReport()
		{
			m_nCurrentReport ++;
			if (m_nCurrentReport >= ChildReportsCount)
				return false;

			if (this.m_xmlNodesFilter == null)
				return false;

			m_xmlCurrentScheduledReport = this.m_xmlNodesFilter[m_nCurrentReport];
			
			// update current node
			m_xmlCurrentNode = m_xmlCurrentScheduledReport;

			if (m_xmlCurrentScheduledReport != null)
				return true;

			return false;
		}

		//move to last report node
		public bool MoveLastReport()
		{
			m_nCurrentReport  = (int)ChildReportsCount;
			m_nCurrentReport--;

			if (this.m_xmlNodesFilter == null || m_nCurrentReport < 0)
				return false;

			m_xmlCurrentScheduledReport = this.m_xmlNodesFilter[m_nCurrentReport];
			
			// update current node
			m_xmlCurrentNode = m_xmlCurrentScheduledReport;

			if (m_xmlCurrentScheduledReport != null)
				return true;

			return false;
		}

		public void RemoveReport(string p_strReportId)
		{
			if (MoveToReport(p_strReportId))
			{
				m_xmlRoot.RemoveChild(m_xmlCurrentScheduledReport);
			}

		}

		// read and decrypt a property using DES algorithm
		public string GetEncryptProperty(string p_strProperty)
		{
			string val = null;
			try
			{
				if (this.m_xmlCurrentNode == null)
					return null;

				XmlNode node = m_xmlCurrentNode.Attributes[p_strProperty];
				if (node == null)
					return "";

				val = Decrypt(node.InnerText, m_desKey, m_desIV);

				return val;
			}

			catch(Exception )
				{	}
			
			return val;
		}

		protected static readonly byte[] m_desKey = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08};
		protected static readonly byte[] m_desIV = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00};

		private string Decrypt(string p_strValue, byte[] p_desKey, byte[] p_desIV)
		{
			MemoryStream ms = new MemoryStream(Convert.FromBase64String(p_strValue));
			System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();

			System.Security.Cryptography.DES tr_DES = new System.Security.Cryptography.DESCryptoServiceProvider();
			System.Security.Cryptography.ICryptoTransform decrypter = tr_DES.CreateDecryptor(p_desKey, p_desIV);
				
			CryptoStream DesStream = 
				new CryptoStream(ms, decrypter, CryptoStreamMode.Read);

			string val = new StreamReader(DesStream, encoding).ReadToEnd();

			DesStream.Close();     

			return val;
		}

		private string Encrypt(string p_strValue, byte[] p_desKey, byte[] p_desIV)
		{
			MemoryStream ms = new MemoryStream();
			byte[] bytes = new System.Text.UTF8Encoding().GetBytes(p_strValue);

			System.Security.Cryptography.DES tr_DES = new System.Security.Cryptography.DESCryptoServiceProvider();
			CryptoStream DesStream = new CryptoStream(ms, tr_DES.CreateEncryptor(p_desKey, p_desIV), CryptoStreamMode.Write);
			DesStream.Write(bytes, 0, bytes.Length);
			DesStream.Close();

			return Convert.ToBase64String(ms.ToArray());
		}

		// encrypts the value using DES algorithm and sets it inside the current selected node
		public void SetEncryptProperty(string p_strProperty, string p_strValue)
		{	
			try
			{
				if (this.m_xmlCurrentNode == null)
					return;

				XmlAttribute regAttrib = m_xmlCurrentNode.Attributes[p_strProperty];
				if (regAttrib == null)
				{
					regAttrib = m_xmlDoc.CreateAttribute(p_strProperty);
					this.m_xmlCurrentNode.Attributes.Append(regAttrib);
				}

				regAttrib.Value = Encrypt(p_strValue, m_desKey, m_desIV);
						
				return ;
			}
			catch(Exception )
			{	}
			return ;
		}

		
	}
}
