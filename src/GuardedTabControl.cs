/*
 * A tab control that, while selection is disabled, blocks tab changes made by the user but still
 * lets code switch tabs. SetSelectedIndex and SetSelectedTab raise changingByCode around their
 * assignment. This lets HandleSelecting, subscribed in the constructor and removed in Dispose,
 * pass their Selecting event.
 */
using System;
using System.Windows.Forms;

public sealed class GuardedTabControl : TabControl
{
	// Fields
	private bool changingByCode;
	private bool selectionEnabled = true;

	public GuardedTabControl()
	{
		Selecting += new TabControlCancelEventHandler(HandleSelecting);
	}

	public bool GetSelectionEnabled()
	{
		return this.selectionEnabled;
	}

	public void SetSelectionEnabled(bool val)
	{
		this.selectionEnabled = val;
	}

	public int GetSelectedIndex()
	{
		return SelectedIndex;
	}

	public void SetSelectedIndex(int val)
	{
		this.changingByCode = true;
		SelectedIndex = val;
		this.changingByCode = false;
	}

	public TabPage GetSelectedTab()
	{
		return SelectedTab;
	}

	public void SetSelectedTab(TabPage val)
	{
		this.changingByCode = true;
		SelectedTab = val;
		this.changingByCode = false;
	}

	protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
	{
		// Clears the flag before keys are processed, so tab changes caused by keystrokes count as
		// user changes and can be cancelled.
		this.changingByCode = false;
		return base.ProcessCmdKey(ref msg, keyData);
	}

	public void HandleSelecting(object sender, TabControlCancelEventArgs e)
	{
		if ((!this.selectionEnabled) && !this.DesignMode)
		{
			if ((!this.changingByCode) && (e.Action == TabControlAction.Selecting))
			{
				e.Cancel = true;
			}
		}
	}

	protected override void WndProc(ref Message msg)
	{
		try
		{
			// While disabled outside the designer, message 4904 is answered with 1 and not passed
			// on. Any exception from the base handling is discarded.
			if (!this.GetSelectionEnabled() && (msg.Msg == 4904) && !this.DesignMode)
			{
				msg.Result = (IntPtr)1;
			}
			else
			{
				base.WndProc(ref msg);
			}
		}
		catch
		{
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			Selecting -= new TabControlCancelEventHandler(HandleSelecting);
		}
		base.Dispose(disposing);
	}
}
