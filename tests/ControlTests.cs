/*
 * Drives three custom WinForms controls without showing a form: a date picker that can be emptied,
 * a tab control that can block user tab changes, and a panel that paints a gradient. Protected
 * handlers are invoked through one reflection helper, so the tests run the controls' overrides
 * directly rather than simulated input.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public class ControlTests
{
    /// <summary>
    /// Finds a non-public instance method by name and invokes it with one argument. If the name is
    /// not found, GetMethod returns null and the call throws, so renaming an override breaks these
    /// tests.
    /// </summary>
    private static void CallProtected(object target, string method, object argument)
    {
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new[] { argument });
    }

    [Fact]
    public void NullableDatePickerEmptiesOnDeleteAndAnotherKeyRestoresIt()
    {
        using (NullableDatePicker picker = new NullableDatePicker())
        {
            picker.Format = DateTimePickerFormat.Short;
            picker.SetValueOrEmpty(new DateTime(2024, 5, 17));
            Assert.Equal(new DateTime(2024, 5, 17), picker.GetValueOrEmpty());

            // Delete empties the picker. Its value then reads as the control's minimum date, and
            // the format switches to Custom, using the resource text as the custom format.
            CallProtected(picker, "OnKeyDown", new KeyEventArgs(Keys.Delete));
            Assert.Equal(DateTimePicker.MinimumDateTime, picker.GetValueOrEmpty());
            Assert.Equal(DateTimePickerFormat.Custom, picker.Format);
            Assert.Equal(StringResources.acq(-798634468), picker.CustomFormat);

            // A second Delete on an empty picker keeps it empty. Any other key restores it with
            // today's date and brings back the Short format that was set before it was emptied.
            CallProtected(picker, "OnKeyDown", new KeyEventArgs(Keys.Delete));
            CallProtected(picker, "OnKeyDown", new KeyEventArgs(Keys.Up));
            Assert.Equal(DateTime.Now.Date, picker.GetValueOrEmpty());
            Assert.Equal(DateTimePickerFormat.Short, picker.Format);
        }
    }

    [Fact]
    public void GuardedTabControlCancelsTheUsersSwitchAndLetsCodeSwitch()
    {
        using (GuardedTabControl tabs = new GuardedTabControl())
        {
            tabs.TabPages.Add(new TabPage("first"));
            tabs.TabPages.Add(new TabPage("second"));
            tabs.SetSelectionEnabled(false);

            // The event starts uncancelled, so Cancel being true afterwards can only come from
            // HandleSelecting while selection is disabled.
            TabControlCancelEventArgs byUser = new TabControlCancelEventArgs(tabs.TabPages[1], 1, false, TabControlAction.Selecting);
            tabs.HandleSelecting(tabs, byUser);
            Assert.True(byUser.Cancel);

            // Switching tabs from code through SetSelectedIndex and SetSelectedTab is expected to
            // work even while user switches are blocked.
            tabs.SetSelectedIndex(1);
            Assert.Equal(1, tabs.GetSelectedIndex());
            tabs.SetSelectedTab(tabs.TabPages[0]);
            Assert.Same(tabs.TabPages[0], tabs.GetSelectedTab());

            tabs.SetSelectionEnabled(true);
            TabControlCancelEventArgs allowed = new TabControlCancelEventArgs(tabs.TabPages[1], 1, false, TabControlAction.Selecting);
            tabs.HandleSelecting(tabs, allowed);
            Assert.False(allowed.Cancel);
        }
    }

    [Fact]
    public void GradientPanelPaintsFromItsStartColourToItsEndColour()
    {
        using (GradientPanel panel = new GradientPanel())
        using (Bitmap bitmap = new Bitmap(100, 10))
        using (Graphics graphics = Graphics.FromImage(bitmap))
        {
            panel.Size = new Size(100, 10);
            panel.SetStartColor(Color.Red);
            panel.SetEndColor(Color.Blue);
            panel.SetGradientMode(LinearGradientMode.Horizontal);
            // Paints onto a Graphics backed by the bitmap. The pixel checks use loose thresholds
            // because the colours blend across the width, so only mostly red at the left and
            // mostly blue at the right is asserted.
            CallProtected(panel, "OnPaint", new PaintEventArgs(graphics, new Rectangle(0, 0, 100, 10)));

            Color left = bitmap.GetPixel(1, 5);
            Color right = bitmap.GetPixel(98, 5);
            Assert.True(left.R > 200 && left.B < 50, left.ToString());
            Assert.True(right.B > 200 && right.R < 50, right.ToString());
        }
    }
}
