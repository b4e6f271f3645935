/*
 * Modal dialog where the user enters a license key and sees the current license state. On load it
 * reads the stored key from reporterCRMI.Licensing and classifies it with the native ProcessDataEx
 * and ProcessData calls. It then shows a localized status line. OK checks the typed key: an
 * invalid key shows a warning and clears m_bCanClose, which the Closing handler turns into a
 * cancelled close. A valid key is assigned to Licensing and the dialog returns OK. Cancel sets the
 * flag again so the dialog can close.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Runtime.InteropServices;

namespace licensingInfo
{
	public class DlgLicense : System.Windows.Forms.Form
	{
		/// <summary>
		/// Return codes of the native calls. Of these, this class compares only against KEY_VALID,
		/// EVALUATION_KEY and PRODUCT_EXPIRED.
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
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		public System.Windows.Forms.TextBox edLicenseKey;
		private System.Windows.Forms.Label lblEvalPeriod;
		private System.Windows.Forms.Label lblLicenseKey;
		private System.Windows.Forms.Label lblUp;
		private System.Windows.Forms.PictureBox pictureBox;

		/// <summary>
		/// Each key is passed as an ANSI string. The ref ints carry outputs that the code reads
		/// after each call.
		/// </summary>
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
		/// Starts true, so the dialog can be closed from the title bar before OK is ever pressed.
		/// </summary>
		private bool m_bCanClose = true;
		private reporterCRMI.ResStrings m_Resource = new reporterCRMI.ResStrings();


		private System.ComponentModel.Container components = null;
		
		public DlgLicense()
		{
			InitializeComponent();
			//Load language resources
			m_Resource = new reporterCRMI.ResStrings();
			// Selects the "licensing" string set that the GetString lookups in this class read
			// from.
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

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DlgLicense));
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.lblUp = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblEvalPeriod = new System.Windows.Forms.Label();
			this.lblLicenseKey = new System.Windows.Forms.Label();
			this.edLicenseKey = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// pictureBox
			// 
			this.pictureBox.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox.Image")));
			this.pictureBox.Location = new System.Drawing.Point(13, 13);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(32, 32);
			this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox.TabIndex = 0;
			this.pictureBox.TabStop = false;
			// 
			// lblUp
			// 
			this.lblUp.Location = new System.Drawing.Point(57, 13);
			this.lblUp.Name = "lblUp";
			this.lblUp.Size = new System.Drawing.Size(335, 32);
			this.lblUp.TabIndex = 0;
			this.lblUp.Text = "Enter the license key for Reporter bellow. If you are evaluating the product do " +
				"not enter a license key.";
			// 
			// btnOK
			// 
			this.btnOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(241, 136);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(322, 136);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lblEvalPeriod
			// 
			this.lblEvalPeriod.Location = new System.Drawing.Point(57, 64);
			this.lblEvalPeriod.Name = "lblEvalPeriod";
			this.lblEvalPeriod.Size = new System.Drawing.Size(287, 14);
			this.lblEvalPeriod.TabIndex = 1;
			this.lblEvalPeriod.Text = "Evaluation version: 30 days, 21 passed";
			// 
			// lblLicenseKey
			// 
			this.lblLicenseKey.Location = new System.Drawing.Point(57, 83);
			this.lblLicenseKey.Name = "lblLicenseKey";
			this.lblLicenseKey.Size = new System.Drawing.Size(100, 14);
			this.lblLicenseKey.TabIndex = 2;
			this.lblLicenseKey.Text = "&License key:";
			// 
			// edLicenseKey
			// 
			this.edLicenseKey.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.edLicenseKey.Location = new System.Drawing.Point(59, 101);
			this.edLicenseKey.MaxLength = 100;
			this.edLicenseKey.Name = "edLicenseKey";
			this.edLicenseKey.Size = new System.Drawing.Size(338, 20);
			this.edLicenseKey.TabIndex = 3;
			this.edLicenseKey.Text = "";
			// 
			// DlgLicense
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(410, 168);
			this.Controls.Add(this.edLicenseKey);
			this.Controls.Add(this.lblLicenseKey);
			this.Controls.Add(this.lblEvalPeriod);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblUp);
			this.Controls.Add(this.pictureBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgLicense";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "License...";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.DlgLicense_Closing);
			this.Load += new System.EventHandler(this.DlgLicense_Load);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Example: a valid evaluation key gives nResult 1 and nEval 1, so the day values from
		/// ProcessDataEx and ProcessData fill the two placeholders of IDS_EvalVersionDays. A key
		/// that fails ProcessDataEx but gets 1 from ProcessData shows IDS_LicenseExp with its day
		/// count.
		/// </summary>
		private void DlgLicense_Load(object sender, System.EventArgs e)
		{
			reporterCRMI.Licensing licensing = new reporterCRMI.Licensing();
			edLicenseKey.Text = licensing.LicenseKey;

			int nResult = 0;
			int nEval = 0;
			int nDaysPassed = 0; 
			int nDaysLeft = 0;
			int nIps = 0;

			nResult = ProcessDataEx( licensing.LicenseKey, ref nEval, ref nDaysPassed, ref nIps );
			
			if( nResult == KEY_VALID )
			{
				if( nEval == EVALUATION_KEY ) 
				{
					// Saves ProcessDataEx's day value before ProcessData overwrites nDaysPassed.
					// The two values become format arguments {0} and {1}.
					nDaysLeft = nDaysPassed;

					// Computing nDaysLeft. ProcessData( ) doesn't return nDaysLeft. It returns nDaysPassed.
					nResult = ProcessData( licensing.LicenseKey, ref nDaysPassed );

					lblEvalPeriod.Text = String.Format( m_Resource.GetString( "IDS_EvalVersionDays" ), nDaysLeft, nDaysPassed );
				}
				else
					lblEvalPeriod.Text = m_Resource.GetString( "IDS_ProductStatus" );
			}
			else
			{
				// Check for expired product.
				nResult = ProcessData( licensing.LicenseKey, ref nDaysPassed );
				if( nResult == PRODUCT_EXPIRED )
					lblEvalPeriod.Text = String.Format( m_Resource.GetString( "IDS_LicenseExp" ), nDaysPassed );
				else
					lblEvalPeriod.Text =  m_Resource.GetString( "IDS_InvalidKey" );
			}
		}

		/// <summary>
		/// Validates the text in the box, not the stored key, so Licensing changes only on success.
		/// Saving is left to OnProperties in licensingInfoPluginControl, which calls SaveUpdates
		/// after OK.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			reporterCRMI.Licensing licensing = new reporterCRMI.Licensing();
			
			int nResult = 0;
			int nEvalKey = 0;
			int nDaysPassed = 0;
			int nIps = 0;

			nResult = ProcessDataEx( edLicenseKey.Text, ref nEvalKey, ref nDaysPassed, ref nIps );
			
			if( nResult != KEY_VALID )
			{
				// While this is false, DlgLicense_Closing cancels any close, so the dialog stays
				// up until a valid key is entered or Cancel is pressed.
				m_bCanClose = false;

				nResult = ProcessData( edLicenseKey.Text, ref nDaysPassed);
				MessageBox.Show( m_Resource.GetString( "IDS_InvalidKey" ), m_Resource.GetString("IDS_Error"), 
					MessageBoxButtons.OK, MessageBoxIcon.Warning );
				// Selects the rejected text so the next typing replaces it.
				edLicenseKey.SelectAll();
			}
			else
			{
				licensing.LicenseKey		= edLicenseKey.Text;
				m_bCanClose = true;
				// closes only once the key is accepted (the dialog's result is set here, not by the button)
				DialogResult = DialogResult.OK;
			}
		}

		private void DlgLicense_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// A close goes ahead only while m_bCanClose is true.
			e.Cancel = ! m_bCanClose;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			m_bCanClose = true;
			DialogResult = DialogResult.Cancel;
		}
	}
}
