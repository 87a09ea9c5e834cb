using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.Diagnostics;

namespace CyviRen.GalsaVia {
	public class AboutForm : System.Windows.Forms.Form {
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Label versionLabel;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label copyrightLabel;
		private System.Windows.Forms.LinkLabel icSharpCodelinkLabel;
		private System.Windows.Forms.LinkLabel galsaViaLinkLabel;
		private System.ComponentModel.Container components = null;
		
		public AboutForm() {
			InitializeComponent();
			versionLabel.Text = AssemblyUtility.ApplicationName + " " + AssemblyUtility.Version;
			// Must follow InitializeComponent, which sets the title suffix that the application
			// name is prepended to here.
			this.Text = AssemblyUtility.ApplicationName + this.Text;
			copyrightLabel.Text = AssemblyUtility.Copyright;

			galsaViaLinkLabel.Text = AssemblyUtility.ProductURL;
		}

		protected override void Dispose( bool disposing ) {
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.label2 = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.versionLabel = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.copyrightLabel = new System.Windows.Forms.Label();
			this.icSharpCodelinkLabel = new System.Windows.Forms.LinkLabel();
			this.galsaViaLinkLabel = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(24, 72);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(344, 16);
			this.label2.TabIndex = 1;
			this.label2.Text = "Released under the GNU General Public license Version 2";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okButton.Location = new System.Drawing.Point(480, 80);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 2;
			this.okButton.Text = "OK";
			// 
			// versionLabel
			// 
			this.versionLabel.Location = new System.Drawing.Point(24, 24);
			this.versionLabel.Name = "versionLabel";
			this.versionLabel.Size = new System.Drawing.Size(176, 16);
			this.versionLabel.TabIndex = 3;
			this.versionLabel.Text = "バージョン";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(24, 96);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(296, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "This software is besed in part on the work of @ic#code.";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// copyrightLabel
			// 
			this.copyrightLabel.Location = new System.Drawing.Point(24, 48);
			this.copyrightLabel.Name = "copyrightLabel";
			this.copyrightLabel.Size = new System.Drawing.Size(408, 16);
			this.copyrightLabel.TabIndex = 5;
			this.copyrightLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// icSharpCodelinkLabel
			// 
			this.icSharpCodelinkLabel.Location = new System.Drawing.Point(320, 96);
			this.icSharpCodelinkLabel.Name = "icSharpCodelinkLabel";
			this.icSharpCodelinkLabel.Size = new System.Drawing.Size(128, 16);
			this.icSharpCodelinkLabel.TabIndex = 6;
			this.icSharpCodelinkLabel.TabStop = true;
			this.icSharpCodelinkLabel.Text = "http://icsharpcode.net/";
			this.icSharpCodelinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.icSharpCodelinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
			// 
			// galsaViaLinkLabel
			// 
			this.galsaViaLinkLabel.Location = new System.Drawing.Point(224, 24);
			this.galsaViaLinkLabel.Name = "galsaViaLinkLabel";
			this.galsaViaLinkLabel.Size = new System.Drawing.Size(336, 16);
			this.galsaViaLinkLabel.TabIndex = 7;
			this.galsaViaLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.galsaViaLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
			// 
			// AboutForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.okButton;
			this.ClientSize = new System.Drawing.Size(562, 117);
			this.Controls.Add(this.galsaViaLinkLabel);
			this.Controls.Add(this.icSharpCodelinkLabel);
			this.Controls.Add(this.copyrightLabel);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.versionLabel);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.label2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.ShowInTaskbar = false;
			this.Text = "のバージョン情報";
			this.ResumeLayout(false);

		}
		/// <summary>
		/// Handles clicks on both link labels by passing the clicked label's own text to
		/// Process.Start, so the displayed text is also the target that opens.
		/// </summary>
		private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			LinkLabel linkLabel = (LinkLabel)sender;
			Process.Start(linkLabel.Text);
		}
	}
}
