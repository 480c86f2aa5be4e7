/*
 * An about-style modal dialog that fills its labels from an AppSession on Load and closes with
 * DialogResult.Cancel. The website and contact links both launch targets through shell execute.
 * Typed characters are collected, and once they contain a resource-defined sequence, a hidden
 * panel appears with two buttons that flip boolean session options. The session must be supplied
 * through SetSession before the form loads, because ShowInfo, ShowOptions and the toggles all
 * dereference it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace selvario
{
	internal sealed class InfoDialog : Form
	{
		private IContainer components;

		private ToolStrip toolStrip;

		private ToolStripButton closeButton;

		private LinkLabel websiteLink;

		private Label websiteLabel;

		private PictureBox bannerPicture;

		private Label infoLabel;

		private SeparatorLine topSeparator;

		private Label versionLabel;

		private Label productLabel;

		private PictureBox iconPicture;

		private SeparatorLine bannerFrame;

		private LinkLabel contactLink;

		private Panel optionsPanel;

		private Button firstOptionButton;

		private Label firstOptionLabel;

		private Button secondOptionButton;

		private Label secondOptionLabel;

		/// <summary>
		/// Every key character reaching the form is appended here, and the text is never cleared.
		/// After the sequence has matched once, each further keypress calls ShowOptions again.
		/// </summary>
		private string typedKeys = string.Empty;

		/// <summary>
		/// This stays null until SetSession runs. Any handler that reads it before then fails on
		/// the first member access.
		/// </summary>
		private AppSession session;

		public InfoDialog()
		{
			InitializeComponent();
		}

		public AppSession Session()
		{
			return session;
		}

		public void SetSession(AppSession value)
		{
			session = value;
		}

		private void InfoDialog_Load(object sender, EventArgs e)
		{
			ShowInfo();
		}

		private void ShowInfo()
		{
			// The panel is hidden on every load, so only the typed sequence can reveal it.
			optionsPanel.Visible = false;
			productLabel.Text = Session().GetProductName();
			versionLabel.Text = string.Format(StringResources.acq(-798633258), Session().GetProductVersion());
		}

		private void closeButton_Click(object sender, EventArgs e)
		{
			CloseDialog();
		}

		private void CloseDialog()
		{
			// Assigning DialogResult on a modal form closes it, and this dialog reports Cancel in
			// every case.
			DialogResult = DialogResult.Cancel;
		}

		private void InfoDialog_KeyDown(object sender, KeyEventArgs e)
		{
			// Escape goes through PerformClick so that it takes the same path as the close button.
			// KeyPreview lets the form see the key before focused controls.
			if (e.KeyCode == Keys.Escape)
			{
				closeButton.PerformClick();
			}
		}

		private void websiteLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			OpenWebsite();
		}

		private void OpenWebsite()
		{
			Cursor = Cursors.WaitCursor;
			ProcessStartInfo startInfo = new ProcessStartInfo();
			// UseShellExecute lets the operating system pick the handler for the target string
			// rather than treating it as an executable path.
			startInfo.UseShellExecute = true;
			startInfo.FileName = StringResources.acq(-798633274);
			Process.Start(startInfo);
			Cursor = Cursors.Default;
		}

		private void bannerPicture_Click(object sender, EventArgs e)
		{
			OpenWebsite();
		}

		private void contactLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			OpenContact();
		}

		private void OpenContact()
		{
			ProcessStartInfo startInfo = new ProcessStartInfo();
			startInfo.UseShellExecute = true;
			// The format string receives the link's visible text, the product name and the version
			// as arguments 0, 1 and 2. The shell then opens whatever target the formatted result
			// names.
			startInfo.FileName = string.Format(StringResources.acq(-798633201), contactLink.Text, Session().GetProductName(), Session().GetProductVersion());
			Process.Start(startInfo);
		}

		private void InfoDialog_KeyPress(object sender, KeyPressEventArgs e)
		{
			typedKeys = typedKeys + e.KeyChar.ToString();
			// The comparison lowercases the accumulated text, so the sequence matches whether it
			// is typed in upper or lower case.
			if (typedKeys.ToLower().Contains(StringResources.acq(-798633184)))
			{
				ShowOptions();
			}
		}

		private void ShowOptions()
		{
			// Each caption shows one of two resource strings, picked by the option's current true
			// or false value.
			firstOptionButton.Text = Session().GetFirstOption() ? StringResources.acq(-798633146) : StringResources.acq(-798633144);
			secondOptionButton.Text = Session().GetSecondOption() ? StringResources.acq(-798633146) : StringResources.acq(-798633144);
			optionsPanel.Visible = true;
		}

		private void firstOptionButton_Click(object sender, EventArgs e)
		{
			ToggleFirstOption();
		}

		private void ToggleFirstOption()
		{
			// Order matters: flip the value, persist it with Save, then refresh the captions from
			// the stored value.
			Session().SetFirstOption(!Session().GetFirstOption());
			Session().Save();
			ShowOptions();
		}

		private void secondOptionButton_Click(object sender, EventArgs e)
		{
			ToggleSecondOption();
		}

		private void ToggleSecondOption()
		{
			// This follows the same flip, Save and refresh order as ToggleFirstOption.
			Session().SetSecondOption(!Session().GetSecondOption());
			Session().Save();
			ShowOptions();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-style setup that builds the controls, places them and wires the Load, KeyDown
		/// and KeyPress handlers. It also wires the click handlers for the close button, both
		/// links, the banner and both option buttons. Layout is suspended during the build and
		/// resumed at the end.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfoDialog));
			toolStrip = new ToolStrip();
			closeButton = new ToolStripButton();
			websiteLink = new LinkLabel();
			websiteLabel = new Label();
			bannerPicture = new PictureBox();
			infoLabel = new Label();
			versionLabel = new Label();
			productLabel = new Label();
			iconPicture = new PictureBox();
			contactLink = new LinkLabel();
			optionsPanel = new Panel();
			firstOptionButton = new Button();
			firstOptionLabel = new Label();
			bannerFrame = new SeparatorLine();
			topSeparator = new SeparatorLine();
			secondOptionButton = new Button();
			secondOptionLabel = new Label();
			toolStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)bannerPicture).BeginInit();
			((System.ComponentModel.ISupportInitialize)iconPicture).BeginInit();
			optionsPanel.SuspendLayout();
			SuspendLayout();
			toolStrip.Items.AddRange(new ToolStripItem[] { closeButton });
			toolStrip.Location = new Point(0, 0);
			toolStrip.Name = StringResources.acq(-798633100);
			toolStrip.ShowItemToolTips = false;
			toolStrip.Size = new Size(392, 25);
			toolStrip.TabIndex = 5;
			closeButton.AutoToolTip = false;
			closeButton.Image = (Image)resources.GetObject(StringResources.acq(-798633119));
			closeButton.ImageTransparentColor = Color.Magenta;
			closeButton.Name = StringResources.acq(-798633065);
			closeButton.Size = new Size(57, 22);
			closeButton.Text = StringResources.acq(-798633081);
			closeButton.Click += new EventHandler(closeButton_Click);
			websiteLink.AutoSize = true;
			websiteLink.Location = new Point(272, 430);
			websiteLink.Name = StringResources.acq(-798633046);
			websiteLink.Size = new Size(75, 15);
			websiteLink.TabIndex = 24;
			websiteLink.TabStop = true;
			websiteLink.Text = StringResources.acq(-798632994);
			websiteLink.LinkClicked += new LinkLabelLinkClickedEventHandler(websiteLink_LinkClicked);
			websiteLabel.AutoSize = true;
			websiteLabel.Location = new Point(16, 430);
			websiteLabel.Name = StringResources.acq(-798633023);
			websiteLabel.Size = new Size(260, 15);
			websiteLabel.TabIndex = 23;
			websiteLabel.Text = StringResources.acq(-798632962);
			bannerPicture.Cursor = Cursors.Hand;
			bannerPicture.Image = (Image)resources.GetObject(StringResources.acq(-798633889));
			bannerPicture.Location = new Point(18, 183);
			bannerPicture.Name = StringResources.acq(-798633917);
			bannerPicture.Size = new Size(356, 234);
			bannerPicture.SizeMode = PictureBoxSizeMode.AutoSize;
			bannerPicture.TabIndex = 22;
			bannerPicture.TabStop = false;
			bannerPicture.Click += new EventHandler(bannerPicture_Click);
			infoLabel.AutoSize = true;
			infoLabel.Location = new Point(70, 68);
			infoLabel.Name = StringResources.acq(-798633871);
			infoLabel.Size = new Size(150, 15);
			infoLabel.TabIndex = 20;
			infoLabel.Text = StringResources.acq(-798633884);
			versionLabel.AutoSize = true;
			versionLabel.Location = new Point(70, 52);
			versionLabel.Name = StringResources.acq(-798633800);
			versionLabel.Size = new Size(22, 15);
			versionLabel.TabIndex = 18;
			versionLabel.Text = StringResources.acq(-798633824);
			productLabel.AutoSize = true;
			productLabel.Font = new Font(StringResources.acq(-798631361), 9.0f, FontStyle.Bold);
			productLabel.Location = new Point(70, 36);
			productLabel.Name = StringResources.acq(-798633766);
			productLabel.Size = new Size(28, 15);
			productLabel.TabIndex = 17;
			productLabel.Text = StringResources.acq(-798633824);
			iconPicture.Image = (Image)resources.GetObject(StringResources.acq(-798633777));
			iconPicture.Location = new Point(16, 36);
			iconPicture.Name = StringResources.acq(-798633742);
			iconPicture.Size = new Size(48, 48);
			iconPicture.SizeMode = PictureBoxSizeMode.AutoSize;
			iconPicture.TabIndex = 16;
			iconPicture.TabStop = false;
			contactLink.AutoSize = true;
			contactLink.Location = new Point(252, 68);
			contactLink.Name = StringResources.acq(-798633745);
			contactLink.Size = new Size(124, 15);
			contactLink.TabIndex = 28;
			contactLink.TabStop = true;
			contactLink.Text = StringResources.acq(-798630580);
			contactLink.LinkClicked += new LinkLabelLinkClickedEventHandler(contactLink_LinkClicked);
			optionsPanel.Controls.Add(secondOptionButton);
			optionsPanel.Controls.Add(secondOptionLabel);
			optionsPanel.Controls.Add(firstOptionButton);
			optionsPanel.Controls.Add(firstOptionLabel);
			optionsPanel.Location = new Point(18, 101);
			optionsPanel.Name = StringResources.acq(-798633707);
			optionsPanel.Size = new Size(356, 74);
			optionsPanel.TabIndex = 29;
			firstOptionButton.Location = new Point(264, 9);
			firstOptionButton.Name = StringResources.acq(-798633724);
			firstOptionButton.Size = new Size(84, 23);
			firstOptionButton.TabIndex = 1;
			firstOptionButton.Text = StringResources.acq(-798630493);
			firstOptionButton.UseVisualStyleBackColor = true;
			firstOptionButton.Click += new EventHandler(firstOptionButton_Click);
			firstOptionLabel.AutoSize = true;
			firstOptionLabel.Location = new Point(12, 12);
			firstOptionLabel.Name = StringResources.acq(-798633648);
			firstOptionLabel.Size = new Size(208, 15);
			firstOptionLabel.TabIndex = 0;
			firstOptionLabel.Text = StringResources.acq(-798633651);
			bannerFrame.Border = BorderKind.None;
			bannerFrame.Flat = FlatKind.None;
			bannerFrame.LightColor = SystemColors.ButtonHighlight;
			bannerFrame.Location = new Point(16, 181);
			bannerFrame.Name = StringResources.acq(-798633552);
			bannerFrame.DarkColor = SystemColors.ButtonShadow;
			bannerFrame.Size = new Size(360, 238);
			bannerFrame.TabIndex = 27;
			bannerFrame.Text = StringResources.acq(-798633552);
			topSeparator.Border = BorderKind.None;
			topSeparator.Flat = FlatKind.None;
			topSeparator.LightColor = SystemColors.ButtonHighlight;
			topSeparator.Location = new Point(16, 92);
			topSeparator.Name = StringResources.acq(-798633564);
			topSeparator.DarkColor = SystemColors.ButtonShadow;
			topSeparator.Size = new Size(358, 3);
			topSeparator.TabIndex = 19;
			topSeparator.Text = StringResources.acq(-798633564);
			secondOptionButton.Location = new Point(264, 33);
			secondOptionButton.Name = StringResources.acq(-798633528);
			secondOptionButton.Size = new Size(84, 23);
			secondOptionButton.TabIndex = 3;
			secondOptionButton.Text = StringResources.acq(-798630493);
			secondOptionButton.UseVisualStyleBackColor = true;
			secondOptionButton.Click += new EventHandler(secondOptionButton_Click);
			secondOptionLabel.AutoSize = true;
			secondOptionLabel.Location = new Point(12, 36);
			secondOptionLabel.Name = StringResources.acq(-798633502);
			secondOptionLabel.Size = new Size(242, 15);
			secondOptionLabel.TabIndex = 2;
			secondOptionLabel.Text = StringResources.acq(-798626273);
			AutoScaleDimensions = new SizeF(7.0f, 15.0f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(392, 458);
			Controls.Add(optionsPanel);
			Controls.Add(contactLink);
			Controls.Add(bannerPicture);
			Controls.Add(bannerFrame);
			Controls.Add(websiteLink);
			Controls.Add(websiteLabel);
			Controls.Add(infoLabel);
			Controls.Add(topSeparator);
			Controls.Add(versionLabel);
			Controls.Add(productLabel);
			Controls.Add(iconPicture);
			Controls.Add(toolStrip);
			Font = new Font(StringResources.acq(-798631361), 9.0f);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			Icon = (Icon)resources.GetObject(StringResources.acq(-798631378));
			KeyPreview = true;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = StringResources.acq(-798626180);
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = StringResources.acq(-798626196);
			Load += new EventHandler(InfoDialog_Load);
			KeyDown += new KeyEventHandler(InfoDialog_KeyDown);
			KeyPress += new KeyPressEventHandler(InfoDialog_KeyPress);
			toolStrip.ResumeLayout(false);
			toolStrip.PerformLayout();
			((System.ComponentModel.ISupportInitialize)bannerPicture).EndInit();
			((System.ComponentModel.ISupportInitialize)iconPicture).EndInit();
			optionsPanel.ResumeLayout(false);
			optionsPanel.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
