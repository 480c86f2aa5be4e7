using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// A line or frame between parts of a dialog, drawn in a light and a dark colour.
/// </summary>
internal sealed class SeparatorLine : Control
{
    public BorderKind bgg { get; set; }
    public FlatKind bgh { get; set; }
    public Color bgi { get; set; }
    public Color bgj { get; set; }
}
