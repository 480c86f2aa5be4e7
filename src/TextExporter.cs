/// <summary>
/// Writes the text into a writer from CreateCall for a resource-named call, then calls Send.
/// </summary>
public sealed class TextExporter : ConnectionInfo
{
	public void ExportText(string text)
	{
		BinaryRecordWriter writer = CreateCall(StringResources.acq(-798634445), false);
		writer.Write(text);
		writer.Send();
	}
}
