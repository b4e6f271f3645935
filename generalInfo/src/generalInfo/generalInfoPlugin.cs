/*
 * Creates the plugin's browser control on first request and tells it which page to build. The host
 * may call SetXMLFileName and SetPluginId before Initialize. Initialize then passes a stored file
 * name on to the control, or builds HTML for the current id if no name was stored. ReGenerate
 * rebuilds the page on demand. Errors from either path are logged instead of thrown.
 */
using System;
using System.Windows.Forms;
using CommInterface;
using System.Xml.Xsl;
using BrowserInterop;
using MsHtmHstInterop;
using mshtml;
using AxSHDocVw;
using GarreNo;


namespace generalInfo
{
	public class GeneralInfoPlugin : FrameworkPlugin, IPlugin
	{
		private GeneralInfoPluginControl _PluginControl = null;
		private string m_strXMLFileName = null;

		public GeneralInfoPlugin()
		{
		}

		#region IPlugin Members

		UserControl IPlugin.PluginControl
		{
			get
			{
				// Built once and reused afterwards, so every later call returns the same control.
				if ( _PluginControl == null )
				{
					_PluginControl = new GeneralInfoPluginControl( this );
				}

				return _PluginControl;
			}
		}

		void IPlugin.Initialize()
		{
			try
			{
				// Nothing happens if PluginControl has not yet been read, because the control does
				// not exist until then.
				if ( _PluginControl != null )
				{
					// Setting the XML config file only if it was set acourding
					// to the report ID ( as appose to the repPlugIn_xx )
					// This should be only on init.
					if ( m_strXMLFileName != null )
					{
						// Only the file name is stored at this point; the page is built later by
						// ReGenerate.
						_PluginControl.SetXMLFileName( m_strXMLFileName );
					}
					else
					{
						// The XML file name will be set from there
						// when the report group changes.
						_PluginControl.GenerateHtml( _PluginId );
					}
				}
			}
			catch(Exception ex)
			{
				LANDETROLog.LogEntry(LANDETROLogType.gfilogError, "GeneralInfoPlugin.Initialize - An exception has occured: {0}", ex.Message);
			}
		}

		#endregion

		public void SetXMLFileName(string p_strXMLFileName)
		{
			m_strXMLFileName = p_strXMLFileName;
		}

		public void ReGenerate()
		{
			if ( _PluginControl != null )
			{
				try
				{
					_PluginControl.GenerateHtml( _PluginId );
				}
				catch(Exception ex)
				{
					LANDETROLog.LogEntry(LANDETROLogType.gfilogError, "GeneralInfoPlugin.ReGenerate - An exception has occured: {0}", ex.Message);
				}
			}
		}

		public void SetPluginId(string p_strPluginId)
		{
			// Sets the id that Initialize and ReGenerate pass to GenerateHtml.
			_PluginId = p_strPluginId;
		}
	}
}
