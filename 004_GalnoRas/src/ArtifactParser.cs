/*
 * Turns a DraneZo artifact's content operators into a HeaderFooterChangeInfo made of single-row
 * text records plus their overall bounds. BuildTextRuns walks the operators in order and remembers
 * the latest font, shown text and text-matrix position; at each ET operator it builds a
 * TextSegmentItem from those values. Runs are buffered until the text accumulated so far equals
 * the current entry of the artifact's text split on CRLF. Then each buffered run becomes its own
 * ChangeSet record, with a layout from SetRowBounds. GetBounds unions all record styles, and
 * ParseArtifact wraps the whole build with logging.
 */
using GalnoRas.Comparison.Pdf.Settings;
using System;
using System.Collections.Generic;

internal static class ArtifactParser
{
    internal static HeaderFooterChangeInfo ParseArtifact(DraneZo.Artifact artifact)
    {
        try
        {
            return BuildTextRuns(artifact);
        }
        catch (Exception ex)
        {
            // Any failure during the build is logged with the original exception, and then an
            // InvalidDocumentException is thrown; it is created without the original, so callers
            // see only the log entry.
            string msg = ex.Message;
            Exception innerException = ex;
            LoggerHub.LogError(msg, innerException);
            throw new InvalidDocumentException();
        }
    }

    internal static HeaderFooterChangeInfo BuildTextRuns(DraneZo.Artifact artifact)
    {
        string[] lines = null;
        try
        {
            // The pattern "\r\n" has no regex metacharacters, so this splits on literal CR LF
            // pairs; if reading artifact.Text throws, the fallback below rebuilds the text from
            // the operators.
            lines = System.Text.RegularExpressions.Regex.Split(artifact.Text, "\r\n");
        }
        catch
        {
            // The fallback joins every text-show string with no separator, so it yields a single
            // entry unless one of the strings itself contains CR LF.
            lines = System.Text.RegularExpressions.Regex.Split(GetArtifactText(artifact), "\r\n");
        }

        // The font, text and matrix values persist across operators until the next operator
        // overwrites them. An ET with no new text-show before it therefore repeats the previous
        // text and position.
        int lineNumber = 0;
        StyleChangeBase area;
        List<StyleChangeBase> chars = new List<StyleChangeBase>();
        List<IRecordSet> areas = new List<IRecordSet>();
        string temp = string.Empty;
        double fontSize = 0;
        string fontName = string.Empty;
        double tmX = 0;
        double tmY = 0;
        System.Text.StringBuilder lineText = new System.Text.StringBuilder();
        foreach (DraneZo.Operator op in artifact.Contents)
        {
            if (op is DraneZo.Operators.ET)
            {
                // The run is built at ET from whatever values were last seen. tmX is passed
                // through Opacity and tmY through SetY, and these are the values SetRowBounds
                // later reads back with GetX and GetY.
                area = new TextSegmentItem(temp);
                area.Opacity(tmX);
                area.SetY(tmY);

                // A fresh ComparisonTextState is attached before the two casts to ITextRunFormat
                // that follow. Those casts rely on GetFormatting returning that ITextRunFormat
                // object.
                var textState = new ComparisonTextState();
                area.SetFormatting(textState);
                
                ((ITextRunFormat)area.GetFormatting()).FontName = fontName;
                ((ITextRunFormat)area.GetFormatting()).FontSize = (float)fontSize;
                lineText.Append(temp);

                chars.Add(area);
                // Example: runs "Page " and "1" with lines[0] equal to "Page 1". After the first
                // ET, lineText is "Page " and nothing is flushed; after the second it is "Page 1",
                // so both runs become two separate records and lineNumber moves on. The length
                // check stops matching once every split entry has been used.
                if (lineNumber < lines.Length && lineText.ToString().Equals(lines[lineNumber]))
                {
                    foreach (var item in chars)
                    {
                        ChangeSet changeSet = new ChangeSet();
                        changeSet.SetRows(new List<StyleChangeBase>());
                        changeSet.SetRoot(Alignment3.Justify);
                        IRecordSet record = changeSet;
                        record.Rows().Add(item);
                        SetRowBounds(record);
                        areas.Add(record);
                    }
                    lineNumber++;
                    chars = new List<StyleChangeBase>();
                }
            }
            else if (op is DraneZo.Operators.SelectFont selectFont)
            {
                fontSize = selectFont.Size;
                fontName = selectFont.Name;
            }
            else if (op is DraneZo.Operators.TextShowOperator tso)
            {
                temp = tso.Text;
            }
            else if (op is DraneZo.Operators.SetTextMatrix setTextMatrix)
            {
                tmX = setTextMatrix.Matrix.E;
                tmY = setTextMatrix.Matrix.F;
            }
        }

        // Runs buffered after the last match are still turned into records, so no shown text is
        // dropped when the split text does not line up.
        if (chars.Count > 0)
        {
            foreach (var item in chars)
            {
                ChangeSet changeSet = new ChangeSet();
                changeSet.SetRows(new List<StyleChangeBase>());
                changeSet.SetRoot(Alignment3.Justify);
                IRecordSet record = changeSet;
                record.Rows().Add(item);
                SetRowBounds(record);
                areas.Add(record);
            }
        }

        // GetBounds returns null when no ET was seen, so the result then carries a null rectangle.
        ShapeStyleBase rc = GetBounds(areas);
        return new HeaderFooterChangeInfo(areas, rc);
    }

