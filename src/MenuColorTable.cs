/*
 * Supplies fixed colours for tool strip and menu drawing through ProfessionalColorTable overrides.
 * Selected buttons use one flat blue, pressed buttons use a lighter blue, and drop-downs and
 * pressed menu items use SteelBlue. Separators use a near-white colour.
 */
using System.Drawing;
using System.Windows.Forms;

internal sealed class MenuColorTable : ProfessionalColorTable
{
    public override Color ButtonSelectedGradientBegin
    {
        get
        {
            // All four selected-button colours are identical, so hovering shows a flat fill with a
            // matching border and no visible gradient.
            return Color.FromArgb(109, 158, 199);
        }
    }

    public override Color ButtonSelectedGradientMiddle
    {
        get
        {
            return Color.FromArgb(109, 158, 199);
        }
    }

    public override Color ButtonSelectedGradientEnd
    {
        get
        {
            return Color.FromArgb(109, 158, 199);
        }
    }

    public override Color ButtonSelectedBorder
    {
        get
        {
            return Color.FromArgb(109, 158, 199);
        }
    }

    public override Color ButtonPressedGradientBegin
    {
        get
        {
            return Color.FromArgb(158, 191, 218);
        }
    }

    public override Color ButtonPressedGradientEnd
    {
        get
        {
            return Color.FromArgb(158, 191, 218);
        }
    }

    public override Color ToolStripDropDownBackground
    {
        get
        {
            return Color.SteelBlue;
        }
    }

    public override Color MenuItemSelected
    {
        get
        {
            // Menu item hover and border both reuse ButtonSelectedBorder, so changing that one
            // value recolours buttons and menu items together.
            return this.ButtonSelectedBorder;
        }
    }

    public override Color MenuItemBorder
    {
        get
        {
            return this.ButtonSelectedBorder;
        }
    }

    public override Color MenuItemPressedGradientBegin
    {
        get
        {
            return Color.SteelBlue;
        }
    }

    public override Color MenuItemPressedGradientMiddle
    {
        get
        {
            return Color.SteelBlue;
        }
    }

    public override Color MenuItemPressedGradientEnd
    {
        get
        {
            return Color.SteelBlue;
        }
    }

    public override Color SeparatorDark
    {
        get
        {
            // The dark and light separator colours are the same, so a separator draws as one flat
            // line instead of an embossed pair.
            return Color.FromArgb(248, 248, 248);
        }
    }

    public override Color SeparatorLight
    {
        get
        {
            return Color.FromArgb(248, 248, 248);
        }
    }
}
