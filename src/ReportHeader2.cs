/// <summary>
/// Holds three report strings: a caption, a sub-caption and PoznamkaNaKonci, stored in closingNote.
/// Each is a plain property with no checks, so all start null.
/// </summary>
internal sealed class ReportHeader2
{
	// Properties
	public string ReportCaption 
	{
		get { return this.reportCaption; }
		set { this.reportCaption = value; }
	}

	public string SubReportCaption 
	{
		get { return this.subReportCaption; }
		set { this.subReportCaption = value; }
	}

	public string PoznamkaNaKonci 
	{
		get { return this.closingNote; }
		set { this.closingNote = value; }
	}

	// Fields
	private string reportCaption;
	private string subReportCaption;
	private string closingNote;
}
