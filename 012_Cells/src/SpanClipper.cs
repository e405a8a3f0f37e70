/*
 * Splits a rectangular cell region into the pieces that survive clipping against a bounds
 * rectangle, and hands every piece to Emit with flag bits. Before clipping, each axis may be
 * shifted by an anchor taken from the mask minus an offset. The four entry points decide, per
 * axis, whether to shift, to skip the shift, or to test one anchor against the bounds. They then
 * pass the X or Y work to the EmitClippedX/EmitClippedY overloads. Shifted coordinates past
 * PeriodX or PeriodY form a second band: a range crossing the period is split in two, and the far
 * part is tested after subtracting the period. Subclasses supply the offsets, the two switches and
 * the Emit sink.
 */
using System;

internal abstract class SpanClipper
{
    /// <summary>
    /// Wrap point on X: a shifted column above it lies in the second band, is tested against the
    /// bounds after subtracting it, and is emitted with flag bit 1.
    /// </summary>
    protected readonly int PeriodX;
    /// <summary>
    /// Wrap point on Y; pieces taken from beyond it carry flag bit 2.
    /// </summary>
    protected readonly int PeriodY;

    /// <summary>
    /// Constructor.
    /// </summary>
    protected SpanClipper(int periodX, int periodY)
    {
        this.PeriodX = periodX;
        this.PeriodY = periodY;
    }

    /// <summary>
    /// 添加当前的Region到队列。
    ///
    /// Region有可能会被裁剪，有可能会被分开。</summary>
    /// <param name="mask">Range Mask</param>
    /// <param name="region">当前Region</param>
    /// <param name="bounds">主Range</param>
    internal void ClipRows(AreaToken mask, CellRange6 region, CellRange6 bounds)
    {
        // When the bounds cover all of Y, from 0 to PeriodY, no Y clipping is needed and only X is
        // clipped, with limit bounds.bhlw.
        if (bounds.bhly == 0 && bounds.bhlz == this.PeriodY) {
            this.EmitClippedX(mask.brjj(), region.bhlw, region.bhlx, bounds.bhlw, region.bhly, region.bhlz, 0);
        } else if (this.IsReversed() || mask.brjn()) {
            if (!bounds.bhmd(mask.brjk())) {
                return;
            }
            this.EmitClippedX(mask.brjj(), region.bhlw, region.bhlx, bounds.bhlw, region.bhly, region.bhlz, 0);
        } else {
            // The Y shift maps region rows into the bounds' space; every emitted coordinate has it
            // subtracted again, so Emit receives unshifted rows.
            int offset = mask.brjk() - this.ReadOffsetY();
            int end = region.bhlz + offset;
            // The whole shifted region lies below bounds.bhly, so nothing is emitted.
            if (end < bounds.bhly) {
                return;
            }
            // The shifted region ends in the first band, so it is clamped to bounds.bhly..bhlz in
            // shifted space. Example: offset 5, region rows 10..30 and bounds 20..100 with PeriodY
            // 100 give shifted rows 15..35, clamped to 20..35, emitted as rows 15..30.
            if (end <= this.PeriodY) {
                // Under the same condition that makes ClipColumns skip its X shift, X stays the
                // region's own range and the piece goes to Emit directly.
                if (this.IsTransposed() || mask.brjm()) {
                    this.Emit(0, region.bhlw, Math.Max(bounds.bhly, region.bhly + offset) - offset, region.bhlx, Math.Min(bounds.bhlz, end) - offset);
                } else {
                    this.EmitClippedX(mask.brjj(), region.bhlw, region.bhlx, bounds.bhlw, Math.Max(bounds.bhly, region.bhly + offset) - offset, Math.Min(bounds.bhlz, end) - offset, 0);
                }
            } else {
                // The shifted end is past PeriodY; the shifted start decides whether the region
                // lies wholly in the second band or straddles the period.
                int start = region.bhly + offset;
                // Wholly past the period: once PeriodY is subtracted, the part below bounds.bhly
                // is cut by raising start, and the piece is flagged 2.
                if (start > this.PeriodY) {
                    if (end - this.PeriodY < bounds.bhly) {
                        return;
                    }
                    if (start - this.PeriodY < bounds.bhly) {
                        start = bounds.bhly + this.PeriodY;
                    }
                    this.EmitClippedX(mask.brjj(), region.bhlw, region.bhlx, bounds.bhlw, start - offset, end - offset, 2);
                } else {
                    // Straddling: the first-band part runs from the clamped start to PeriodY. The
                    // second-band part starts at bounds.bhly + PeriodY, if it reaches that far.
                    // Example: PeriodY 100, offset 0, region 90..120 and bounds.bhly 10 give
                    // 90..100, then 110..120 with flag 2.
                    this.EmitClippedX(mask.brjj(), region.bhlw, region.bhlx, bounds.bhlw, Math.Max(bounds.bhly, start) - offset, this.PeriodY - offset, 0);
                    if (end - this.PeriodY < bounds.bhly) {
                        return;
                    }
                    this.EmitClippedX(mask.brjj(), region.bhlw, region.bhlx, bounds.bhlw, bounds.bhly - offset + this.PeriodY, region.bhlz, 2);
                }
            }
        }
    }

