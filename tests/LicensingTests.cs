/*
 * Checks the licensing side of the console: the page shown for the Licensing node, the key dialog,
 * string lookup by module and the branding properties. After the node is selected, the page is
 * read both from the template file under the startup folder and from the browser control's text.
 */
using System.IO;
using System.Windows.Forms;
using Framework;
using licensingInfo;
using reporterCRMI;
using Xunit;

namespace Tests
{
	public class LicensingTests
	{
		[Fact]
		public void ThePageShowsTheBrandingTheRefusedStatusAndTheKey()
		{
			using (mainForm form = Ui.StartConsole())
			{
				form.toolsTree.SelectedNode = Ui.Node(form, "Licensing");
				Ui.Pump();

				string page = File.ReadAllText(Path.Combine(Application.StartupPath, "data/Templates/licensingInfo.html"));
				Assert.Contains("Report Console", page);
				Assert.Contains("Copyright (c) the Report Console developers.", page);
				Assert.Contains("Product status: The license key is not valid.", page);
				Assert.Contains("License key: " + new Licensing().LicenseKey + "<", page);
				Assert.Contains("Product status: The license key is not valid.", Ui.Find<AxSHDocVw.AxWebBrowser>(form).Controls[0].Text);
			}
		}

		[Fact]
		public void EveryKeyIsRefusedAndCancelSavesNothing()
		{
			string before = new Licensing().LicenseKey;
			bool openAfterRefusal = false;
			string caption = null;
			DialogResult result = DialogResult.None;
			using (DlgLicense dialog = new DlgLicense())
			{
				// The handlers run in order. The first fills in a key and presses OK. The second
				// notes the caption of the box that refuses the key and closes it. The third notes
				// that the dialog is still open and presses Cancel.
				Ui.Answer(() => result = dialog.ShowDialog(),
					d => { dialog.edLicenseKey.Text = "AAAA-BBBB-CCCC-DDDD"; Ui.Field<Button>(dialog, "btnOK").PerformClick(); },
					box => { caption = box.Text; box.Close(); },
					d => { openAfterRefusal = dialog.Visible; Ui.Field<Button>(dialog, "btnCancel").PerformClick(); });
			}
			Assert.Equal("Error", caption);
			Assert.True(openAfterRefusal);
			Assert.Equal(DialogResult.Cancel, result);
			// Cancelling after a refused key must leave the stored key unchanged.
			Assert.Equal(before, new Licensing().LicenseKey);
		}

		[Fact]
		public void AStringMissingFromItsModuleComesFromGeneral()
		{
			ResStrings strings = new ResStrings();
			// With the module set to licensing, IDS_Error is missing from that module and comes
			// from the general one. An id found in neither module gives an empty string.
			strings.SetModule("licensing");
			Assert.Equal("License Product...", strings.GetString("IDS_EnterKey"));
			Assert.Equal("Error", strings.GetString("IDS_Error"));
			Assert.Equal("", strings.GetString("IDS_Nowhere"));
			Assert.Equal("Product status: licensed", strings.GetString("IDS_ProductStatus"));
		}

		[Fact]
		public void BrandingAnswersRegistryWithTheRegistryRoot()
		{
			RepBranding branding = new RepBranding();
			Assert.Equal(@"SOFTWARE\ReportConsole\", branding.GetProperty("Registry"));
			Assert.Equal("Report Console", branding.GetProperty("ProductNameLong"));
			Assert.Equal("", branding.GetProperty("Missing"));
		}
	}
}
