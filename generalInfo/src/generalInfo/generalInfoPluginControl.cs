/*
 * Hosts a WebBrowser and fills it with pages. For most ids, GenerateHtml transforms the data-path
 * config XML with an embedded stylesheet into Templates\generalInfo.html, then opens
 * generalInfoSummary.html. For ids starting with repPlugIn or filterPlugIn it opens
 * reportInfoSummary.html directly. Which stylesheet is used depends on whether SetXMLFileName ever
 * changed the file name from its default. After each document loads, DocHostUIHandle is attached
 * so page script can call back into the plugin.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using BrowserInterop;
using MsHtmHstInterop;
using AxSHDocVw;
using reporterCRMI;
using GarreNo;
using mshtml;

namespace generalInfo
{
	public class GeneralInfoPluginControl : System.Windows.Forms.UserControl
	{
		private DocHostUIHandle webUiHandle;
		private AxSHDocVw.AxWebBrowser webBrowser;
		private CommInterface.IPlugin pluginInterface;
		private String m_strDataPath;
		/// <summary>
		/// Appended directly to m_strDataPath, hence the leading backslash.
		/// </summary>
		private String m_strXMLFile = @"\frameConfig.xml";
		/// <summary>
		/// Once set it stays true, even if the default name is later passed back in.
		/// </summary>
		private bool m_bNameChagned = false;
		private System.ComponentModel.Container components = null;
		

		
		public GeneralInfoPluginControl(CommInterface.IPlugin plugin)
		{
			pluginInterface = plugin;
			webUiHandle = new DocHostUIHandle ( plugin );
			InitializeComponent();
			Config config = new Config();
			m_strDataPath = config.DataPath;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GeneralInfoPluginControl));
			this.webBrowser = new AxSHDocVw.AxWebBrowser();
			((System.ComponentModel.ISupportInitialize)(this.webBrowser)).BeginInit();
			this.SuspendLayout();
			// 
			// webBrowser
			// 
			this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.webBrowser.Enabled = true;
			this.webBrowser.Location = new System.Drawing.Point(0, 0);
			this.webBrowser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("webBrowser.OcxState")));
			this.webBrowser.Size = new System.Drawing.Size(150, 150);
			this.webBrowser.TabIndex = 0;
			this.webBrowser.DocumentComplete += new AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEventHandler(this.webBrowser_DocumentComplete);
			this.webBrowser.BeforeNavigate2 += new AxSHDocVw.DWebBrowserEvents2_BeforeNavigate2EventHandler(this.webBrowser_BeforeNavigate2);
			// 
			// GeneralInfoPluginControl
			// 
			this.Controls.Add(this.webBrowser);
			this.Name = "GeneralInfoPluginControl";
			this.Load += new System.EventHandler(this.GeneralInfoPluginControl_Load);
			((System.ComponentModel.ISupportInitialize)(this.webBrowser)).EndInit();
			this.ResumeLayout(false);

		}

		private void GeneralInfoPluginControl_Load(object sender, System.EventArgs e)
		{
			object o = null;
			// Loading a blank page first creates a document, so DocumentComplete fires and the UI
			// handler gets attached.
			webBrowser.Navigate( @"about:blank", ref o, ref o, ref o, ref o);

		}

		public void SetXMLFileName(string p_strFileName)
		{
			// The report configuration file is different.
			// We'll identify file data by it's root element name.
			if ( ! m_bNameChagned )
			{
				// Example: passing "\report.xml" sets the flag; passing "\frameConfig.xml"
				// afterwards keeps it set. The comparison is exact and case-sensitive.
				if ( !(p_strFileName.Equals( m_strXMLFile ) ) )
				{
					m_bNameChagned = true;
				}
			}
			m_strXMLFile = p_strFileName;
		}

		public void GenerateHtml(String id)
		{
			if ( !id.StartsWith("repPlugIn") && !id.StartsWith("filterPlugIn"))
			{
			LANDETROLog.LogEntry( LANDETROLogType.gfilogInformation, ">>");
			XmlDocument xmlDoc = new XmlDocument();
			// With no resolver, external references such as DTDs are not fetched while loading.
			xmlDoc.XmlResolver = null;
			xmlDoc.Load( m_strDataPath + m_strXMLFile );

			string strDstFile = m_strDataPath + @"\Templates\generalInfo.html";

			// FileMode.Create overwrites any earlier output on each run.
			FileStream fs = new FileStream(strDstFile, FileMode.Create);
			XslTransform xslt = new XslTransform();

			Stream s;
			// Config file for a report.
			if ( !m_bNameChagned ) 
			{
				s = typeof(GeneralInfoPluginControl).Assembly.GetManifestResourceStream("generalInfo.frameConfig.xsl");
			}
			else
			{
				s = typeof(GeneralInfoPluginControl).Assembly.GetManifestResourceStream("generalInfo.pluginConfig.xsl");
			}

			XmlTextReader resource = new XmlTextReader(s);

			xslt.Load(resource, null, null);

			XsltArgumentList param = new XsltArgumentList();
			param.AddParam( "ParamGroup", "", id );
			// ParamGroup is always passed; ParentId is added only for the plugin stylesheet, and
			// both carry the same id.
			if (m_bNameChagned)
			{
				param.AddParam( "ParentId", "", id );
			}
			xslt.Transform(xmlDoc, param, fs, null);
			fs.Close();
			object o = null;
			// The browser opens the summary page, not the file just written.
			webBrowser.Navigate( m_strDataPath + @"\Templates\generalInfoSummary.html", ref o, ref o, ref o, ref o );
			}
			else
			{ // Just navigate to the next page.
			object o = null;
			webBrowser.Navigate(m_strDataPath + @"\Templates\reportInfoSummary.html", ref o, ref o, ref o, ref o);
			}

			// Pumps pending messages so the navigation can proceed before this method returns.
			Application.DoEvents();
			LANDETROLog.LogEntry( LANDETROLogType.gfilogInformation, "<<");
		}

		private void webBrowser_BeforeNavigate2(object sender, AxSHDocVw.DWebBrowserEvents2_BeforeNavigate2Event e)
		{
			string str = (string) e.uRL;
			// A URL containing LINK_ID anywhere (case-sensitive) is cancelled, so such links never
			// navigate.
			int iPos = str.IndexOf("LINK_ID", 0);
			if(iPos != -1)
			{
				e.cancel = true;
			}
		}

		private void webBrowser_DocumentComplete(object sender, AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEvent e)
		{
			HTMLDocument doc =(HTMLDocument)webBrowser.Document;
			MsHtmHstInterop.ICustomDoc icustomDoc =null;

			icustomDoc=(MsHtmHstInterop.ICustomDoc) doc;
			// The handler is set on each newly loaded document, which gives every page access to
			// window.external.
			icustomDoc.SetUIHandler( webUiHandle );

		}

	}


	#region COM Interface for calling back Web Control events
	/// <summary>
	/// Dispatch-only, so page script can call OnToolSelected through late binding.
	/// </summary>
	[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	public interface IToolChange
	{
		void OnToolSelected( string item );
	}


	public class WebEventHandler : IToolChange
	{
		private CommInterface.IPlugin plugin;

		public WebEventHandler( CommInterface.IPlugin plugin )
		{
			this.plugin = plugin;
		}
		public void OnToolSelected(string itemSelected )
		{
			LANDETROLog.LogEntry(LANDETROLogType.gfilogInformation, itemSelected);

			// Forwards the picked item to the framework as a "Select" request from this plugin.
			plugin.Framework.SendRequest( plugin, itemSelected, "Select", true);
		}
	}
	#endregion
}
