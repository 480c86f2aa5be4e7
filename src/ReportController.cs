/*
 * Holds the working state of one report controller: the context, a time slot, and the period,
 * aging and receivables tables, each paired with an IsNull flag. It also keeps dates, thresholds,
 * a document count, a period schedule, a slot list, a filter string and a nested ReportState. The
 * constructor runs SetProvider and then ResetLoads.
 */
using System;
using System.Collections.Generic;
using System.Data;

internal sealed partial class ReportController
{
    #region Variables

    private DocumentType m_DocumentType;
    private TimeSlot m_TimeSlot;
    private AppContext m_Provider;
    /// <summary>
    /// DataTable fields sit next to bool IsNull fields of the same prefix for period, aging and
    /// receivables.
    /// </summary>
    private DataTable m_PeriodTab;
    private bool m_PeriodIsNull;
    private DateTime m_PeriodStart;
    private DateTime m_PeriodEnd;
    private bool m_AgingSkipSent;
    private bool m_SpMod;
    private DataTable m_AgingTab;
    private bool m_AgingIsNull;
    private bool m_ShowZeroBalances;
    private DateTime m_ReceivablesDate;
    private decimal m_ReceivablesMinimum;
    private DataTable m_ReceivablesTab;
    private bool m_ReceivablesIsNull;
    private bool m_CenoveVazbyIsNull;
    private DateTime m_AgingDate;
    private decimal m_AgingThreshold;
    private int m_PocetDokladu;
    private PeriodSchedule m_PeriodSchedule;
    private List<TimeSlot> m_TimeSlots;
    private string m_Filter;
    /// <summary>
    /// Created by the field initializer, which runs before the constructor body, so SetProvider and
    /// ResetLoads already see a non-null state object.
    /// </summary>
    private ReportState m_State = new ReportState();

    #endregion

    #region Konstruktor

    /// <summary>
    /// SetProvider receives the context first, then ResetLoads runs, and that order is kept here.
    /// </summary>
    public ReportController(AppContext goSite)
    {
        SetProvider(goSite);
        ResetLoads();
    }

    #endregion

    /// <summary>
    /// Nested state record with a kind, a title, an active flag and twenty-three text slots, all
    /// private fields.
    /// </summary>
    private sealed class ReportState
    {
        private ReportStateKind m_Kind;
        private string m_Title;
        private bool m_IsActive;
        private string m_Text01;
        private string m_Text02;
        private string m_Text03;
        private string m_Text04;
        private string m_Text05;
        private string m_Text06;
        private string m_Text07;
        private string m_Text08;
        private string m_Text09;
        private string m_Text10;
        private string m_Text11;
        private string m_Text12;
        private string m_Text13;
        private string m_Text14;
        private string m_Text15;
        private string m_Text16;
        private string m_Text17;
        private string m_Text18;
        private string m_Text19;
        private string m_Text20;
        private string m_Text21;
        private string m_Text22;
        private string m_Text23;
    }
}
