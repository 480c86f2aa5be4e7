/*
 * Starts a binary record in a 1 KB in-memory buffer. The constructor writes four zero bytes, then
 * two byte blocks and a name through the Write overloads. It also prepares a number format held in
 * a static field that every instance shares.
 */
using System.IO;
using System.Windows.Forms;
using System.Security.Cryptography;

public sealed partial class BinaryRecordWriter
{
	private readonly LibraryLoader loader;
	private readonly bool flag;
	private static System.Globalization.CultureInfo culture;
	private byte[] pending;
	private uint counter;
	private MemoryStream stream = new MemoryStream(1024);

	public BinaryRecordWriter(LibraryLoader loader, byte[] firstBlock, byte[] secondBlock, string name, bool flag)
	{
		this.loader = loader;
		this.flag = flag;
		// Only the first instance builds this culture. It copies the invariant culture but fixes
		// four decimal places and drops group separators and currency symbols, so 1234.5 in N
		// format gives 1234, the resource separator, then 5000.
		if (culture == null)
		{
			culture = new System.Globalization.CultureInfo(System.Globalization.CultureInfo.InvariantCulture.Name);
			culture.NumberFormat.CurrencyDecimalDigits = 4;
			culture.NumberFormat.CurrencyDecimalSeparator = StringResources.acq(-798637372);
			culture.NumberFormat.CurrencyGroupSeparator = string.Empty;
			culture.NumberFormat.CurrencySymbol = string.Empty;
			culture.NumberFormat.NumberDecimalDigits = 4;
			culture.NumberFormat.NumberDecimalSeparator = StringResources.acq(-798637372);
			culture.NumberFormat.NumberGroupSeparator = string.Empty;
		}
		stream.WriteByte((byte) 0);
		stream.WriteByte((byte) 0);
		stream.WriteByte((byte) 0);
		stream.WriteByte((byte) 0);
		// A null block is replaced by sixteen zero bytes, so both block positions are filled
		// before the name is written.
		if (firstBlock == null)
		{
			Write(new byte[16]);
		}
		else
		{
			Write(firstBlock);
		}
		if (secondBlock == null)
		{
			Write(new byte[16]);
		}
		else
		{
			Write(secondBlock);
		}
		Write(name);
	}
}