    /// <summary>
    /// 添加当前的Region到队列。
    ///
    /// Region有可能会被裁剪，有可能会被分开。</summary>
    /// <param name="mask">Range Mask</param>
    /// <param name="region">当前Region</param>
    /// <param name="bounds">主Range</param>
    internal void ClipColumns(AreaToken mask, CellRange6 region, CellRange6 bounds)
    {
        // Mirror of ClipRows with the axes swapped: when the bounds cover all of X, only Y is
        // clipped, with limit bounds.bhly.
        if (bounds.bhlw == 0 && bounds.bhlx == this.PeriodX) {
            this.EmitClippedY(mask.brjk(), region.bhly, region.bhlz, bounds.bhly, region.bhlw, region.bhlx, 0);
        } else if (this.IsTransposed() || mask.brjm()) {
            if (bounds.bhma(mask.brjj())) {
                this.EmitClippedY(mask.brjk(), region.bhly, region.bhlz, bounds.bhly, region.bhlw, region.bhlx, 0);
            }
        } else {
            // The X shift is the anchor minus ReadOffsetX; it is subtracted again from every
            // emitted column.
            int offset = mask.brjj() - this.ReadOffsetX();
            int end = region.bhlx + offset;
            if (end < bounds.bhlw) {
                return;
            }
            if (end <= this.PeriodX) {
                // Under the condition ClipRows uses to skip its Y shift, Y stays the region's
                // range and the piece is emitted directly.
                if (this.IsReversed() || mask.brjn()) {
                    this.Emit(0, Math.Max(bounds.bhlw, region.bhlw + offset) - offset, region.bhly, Math.Min(bounds.bhlx, end) - offset, region.bhlz);
                } else {
                    this.EmitClippedY(mask.brjk(), region.bhly, region.bhlz, bounds.bhly, Math.Max(bounds.bhlw, region.bhlw + offset) - offset, Math.Min(bounds.bhlx, end) - offset, 0);
                }
            } else {
                int start = region.bhlw + offset;
                // Wholly past PeriodX: the piece is clipped against bounds.bhlw after subtracting
                // the period and is flagged 1.
                if (start > this.PeriodX) {
                    if (end - this.PeriodX < bounds.bhlw) {
                        return;
                    }
                    if (start - this.PeriodX < bounds.bhlw) {
                        start = bounds.bhlw + this.PeriodX;
                    }
                    this.EmitClippedY(mask.brjk(), region.bhly, region.bhlz, bounds.bhly, start - offset, end - offset, 1);
                } else {
                    // Straddling PeriodX: a first-band piece runs up to the period. A second
                    // piece, flagged 1, starts at bounds.bhlw + PeriodX when the range still
                    // reaches bounds.bhlw once the period is removed.
                    this.EmitClippedY(mask.brjk(), region.bhly, region.bhlz, bounds.bhly, Math.Max(bounds.bhlw, start) - offset, this.PeriodX - offset, 0);
                    if (end - this.PeriodX < bounds.bhlw) {
                        return;
                    }
                    this.EmitClippedY(mask.brjk(), region.bhly, region.bhlz, bounds.bhly, bounds.bhlw - offset + this.PeriodX, region.bhlx, 1);
                }
            }
        }
    }

