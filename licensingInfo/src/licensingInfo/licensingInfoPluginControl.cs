/*
 * User control that shows the license state as an HTML page in an embedded WebBrowser and offers
 * an enter-key action. BuildHtmlView classifies the stored key with the native ProcessDataEx and
 * ProcessData calls and fills placeholder tokens in an HTML template embedded in the assembly. It
 * writes the result under the application's data\Templates folder, navigates the browser, then
 * attaches DocHostUIHandle to the loaded document. The context-menu and toolbar actions both run
 * OnProperties, which shows DlgLicense, saves an accepted key and rebuilds the view.
 * licensingInfoPlugin.Initialize calls both Initialize*Actions methods and then BuildHtmlView.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using AxSHDocVw;
using mshtml;
using System.Runtime.InteropServices;
using reporterCRMI;
using CommInterface;
using System.IO;
using System.Reflection;
using System.Text;
using MsHtmHstInterop;
using BrowserInterop;

namespace licensingInfo
{
	public class licensingInfoPluginControl : System.Windows.Forms.UserControl
	{
		public AxSHDocVw.AxWebBrowser webBrowser;
		private System.Windows.Forms.ImageList imageList;
		private System.ComponentModel.IContainer components;

		[DllImport("plmodlop.dll")]
		public static extern int ProcessData([MarshalAs(UnmanagedType.LPStr)] string p_strSerial, ref int p_nDays);

		[DllImport("plmodlop.dll")]
		public static extern int ProcessDataEx( [MarshalAs( UnmanagedType.LPStr )] string p_strSerial, ref int p_nEval, 
			ref int p_nDays, ref int p_nIps );
		
		[DllImport("plmodlop.dll")]
		public static extern int Initialize( [MarshalAs( UnmanagedType.LPStr )] string p_strSerial );

		[DllImport("plmodlop.dll")]
		public static extern void Uninitialize( int p_handle );

		/// <summary>
		/// Same codes as in DlgLicense. Of these, this class uses KEY_VALID, EVALUATION_KEY and
		/// PRODUCT_EXPIRED.
		/// </summary>
		private const int UNLIMITED_COMPUTERS = -1;
		private const int KEY_VALID = 1;
		private const int KEY_INVALID = 0;
		private const int EVALUATION_KEY = 1;
		private const int FULL_KEY = 0;
		private const int RESULT_NOT_IN_EVALUATION = -2;
		private const int RESULT_ALREADY_STARTED = -1;
		private const int RESULT_ERROR = 0;
		private const int PRODUCT_EXPIRED = 1;
		private const int PRODUCT_NOT_EXPIRED = 0;

		/// <summary>
		/// One handler instance, attached again each time BuildHtmlView loads a document.
		/// </summary>
		private BrowserInterop.DocHostUIHandle webUiHandle = new DocHostUIHandle();
		private reporterCRMI.ResStrings m_Resource = new reporterCRMI.ResStrings();

		public licensingInfoPluginControl()
		{
			InitializeComponent();

			//Load language resources
			m_Resource = new reporterCRMI.ResStrings();
			// Selects the "licensing" string set used by the GetString calls in this control.
			m_Resource.SetModule( "licensing" );
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(licensingInfoPluginControl));
			this.webBrowser = new AxSHDocVw.AxWebBrowser();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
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
			// 
			// imageList
			// 
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// licensingInfoPluginControl
			// 
			this.Controls.Add(this.webBrowser);
			this.Name = "licensingInfoPluginControl";
			((System.ComponentModel.ISupportInitialize)(this.webBrowser)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public void InitializeContextMenuActions(ActionsCollection actions)
		{
			// Uses the key "properties", the same key as the toolbar action, and both actions run
			// OnProperties. The false here and the true in the toolbar version are passed straight
			// through to ActionsCollection.Add.
			actions.Add("properties", m_Resource.GetString("IDS_EnterKey"), false, new EventOnAction(this.OnProperties));
		}

		public void InitializeToolbarActions(ActionsCollection actions)
		{
			// imageList.Images[0] requires the designer image stream to hold at least one image,
			// or the indexing throws.
			actions.Add("properties", m_Resource.GetString( "IDS_EnterKey" ), true, imageList.Images[0], 
				new EventOnAction(this.OnProperties));
		}

		private void OnProperties(object sender)
		{
			// This Licensing instance receives the accepted text and persists it with SaveUpdates.
			// Cancel skips both the save and the rebuild.
			Licensing licensing = new Licensing();
			DlgLicense dlgLicense = new licensingInfo.DlgLicense();
			if(dlgLicense.ShowDialog(this) ==  DialogResult.OK)
			{
				licensing.LicenseKey = dlgLicense.edLicenseKey.Text;
				licensing.SaveUpdates();
				// Rebuild html after OK
				BuildHtmlView();
			}
		}

		/// <summary>
		/// Outcomes: a valid full key sets both strings to IDS_LicensedVersion. A valid evaluation
		/// key gives status IDS_EvalVersion and info with two day values. A key that fails
		/// ProcessDataEx but gets 1 from ProcessData gives IDS_EvalVersion with IDS_LicenseExp. Any
		/// other result sets both strings to IDS_InvalidKey.
		/// </summary>
		public void BuildHtmlView()
		{
			reporterCRMI.Licensing licensing = new Licensing();
			reporterCRMI.RepBranding branding = new reporterCRMI.RepBranding();
			// The folder must already exist, because FileStream below does not create directories
			// and throws if the path is missing.
			String strPlugInTemplatePath = Application.StartupPath + "\\data\\Templates\\";
			int nResult = 0;
			int nEvalKey = 0;
			int nDaysPassed = 0;
			int nDaysLeft = 0;
			int nIps = 0;
			String strLicenseInfo = "";
			String strKeyStatus = "";

			nResult = ProcessDataEx( licensing.LicenseKey, ref nEvalKey, ref nDaysPassed, ref nIps );

			if( nResult == KEY_VALID )
			{
				if( nEvalKey == EVALUATION_KEY ) 
				{
					// Saves ProcessDataEx's day value before ProcessData overwrites nDaysPassed.
					// The two values fill the {0} and {1} arguments below.
					nDaysLeft = nDaysPassed;
					
					// Computing nDaysLeft. ProcessData( ) doesn't return nDaysLeft. It returns nDaysPassed.
					nResult = ProcessData( licensing.LicenseKey, ref nDaysPassed );

					strLicenseInfo = String.Format( m_Resource.GetString( "IDS_EvalVersionDays" ), nDaysLeft, nDaysPassed );
					strKeyStatus = m_Resource.GetString( "IDS_EvalVersion" );
				}
				else
				{
					strLicenseInfo = m_Resource.GetString( "IDS_LicensedVersion" );
					strKeyStatus = m_Resource.GetString( "IDS_LicensedVersion" );
				}
			}
			else
			{
				// Check for expired product.
				nResult = ProcessData( licensing.LicenseKey, ref nDaysPassed );

				if( nResult == PRODUCT_EXPIRED )
				{
					strLicenseInfo = String.Format( m_Resource.GetString( "IDS_LicenseExp" ), nDaysPassed );
					strKeyStatus = m_Resource.GetString( "IDS_EvalVersion" );
				}
				else
				{
					strLicenseInfo = m_Resource.GetString( "IDS_InvalidKey" );
					strKeyStatus = m_Resource.GetString( "IDS_InvalidKey" );
				}
			}

			//Open html file and build the html page by replacing the 'String' tags with our info.
			System.IO.Stream htmlResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream( "licensingInfo.licensingInfoTemplate.htm");
			
			Byte[] htmlBytesArray = new Byte[ htmlResourceStream.Length ]; 

			htmlResourceStream.Read( htmlBytesArray, 0, (int) htmlResourceStream.Length );

			// The template bytes are decoded as UTF-8, and the page is encoded back to UTF-8
			// below.
			String strHTMLFileContents = System.Text.Encoding.UTF8.GetString( htmlBytesArray, 0, 
				(int) htmlResourceStream.Length );

			// Tokens are plain substrings and each Replace works on the previous result. An
			// inserted value containing a later token, such as "String3", would also be replaced.
			strHTMLFileContents = strHTMLFileContents.Replace( "StringInformation", "Licensing" );
			strHTMLFileContents = strHTMLFileContents.Replace( "String0", branding.GetProperty("ProductNameLong" ) );
			strHTMLFileContents = strHTMLFileContents.Replace( "String1", branding.GetProperty("Copyright") );
			strHTMLFileContents = strHTMLFileContents.Replace( "String2", "Product status: " + strKeyStatus );
			strHTMLFileContents = strHTMLFileContents.Replace( "String3", strLicenseInfo );
			strHTMLFileContents = strHTMLFileContents.Replace( "String4", "License key: " + licensing.LicenseKey );
			strHTMLFileContents = strHTMLFileContents.Replace( "stringnote", "NOTE : To license your installation of LANDETRO Reporter, right click on the General\\Licensing node and select \"License Product...\"");
			
			string strHTMLFile = strPlugInTemplatePath + "licensingInfo.html";
			// FileMode.Create overwrites the previous copy each time the view is rebuilt.
			FileStream fileStream = new FileStream( strHTMLFile, FileMode.Create, FileAccess.Write );

			Byte[] aucBody = Encoding.UTF8.GetBytes( strHTMLFileContents );

			fileStream.Write( aucBody, 0, aucBody.Length );
			fileStream.Close();

			htmlResourceStream.Close();
			
			// Load html file into the embedded browser.
			object flags = null;

			// Navigation runs asynchronously. DoEvents pumps pending messages so the document has
			// a chance to load before Document is read.
			webBrowser.Navigate(strPlugInTemplatePath + "licensingInfoSummary.html", ref flags, ref flags, ref flags, ref flags);

			Application.DoEvents();

			HTMLDocument document = (HTMLDocument)webBrowser.Document;

			MsHtmHstInterop.ICustomDoc customDoc = (MsHtmHstInterop.ICustomDoc) document;
			// Routes the current document's host UI callbacks to DocHostUIHandle. Because this
			// runs after navigation, it applies to whatever document is loaded at this point.
			customDoc.SetUIHandler(this.webUiHandle);

			
		}
	}
}
