/*
 * Holds settings for one organisation's import: the context and org ID from the constructor, plus
 * a title, a description, two integers and flags choosing what to import, all starting false.
 */
using System;
using System.Windows.Forms;

internal sealed partial class ImportContext
{
	private AppContext context;
	private string orgID;
	private string title;
	private bool importIssued = false;
	private bool importReceived;
	private bool importAdvances;
	private bool importCreditNotes;
	private bool importOrders = false;
	private bool importTransfers;
	private bool importCash;
	private int unit;
	private int offset;
	private string description;

	public ImportContext(AppContext appContext, string orgID)
	{
		SetContext(appContext);
		SetOrgID(orgID);
	}
}