    /// <summary>
    /// 添加当前的Region到队列。
    ///
    /// Region有可能会被裁剪，有可能会被分开。</summary>
    /// <param name="mask">Range Mask</param>
    /// <param name="region">当前Region</param>
    /// <param name="bounds">主Range</param>
    internal void ClipRowsMoving(AreaToken mask, CellRange6 region, CellRange6 bounds)
    {
        // Full Y coverage: a piece is emitted only when there is an X limit (bounds.bhlw above 0),
        // X shifting is on and mask.brjt() holds; otherwise this call emits nothing, unlike
        // ClipRows.
        if (bounds.bhly == 0 && bounds.bhlz == this.PeriodY) {
            if (bounds.bhlw > 0 && !this.IsTransposed() && mask.brjt()) {
                this.EmitClippedX(mask, region, bounds.bhlw, region.bhly, region.bhlz, 0);
            }
        } else if (this.IsReversed() || !mask.brju()) {
            if (!this.IsTransposed() && mask.brjt() && mask.brjk() >= bounds.bhly && mask.brjp() <= bounds.bhlz) {
                this.EmitClippedX(mask, region, bounds.bhlw, region.bhly, region.bhlz, 0);
            }
        } else if ((this.IsTransposed() || !mask.brjt()) && mask.brjo() < bounds.bhlw) {
            return;
        } else if (mask.brjn() || mask.brjs()) {
            if (!bounds.bhmd(mask.brjn() ? mask.brjk() : mask.brjp())) {
                return;
            }
            int shift = (mask.brjn() ? mask.brjp() : mask.brjk()) - this.ReadOffsetY();
            int end = region.bhlz + shift;
            if (end < bounds.bhly) {
                return;
            }
            // In the first band, rows are clamped to bounds.bhly..bhlz in shifted space; X is
            // clipped only when X shifting is on and mask.brjt() holds.
            if (end <= this.PeriodY) {
                if (this.IsTransposed() || !mask.brjt()) {
                    this.Emit(0, region.bhlw, Math.Max(region.bhly + shift, bounds.bhly) - shift, region.bhlx, Math.Min(end, bounds.bhlz) - shift);
                } else {
                    this.EmitClippedX(mask, region, bounds.bhlw, Math.Max(region.bhly + shift, bounds.bhly) - shift, Math.Min(end, bounds.bhlz) - shift, 0);
                }
            } else {
                int start = region.bhly + shift;
                // Wholly past PeriodY: after subtracting the period, the piece must overlap
                // bounds.bhly..bhlz. Both ends are clamped to that range plus PeriodY before the
                // shift is removed, and the piece is flagged 2.
                if (start > this.PeriodY) {
                    if (end - this.PeriodY < bounds.bhly || start - this.PeriodY > bounds.bhlz) {
                        return;
                    }
                    if (this.IsTransposed() || !mask.brjt()) {
                        this.Emit(2, region.bhlw, Math.Max(start, bounds.bhly + this.PeriodY) - shift, region.bhlx, Math.Min(end, bounds.bhlz + this.PeriodY) - shift);
                    } else {
                        this.EmitClippedX(mask, region, bounds.bhlw, Math.Max(start, bounds.bhly + this.PeriodY) - shift, Math.Min(end, bounds.bhlz + this.PeriodY) - shift, 2);
                    }
                } else {
                    // Straddling: the first-band piece is emitted only if its shifted start does
                    // not pass bounds.bhlz, and it ends at bounds.bhlz. The second-band piece
                    // starts at bounds.bhly + PeriodY.
                    if (start <= bounds.bhlz) {
                        if (this.IsTransposed() || !mask.brjt()) {
                            this.Emit(0, region.bhlw, Math.Max(start, bounds.bhly) - shift, region.bhlx, bounds.bhlz - shift);
                        } else {
                            this.EmitClippedX(mask, region, bounds.bhlw, Math.Max(start, bounds.bhly) - shift, bounds.bhlz - shift, 0);
                        }
                    }
                    if (end - this.PeriodY < bounds.bhly) {
                        return;
                    }
                    if (this.IsTransposed() || !mask.brjt()) {
                        this.Emit(2, region.bhlw, bounds.bhly + this.PeriodY - shift, region.bhlx, Math.Min(end, bounds.bhlz + this.PeriodY) - shift);
                    } else {
                        this.EmitClippedX(mask, region, bounds.bhlw, bounds.bhly + this.PeriodY - shift, Math.Min(end, bounds.bhlz + this.PeriodY) - shift, 2);
                    }
                }
            }
        } else {
            // Two Y anchors: the shift comes from brjk and span = brjp - brjk, so a row is kept
            // only when its whole shifted span fits in the bounds. Example: PeriodY 100, brjk 20,
            // brjp 23, ReadOffsetY 10, rows 30..50 and bounds 45..60 give shift 10, span 3 and
            // rows 35..47. Row 35 maps to 45, and row 47 maps to 57, whose span ends at 60.
            int shift = mask.brjk() - this.ReadOffsetY();
            int start = region.bhly + shift;
            int span = mask.brjp() - mask.brjk();
            // Wholly past PeriodY: the span from the first row must end within bounds.bhlz +
            // PeriodY, and the span from the last row must reach bounds.bhly + PeriodY.
            if (start > this.PeriodY) {
                if (start + span - this.PeriodY > bounds.bhlz) {
                    return;
                }
                int shiftedEnd = region.bhlz + shift + span;
                if (shiftedEnd - this.PeriodY < bounds.bhly) {
                    return;
                }
                if (this.IsTransposed() || !mask.brjt()) {
                    this.Emit(2, region.bhlw, Math.Max(start, bounds.bhly + this.PeriodY) - shift, region.bhlx, Math.Min(shiftedEnd, bounds.bhlz + this.PeriodY) - shift - span);
                } else {
                    this.EmitClippedX(mask, region, bounds.bhlw, Math.Max(start, bounds.bhly + this.PeriodY) - shift, Math.Min(shiftedEnd, bounds.bhlz + this.PeriodY) - shift - span, 2);
                }
            } else {
                int end = region.bhlz + shift + span;
                if (end < bounds.bhly) {
                    return;
                }
                // First band only: start is raised to bounds.bhly, and if the span from there
                // overruns bounds.bhlz, no row fits.
                if (end <= this.PeriodY) {
                    if (start < bounds.bhly) {
                        start = bounds.bhly;
                    }
                    if (start + span > bounds.bhlz) {
                        return;
                    }
                    if (this.IsTransposed() || !mask.brjt()) {
                        this.Emit(0, region.bhlw, start - shift, region.bhlx, Math.Min(end, bounds.bhlz) - shift - span);
                    } else {
                        this.EmitClippedX(mask, region, bounds.bhlw, start - shift, Math.Min(end, bounds.bhlz) - shift - span, 0);
                    }
                } else {
                    // Straddling: as in the single-anchor case, a first-band piece ends at
                    // bounds.bhlz. A second-band piece starts at bounds.bhly + PeriodY, with its
                    // top reduced by span.
                    if (start <= bounds.bhlz) {
                        if (this.IsTransposed() || !mask.brjt()) {
                            this.Emit(0, region.bhlw, Math.Max(start, bounds.bhly) - shift, region.bhlx, bounds.bhlz - shift);
                        } else {
                            this.EmitClippedX(mask, region, bounds.bhlw, Math.Max(start, bounds.bhly) - shift, bounds.bhlz - shift, 0);
                        }
                    }
                    if (end - this.PeriodY < bounds.bhly) {
                        return;
                    }
                    if (this.IsTransposed() || !mask.brjt()) {
                        this.Emit(2, region.bhlw, bounds.bhly + this.PeriodY - shift, region.bhlx, Math.Min(end, bounds.bhlz + this.PeriodY) - shift - span);
                    } else {
                        this.EmitClippedX(mask, region, bounds.bhlw, bounds.bhly + this.PeriodY - shift, Math.Min(end, bounds.bhlz + this.PeriodY) - shift - span, 2);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 添加当前的Region到队列。
    ///
    /// Region有可能会被裁剪，有可能会被分开。</summary>
    /// <param name="mask">Range Mask</param>
    /// <param name="region">当前Region</param>
    /// <param name="bounds">主Range</param>
    internal void ClipColumnsMoving(AreaToken mask, CellRange6 region, CellRange6 bounds)
    {
        // Mirror of ClipRowsMoving with X and Y swapped: full X coverage emits only when
        // bounds.bhly is above 0, Y shifting is on and mask.brju() holds.
        if (bounds.bhlw == 0 && bounds.bhlx == this.PeriodX) {
            if (bounds.bhly > 0 && !this.IsReversed() && mask.brju()) {
                this.EmitClippedY(mask, region, bounds.bhly, region.bhlw, region.bhlx, 0);
            }
        } else if (this.IsTransposed() || !mask.brjt()) {
            if (!this.IsReversed() && mask.brju() && mask.brjj() >= bounds.bhlw && mask.brjo() <= bounds.bhlx) {
                this.EmitClippedY(mask, region, bounds.bhly, region.bhlw, region.bhlx, 0);
            }
        } else if ((this.IsReversed() || !mask.brju()) && mask.brjp() < bounds.bhly) {
            return;
        } else if (mask.brjm() || mask.brjr()) {
            if (!bounds.bhma(mask.brjm() ? mask.brjj() : mask.brjo())) {
                return;
            }
            int shift = (mask.brjm() ? mask.brjo() : mask.brjj()) - this.ReadOffsetX();
            int end = region.bhlx + shift;
            if (end < bounds.bhlw) {
                return;
            }
            if (end <= this.PeriodX) {
                if (this.IsReversed() || !mask.brju()) {
                    this.Emit(0, Math.Max(region.bhlw + shift, bounds.bhlw) - shift, region.bhly, Math.Min(end, bounds.bhlx) - shift, region.bhlz);
                } else {
                    this.EmitClippedY(mask, region, bounds.bhly, Math.Max(region.bhlw + shift, bounds.bhlw) - shift, Math.Min(end, bounds.bhlx) - shift, 0);
                }
            } else {
                int start = region.bhlw + shift;
                // Second-band pieces here carry flag 1 and are clamped to bounds.bhlw..bhlx plus
                // PeriodX.
                if (start > this.PeriodX) {
                    if (end - this.PeriodX < bounds.bhlw || start - this.PeriodX > bounds.bhlx) {
                        return;
                    }
                    if (this.IsReversed() || !mask.brju()) {
                        this.Emit(1, Math.Max(start, bounds.bhlw + this.PeriodX) - shift, region.bhly, Math.Min(end, bounds.bhlx + this.PeriodX) - shift, region.bhlz);
                    } else {
                        this.EmitClippedY(mask, region, bounds.bhly, Math.Max(start, bounds.bhlw + this.PeriodX) - shift, Math.Min(end, bounds.bhlx + this.PeriodX) - shift, 1);
                    }
                } else {
                    if (start <= bounds.bhlx) {
                        if (this.IsReversed() || !mask.brju()) {
                            this.Emit(0, Math.Max(start, bounds.bhlw) - shift, region.bhly, bounds.bhlx - shift, region.bhlz);
                        } else {
                            this.EmitClippedY(mask, region, bounds.bhly, Math.Max(start, bounds.bhlw) - shift, bounds.bhlx - shift, 0);
                        }
                    }
                    if (end - this.PeriodX < bounds.bhlw) {
                        return;
                    }
                    if (this.IsReversed() || !mask.brju()) {
                        this.Emit(1, bounds.bhlw + this.PeriodX - shift, region.bhly, Math.Min(end, bounds.bhlx + this.PeriodX) - shift, region.bhlz);
                    } else {
                        this.EmitClippedY(mask, region, bounds.bhly, bounds.bhlw + this.PeriodX - shift, Math.Min(end, bounds.bhlx + this.PeriodX) - shift, 1);
                    }
                }
            }
        } else {
            // Two X anchors: a column is kept only when its shifted span c+shift .. c+shift+span
            // lies inside bounds.bhlw..bhlx, so emitted right edges are reduced by span.
            int shift = mask.brjj() - this.ReadOffsetX();
            int start = region.bhlw + shift;
            int span = mask.brjo() - mask.brjj();
            if (start > this.PeriodX) {
                if (start + span - this.PeriodX > bounds.bhlx) {
                    return;
                }
                int shiftedEnd = region.bhlx + shift + span;
                if (shiftedEnd - this.PeriodX < bounds.bhlw) {
                    return;
                }
                if (this.IsReversed() || !mask.brju()) {
                    this.Emit(1, Math.Max(start, bounds.bhlw + this.PeriodX) - shift, region.bhly, Math.Min(shiftedEnd, bounds.bhlx + this.PeriodX) - shift - span, region.bhlz);
                } else {
                    this.EmitClippedY(mask, region, bounds.bhly, Math.Max(start, bounds.bhlw + this.PeriodX) - shift, Math.Min(shiftedEnd, bounds.bhlx + this.PeriodX) - shift - span, 1);
                }
            } else {
                // A shifted span that ends before bounds.bhlw means no column can reach the
                // bounds.
                int end = region.bhlx + shift + span;
                if (end < bounds.bhlw) {
                    return;
                }
                if (end <= this.PeriodX) {
                    if (start < bounds.bhlw) {
                        start = bounds.bhlw;
                    }
                    if (start + span > bounds.bhlx) {
                        return;
                    }
                    if (this.IsReversed() || !mask.brju()) {
                        this.Emit(0, start - shift, region.bhly, Math.Min(end, bounds.bhlx) - shift - span, region.bhlz);
                    } else {
                        this.EmitClippedY(mask, region, bounds.bhly, start - shift, Math.Min(end, bounds.bhlx) - shift - span, 0);
                    }
                } else {
                    if (start <= bounds.bhlx) {
                        if (this.IsReversed() || !mask.brju()) {
                            this.Emit(0, Math.Max(start, bounds.bhlw) - shift, region.bhly, bounds.bhlx - shift, region.bhlz);
                        } else {
                            this.EmitClippedY(mask, region, bounds.bhly, Math.Max(start, bounds.bhlw) - shift, bounds.bhlx - shift, 0);
                        }
                    }
                    if (end - this.PeriodX < bounds.bhlw) {
                        return;
                    }
                    if (this.IsReversed() || !mask.brju()) {
                        this.Emit(1, bounds.bhlw + this.PeriodX - shift, region.bhly, Math.Min(end, bounds.bhlx + this.PeriodX) - shift - span, region.bhlz);
                    } else {
                        this.EmitClippedY(mask, region, bounds.bhly, bounds.bhlw + this.PeriodX - shift, Math.Min(end, bounds.bhlx + this.PeriodX) - shift - span, 1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clips only the X range and keeps startY..endY as given. Columns are shifted by anchor minus
    /// ReadOffsetX and the parts below limitX are dropped. A range crossing PeriodX is split, and
    /// the far part is tested after subtracting the period.
    /// </summary>
    private void EmitClippedX(int anchor, int startX, int endX, int limitX, int startY, int endY, int flags)
    {
        // A zero limit skips all X clipping and emits the range unchanged.
        if (limitX == 0) {
            this.Emit(flags, startX, startY, endX, endY);
            return;
        }
        int shift = anchor - this.ReadOffsetX();
        int shiftedEnd = endX + shift;
        if (shiftedEnd < limitX) {
            return;
        }
        if (shiftedEnd <= this.PeriodX) {
            this.Emit(flags, Math.Max(limitX, startX + shift) - shift, startY, this.PeriodX - shift, endY);
            return;
        }
        // Example: PeriodX 100, limitX 10, shift 5, columns 80..120 give shifted 85..125, which
        // crosses the period. That yields 80..95 and, since 125 - 100 = 25 reaches 10, a second
        // piece 105..120 flagged 1. Columns 96..104 fall below the limit once wrapped and are
        // dropped.
        int shiftedStart = startX + shift;
        if (shiftedStart > this.PeriodX) {
            if (shiftedEnd - this.PeriodX < limitX) {
                return;
            }
            // Part of the wrapped range lies below limitX once PeriodX is removed; the start is
            // raised to the first column that does not.
            if (shiftedStart - this.PeriodX < limitX) {
                shiftedStart = limitX + this.PeriodX;
            }
            this.Emit(flags | 1, shiftedStart - shift, startY, shiftedEnd - shift, endY);
            return;
        }
        this.Emit(flags, Math.Max(limitX, shiftedStart) - shift, startY, this.PeriodX - shift, endY);
        if (shiftedEnd - this.PeriodX < limitX) {
            return;
        }
        this.Emit(flags | 1, limitX - shift + this.PeriodX, startY, endX, endY);
    }

    /// <summary>
    /// Y counterpart of the method above: the same steps with ReadOffsetY, PeriodY and flag bit 2,
    /// keeping startX..endX.
    /// </summary>
    private void EmitClippedY(int anchor, int startY, int endY, int limitY, int startX, int endX, int flags)
    {
        if (limitY == 0) {
            this.Emit(flags, startX, startY, endX, endY);
            return;
        }
        int shift = anchor - this.ReadOffsetY();
        int shiftedEnd = endY + shift;
        if (shiftedEnd < limitY) {
            return;
        }
        if (shiftedEnd <= this.PeriodY) {
            this.Emit(flags, startX, Math.Max(limitY, startY + shift) - shift, endX, this.PeriodY - shift);
            return;
        }
        int shiftedStart = startY + shift;
        if (shiftedStart > this.PeriodY) {
            if (shiftedEnd - this.PeriodY < limitY) {
                return;
            }
            if (shiftedStart - this.PeriodY < limitY) {
                shiftedStart = limitY + this.PeriodY;
            }
            this.Emit(flags | 2, startX, shiftedStart - shift, endX, shiftedEnd - shift);
            return;
        }
        this.Emit(flags, startX, Math.Max(limitY, shiftedStart) - shift, endX, this.PeriodY - shift);
        if (shiftedEnd - this.PeriodY < limitY) {
            return;
        }
        this.Emit(flags | 2, startX, limitY - shift + this.PeriodY, endX, endY);
    }

    /// <summary>
    /// Clips the region's X range using the mask's anchors; the moving variants call it instead of
    /// the single-anchor overload.
    /// </summary>
    private void EmitClippedX(AreaToken mask, CellRange6 region, int limitX, int startY, int endY, int flags)
    {
        if (limitX == 0) {
            this.Emit(flags, region.bhlw, startY, region.bhlx, endY);
            return;
        }
        // A single X anchor reduces to the plain overload: brjo when mask.brjm() holds, else brjj.
        if (mask.brjm()) {
            this.EmitClippedX(mask.brjo(), region.bhlw, region.bhlx, limitX, startY, endY, flags);
            return;
        }
        if (mask.brjr()) {
            this.EmitClippedX(mask.brjj(), region.bhlw, region.bhlx, limitX, startY, endY, flags);
            return;
        }
        // Two anchors: a column is wanted when its shifted span reaches limitX. Columns whose
        // shifted start is already at or past limitX keep the incoming flags. Columns that reach
        // it only through the span get bit 4.
        int shift = mask.brjj() - this.ReadOffsetX();
        int span = mask.brjo() - mask.brjj();
        int shiftedEnd = region.bhlx + shift + span;
        if (shiftedEnd < limitX) {
            return;
        }
        int shiftedStart = region.bhlw + shift;
        // Not straddling PeriodX: a range wholly past it is moved down by the period, with shift
        // adjusted to match, and flagged 1, so the same tests serve both bands.
        if (shiftedEnd <= this.PeriodX || shiftedStart > this.PeriodX) {
            if (shiftedStart > this.PeriodX) {
                shiftedStart -= this.PeriodX;
                shiftedEnd -= this.PeriodX;
                shift -= this.PeriodX;
                flags |= 1;
            }
            if (shiftedStart >= limitX) {
                this.Emit(flags, region.bhlw, startY, region.bhlx, endY);
                return;
            }
            // Example: PeriodX 100, limitX 10, shift 5, span 3, columns 0..20 give shifted 5..28.
            // Columns 2..4 (shifted 7..9) reach the limit only through the span and go out with
            // bit 4. Columns 5..20 follow with the incoming flags, and columns 0 and 1 are
            // dropped.
            if (shiftedEnd <= limitX - 1 + span) {
                this.Emit(flags | 4, Math.Max(shiftedStart, limitX - span) - shift, startY, region.bhlx, endY);
                return;
            }
            this.Emit(flags | 4, Math.Max(shiftedStart, limitX - span) - shift, startY, limitX - 1 - shift, endY);
            this.Emit(flags, limitX - shift, startY, region.bhlx, endY);
            return;
        }
        // Straddling: the first-band piece ends at PeriodX - shift and gets bit 4 if it starts
        // below limitX. The far part is then tested after subtracting PeriodX and emitted with bit
        // 1, plus bit 4 (value 5) for its span-only columns.
        if (shiftedStart < limitX) {
            this.Emit(flags | 4, Math.Max(shiftedStart, limitX - span) - shift, startY, this.PeriodX - shift, endY);
        } else {
            this.Emit(flags, region.bhlw, startY, this.PeriodX - shift, endY);
        }
        shiftedEnd -= this.PeriodX;
        if (shiftedEnd < limitX) {
            return;
        }
        if (shiftedEnd <= limitX - 1 + span) {
            this.Emit(flags | 5, Math.Max(0, limitX - span) - shift + this.PeriodX, startY, region.bhlx, endY);
            return;
        }
        this.Emit(flags | 5, Math.Max(0, limitX - span) - shift + this.PeriodX, startY, limitX - 1 - shift + this.PeriodX, endY);
        this.Emit(flags | 1, limitX - shift + this.PeriodX, startY, region.bhlx, endY);
    }

    /// <summary>
    /// Y counterpart of the mask overload above: brjn and brjs choose the single anchor, and bits 2
    /// and 8 (together 10) replace 1 and 4.
    /// </summary>
    private void EmitClippedY(AreaToken mask, CellRange6 region, int limitY, int startX, int endX, int flags)
    {
        if (limitY == 0) {
            this.Emit(flags, startX, region.bhly, endX, region.bhlz);
            return;
        }
        if (mask.brjn()) {
            this.EmitClippedY(mask.brjp(), region.bhly, region.bhlz, limitY, startX, endX, flags);
            return;
        }
        if (mask.brjs()) {
            this.EmitClippedY(mask.brjk(), region.bhly, region.bhlz, limitY, startX, endX, flags);
            return;
        }
        int shift = mask.brjk() - this.ReadOffsetY();
        int span = mask.brjp() - mask.brjk();
        int shiftedEnd = region.bhlz + shift + span;
        if (shiftedEnd < limitY) {
            return;
        }
        int shiftedStart = region.bhly + shift;
        if (shiftedEnd <= this.PeriodY || shiftedStart > this.PeriodY) {
            if (shiftedStart > this.PeriodY) {
                shiftedStart -= this.PeriodY;
                shiftedEnd -= this.PeriodY;
                shift -= this.PeriodY;
                flags |= 2;
            }
            if (shiftedStart >= limitY) {
                this.Emit(flags, startX, region.bhly, endX, region.bhlz);
                return;
            }
            if (shiftedEnd <= limitY - 1 + span) {
                this.Emit(flags | 8, startX, Math.Max(shiftedStart, limitY - span) - shift, endX, region.bhlz);
                return;
            }
            this.Emit(flags | 8, startX, Math.Max(shiftedStart, limitY - span) - shift, endX, limitY - 1 - shift);
            this.Emit(flags, startX, limitY - shift, endX, region.bhlz);
            return;
        }
        if (shiftedStart < limitY) {
            this.Emit(flags | 8, startX, Math.Max(shiftedStart, limitY - span) - shift, endX, this.PeriodY - shift);
        } else {
            this.Emit(flags, startX, region.bhly, endX, this.PeriodY - shift);
        }
        shiftedEnd -= this.PeriodY;
        if (shiftedEnd < limitY) {
            return;
        }
        if (shiftedEnd <= limitY - 1 + span) {
            this.Emit(flags | 10, startX, Math.Max(0, limitY - span) - shift + this.PeriodY, endX, region.bhlz);
            return;
        }
        this.Emit(flags | 10, startX, Math.Max(0, limitY - span) - shift + this.PeriodY, endX, limitY - 1 - shift + this.PeriodY);
        this.Emit(flags | 2, startX, limitY - shift + this.PeriodY, endX, region.bhlz);
    }

    /// <summary>
    /// Subtracted from an X anchor to form every X shift used here.
    /// </summary>
    protected abstract int ReadOffsetX();

    protected abstract int ReadOffsetY();

    /// <summary>
    /// Together with mask.brjm(), turns off the X shift in ClipColumns and X clipping in the
    /// first-band path of ClipRows; in the moving variants it pairs with !mask.brjt() to stop X
    /// clipping.
    /// </summary>
    protected abstract bool IsTransposed();

    /// <summary>
    /// Counterpart for Y: with mask.brjn() it turns off the Y shift in ClipRows and Y clipping in
    /// the first-band path of ClipColumns; in the moving variants it pairs with !mask.brju().
    /// </summary>
    protected abstract bool IsReversed();

    /// <summary>
    /// Receives every output piece in unshifted cell coordinates. The flags combine the caller's
    /// value with bit 1 or 2 for pieces taken from beyond PeriodX or PeriodY, and bit 4 or 8 for
    /// span-only pieces.
    /// </summary>
    protected abstract void Emit(int flags, int startX, int startY, int endX, int endY);
}