    private static string GetArtifactText(DraneZo.Artifact a)
    {
        string sText = string.Empty;
        foreach (DraneZo.Operator op in a.Contents)
        {
            DraneZo.Operators.TextShowOperator tsOp = op as DraneZo.Operators.TextShowOperator;
            if (tsOp != null)
            {
                sText += tsOp.Text;
            }
        }
        return sText;
    }

    /// <summary>
    /// Starts from the first record's style values and widens them with every record. The quad's
    /// first point is dropped 3 units below the lowest bottom and its fourth point raised 3 units
    /// above the highest top.
    /// </summary>
    private static ShapeStyleBase GetBounds(IList<IRecordSet> areas)
    {
        if (areas.Count > 0)
        {
            double minLeft = areas[0].GetStyle().FillColor().Width();
            double minBottom = areas[0].GetStyle().LineColor().Height();
            double maxRight = areas[0].GetStyle().TextColor().Width();
            double maxUp = areas[0].GetStyle().ShadowColor().Height();
            foreach (IRecordSet a in areas)
            {
                if (a.GetStyle().FillColor().Width() < minLeft)
                {
                    minLeft = a.GetStyle().FillColor().Width();
                }
                if (a.GetStyle().TextColor().Width() > maxRight)
                {
                    maxRight = a.GetStyle().TextColor().Width();
                }
                if (a.GetStyle().FillColor().Height() < minBottom)
                {
                    minBottom = a.GetStyle().FillColor().Height();
                }
                if (a.GetStyle().ShadowColor().Height() > maxUp)
                {
                    maxUp = a.GetStyle().ShadowColor().Height();
                }
            }

            return new Quad(new PathPoint(minLeft, minBottom - 3), new PathPoint(maxRight, maxUp), new PathPoint(maxRight, minBottom), new PathPoint(minLeft, maxUp + 3), false);
        }
        else
        {
            return null;
        }
    }

    private static void SetRowBounds(IRecordSet m)
    {
        // Each record built above holds exactly one row, so here the quad collapses to that row's
        // x. Example: one run at (10, 700) with font size 12 gives corners (10,700), (10,712),
        // (10,700), (10,712). The top uses the largest font size, because GetY marks the baseline
        // side of the run.
        if (m.Rows().Count > 0)
        {
            double minBottom = m.Rows()[0].GetY();
            double minLeft = m.Rows()[0].GetX();
            double maxUp = m.Rows()[0].GetY();
            double maxRight = m.Rows()[0].GetX();
            double maxFontSize = ((ITextRunFormat)m.Rows()[0].GetFormatting()).FontSize;
            foreach (StyleChangeBase ta in m.Rows())
            {
                if (ta.GetY() > maxUp)
                {
                    maxUp = ta.GetY();
                }
                if (ta.GetY() < minBottom)
                {
                    minBottom = ta.GetY();
                }
                if (ta.GetX() > maxRight)
                {
                    maxRight = ta.GetX();
                }
                if (ta.GetX() < minLeft)
                {
                    minLeft = ta.GetX();
                }
                if (((ITextRunFormat)ta.GetFormatting()).FontSize > maxFontSize)
                {
                    maxFontSize = ((ITextRunFormat)ta.GetFormatting()).FontSize;
                }
            }
            ((ChangeElement)m).SetLayout(new Quad(new PathPoint(minLeft, minBottom), new PathPoint(maxRight, maxUp + maxFontSize), new PathPoint(maxRight, minBottom), new PathPoint(minLeft, maxUp + maxFontSize), false));
        }
    }
}
