// Stand-in for AxSHDocVw, the Internet Explorer browser control. A plain control that runs no
// script: Navigate raises BeforeNavigate2 and, unless it is cancelled, shows the text of a local
// page and of the local pages it frames, then raises DocumentComplete. about:blank, which a page
// asks for on load to have a document, gives one and leaves a page that is already shown.
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace AxSHDocVw
{
	public class DWebBrowserEvents2_BeforeNavigate2Event
	{
		public object pDisp;
		public object uRL;
		public bool cancel;
		public DWebBrowserEvents2_BeforeNavigate2Event(object pDisp, object uRL) { this.pDisp = pDisp; this.uRL = uRL; }
	}

	public class DWebBrowserEvents2_DocumentCompleteEvent
	{
		public object pDisp;
		public object uRL;
		public DWebBrowserEvents2_DocumentCompleteEvent(object pDisp, object uRL) { this.pDisp = pDisp; this.uRL = uRL; }
	}

	public delegate void DWebBrowserEvents2_BeforeNavigate2EventHandler(object sender, DWebBrowserEvents2_BeforeNavigate2Event e);
	public delegate void DWebBrowserEvents2_DocumentCompleteEventHandler(object sender, DWebBrowserEvents2_DocumentCompleteEvent e);

	public class AxWebBrowser : Control, ISupportInitialize
	{
		private readonly TextBox view = new TextBox();
		private mshtml.HTMLDocument document;

		public event DWebBrowserEvents2_BeforeNavigate2EventHandler BeforeNavigate2;
		public event DWebBrowserEvents2_DocumentCompleteEventHandler DocumentComplete;

		public AxWebBrowser()
		{
			view.Multiline = true;
			view.ReadOnly = true;
			view.ScrollBars = ScrollBars.Vertical;
			view.Dock = DockStyle.Fill;
			Controls.Add(view);
		}

		/// <summary>The saved state of the ActiveX control: taken and ignored.</summary>
		public AxHost.State OcxState { get; set; }

		public object Document
		{
			get { return document; }
		}

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }

		public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
		{
			DWebBrowserEvents2_BeforeNavigate2Event before = new DWebBrowserEvents2_BeforeNavigate2Event(this, URL);
			if (BeforeNavigate2 != null)
				BeforeNavigate2(this, before);
			if (before.cancel)
				return;

			if (URL != "about:blank" || document == null)
			{
				view.Text = File.Exists(URL) ? PageText(URL) : "";
				document = new mshtml.HTMLDocument();
			}
			if (DocumentComplete != null)
				DocumentComplete(this, new DWebBrowserEvents2_DocumentCompleteEvent(this, URL));
		}

		// The text of a page, with the text of each local page that it frames in place of its frame.
		private static string PageText(string path)
		{
			string html = File.ReadAllText(path);
			string folder = Path.GetDirectoryName(path.Replace('\\', Path.DirectorySeparatorChar));
			html = Regex.Replace(html, @"<i?frame[^>]*\bsrc\s*=\s*[""']?([^""'\s>]+)[^>]*>", delegate(Match m)
			{
				string framed = Path.Combine(folder, Uri.UnescapeDataString(m.Groups[1].Value));
				return File.Exists(framed) ? PageText(framed) : "";
			}, RegexOptions.IgnoreCase);
			html = Regex.Replace(html, @"<(script|style|head)[^>]*>.*?</\1>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			html = Regex.Replace(html, @"<(br|/p|/tr|/div|/h\d|/li|/title)[^>]*>", "\r\n", RegexOptions.IgnoreCase);
			html = Regex.Replace(html, @"<[^>]*>", " ");
			html = Regex.Replace(html, @"[ \t\r\n]*\r\n[ \t\r\n]*", "\r\n");
			return WebUtility.HtmlDecode(Regex.Replace(html, @"[ \t]+", " ")).Trim();
		}
	}
}
