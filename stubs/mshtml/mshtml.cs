// Stand-in for mshtml, the Internet Explorer document model: a document that keeps the host UI
// handler it is given, through which a page reaches window.external. It runs no script.
using MsHtmHstInterop;

namespace mshtml
{
	public class HTMLDocument : ICustomDoc
	{
		private IDocHostUIHandler handler;

		public void SetUIHandler(IDocHostUIHandler pUIHandler)
		{
			handler = pUIHandler;
		}

		/// <summary>The handler that the page's script would reach window.external through.</summary>
		public IDocHostUIHandler UIHandler
		{
			get { return handler; }
		}
	}
}
