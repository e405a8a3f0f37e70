/// <summary>
/// Holds a mode plus a unit string and a numeric text value for each side, and writes them as
/// integer insets into one of several layout targets: TextEditor, LayoutFrame, WorkbookView,
/// BoxEntity or EditorPanel. Every value goes through ColorCodec.ParseNumber, is multiplied by
/// 4000, and is rounded by adding 0.5 before the int cast. A side is written only when its value is
/// non-null and its unit is one the method accepts, and the -187905618 unit usually also marks the
/// side as outside. The methods are independent, and none of them changes these fields.
/// </summary>
internal sealed class CellMargins
{
    /// <summary>
    /// Compared against the StringPool string for key -187905577. A match makes some targets
    /// rectangular, and in ApplyMarginsTo it selects a different set of setters.
    /// </summary>
    internal string Mode;
    /// <summary>
    /// A null unit and the -187905573 unit are treated alike as a plain inset, while the -187905618
    /// unit selects the outside handling in most methods.
    /// </summary>
    internal string LeftUnit;
    internal string RightUnit;
    internal string TopUnit;
    internal string BottomUnit;
    /// <summary>
    /// A null value leaves that side untouched in every method.
    /// </summary>
    internal string LeftValue;
    internal string RightValue;
    internal string TopValue;
    internal string BottomValue;
    /// <summary>
    /// Returns false only when a present left or right value parses below zero. Top and bottom are
    /// not checked, and missing values count as valid.
    /// </summary>
    internal bool HasValidOffsets()
    {
        if (this.LeftValue != null)
        {
            if (ColorCodec.ParseNumber(LeftValue) < 0)
            {
                return false;
            }
        }
        if (this.RightValue != null)
        {
            if (ColorCodec.ParseNumber(RightValue) < 0)
            {
                return false;
            }
        }
        return true;
    }
    internal void ApplyPadding(ChartItem item, TextEditor editor)
    {
        if (this.Mode == StringPool.Lookup(-187905577))
        {
            editor.SetRectangular(true);
        }
        // When both the left and right units are null or the -187905573 unit, the sides get plain
        // insets that are not outside, and the method returns before the outside branch. For
        // example, 0.25 becomes (int)(1000 + 0.5) = 1000.
        if (this.LeftUnit == null || this.LeftUnit == StringPool.Lookup(-187905573))
        {
            if (this.RightUnit == null || this.RightUnit == StringPool.Lookup(-187905573))
            {
                if (this.LeftValue != null)
                {
                    editor.SetLeftInset((int)(ColorCodec.ParseNumber(LeftValue) * 4000.0 + 0.5));
                    editor.SetLeftAuto(false);
                    editor.SetLeftOutside(false);
                }
                if (this.RightValue != null)
                {
                    editor.SetRightInset((int)(ColorCodec.ParseNumber(RightValue) * 4000.0 + 0.5));
                    editor.SetRightAuto(false);
                    editor.SetRightOutside(false);
                }
                return;
            }
        }
        // This branch needs both units to be -187905618. A mixed pair, such as a null left unit
        // with a -187905618 right unit, matches neither branch, so no inset is applied.
        if (this.LeftUnit == StringPool.Lookup(-187905618) && this.RightUnit == StringPool.Lookup(-187905618))
        {
            // Auto layout is turned off only in this outside branch, never for plain insets.
            editor.SetAutoLayout(false);
            if (this.LeftValue != null)
            {
                editor.SetLeftInset((int)(ColorCodec.ParseNumber(LeftValue) * 4000.0 + 0.5));
                editor.SetLeftAuto(false);
                editor.SetLeftOutside(true);
            }
            if (this.RightValue != null)
            {
                editor.SetRightInset((int)(ColorCodec.ParseNumber(RightValue) * 4000.0 + 0.5));
                editor.SetRightAuto(false);
                editor.SetRightOutside(true);
            }
        }
    }
    /// <summary>
    /// Writes margins into the item's layout frame. Left and right are applied only with the
    /// -187905618 unit, and top and bottom only with a null or -187905573 unit.
    /// </summary>
    internal void ApplyMarginsTo(ChartItem item)
    {
        LayoutFrame frame = item.GetLayoutFrame();
        if (this.Mode != StringPool.Lookup(-187905577))
        {
            if (this.LeftUnit == StringPool.Lookup(-187905618) && this.LeftValue != null)
            {
                frame.SetLeftInset((int)(ColorCodec.ParseNumber(LeftValue) * 4000.0 + 0.5));
                frame.SetLeftAuto(false);
                frame.SetLeftOutside(true);
            }
            if (this.RightUnit == StringPool.Lookup(-187905618) && this.RightValue != null)
            {
                frame.SetRightInset((int)(ColorCodec.ParseNumber(RightValue) * 4000.0 + 0.5));
                frame.SetRightAuto(false);
                frame.SetRightOutside(true);
            }
            if (this.TopUnit == null || this.TopUnit == StringPool.Lookup(-187905573))
            {
                if (this.TopValue != null)
                {
                    frame.SetTopInset((int)(4000.0 * ColorCodec.ParseNumber(TopValue) + 0.5));
                    frame.SetTopAuto(false);
                }
            }
            if ((this.BottomUnit == null || this.BottomUnit == StringPool.Lookup(-187905573)) && this.BottomValue != null)
            {
                frame.SetBottomInset((int)(4000.0 * ColorCodec.ParseNumber(BottomValue) + 0.5));
                frame.SetBottomAuto(false);
            }
        }
        else
        {
            // In the -187905577 mode, left and right are assigned through the LeftInset and
            // RightInset properties, and top and bottom go to SetPlotTop and SetPlotBottom instead
            // of the inset setters.
            if (this.LeftUnit == StringPool.Lookup(-187905618) && this.LeftValue != null)
            {
                frame.LeftInset = (int)(ColorCodec.ParseNumber(LeftValue) * 4000.0 + 0.5);
                frame.SetLeftAuto(false);
                frame.SetLeftOutside(true);
            }
            if (this.RightUnit == StringPool.Lookup(-187905618) && this.RightValue != null)
            {
                frame.RightInset = (int)(ColorCodec.ParseNumber(RightValue) * 4000.0 + 0.5);
                frame.SetRightAuto(false);
                frame.SetRightOutside(true);
            }
            if (this.TopUnit == null || this.TopUnit == StringPool.Lookup(-187905573))
            {
                if (this.TopValue != null)
                {
                    frame.SetPlotTop((int)(4000.0 * ColorCodec.ParseNumber(TopValue) + 0.5));
                    frame.SetTopAuto(false);
                }
            }
            if (this.BottomUnit == null || this.BottomUnit == StringPool.Lookup(-187905573))
            {
                if (this.BottomValue != null)
                {
                    frame.SetPlotBottom((int)(4000.0 * ColorCodec.ParseNumber(BottomValue) + 0.5));
                    frame.SetBottomAuto(false);
                }
            }
        }
        // ORs in bits 8 and 16 (together 24) on every call, keeping the other flag bits, whether
        // or not any side was written.
        item.SetFlags((byte)(item.GetFlags() | 24));
    }
    /// <summary>
    /// Left and right are written only with the -187905618 unit. Top and bottom take a null or
    /// -187905573 unit as a direct inset, or the -187905618 unit with an offset against the view's
    /// range.
    /// </summary>
    internal void ApplyFrame(ChartItem item, WorkbookView view)
    {
        if (this.Mode == StringPool.Lookup(-187905577))
        {
            view.SetRectangular(true);
        }
        if (this.LeftUnit == StringPool.Lookup(-187905618) && this.LeftValue != null)
        {
            view.SetLeftInset((int)(ColorCodec.ParseNumber(LeftValue) * 4000.0 + 0.5));
            view.SetLeftAuto(false);
            view.SetLeftOutside(true);
        }
        if (this.RightUnit == StringPool.Lookup(-187905618) && this.RightValue != null)
        {
            view.SetRightInset((int)(ColorCodec.ParseNumber(RightValue) * 4000.0 + 0.5));
            view.SetRightAuto(false);
            view.SetRightOutside(true);
        }
        if (this.TopUnit == null || this.TopUnit == StringPool.Lookup(-187905573))
        {
            if (this.TopValue != null)
            {
                view.SetTopInset((int)(ColorCodec.ParseNumber(TopValue) * 4000.0 + 0.5));
                view.SetTopAuto(false);
            }
        }
        else
        {
            if (this.TopUnit == StringPool.Lookup(-187905618) && this.TopValue != null)
            {
                // With the -187905618 unit, the view's MinimumValue is subtracted. A top value of
                // 0.5 gives 2000, and with a minimum of 300 the inset is 1700.
                view.SetTopInset((int)(ColorCodec.ParseNumber(TopValue) * 4000.0 + 0.5) - view.MinimumValue());
                view.SetTopAuto(false);
            }
        }
        if (this.BottomUnit == null || this.BottomUnit == StringPool.Lookup(-187905573))
        {
            if (this.BottomValue != null)
            {
                view.SetBottomInset((int)(ColorCodec.ParseNumber(BottomValue) * 4000.0 + 0.5));
                view.SetBottomAuto(false);
            }
        }
        else
        {
            if (this.BottomUnit == StringPool.Lookup(-187905618) && this.BottomValue != null)
            {
                // Bottom is handled like top in the branch above, but subtracts MaximumValue
                // instead.
                view.SetBottomInset((int)(ColorCodec.ParseNumber(BottomValue) * 4000.0 + 0.5) - view.MaximumValue());
                view.SetBottomAuto(false);
            }
        }
    }
    internal void ApplyTextInset(ChartItem item, BoxEntity box)
    {
        // Left and right accept a null, -187905573 or -187905618 unit, and only the last makes the
        // side outside. Each side that is written also sets layout version 2007.
        if (this.LeftUnit == null || this.LeftUnit == StringPool.Lookup(-187905573) || this.LeftUnit == StringPool.Lookup(-187905618))
        {
            if (this.LeftValue != null)
            {
                box.SetLeftPosition((int)(ColorCodec.ParseNumber(LeftValue) * 4000.0 + 0.5));
                box.SetLeftOutside(this.LeftUnit == StringPool.Lookup(-187905618));
                box.SetLayoutVersion(2007);
            }
        }
        if (this.RightUnit == null || this.RightUnit == StringPool.Lookup(-187905573) || this.RightUnit == StringPool.Lookup(-187905618))
        {
            // A right value equal to the pooled string for -187815500 is skipped before it is
            // parsed.
            if (this.RightValue != null && this.RightValue != StringPool.Lookup(-187815500))
            {
                box.SetRightPosition((int)(ColorCodec.ParseNumber(RightValue) * 4000.0 + 0.5));
                box.SetRightOutside(this.RightUnit == StringPool.Lookup(-187905618));
                box.SetLayoutVersion(2007);
            }
        }
        // The border type becomes Manual on every call, even when neither side is written.
        box.SetBorderType(BorderType2.Manual);
    }
    /// <summary>
    /// Uses only the top and bottom values and ignores their units. Each present value turns auto
    /// layout off and sets that side's auto flag to true.
    /// </summary>
    internal void ApplyOffset(ChartItem item, BoxEntity box)
    {
        if (this.TopValue != null)
        {
            box.SetTopOffset((int)(ColorCodec.ParseNumber(TopValue) * 4000.0 + 0.5));
            box.SetAutoLayout(false);
            box.SetTopAuto(true);
        }
        if (this.BottomValue != null)
        {
            box.SetBottomOffset((int)(ColorCodec.ParseNumber(BottomValue) * 4000.0 + 0.5));
            box.SetAutoLayout(false);
            box.SetBottomAuto(true);
        }
    }
    /// <summary>
    /// Applies only Mode and the left and right sides, each only with the -187905618 unit. Top and
    /// bottom are never read here.
    /// </summary>
    internal void ApplyShading(ChartItem item, EditorPanel panel)
    {
        if (this.Mode == StringPool.Lookup(-187905577))
        {
            panel.SetRectangular(true);
        }
        if (this.LeftUnit == StringPool.Lookup(-187905618) && this.LeftValue != null)
        {
            panel.SetLeftInset((int)(ColorCodec.ParseNumber(LeftValue) * 4000.0 + 0.5));
            panel.SetLeftAuto(false);
            panel.SetLeftOutside(true);
        }
        if (this.RightUnit == StringPool.Lookup(-187905618) && this.RightValue != null)
        {
            panel.SetRightInset((int)(ColorCodec.ParseNumber(RightValue) * 4000.0 + 0.5));
            panel.SetRightAuto(false);
            panel.SetRightOutside(true);
        }
    }
}
