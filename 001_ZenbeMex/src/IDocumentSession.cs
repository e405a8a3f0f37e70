/*
 * Describes a disposable document session. It has getter and setter pairs for title, visibility,
 * layout, style, font, border, shading, header, footer, counts and settings, state queries that
 * are read-only, anchor navigation, Refresh, Flush, and many event registrations. Property change
 * notifications are registered through the On...Changed methods. Lifecycle, access, notification,
 * span, range and item events use Add and Remove pairs. The session is IDisposable, so whoever
 * creates one should dispose it, for example with a using block.
 */
using System;
using System.ComponentModel;

internal interface IDocumentSession : IDisposable
{
    CursorImage GetOptions();

    void SetOptions(CursorImage value);

    string GetTitle();

    void SetTitle(string value);

    /// <summary>
    /// IsReadOnly and IsLocked have no setters. A lock change is reported through OnLockedChanged,
    /// but read-only state has no change event.
    /// </summary>
    bool IsReadOnly();

    bool IsVisible();

    void SetVisible(bool value);

    bool IsLocked();

    /// <summary>
    /// The cursor can only be read here; changes to it are reported through OnCursorChanged.
    /// </summary>
    INativeHandleHolder GetCursor();

    ResultKind GetLayout();

    void SetLayout(ResultKind value);

    BorderStyle GetStyle();

    void SetStyle(BorderStyle value);

    Rectangle2 GetFont();

    void SetFont(Rectangle2 value);

    AnchorRef GetBorder();

    void SetBorder(AnchorRef value);

    IndexPair GetShading();

    void SetShading(IndexPair value);

    int GetPageCount();

    void SetPageCount(int value);

    int GetLineCount();

    void SetLineCount(int value);

    int GetColumnCount();

    void SetColumnCount(int value);

    int GetRowCount();

    void SetRowCount(int value);

    Rectangle2 GetHeader();

    void SetHeader(Rectangle2 value);

    IndexPair GetFooter();

    void SetFooter(IndexPair value);

    /// <summary>
    /// Margins have no setter: the returned IChartDataSession is the only way to reach them, and
    /// OnMarginsChanged reports changes.
    /// </summary>
    IChartDataSession GetMargins();

    ColorValue3 GetSettings();

    void SetSettings(ColorValue3 value);

    bool IsDirty();

    void SetDirty(bool value);

    void Refresh();

    void Flush();

    /// <summary>
    /// Both anchor methods take and return an AnchorRef, so each result can be passed back in to
    /// keep stepping in one direction.
    /// </summary>
    AnchorRef GetNextAnchor(AnchorRef anchor);

    AnchorRef GetPreviousAnchor(AnchorRef anchor);

    void AddOpenedHandler(EventHandler<EventArgs> handler);

    void RemoveOpenedHandler(EventHandler<EventArgs> handler);

    void AddClosedHandler(EventHandler<EventArgs> handler);

    void RemoveClosedHandler(EventHandler<EventArgs> handler);

    /// <summary>
    /// Closing handlers receive CancelEventArgs and can set its Cancel flag; what the session does
    /// with that flag is up to the implementation.
    /// </summary>
    void AddClosingHandler(EventHandler<CancelEventArgs> handler);

    void RemoveClosingHandler(EventHandler<CancelEventArgs> handler);

    /// <summary>
    /// These On...Changed methods take a handler but have no matching removal member, so nothing in
    /// this interface can unregister a handler added through them.
    /// </summary>
    void OnLockedChanged(EventHandler<EventArgs> handler);

    void OnDirtyChanged(EventHandler<EventArgs> handler);

    void OnCursorChanged(EventHandler<EventArgs> handler);

    void OnLayoutChanged(EventHandler<EventArgs> handler);

    void OnStyleChanged(EventHandler<EventArgs> handler);

    void OnFontChanged(EventHandler<EventArgs> handler);

    void OnHeaderChanged(EventHandler<EventArgs> handler);

    void OnBorderChanged(EventHandler<EventArgs> handler);

    void OnShadingChanged(EventHandler<EventArgs> handler);

    void OnFooterChanged(EventHandler<EventArgs> handler);

    void OnPageCountChanged(EventHandler<EventArgs> handler);

    void OnLineCountChanged(EventHandler<EventArgs> handler);

    void OnColumnCountChanged(EventHandler<EventArgs> handler);

    void OnRowCountChanged(EventHandler<EventArgs> handler);

    void OnMarginsChanged(EventHandler<EventArgs> handler);

    void OnSettingsChanged(EventHandler<EventArgs> handler);

    void AddAccessHandler(EventHandler<AccessFlagsEventArgs> handler);

    void RemoveAccessHandler(EventHandler<AccessFlagsEventArgs> handler);

    void AddNotificationHandler(EventHandler<bhl> handler);

    void RemoveNotificationHandler(EventHandler<bhl> handler);

    void AddAccessDeniedHandler(EventHandler<AccessFlagsEventArgs> handler);

    void RemoveAccessDeniedHandler(EventHandler<AccessFlagsEventArgs> handler);

    /// <summary>
    /// Refreshed and Flushed handlers can only be added; no removal members exist for them.
    /// </summary>
    void AddRefreshedHandler(EventHandler<EventArgs> handler);

    void AddFlushedHandler(EventHandler<EventArgs> handler);

    void AddActivatedHandler(EventHandler<EventArgs> handler);

    void RemoveActivatedHandler(EventHandler<EventArgs> handler);

    void AddSpanHandler(EventHandler<BoundedSpan> handler);

    void RemoveSpanHandler(EventHandler<BoundedSpan> handler);

    void AddSpanChangedHandler(EventHandler<BoundedSpan> handler);

    void RemoveSpanChangedHandler(EventHandler<BoundedSpan> handler);

    void AddRangeHandler(EventHandler<IndexRange2> handler);

    void RemoveRangeHandler(EventHandler<IndexRange2> handler);

    void AddItemHandler(EventHandler<eor> handler);

    void RemoveItemHandler(EventHandler<eor> handler);
}
