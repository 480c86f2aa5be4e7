public sealed class TextExporter : ConnectionInfo
{
	public void ExportText(string text)
	{
		BinaryRecordWriter writer = afp(StringResources.acq(-798634445), false);
		writer.aod(text);
		writer.bnt();
	}
}
