/*
 * Dialog that edits a profile's name and, on OK, saves it only after checking it against the
 * database. SetProfile must be called before the form loads, because Load copies the profile name
 * into the text box. OK runs Confirm and TryApply, which open the engine session, copy user and
 * database details from it, run two validators, close the session and save. DialogResult becomes
 * OK only if every step passes; otherwise a message is shown and the dialog stays open.
 */
using System;
using System.Windows.Forms;

internal sealed class ProfileDialog : Form
{
	private System.ComponentModel.IContainer components;
	private ToolStrip tsTop;
	private ToolStripButton btnOk;
	private ToolStripButton btnCancel;
	private Panel pnlInfo;
	private Label lblCaption;
	private Label lblInfoTitle;
	private Button btnSelectFile;
	private Label lblName;
	private TextBox edName;
	private Label lblHint;
	private string initialText = string.Empty;
	private UserProfile profile;

	public ProfileDialog()
	{
		this.InitializeComponent();
	}

	public UserProfile GetProfile()
	{
		return this.profile;
	}

	public void SetProfile(UserProfile val)
	{
		this.profile = val;
	}

	private void ProfileDialog_Load(object sender, EventArgs e)
	{
		this.LoadValues();
	}

	private void LoadValues()
	{
		this.edName.Text = this.GetProfile().GetName();
	}

	private bool TryApply()
	{
		// The emptiness check trims, but the stored name is not trimmed: it is upper-cased and a
		// resource-defined substring is removed.
		if (string.IsNullOrEmpty(this.edName.Text.Trim()))
		{
			this.GetProfile().GetContext().ShowWarning(StringResources.acq(-798653627), false);
			return false;
		}
		this.GetProfile().SetName(this.edName.Text.ToUpper().Replace(StringResources.acq(-798634468), string.Empty));
		this.Cursor = Cursors.WaitCursor;
		// The session must stay open through FillFromConnection and ValidateProfile, which read
		// its connection, database path and channel. It is closed on both outcomes before Save.
		this.GetProfile().GetContext().GetEngineSession().Open();
		this.FillFromConnection();
		if (!this.ValidateProfile())
		{
			this.GetProfile().GetContext().GetEngineSession().Close();
			this.Cursor = Cursors.Default;
			return false;
		}
		this.GetProfile().GetContext().GetEngineSession().Close();
		if (!this.GetProfile().Save())
		{
			this.GetProfile().GetContext().ShowError(this.GetProfile().GetMessage(), false);
			this.Cursor = Cursors.Default;
			return false;
		}
		this.Cursor = Cursors.Default;
		return true;
	}

	private void btnOk_Click(object sender, EventArgs e)
	{
		this.Confirm();
	}

	private void Confirm()
	{
		// Moves focus to the toolbar so the text box loses focus before its text is read.
		this.tsTop.Select();
		if (!this.TryApply())
		{
			return;
		}
		this.DialogResult = DialogResult.OK;
	}

	private void btnCancel_Click(object sender, EventArgs e)
	{
		this.CancelDialog();
	}

	private void CancelDialog()
	{
		this.DialogResult = DialogResult.Cancel;
	}

	private void FillFromConnection()
	{
		this.GetProfile().SetUserId(this.GetProfile().GetContext().GetEngineSession().GetConnection().GetUser().Id);
		this.GetProfile().SetDatabase(this.GetProfile().GetContext().GetEngineSession().GetDatabaseName());
		this.GetProfile().SetLogin(this.GetProfile().GetContext().GetEngineSession().GetConnection().GetUser().Login);
	}

