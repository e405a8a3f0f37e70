/*
 * Breaks a math paragraph into rows no wider than pageWidth. Wrap first splits the children at
 * NoOpContainer items and wraps each segment with its own instance. Otherwise WrapLine walks the
 * children and feeds each piece through LayoutItem into the pending queue, which Flush hands to
 * currentLine while lineWidth tracks the used width and StartNewLine opens the next row in lines.
 * If a piece overflows while canRestart is set, Restart rebuilds everything and lays the children
 * out once more with indent 0. The finished rows are aligned and replace the paragraph's children.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class MathLineWrapper
{
    private MathLineWrapper(float pageWidth)
    {
        this.pageWidth = pageWidth;
    }

    internal static void Wrap(FormFieldBase main, float pageWidth)
    {
        // A new instance per call keeps row state and the single restart from carrying over, and
        // main's children are changed in place.
        MathLineWrapper wrapper = new MathLineWrapper(pageWidth);
        if (MathLineWrapper.HasBreakContainer(main))
        {
            wrapper.WrapByBreaks(main);
            return;
        }
        wrapper.WrapLine(main);
    }

    private void WrapByBreaks(FormFieldBase d)
    {
        ZenbeMex.Math.OfficeMath math = d.bcqy();
        MathContext buildersFactory = d.bcrc();
        MathArrayNode innerLine = new MathArrayNode(buildersFactory, math);
        FormFieldBase line = new FormFieldBase(buildersFactory, math);
        innerLine.AddElement(line);
        // Each NoOpContainer closes the current segment and is dropped, while other children join
        // the open segment. So [a, b, break, c] yields rows [a b] and [c], and a trailing break
        // leaves an empty last row. Each segment is wrapped by a separate instance, so it gets its
        // own indent and restart.
        foreach (FormFieldBase obj in d.bcqt())
        {
            if (obj is NoOpContainer)
            {
                new MathLineWrapper(this.pageWidth).WrapLine(line);
                line = new FormFieldBase(buildersFactory, math);
                innerLine.AddElement(line);
            }
            else
            {
                line.aclu(obj);
            }
        }
        new MathLineWrapper(this.pageWidth).WrapLine(line);
        // Children are replaced only after the loop, which still reads them.
        d.bcqt().Clear();
        d.bcqt().Add(innerLine);
    }

    private void WrapLine(FormFieldBase d)
    {
        if (!this.NeedsWrapping(d))
        {
            return;
        }
        // root is kept for Restart, which rebuilds the rows from it.
        this.root = d;
        MathContext d2 = d.bcrc();
        this.CreateLines(d, d2);
        // Order matters. Rows must exist before layout reads lines.GetLastItem(), and FinishLines
        // places whatever is still pending. AlignLines reads d's first child, so it has to run
        // before the children are cleared.
        this.LayoutChildren(d, true);
        this.FinishLines(this.lines);
        this.AlignLines(d);
        d.bcqt().Clear();
        d.bcqt().Add(this.lines);
    }

    private void CreateLines(FormFieldBase d, MathContext e)
    {
        ZenbeMex.Math.OfficeMath math = d.bcqy();
        this.lines = new MathArrayNode(e, math);
        FormFieldBase line = new FormFieldBase(e, math);
        this.ComputeIndent(d);
        // indent is negative when operatorWidth exceeds the converted value. The first row gets at
        // least 0, but the field keeps the negative value, which AdjustOperatorLines tests.
        line.bcqr(Math.Max(this.indent, 0f));
        this.lines.AddElement(line);
    }

    private void LayoutChildren(FormFieldBase d, bool e)
    {
        for (int i = 0; i < d.bcqt().Count; i++)
        {
            // After a restart the restartable pass (e true) stops here, because Restart has
            // already laid out every child again with e false.
            if (e && !this.canRestart)
            {
                break;
            }
            // bcpx runs on each child before it is split and placed.
            d.bcqt()[i].bcpx();
            foreach (FormFieldBase d2 in MathLineWrapper.SplitByBreakText(d.bcqt()[i], d.bcrc()))
            {
                this.LayoutItem(d2, e);
            }
        }
    }

    private static FormFieldBase[] SplitByBreakText(FormFieldBase d, MathContext e)
    {
        MathTextLayout text = d as MathTextLayout;
        // Anything other than a text containing the break string is returned as a single item.
        if (text == null || !text.GetText().Contains(StringTable.cgza(1247152097)))
        {
            return new FormFieldBase[]
            {
                d
            };
        }
        string[] array = text.GetText().Split(new string[]
        {
            StringTable.cgza(1247152097)
        }, StringSplitOptions.None);
        List<string> list = new List<string>();
        bool flag;
        bool flag2 = false;
        // Each break string becomes exactly one item, and each non-empty run between breaks
        // becomes one item. An empty piece stands for the break next to it, and a trailing empty
        // piece is dropped. With S as the break, aSb gives a, S, b; aS gives a, S; SS gives S, S;
        // and Sa gives S, a.
        for (int i = 0; i < array.Length; i++)
        {
            string part = array[i];
            flag = string.IsNullOrEmpty(part);
            if (i > 0 && !flag2)
            {
                list.Add(StringTable.cgza(1247152097));
            }
            if (i != array.Length - 1 || !flag)
            {
                list.Add(flag ? StringTable.cgza(1247152097) : part);
            }
            flag2 = flag;
        }
        FormFieldBase[] array2 = new FormFieldBase[list.Count];
        for (int j = 0; j < list.Count; j++)
        {
            array2[j] = MathLineWrapper.CreateText(list[j], d, e);
        }
        return array2;
    }

    private void AlignLines(FormFieldBase d)
    {
        this.ShiftLines(d);
        // num is the doso value of the paragraph's font size measure divided by 12, minus 1. A
        // value of 12 gives 0 and 18 gives 0.5, and num scales what abkg receives.
        float num = (float)UnitConverter4.doso((double)d.bcry().ParentParagraph.fhli(MeasureUnit2.FontSize).cgid()) / 12f - 1f;
        this.lines.abkg((float)MathLayoutHelper.ScaleForSize(d.bcqt()[0].bcsd().bcqz()) * num);
        this.AdjustOperatorLines();
    }

    private void AdjustOperatorLines()
    {
        for (int i = 0; i < this.lines.bcqt().Count; i++)
        {
            FormFieldBase line = this.lines.GetItemAt(i);
            if (line.bcqt().Count != 0)
            {
                MathTextLayout text = line.bcqt()[0] as MathTextLayout;
                // Only rows whose first child is a text starting with a character that entf
                // accepts, other than '/', are adjusted.
                if (text != null && !string.IsNullOrEmpty(text.GetText()) && text.GetText()[0] != '/')
                {
                    if (GlyphClassifier.entf(text.GetText()[0]))
                    {
                        RectangleF rectangleF = text.bcsb();
                        // The rectangle is moved right and narrowed by operatorWidth: X 10 and
                        // width 50 with operatorWidth 8 give X 18 and width 42.
                        float x = rectangleF.X + this.operatorWidth;
                        rectangleF = text.bcsb();
                        float y = rectangleF.Y;
                        rectangleF = text.bcsb();
                        float width = rectangleF.Width - this.operatorWidth;
                        rectangleF = text.bcsb();
                        RectangleF rect;
                        rect = new RectangleF(x, y, width, rectangleF.Height);
                        // A transform is created first so that Translate has a matrix to act on.
                        if (text.bcqs().aifb() == null)
                        {
                            text.bcqs().aifb(new AffineMatrix());
                        }
                        // lineWidth here is whatever the layout left behind, so every row is
                        // tested against the final row's width.
                        if (this.indent < 0f || this.lineWidth > this.pageWidth)
                        {
                            text.bcqs().aifb().Translate(-this.operatorWidth, 0f, MatrixOrder.Prepend);
                            text.bcqs().aifc(Brush4.cmcr(rect));
                            text.bcpx(rect);
                        }
                    }
                }
            }
        }
    }

    private void ShiftLines(FormFieldBase d)
    {
        FormFieldBase first = d.bcqt()[0];
        // Every row gets a spacer box sized from the first child. The first amount is twice bcsf()
        // and the second is bcsf() plus half of bcsg(), so bcsf 3 and bcsg 4 give 6 and 5. Both
        // grow by SpacingUnit when d.bcsa() is true.
        float num = first.bcsf();
        float num2 = num * 2f;
        float num3 = num + first.bcsg() / 2f;
        if (d.bcsa())
        {
            float num4 = (float)MathLayoutHelper.SpacingUnit(first);
            num2 += num4;
            num3 += num4;
        }
        for (int i = 0; i < this.lines.bcqt().Count; i++)
        {
            MathLayoutHelper.InsertSpacerBox(this.lines.GetItemAt(i), num2, num3);
        }
    }

    private void ComputeIndent(FormFieldBase d)
    {
        // A paragraph with no children measures itself instead of a first child.
        FormFieldBase first = (d.bcqt().Count > 0) ? d.bcqt()[0] : d;
        // operatorWidth is 1.1 times entg's width, and indent is the converted faxo() value minus
        // that. entg 10 and a converted 30 give operatorWidth 11 and indent 19.
        this.operatorWidth = (float)GlyphClassifier.entg(first) * 1.1f;
        float num = (float)UnitConverter4.dosq(d.bcrc().dksp().fdfb().cwlc.faxo());
        this.indent = num - this.operatorWidth;
    }

    private void FinishLines(MathArrayNode d)
    {
        // This covers pending content that cannot join the current row. The first row's bcqr drops
        // to 0 if pending plus indent, or the row plus a slash width, exceeds pageWidth. A new row
        // opens only if the last row already holds something.
        if (this.pending.dbwx() && this.lineWidth + this.pending.dbwv() >= this.pageWidth)
        {
            float num = MathLayoutHelper.IsSlashText(this.pending.dbwy()) ? this.operatorWidth : 0f;
            if (this.pending.dbwv() + this.indent > this.pageWidth || this.lineWidth + num > this.pageWidth)
            {
                d.GetFirstItem().bcqr(0f);
            }
            if (d.GetLastItem().bcqt().Count > 0)
            {
                this.StartNewLine(d);
            }
        }
        // Two slash texts in a row, one pending and one ending the current row, are split onto
        // separate rows.
        bool flag = MathLayoutHelper.IsSlashText(this.pending.dbwy());
        int index = this.currentLine.bcqt().Count - 1;
        bool flag2 = index >= 0 && MathLayoutHelper.IsSlashText(this.currentLine.bcqt()[index]);
        if (flag && flag2 && d.GetLastItem().bcqt().Count > 0)
        {
            this.StartNewLine(d);
        }
        this.Flush();
        // A final row that starts with an operator is pulled back onto the previous row when both
        // fit. A trailing manual break marker is then merged the same way.
        if (this.currentLine.bcqt().Count > 0 && MathLineWrapper.IsOperator(this.currentLine.bcqt()[0]) && this.lineWidth > this.indent)
        {
            this.MergeOperatorLine();
        }
        this.MergeBreakLine();
    }

    private void LayoutItem(FormFieldBase d, bool isForMathParagraph)
    {
        if (isForMathParagraph && !this.canRestart)
        {
            return;
        }
        this.currentLine = this.lines.GetLastItem();
        // An item with a dhek() marker always starts a fresh row. Pending is flushed first unless
        // pending.dbww() is true, and StartNewLine measures the item to set lineWidth.
        if (d.bcqv().dhek() != null)
        {
            if (!this.pending.dbww())
            {
                this.Flush();
            }
            this.StartNewLine(d);
        }
        // Items that fit, or whose abkm() is false, are placed whole; the rest are opened up in
        // LayoutComposite.
        if (this.Fits(d) || !d.abkm())
        {
            this.AddLeaf(d);
            return;
        }
        this.LayoutComposite(d, isForMathParagraph);
    }

    private void LayoutComposite(FormFieldBase d, bool e)
    {
        // A row may be broken and pending flushed before descending. A top-level delimiter is then
        // flattened so its parts can break separately. The children are laid out one by one unless
        // the result has none or fits whole.
        this.BreakBeforeComposite(d);
        if (!this.pending.dbww())
        {
            this.Flush();
        }
        FormFieldBase flattened = MathLineWrapper.FlattenDelimiter(d);
        if (flattened.bcqt().Count == 0 || this.Fits(flattened))
        {
            this.AddLeaf(flattened);
            return;
        }
        foreach (FormFieldBase d2 in flattened.bcqt())
        {
            this.LayoutItem(d2, e);
        }
    }

    private void BreakBeforeComposite(FormFieldBase d)
    {
        if (d == null)
        {
            return;
        }
        // A non-operator in pending forces a new row once the row holds more than the indent or
        // there is more than one row.
        if (this.pending.dbwx() && !MathLineWrapper.IsOperator(this.pending.dbwy()))
        {
            if (this.lineWidth > this.indent || this.lines.bcqt().Count > 1)
            {
                this.StartNewLine();
                return;
            }
        }
        // If pending plus d's width overflows, pending is flushed with addEmpty true before the
        // new row opens.
        if (this.pending.dbwz() != null && this.pending.dbwv() + d.bcrp() > this.pageWidth)
        {
            this.Flush(true);
            this.StartNewLine();
        }
    }

    private bool Fits(FormFieldBase d)
    {
        // The comparison is strict: lineWidth 80, pending 10 and width 10 against pageWidth 100
        // give 100 < 100, which does not fit.
        return this.lineWidth + this.pending.dbwv() + d.bcsb().Width < this.pageWidth;
    }

    private static FormFieldBase FlattenDelimiter(FormFieldBase d)
    {
        // Only delimiters that have children and whose bcqn() is not itself a delimiter are
        // flattened. The result is child 0, then the children of child 1's first child, then child
        // 2, so d must have at least three children laid out that way.
        if (d.bcrt() != ZenbeMex.Math.MathObjectType.Delimiter || ((d.bcqn() != null && d.bcqn().bcrt() == ZenbeMex.Math.MathObjectType.Delimiter) || d.bcqt().Count == 0))
        {
            return d;
        }
        FormFieldBase flattened = new FormFieldBase(d.bcrc(), d.bcqy());
        flattened.aclu(d.bcqt()[0]);
        foreach (FormFieldBase d2 in d.bcqt()[1].bcqt()[0].bcqt())
        {
            flattened.aclu(d2);
        }
        flattened.aclu(d.bcqt()[2]);
        flattened.bcpx();
        return flattened;
    }

    private void AddLeaf(FormFieldBase d)
    {
        if (d == null)
        {
            return;
        }
        // extra, used by the restart test, is operatorWidth only while pending.dbwz() is set.
        float extra = this.pending.dbwz() != null ? this.operatorWidth : 0f;
        // Dispatch order: a text holding the break string becomes a manual break, bcrj() items go
        // to slash or operator handling, and everything else is handled as regular.
        if (MathLineWrapper.ContainsBreak(d))
        {
            this.AddManualBreak(d);
            return;
        }
        if (d.bcrj())
        {
            if (MathLayoutHelper.IsSlashText(d))
            {
                this.AddSlash(d, extra);
                return;
            }
            this.AddOperator(d);
            return;
        }
        else
        {
            this.AddRegular(d, extra);
            return;
        }
    }

    private void AddSlash(FormFieldBase d, float e)
    {
        if (d == null)
        {
            return;
        }
        // A slash that overflows even after indent flushes pending and opens a new row. If the
        // flush triggers a restart, nothing more is done here.
        if (this.pending.dbwv() + this.indent + d.bcrp() > this.pageWidth)
        {
            this.Flush();
            if (this.RestartIfOverflow(e))
            {
                return;
            }
            this.StartNewLine();
        }
        else if (this.pending.dbwz() != null)
        {
            this.pending.dbwt();
        }
        this.pending.dbwv(d);
    }

    private void AddRegular(FormFieldBase d, float e)
    {
        if (d == null)
        {
            return;
        }
        // Uses the same overflow test as AddSlash, but only when pending is non-empty. The first
        // item queued into an empty pending is checked for restart after it is added.
        if (this.pending.dbwz() != null && this.pending.dbwv() + this.indent + d.bcrp() > this.pageWidth)
        {
            this.Flush(true);
            if (this.RestartIfOverflow(e))
            {
                return;
            }
            this.StartNewLine();
        }
        bool flag = this.pending.dbwz() == null;
        this.pending.dbwt(d);
        if (flag)
        {
            this.RestartIfOverflow(e);
        }
    }

    private void Restart()
    {
        // canRestart goes false first so the nested layout cannot restart again. indent is zeroed
        // after CreateLines, because ComputeIndent inside it sets indent again.
        this.canRestart = false;
        this.CreateLines(this.root, this.root.bcrc());
        this.indent = 0f;
        this.pending.dbwu();
        this.lines.GetFirstItem().bcqr(0f);
        this.lineWidth = 0f;
        // Lays out every child again with e false, so the canRestart checks do not cut this pass
        // short.
        this.LayoutChildren(this.root, false);
    }

    private void AddOperator(FormFieldBase d)
    {
        // Pending is flushed before the operator is queued, so the operator begins the next group.
        this.FlushWithBreak();
        this.BreakAfterOperator(d);
        this.pending.dbwu(d);
    }

    private void BreakAfterOperator(FormFieldBase d)
    {
        // Only an operator on a row that already holds more than the indent ends that row, after a
        // merge attempt with the previous row.
        if (!MathLineWrapper.IsOperator(d) || this.lineWidth <= this.indent)
        {
            return;
        }
        this.MergeOperatorLine();
        this.StartNewLine();
    }

    private void FlushWithBreak()
    {
        // A pending operator does not force a break while a restart is still possible.
        bool flag = !MathLineWrapper.IsOperator(this.pending.dbwy()) || !this.canRestart;
        if (this.pending.dbwx() && this.lineWidth + this.pending.dbwv() >= this.pageWidth && flag)
        {
            this.StartNewLine();
        }
        this.Flush();
    }

    private bool RestartIfOverflow(float d)
    {
        // Returns true only when a restart ran, and callers then stop because the whole layout was
        // redone. With pageWidth 100, lineWidth 95 and d 10, the sum 105 > 100 triggers the
        // restart.
        if (!this.canRestart || this.lineWidth + d <= this.pageWidth)
        {
            return false;
        }
        this.Restart();
        return true;
    }

    private void Flush()
    {
        this.Flush(false);
    }

    private void Flush(bool addEmpty)
    {
        // pending.dbwt receives currentLine and addEmpty, and the width it returns accumulates in
        // lineWidth.
        this.lineWidth += this.pending.dbwt(this.currentLine, addEmpty);
    }

    private void AddManualBreak(FormFieldBase d)
    {
        this.FlushWithBreak();
        // Pending is cleared and any earlier marker is merged. A marker text built from a second
        // table string then ends the row before a new row opens. MergeBreakLine later swaps that
        // marker for the break string when the rows can be joined.
        this.pending.dbwu(null);
        this.MergeBreakLine();
        MathTextLayout child = MathLineWrapper.CreateText(StringTable.cgza(1247030383), d, this.lines.bcrc());
        this.currentLine.aclu(child);
        this.StartNewLine();
    }

    private void MergeBreakLine()
    {
        MathTextLayout text = MathLineWrapper.GetLastText(this.lines);
        // Looks at the last child of the second-to-last row's first child. If it holds the marker
        // and the merged width plus the replacement fits, the marker is swapped and the current
        // row joins that row.
        if (text == null || !text.GetText().Contains(StringTable.cgza(1247030383)))
        {
            return;
        }
        FormFieldBase previous = this.lines.bcqt()[this.lines.bcqt().Count - 2].bcqt()[0];
        float num = this.MeasureMerged(previous, this.lines.bcqt().Count);
        FormFieldBase replacement = MathLineWrapper.CreateText(StringTable.cgza(1247152097), text, this.lines.bcrc());
        if (num + replacement.bcrp() < this.pageWidth)
        {
            previous.bcqt()[previous.bcqt().Count - 1] = replacement;
            this.MergeIntoLine(previous, num);
        }
    }

    private static MathTextLayout GetLastText(MathArrayNode node)
    {
        int count = node.bcqt().Count;
        // Fewer than two rows means there is no earlier row to merge into.
        if (count < 2)
        {
            return null;
        }
        FormFieldBase previous = node.bcqt()[count - 2].bcqt()[0];
        if (previous.bcqt().Count <= 0)
        {
            return null;
        }
        return previous.bcqt()[previous.bcqt().Count - 1] as MathTextLayout;
    }

    private static MathTextLayout CreateText(string d, FormFieldBase e, MathContext x)
    {
        MathTextLayout text = new MathTextLayout(x, d, e.bcqv());
        text.bcpx();
        return text;
    }

    private void MergeOperatorLine()
    {
        int count = this.lines.bcqt().Count;
        if (count < 2)
        {
            return;
        }
        FormFieldBase previous = this.lines.bcqt()[count - 2].bcqt()[0];
        FormFieldBase first = this.currentLine.bcqt()[0];
        // The earlier row's first child receives the items, but only if the current row starts
        // with an operator and the merged width stays under pageWidth.
        float num = this.MeasureMerged(previous, count);
        if (MathLineWrapper.IsOperator(first) && num < this.pageWidth)
        {
            this.MergeIntoLine(previous, num);
        }
    }

    private void MergeIntoLine(FormFieldBase d, float e)
    {
        // Moves currentLine's items into d, drops the now empty last row and continues on d with
        // lineWidth e, so later items append to the merged row.
        foreach (FormFieldBase d2 in this.currentLine.bcqt())
        {
            d.aclu(d2);
        }
        this.currentLine.bcqt().Clear();
        this.lines.bcqt().RemoveAt(this.lines.bcqt().Count - 1);
        this.lineWidth = e;
        this.currentLine = d;
    }

    private void StartNewLine(FormFieldBase d)
    {
        ZenbeMex.Math.OfficeMath math = this.lines.bcqy();
        FormFieldBase line = new FormFieldBase(this.lines.bcrc(), math);
        line.bcqr(0f);
        // The new row's bcqr is 0, yet lineWidth starts at indent. An item with a dhek() marker
        // instead sets lineWidth to its measured dwuz value and is shifted by that value minus
        // indent, so indent 19 and a measured 25 shift it by 6.
        float num = this.indent;
        if (d != null && d.bcqv().dhek() != null)
        {
            LayoutMeasurer2 measurer = new LayoutMeasurer2(d);
            float num2 = measurer.dwuz(d);
            d.bcpx();
            float d2 = num2 - this.indent;
            num = num2;
            MathLayoutHelper.ShiftLeft(d, d2);
        }
        this.lines.AddElement(line);
        this.currentLine = line;
        this.lineWidth = num;
    }

    private void StartNewLine()
    {
        this.StartNewLine(null);
    }

    private float MeasureMerged(FormFieldBase d, int e)
    {
        // With exactly two rows the earlier row is the first one, so no indent is added; otherwise
        // indent counts. Widths 40 and 30 give 70 with two rows, and 89 with indent 19 and more
        // rows.
        float num = (e == 2) ? 0f : this.indent;
        float num2 = MathLineWrapper.SumWidths(d.bcqt()) + num;
        float num3 = MathLineWrapper.SumWidths(this.currentLine.bcqt());
        return num2 + num3;
    }

    private static float SumWidths(IList<FormFieldBase> children)
    {
        float num = 0f;
        foreach (FormFieldBase child in children)
        {
            num += child.bcrp();
        }
        return num;
    }

    private static bool IsOperator(FormFieldBase d)
    {
        if (d == null)
        {
            return false;
        }
        // Items carrying a dhek() marker are never treated as operators.
        if (d.bcqv().dhek() != null)
        {
            return false;
        }
        MathTextLayout text = d as MathTextLayout;
        return text != null && GlyphClassifier.entf(text.GetText());
    }

    private static bool ContainsBreak(FormFieldBase d)
    {
        MathTextLayout text = d as MathTextLayout;
        return text != null && text.GetText().Contains(StringTable.cgza(1247152097));
    }

    private bool NeedsWrapping(FormFieldBase d)
    {
        // A NaN pageWidth turns wrapping off.
        if (float.IsNaN(this.pageWidth))
        {
            return false;
        }
        // A break container or a marker anywhere in the tree forces wrapping, even when the
        // content is narrow.
        if (MathLineWrapper.HasBreakContainer(d) || MathLineWrapper.HasBreakMarker(d))
        {
            return true;
        }
        if (d.bcqt().Count <= 1)
        {
            return false;
        }
        float num = 0f;
        foreach (FormFieldBase child in d.bcqt())
        {
            child.bcpx();
            num += child.bcsb().Width;
        }
        // Sums the measured child widths: 40, 35 and 30 against pageWidth 100 give 105, so
        // wrapping runs.
        return num > this.pageWidth;
    }

    private static bool HasBreakContainer(FormFieldBase d)
    {
        foreach (FormFieldBase child in d.bcqt())
        {
            if (child is NoOpContainer)
            {
                return true;
            }
        }
        return false;
    }

    private static bool HasBreakMarker(FormFieldBase d)
    {
        foreach (FormFieldBase child in d.bcqt())
        {
            // Searches the whole subtree, depth first, for a dhek() marker.
            if (child.bcqv().dhek() != null || MathLineWrapper.HasBreakMarker(child))
            {
                return true;
            }
        }
        return false;
    }

    private readonly float pageWidth;

    /// <summary>
    /// Items queued between flushes; each flush passes them to pending.dbwt along with currentLine.
    /// </summary>
    private readonly ItemQueue pending = new ItemQueue();

    private FormFieldBase currentLine;

    private FormFieldBase root;

    /// <summary>
    /// Width already used on the current row; new rows start at indent and merged rows at their
    /// measured width.
    /// </summary>
    private float lineWidth;

    private MathArrayNode lines;

    /// <summary>
    /// Starting width for rows after the first, set by ComputeIndent; 0 after a restart.
    /// </summary>
    private float indent;

    private float operatorWidth;

    /// <summary>
    /// Allows one restart per instance; Restart clears it.
    /// </summary>
    private bool canRestart = true;
}
