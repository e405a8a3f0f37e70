/*
 * Snapshots page size, margins, offset, orientation and multiple-page settings into read-only
 * fields, taking them either from a PageReader or from a revision accessor plus document settings.
 */
using ZenbeMex;
using ZenbeMex.Settings;
using System;

internal sealed class PageLayoutHelper
{
    private readonly int pageWidth;
    private readonly int pageHeight;
    private readonly int topMargin;
    private readonly int bottomMargin;
    private readonly int offset;
    private readonly bool multiplePagesEnabled;
    private readonly bool extraFlag;
    private readonly MultiplePagesType multiplePagesType;
    private readonly Orientation orientation;
    private readonly bool isSameOrientation;
    private readonly bool splitPageBreak;
    internal PageLayoutHelper(PageReader reader)
    {
        pageWidth = reader.cljp();
        pageHeight = reader.cljq();
        // Margins are stored as absolute values, so a reading of -1440 is kept as 1440.
        topMargin = Math.Abs(reader.cljr());
        bottomMargin = Math.Abs(reader.cljs());
        offset = reader.cljt();
        multiplePagesType = reader.cljw();
        splitPageBreak = reader.cljz();
        orientation = reader.cljx();
        isSameOrientation = reader.cljy();
        multiplePagesEnabled = reader.clju();
        extraFlag = reader.cljv();
    }
    /// <summary>
    /// Reads page properties by numeric key through dlgz and casts each result; the multiple-page
    /// and split settings come from info instead.
    /// </summary>
    internal PageLayoutHelper(IRevisionAccessor proc, DocumentSettingsState info, Orientation orient)
    {
        pageWidth = (int)proc.dlgz(2280);
        pageHeight = (int)proc.dlgz(2290);
        topMargin = Math.Abs((int)proc.dlgz(2300));
        bottomMargin = Math.Abs((int)proc.dlgz(2310));
        offset = (int)proc.dlgz(2312);
        multiplePagesType = info.MultiplePagesType;
        splitPageBreak = info.SplitPageBreakAndParagraphMark;
        orientation = (Orientation)proc.dlgz(2210);
        // Compares the page's orientation with orient, so a page whose orientation differs from
        // orient gives false.
        isSameOrientation = orientation == orient;
        multiplePagesEnabled = info.MultiplePagesEnabled;
        extraFlag = (bool)proc.dlgz(2410);
    }
}
