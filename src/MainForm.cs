/*
 * Lays out a fixed-size dialog: a toolstrip with two buttons above a docked GuardedTabControl,
 * which starts at index zero with selection turned off.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

internal sealed class MainForm : Form
{
	private IContainer components;
	private ToolStrip mainToolStrip;
	private ToolStripButton btnWindow;
	private ToolStripButton btnClose;
	private GuardedTabControl tabControl;

	public MainForm()
	{
		InitializeComponent();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
		mainToolStrip = new ToolStrip();
		btnWindow = new ToolStripButton();
		btnClose = new ToolStripButton();
		tabControl = new GuardedTabControl();
		mainToolStrip.SuspendLayout();
		SuspendLayout();
		mainToolStrip.Items.AddRange(new ToolStripItem[] { btnWindow, btnClose });
		mainToolStrip.Location = new System.Drawing.Point(0, 0);
		mainToolStrip.Name = "mainToolStrip";
		mainToolStrip.Size = new System.Drawing.Size(472, 25);
		mainToolStrip.TabIndex = 4;
		mainToolStrip.Text = "mainToolStrip";
		btnWindow.AutoToolTip = false;
		btnWindow.Image = (System.Drawing.Image)resources.GetObject("btnOkno_TsrC.Image");
		btnWindow.ImageTransparentColor = System.Drawing.Color.Magenta;
		btnWindow.Name = "btnOKno_TsrC";
		btnWindow.Size = new System.Drawing.Size(57, 22);
		btnWindow.Text = "Okno...";
		btnClose.AutoToolTip = false;
		btnClose.Image = (System.Drawing.Image)resources.GetObject("btnZavrit_TsrC.Image");
		btnClose.ImageTransparentColor = System.Drawing.Color.Magenta;
		btnClose.Name = "btnZavrit_TsrC";
		btnClose.Size = new System.Drawing.Size(62, 22);
		btnClose.Text = "Konec";
		tabControl.Dock = DockStyle.Fill;
		tabControl.ItemSize = new System.Drawing.Size(65, 1);
		tabControl.Location = new System.Drawing.Point(0, 25);
		tabControl.Name = "tcMain_SC";
		tabControl.SetSelectedIndex(0);
		tabControl.SetSelectionEnabled(false);
		tabControl.Size = new System.Drawing.Size(472, 376);
		tabControl.TabIndex = 5;
		AutoScaleDimensions = new System.Drawing.SizeF(7f, 15f);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new System.Drawing.Size(472, 401);
		Controls.Add(tabControl);
		Controls.Add(mainToolStrip);
		Font = new System.Drawing.Font("Calibri", 9f);
		FormBorderStyle = FormBorderStyle.FixedSingle;
		Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "FormCommonSly";
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterParent;
		Text = "Zobrazení sylabu pro vybrané zaškrtnutí";
		mainToolStrip.ResumeLayout(false);
		mainToolStrip.PerformLayout();
		ResumeLayout(false);
		PerformLayout();
	}
}
