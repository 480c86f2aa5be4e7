using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// A sunken line or frame between parts of a dialog: drawn in its dark colour, then in its light
/// colour one pixel lower and to the right.
/// </summary>
internal sealed class SeparatorLine : Control
{
    public BorderKind Border { get; set; }
    public FlatKind Flat { get; set; }
    public Color LightColor { get; set; }
    public Color DarkColor { get; set; }

    protected override void OnPaint(PaintEventArgs e)
    {
        using (Pen dark = new Pen(DarkColor))
        using (Pen light = new Pen(LightColor))
        {
            e.Graphics.DrawRectangle(dark, 0, 0, Width - 2, Height - 2);
            e.Graphics.DrawRectangle(light, 1, 1, Width - 2, Height - 2);
        }
        base.OnPaint(e);
    }
}
