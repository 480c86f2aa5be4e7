/*
 * Borderless, centred status window kept out of the taskbar, showing a message label and a link.
 * Setting Message pumps the message loop so the text repaints during long work. Clicking the link
 * sets the context's cancel flag, which DocumentListLoader polls through GetIsCancelDownload.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

internal sealed class StatusForm : Form
{

    #region Variables

    private AppContext m_Provider;

    private IContainer components = null;
    private Panel panelProcess;
    private Label lblInfo;
    private LinkLabel linkHideFrmSyn;

    #endregion

    #region Konstruktor

    public StatusForm(AppContext goSite)
    {
        // Form
        InitializeComponent();

        // start
        Provider(goSite);
    }

    #endregion

    #region Vlastnosti

    public AppContext Provider() { return m_Provider; }
    public void Provider(AppContext value) { m_Provider = value; }

    public string Message() { return lblInfo.Text; }
    /// <summary>
    /// DoEvents lets the label repaint while the caller's loop keeps the UI thread busy.
    /// </summary>
    public void Message(string value) { lblInfo.Text = value; Application.DoEvents(); }

    public Label InfoLabel() { return lblInfo; }

    public bool LinkVisible() { return this.linkHideFrmSyn.Visible; }
    public void LinkVisible(bool value) { linkHideFrmSyn.Visible = value; }

    #endregion

    #region Metody

    private void linkHideFrmSyn_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        // Only sets the cancel flag and does not close or hide the form.
        Provider().SetIsCancelDownload(true);
    }

    /// <summary>
    /// The panel is hidden in InitializeComponent and becomes visible only once the form is first
    /// shown.
    /// </summary>
    private void WofoSplashForm_Shown(object sender, EventArgs e)
    {
        // Visible
        this.panelProcess.Visible = true;
        this.linkHideFrmSyn.Visible = this.LinkVisible();
        Application.DoEvents();
    }

    /// <summary>
    /// A run on another thread shows and hides the loader; the window is changed on the thread
    /// that made it.
    /// </summary>
    protected override void SetVisibleCore(bool value)
    {
        // Before the handle exists, there is no window thread to marshal to, so the call runs
        // directly.
        if (IsHandleCreated && InvokeRequired)
        {
            Invoke(new Action(() => base.SetVisibleCore(value)));
            return;
        }
        base.SetVisibleCore(value);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            this.components.Dispose();
        }
        // base
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatusForm));
        this.panelProcess = new System.Windows.Forms.Panel();
        this.linkHideFrmSyn = new System.Windows.Forms.LinkLabel();
        this.lblInfo = new System.Windows.Forms.Label();
        this.panelProcess.SuspendLayout();
        this.SuspendLayout();
        // 
        // panelProcess
        // 
        this.panelProcess.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.panelProcess.Controls.Add(this.linkHideFrmSyn);
        this.panelProcess.Controls.Add(this.lblInfo);
        this.panelProcess.Dock = System.Windows.Forms.DockStyle.Fill;
        this.panelProcess.Location = new System.Drawing.Point(0, 0);
        this.panelProcess.Name = "panelProcess";
        this.panelProcess.Size = new System.Drawing.Size(379, 81);
        this.panelProcess.TabIndex = 0;
        this.panelProcess.Visible = false;
        // 
        // linkHideFrmSyn
        // 
        this.linkHideFrmSyn.AutoSize = true;
        this.linkHideFrmSyn.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
        this.linkHideFrmSyn.Location = new System.Drawing.Point(159, 54);
        this.linkHideFrmSyn.Name = "linkHideFrmSyn";
        this.linkHideFrmSyn.Size = new System.Drawing.Size(55, 15);
        this.linkHideFrmSyn.TabIndex = 1;
        this.linkHideFrmSyn.TabStop = true;
        this.linkHideFrmSyn.Text = "Skrýt krok";
        this.linkHideFrmSyn.Visible = false;
        this.linkHideFrmSyn.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkHideFrmSyn_LinkClicked);
        // 
        // lblInfo
        // 
        this.lblInfo.Location = new System.Drawing.Point(3, 32);
        this.lblInfo.Name = "lblInfo";
        this.lblInfo.Size = new System.Drawing.Size(370, 17);
        this.lblInfo.TabIndex = 0;
        this.lblInfo.Text = "label1";
        this.lblInfo.TextAlign = System.Drawing.ContentAlignment.TopCenter;
        // 
        // WofoSplashForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.White;
        this.ClientSize = new System.Drawing.Size(379, 81);
        this.ControlBox = false;
        this.Controls.Add(this.panelProcess);
        this.Font = new System.Drawing.Font("Verdana", 9F);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.Name = "WofoSplashForm";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "WofoSplashForm";
        this.Shown += new System.EventHandler(this.WofoSplashForm_Shown);
        this.panelProcess.ResumeLayout(false);
        this.panelProcess.PerformLayout();
        this.ResumeLayout(false);

    }
    #endregion

}
