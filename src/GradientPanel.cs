/*
 * A panel whose whole client area is painted with a linear gradient from a start colour to an end
 * colour in a chosen direction. By default it runs sky blue to blue, horizontally.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

public sealed class GradientPanel : Panel
{
	// Methods
	public Color GetStartColor()
	{
		return this.startColor;
	}

	public void SetStartColor(Color value)
	{
		this.startColor = value;
	}

	public Color GetEndColor()
	{
		return this.endColor;
	}

	public void SetEndColor(Color value)
	{
		this.endColor = value;
	}

	public System.Drawing.Drawing2D.LinearGradientMode GetGradientMode()
	{
		return this.gradientMode;
	}

	public void SetGradientMode(System.Drawing.Drawing2D.LinearGradientMode value)
	{
		this.gradientMode = value;
	}

	/// <summary>
	/// The gradient is filled before base.OnPaint, so Paint handlers draw on top of it. The setters
	/// don't invalidate, so a colour or mode change shows only at the next repaint.
	/// </summary>
	protected override void OnPaint(PaintEventArgs e)
	{
		Graphics graph = e.Graphics;
		Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
		LinearGradientBrush brush = new LinearGradientBrush(rect, this.GetStartColor(), this.GetEndColor(), this.GetGradientMode());
		graph.FillRectangle(brush, rect);
		brush.Dispose();
		base.OnPaint(e);
	}

	// Fields
	private System.Drawing.Drawing2D.LinearGradientMode gradientMode;
	private Pen borderPen = new Pen(Color.Black);
	private Color startColor = Color.SkyBlue;
	private Color endColor = Color.Blue;
}