	private bool ValidateProfile()
	{
		// Both validators share the program folder, database path and channel but differ in their
		// fourth and fifth arguments. The second runs only if the first passes, and the first
		// failure's message is shown.
		ProfileValidator validator = new ProfileValidator(this.GetProfile().GetContext().GetProgramFolder(), this.GetProfile().GetContext().GetEngineSession().GetDatabasePath(), this.GetProfile().GetContext().GetEngineSession().GetChannel(), StringResources.acq(-798653560), this.GetProfile().GetContext().GetProgramFolder() + StringResources.acq(-798653511));
		if (!validator.Validate())
		{
			this.GetProfile().GetContext().ShowError(validator.GetMessage(), false);
			return false;
		}
		validator = new ProfileValidator(this.GetProfile().GetContext().GetProgramFolder(), this.GetProfile().GetContext().GetEngineSession().GetDatabasePath(), this.GetProfile().GetContext().GetEngineSession().GetChannel(), StringResources.acq(-798653487), string.Empty);
		if (!validator.Validate())
		{
			this.GetProfile().GetContext().ShowError(validator.GetMessage(), false);
			return false;
		}
		return true;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && (this.components != null))
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfileDialog));
		this.tsTop = new ToolStrip();
		this.btnOk = new ToolStripButton();
		this.btnCancel = new ToolStripButton();
		this.btnSelectFile = new Button();
		this.pnlInfo = new Panel();
		this.lblCaption = new Label();
		this.lblInfoTitle = new Label();
		this.lblName = new Label();
		this.edName = new TextBox();
		this.lblHint = new Label();
		this.tsTop.SuspendLayout();
		this.pnlInfo.SuspendLayout();
		base.SuspendLayout();

		this.tsTop.Items.AddRange(new ToolStripItem[] { this.btnOk, this.btnCancel });
		this.tsTop.Location = new System.Drawing.Point(0, 0);
		this.tsTop.Name = StringResources.acq(-798633100);
		this.tsTop.Size = new System.Drawing.Size(0x18f, 0x19);
		this.tsTop.TabIndex = 0;
		this.tsTop.Text = StringResources.acq(-798626655);
		this.btnOk.AutoToolTip = false;
		this.btnOk.Image = (System.Drawing.Image)resources.GetObject(StringResources.acq(-798626606));
		this.btnOk.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.btnOk.Name = StringResources.acq(-798626620);
		this.btnOk.Size = new System.Drawing.Size(0x49, 0x16);
		this.btnOk.Text = StringResources.acq(-798653501);
		this.btnOk.Click += new EventHandler(this.btnOk_Click);
		this.btnCancel.AutoToolTip = false;
		this.btnCancel.Image = (System.Drawing.Image)resources.GetObject(StringResources.acq(-798633119));
		this.btnCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.btnCancel.Name = StringResources.acq(-798633065);
		this.btnCancel.Size = new System.Drawing.Size(0x3e, 0x16);
		this.btnCancel.Text = StringResources.acq(-798626589);
		this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
		this.btnSelectFile.Font = new System.Drawing.Font(StringResources.acq(-798631361), 9f);
		this.btnSelectFile.Location = new System.Drawing.Point(0x157, 0x8a);
		this.btnSelectFile.Name = StringResources.acq(-798653454);
		this.btnSelectFile.Size = new System.Drawing.Size(0x83, 0x1b);
		this.btnSelectFile.TabIndex = 30;
		this.btnSelectFile.Text = StringResources.acq(-798653469);
		this.btnSelectFile.UseVisualStyleBackColor = true;

		this.pnlInfo.BackColor = System.Drawing.Color.Wheat;
		this.pnlInfo.Controls.Add(this.lblCaption);
		this.pnlInfo.Controls.Add(this.lblInfoTitle);
		this.pnlInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
		this.pnlInfo.Location = new System.Drawing.Point(3, 0xaf);
		this.pnlInfo.Name = StringResources.acq(-798654458);
		this.pnlInfo.Size = new System.Drawing.Size(0x203, 0x92);
		this.pnlInfo.TabIndex = 0x1d;
		this.lblCaption.Dock = System.Windows.Forms.DockStyle.Fill;
		this.lblCaption.Font = new System.Drawing.Font(StringResources.acq(-798631361), 9f);
		this.lblCaption.Location = new System.Drawing.Point(40, 0);
		this.lblCaption.Name = StringResources.acq(-798654411);
		this.lblCaption.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
		this.lblCaption.Size = new System.Drawing.Size(475, 0x92);
		this.lblCaption.TabIndex = 0;
		this.lblCaption.Text = resources.GetString(StringResources.acq(-798654428));
		this.lblInfoTitle.AutoSize = true;
		this.lblInfoTitle.Dock = System.Windows.Forms.DockStyle.Left;
		this.lblInfoTitle.Font = new System.Drawing.Font(StringResources.acq(-798631361), 9f, System.Drawing.FontStyle.Bold);
		this.lblInfoTitle.ForeColor = System.Drawing.Color.SteelBlue;
		this.lblInfoTitle.Location = new System.Drawing.Point(0, 0);
		this.lblInfoTitle.Name = StringResources.acq(-798654392);
		this.lblInfoTitle.Padding = new System.Windows.Forms.Padding(3, 5, 0, 0);
		this.lblInfoTitle.Size = new System.Drawing.Size(40, 20);
		this.lblInfoTitle.TabIndex = 15;
		this.lblInfoTitle.Text = StringResources.acq(-798654338);
		this.lblName.AutoSize = true;
		this.lblName.Location = new System.Drawing.Point(12, 0x20);
		this.lblName.Name = StringResources.acq(-798654357);
		this.lblName.Size = new System.Drawing.Size(85, 15);
		this.lblName.TabIndex = 1;
		this.lblName.Text = StringResources.acq(-798654307);
		this.edName.Location = new System.Drawing.Point(12, 50);
		this.edName.Name = StringResources.acq(-798654286);
		this.edName.Size = new System.Drawing.Size(374, 0x17);
		this.edName.TabIndex = 2;
		this.lblHint.Location = new System.Drawing.Point(12, 90);
		this.lblHint.Name = StringResources.acq(-798654301);
		this.lblHint.Size = new System.Drawing.Size(374, 0x34);
		this.lblHint.TabIndex = 3;
		this.lblHint.Text = StringResources.acq(-798654263);

		this.AutoScaleDimensions = new System.Drawing.SizeF(7f, 15f);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.ClientSize = new System.Drawing.Size(0x18f, 0x94);
		base.Controls.Add(this.lblHint);
		base.Controls.Add(this.edName);
		base.Controls.Add(this.lblName);
		base.Controls.Add(this.tsTop);
		this.Font = new System.Drawing.Font(StringResources.acq(-798631361), 9f);
		base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
		base.Icon = (System.Drawing.Icon)resources.GetObject(StringResources.acq(-798631378));
		base.KeyPreview = true;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = StringResources.acq(-798653964);
		base.ShowInTaskbar = false;
		base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = StringResources.acq(-798646755);
		base.Load += new EventHandler(this.ProfileDialog_Load);
		this.tsTop.ResumeLayout(false);
		this.tsTop.PerformLayout();
		this.pnlInfo.ResumeLayout(false);
		this.pnlInfo.PerformLayout();
		base.ResumeLayout(false);
		base.PerformLayout();
	}
}
