/*
 * An otherwise empty Windows Forms window. Its designer setup creates the component container,
 * scales by font and takes its title from a resource string.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

sealed class ReportForm : Form
{
    #region Inicializace
    public ReportForm()
    {
        this.InitializeComponent();
    }
    protected override void Dispose(Boolean disposing)
    {
        if (disposing && (this.components != null))
            this.components.Dispose();

        base.Dispose(disposing);
    }
    #endregion

    private IContainer components;

    #region Windows Form Designer generated code
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Text = StringResources.acq(-798628547);
    }
    #endregion
}
