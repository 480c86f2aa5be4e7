using System;
using System.Windows.Forms;

internal sealed partial class ImportContext
{
	private AppContext context;
	private string firstText;
	private string secondText;
	private bool option1 = false;
	private bool option2;
	private bool option3;
	private bool option4;
	private bool option5 = false;
	private bool option6;
	private bool option7;
	private int firstNumber;
	private int secondNumber;
	private string lastText;

	public ImportContext(AppContext appContext, string ssPassword)
	{
		SetContext(appContext);
		SetOrgID(ssPassword);
	}
}
