/*
 * A date picker that can show an empty state, marked by MinimumDateTime. Clearing, through
 * SetValueOrEmpty with MinimumDateTime or the Delete key, saves the current Format and
 * CustomFormat and switches to a custom format taken from resources. Setting a real date, closing
 * the drop-down with no mouse button held, or pressing any other key restores the saved formats.
 * The nullable flag records which state is active, and GetValueOrEmpty reports MinimumDateTime
 * while it is set.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

sealed class NullableDatePicker : DateTimePicker
{
    #region Inicializace
    public NullableDatePicker()
    {
    }
    #endregion
    #region Public metody
    public override String ToString()
    {
        return this.GetValueOrEmpty().ToString();
    }
    public DateTime GetValueOrEmpty()
    {
        if (this.nullable)
            return MinimumDateTime;
        return this.Value;
    }
    public void SetValueOrEmpty(DateTime value)
    {
        // Value is set to today before either branch, so an empty picker still holds today's date
        // behind the custom format.
        DateTime today = DateTime.Now.Date;

        this.Value = today;

        if (value == MinimumDateTime)
        {
            // Formats are saved only on the first clear, so a second clear never overwrites them
            // with the empty format.
            if (!this.nullable)
            {
                this.format = this.Format;
                this.formatovaciRetezec = this.CustomFormat;
                this.nullable = true;
            }
            this.Format = DateTimePickerFormat.Custom;
            this.CustomFormat = StringResources.acq(-798634468);
        }
        else
        {
            if (this.nullable)
            {
                this.Format = this.format;
                this.CustomFormat = this.formatovaciRetezec;
                this.nullable = false;
            }
            this.Value = value;
        }
    }
    protected override void OnCloseUp(EventArgs eventargs)
    {
        // If a mouse button is still down when the drop-down closes, the picker stays empty.
        if (Control.MouseButtons == MouseButtons.None)
        {
            if (this.nullable)
            {
                this.Format = this.format;
                this.CustomFormat = this.formatovaciRetezec;
                this.nullable = false;
            }
        }

        base.OnCloseUp(eventargs);
    }
    protected override void OnKeyDown(KeyEventArgs keyeventargs)
    {
        // The base handler runs first; then Delete clears the picker, and any other key brings
        // back the stored date format.
        base.OnKeyDown(keyeventargs);
        if (keyeventargs.KeyCode == Keys.Delete)
        {
            this.SetValueOrEmpty(MinimumDateTime);
        }
        else
        {

            if (this.nullable)
            {
                this.Format = this.format;
                this.CustomFormat = this.formatovaciRetezec;
                this.nullable = false;
            }
        }
    }
    #endregion

    protected override void Dispose(Boolean disposing)
    {
        if (disposing && (this.components != null))
            this.components.Dispose();

        base.Dispose(disposing);
    }

    private IContainer components;

    private DateTimePickerFormat format = DateTimePickerFormat.Long;
    private String formatovaciRetezec;
    private Boolean nullable = false;
}
