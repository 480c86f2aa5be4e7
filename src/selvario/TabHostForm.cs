/*
 * Builds a fixed-size modal dialog with a two-button toolbar above a tab control that fills the
 * rest of the client area.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace selvario
{
	internal sealed class TabHostForm : Form
	{
		private IContainer components;

		private ToolStrip toolStrip;

		private ToolStripButton actionButton;

		private ToolStripButton closeButton;

		/// <summary>
		/// The tab control is set up with selected index 0 and selection disabled.
		/// </summary>
		private GuardedTabControl tabControl;

		public TabHostForm()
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabHostForm));
			toolStrip = new ToolStrip();
			actionButton = new ToolStripButton();
			closeButton = new ToolStripButton();
			tabControl = new GuardedTabControl();
			toolStrip.SuspendLayout();
			SuspendLayout();
			toolStrip.Items.AddRange(new ToolStripItem[] { actionButton, closeButton });
			toolStrip.Location = new Point(0, 0);
			toolStrip.Name = StringResources.acq(-798633100);
			toolStrip.Size = new Size(472, 25);
			toolStrip.TabIndex = 3;
			toolStrip.Text = StringResources.acq(-798626655);
			actionButton.AutoToolTip = false;
			actionButton.Image = (Image)resources.GetObject(StringResources.acq(-798626606));
			actionButton.ImageTransparentColor = Color.Magenta;
			actionButton.Name = StringResources.acq(-798626620);
			actionButton.Size = new Size(57, 22);
			actionButton.Text = StringResources.acq(-798626576);
			closeButton.AutoToolTip = false;
			closeButton.Image = (Image)resources.GetObject(StringResources.acq(-798633119));
			closeButton.ImageTransparentColor = Color.Magenta;
			closeButton.Name = StringResources.acq(-798633065);
			closeButton.Size = new Size(62, 22);
			closeButton.Text = StringResources.acq(-798626589);
			tabControl.Dock = DockStyle.Fill;
			tabControl.ItemSize = new Size(65, 1);
			tabControl.Location = new Point(0, 25);
			tabControl.Name = StringResources.acq(-798626544);
			tabControl.SetSelectedIndex(0);
			tabControl.SetSelectionEnabled(false);
			tabControl.Size = new Size(472, 232);
			tabControl.TabIndex = 4;
			AutoScaleDimensions = new SizeF(7f, 15f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(472, 257);
			Controls.Add(tabControl);
			Controls.Add(toolStrip);
			Font = new Font(StringResources.acq(-798631361), 9f);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			Icon = (Icon)resources.GetObject(StringResources.acq(-798631378));
			MaximizeBox = false;
			MinimizeBox = false;
			Name = StringResources.acq(-798643222);
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = StringResources.acq(-798644208);
			toolStrip.ResumeLayout(performLayout: false);
			toolStrip.PerformLayout();
			ResumeLayout(performLayout: false);
			PerformLayout();
		}
	}
}
