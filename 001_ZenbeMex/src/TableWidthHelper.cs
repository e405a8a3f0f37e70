/// <summary>
/// Turns width properties read from a property bag into table and cell preferred widths.
/// ReadPreferredWidth converts one evaluated value into a percent or fixed width, ReadCellWidth
/// applies a minimum width, and ResolveCellWidth falls back to summing merged cells. The two Apply
/// methods adjust fixed widths by margins and half border widths before storing them, and
/// GetBorderWidth lets a given BorderSpec4 override a border's own width.
/// </summary>
internal static class TableWidthHelper
    {
        /// <summary>
        /// Nothing changes when the width property is absent or unreadable; the table keeps its
        /// current width.
        /// </summary>
        internal static void ApplyTablePreferredWidth(PropertyBag5 properties, ZenbeMex.Tables.Table table, BorderSpec4 leadingSpec, BorderSpec4 trailingSpec)
        {
            PropertyItem2 widthItem = properties[StringTable2.Lookup(-2076904362)];
            if (widthItem == null)
                return;
            ZenbeMex.Tables.PreferredWidth preferredWidth1 = TableWidthHelper.ReadPreferredWidth(widthItem.dosx());
            if (preferredWidth1 == null)
                return;
            // Only when fitz() and fitx() both hold is the width reduced by half of each outer
            // border, e.g. 100 with a leading border of 2 and a trailing border of 4 gives 100 - 1
            // - 2 = 97. That value goes through MathUtil.efpg with bounds 0 and 1080 before it is
            // stored; otherwise the width is stored as read.
            if (preferredWidth1.fitz() && preferredWidth1.fitx())
            {
                double width = (double) preferredWidth1.Value;
                // When cwiw() holds, the first cell's right border leads and the last cell's left
                // border trails; otherwise left leads and right trails.
                bool isReversed = table.FirstRow.fiuj().cwkq().cwiw();
                ZenbeMex.Border leadingBorder = isReversed ? table.FirstRow.FirstCell.CellFormat.Borders.Right : table.FirstRow.FirstCell.CellFormat.Borders.Left;
                ZenbeMex.Border trailingBorder = isReversed ? table.FirstRow.LastCell.CellFormat.Borders.Left : table.FirstRow.LastCell.CellFormat.Borders.Right;
                double adjustedWidth = width - TableWidthHelper.GetBorderWidth(leadingBorder, leadingSpec) / 2.0 - TableWidthHelper.GetBorderWidth(trailingBorder, trailingSpec) / 2.0;
                ZenbeMex.Tables.PreferredWidth preferredWidth2 = ZenbeMex.Tables.PreferredWidth.fitt(MathUtil.efpg(adjustedWidth, 0.0, 1080.0));
                table.PreferredWidth = preferredWidth2;
            }
            else
                table.PreferredWidth = preferredWidth1;
        }

        internal static void ApplyCellPreferredWidth(ZenbeMex.Tables.CellFormat cellFormat, PropertyBag5 cellProperties, PropertyBag5 firstMergedProperties, PropertyBag5[] mergedProperties, BorderSet5 borders, bool includeMargins, bool adjustPadding, bool useMinimumAsFallback)
        {
            // Padding is adjusted only when both flags are set, and before the width is resolved.
            if (includeMargins & adjustPadding)
                TableWidthHelper.AdjustPadding(cellProperties, borders, cellFormat);
            ZenbeMex.Tables.PreferredWidth preferredWidth1 = TableWidthHelper.ResolveCellWidth(cellProperties, firstMergedProperties, mergedProperties, useMinimumAsFallback);
            if (preferredWidth1 == null)
                return;
            // Percent widths are stored unchanged, with no margins or borders added.
            if (preferredWidth1.Type == ZenbeMex.Tables.PreferredWidthType.Percent)
            {
                cellFormat.PreferredWidth = preferredWidth1;
            }
            else
            {
                double width = (double) preferredWidth1.Value;
                // Adds both margins and half of each side border, e.g. 72 with margins of 5.4 and
                // borders of 1 gives 72 + 5.4 + 0.5 + 5.4 + 0.5 = 83.8.
                if (includeMargins)
                {
                    double leftMargin = TableWidthHelper.ReadMeasure(cellProperties[StringTable2.Lookup(-2076441945)]);
                    width += leftMargin;
                    width += TableWidthHelper.GetBorderWidth(cellFormat.Borders.Left, borders.diic()) / 2.0;
                    double rightMargin = TableWidthHelper.ReadMeasure(cellProperties[StringTable2.Lookup(-2076441863)]);
                    width += rightMargin;
                    width += TableWidthHelper.GetBorderWidth(cellFormat.Borders.Right, borders.diid()) / 2.0;
                }
                // A non-positive total leaves the cell's width untouched; larger totals are capped
                // at 1080.
                if (width <= 0.0)
                    return;
                width = System.Math.Min(width, 1080.0);
                ZenbeMex.Tables.PreferredWidth preferredWidth2 = ZenbeMex.Tables.PreferredWidth.fitt(width);
                cellFormat.PreferredWidth = preferredWidth2;
            }
        }

        /// <summary>
        /// Returns null unless abbg() is 1 and the value is non-negative. Percents pass through
        /// fitu before fits; other values are converted by FontSizeCalculator.bkhp and pass through
        /// fitv before fitt.
        /// </summary>
        internal static ZenbeMex.Tables.PreferredWidth ReadPreferredWidth(EvalResult result)
        {
            if (result.abbg() != 1)
                return (ZenbeMex.Tables.PreferredWidth) null;
            ZenbeMex.Tables.PreferredWidth preferredWidth = (ZenbeMex.Tables.PreferredWidth) null;
            ValueKind3 value = result.abbo();
            if (value.cjkm() == ElementKind.Percent)
            {
                double percent = value.ayve();
                if (percent >= 0.0)
                {
                    percent = ZenbeMex.Tables.PreferredWidth.fitu(percent);
                    preferredWidth = ZenbeMex.Tables.PreferredWidth.fits(percent);
                }
            }
            else
            {
                double points = FontSizeCalculator.bkhp(value);
                if (points >= 0.0)
                {
                    points = ZenbeMex.Tables.PreferredWidth.fitv(points);
                    preferredWidth = ZenbeMex.Tables.PreferredWidth.fitt(points);
                }
            }
            return preferredWidth;
        }

        private static ZenbeMex.Tables.PreferredWidth ResolveCellWidth(
          PropertyBag5 cellProperties,
          PropertyBag5 firstMergedProperties,
          PropertyBag5[] mergedProperties,
          bool useMinimumAsFallback)
        {
            // The cell's own width wins; only without one is the first merged cell's width used.
            ZenbeMex.Tables.PreferredWidth preferredWidth1 = TableWidthHelper.ReadCellWidth(cellProperties, useMinimumAsFallback);
            if (preferredWidth1 != null)
                return preferredWidth1;
            ZenbeMex.Tables.PreferredWidth preferredWidth2 = TableWidthHelper.ReadCellWidth(firstMergedProperties, useMinimumAsFallback);
            // Merged widths are summed from fitu() as ints only while every merged cell has a
            // width of the same Type, e.g. 100, 50 and 30 give 180. A single missing or differing
            // width makes the whole result null, and without a merged array the first merged width
            // is returned as read.
            if (preferredWidth2 != null && mergedProperties != null)
            {
                int total = preferredWidth2.fitu();
                foreach (PropertyBag5 merged in mergedProperties)
                {
                    ZenbeMex.Tables.PreferredWidth preferredWidth3 = TableWidthHelper.ReadCellWidth(merged, useMinimumAsFallback);
                    if (preferredWidth3 != null && preferredWidth3.Type == preferredWidth2.Type)
                    {
                        total += preferredWidth3.fitu();
                    }
                    else
                    {
                        preferredWidth2 = (ZenbeMex.Tables.PreferredWidth) null;
                        break;
                    }
                }
                if (preferredWidth2 != null)
                    preferredWidth2 = ZenbeMex.Tables.PreferredWidth.fits(preferredWidth2.Type, total);
            }
            return preferredWidth2;
        }

        /// <summary>
        /// A minimum of the same Type acts as a floor, e.g. width 50 with minimum 72 yields 72; a
        /// percent minimum is ignored. The minimum is used alone only when the width property is
        /// absent and useMinimumAsFallback is set, and a present but unreadable width still gives
        /// null.
        /// </summary>
        private static ZenbeMex.Tables.PreferredWidth ReadCellWidth(PropertyBag5 properties, bool useMinimumAsFallback)
        {
            ZenbeMex.Tables.PreferredWidth preferredWidth1 = (ZenbeMex.Tables.PreferredWidth) null;
            ZenbeMex.Tables.PreferredWidth preferredWidth2 = (ZenbeMex.Tables.PreferredWidth) null;
            PropertyItem2 minWidthItem = properties[StringTable2.Lookup(-2076429459)];
            if (minWidthItem != null)
            {
                preferredWidth2 = TableWidthHelper.ReadPreferredWidth(minWidthItem.dosx());
                if (preferredWidth2 != null && preferredWidth2.Type == ZenbeMex.Tables.PreferredWidthType.Percent)
                    preferredWidth2 = (ZenbeMex.Tables.PreferredWidth) null;
            }
            PropertyItem2 widthItem = properties[StringTable2.Lookup(-2076904362)];
            if (widthItem != null)
            {
                preferredWidth1 = TableWidthHelper.ReadPreferredWidth(widthItem.dosx());
                if (preferredWidth1 != null && preferredWidth2 != null && (preferredWidth2.Type == preferredWidth1.Type && (double) preferredWidth1.Value < (double) preferredWidth2.Value))
                    preferredWidth1 = preferredWidth2;
            }
            else if (useMinimumAsFallback)
                preferredWidth1 = preferredWidth2;
            return preferredWidth1;
        }

        /// <summary>
        /// Each side's padding grows by half its border only when it is already positive and the
        /// property looked up for that side is absent, e.g. 5.4 with a border of 1 becomes 5.9.
        /// </summary>
        private static void AdjustPadding(
          PropertyBag5 properties,
          BorderSet5 borders,
          ZenbeMex.Tables.CellFormat cellFormat)
        {
            if ((double) cellFormat.RightPadding > 0.0 && properties[StringTable2.Lookup(-2076439990)] == null)
                cellFormat.RightPadding += TableWidthHelper.GetBorderWidth(cellFormat.Borders.Right, borders.diid()) / 2.0;
            if ((double) cellFormat.LeftPadding <= 0.0 || properties[StringTable2.Lookup(-2076440031)] != null)
                return;
            cellFormat.LeftPadding += TableWidthHelper.GetBorderWidth(cellFormat.Borders.Left, borders.diic()) / 2.0;
        }

        /// <summary>
        /// Missing or invisible borders count as 0; a non-null spec replaces the border's own width
        /// with its spacing.
        /// </summary>
        private static double GetBorderWidth(ZenbeMex.Border border, BorderSpec4 spec)
        {
            if (border == null || !border.IsVisible)
                return 0.0;
            return spec == null ? border.fcjj() : spec.GetSpacing();
        }

        private static double ReadMeasure(PropertyItem2 item)
        {
            if (item == null)
                return 0.0;
            double value = FontSizeCalculator.bkhp(item.dosx());
            // Values for which MathUtil.efpg(value, double.MinValue) holds are replaced by 0, as
            // is a missing item, so they add nothing to the width.
            if (MathUtil.efpg(value, double.MinValue))
                value = 0.0;
            return value;
        }
    }
