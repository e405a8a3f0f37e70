/*
 * Static chart layout helpers that mostly change caller-owned lists and objects in place. They
 * clamp a rectangle into a host's client area, drop null points and build X-ordered point lists
 * with a parallel list of source indices, derive a zoom percent from client size, clamp stacked
 * values to axis limits, take logarithms of stored values, and sort chart types into groups. The
 * visibility tests check whether a widened line still shows in the canvas clip where it crosses
 * given paths or pie sectors. Each of them stores its outline pen as the first entry of the
 * caller's penCache_, replacing any earlier one.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ChartGeometry
{
        #region fix rect
        /// <summary>
        /// fix rect, make sure in the client bounds
        /// </summary>
        internal static void ClampRectangleToBounds(DocumentHost r_, ref RectangleF d_)
        {
            // The left and top checks run before the right and bottom ones, so when the rectangle
            // is larger than the client area the far edge wins: width 100 in a client 80 wide with
            // X = -10 becomes X = 0, then X = 80 - 100 = -20. Only the position changes, never the
            // size.
            if (d_.X < 0)
            {
                d_.X = 0;
            }
            if (d_.Right > r_.ClientWidth)
            {
                d_.X = r_.ClientWidth - d_.Width;
            }
            if (d_.Y < 0)
            {
                d_.Y = 0;
            }
            if (d_.Bottom > r_.ClientHeight)
            {
                d_.Y = r_.ClientHeight - d_.Height;
            }
        }
        #endregion

        #region fix scaleX,fix points
        /// <summary>
        /// fix points
        /// </summary>
        internal static PointF[] ToPointArray(ArrayList apql_)
        {
            // Nulls are removed from the caller's list itself, not from a copy. Stepping pi_ back
            // after RemoveAt makes the loop re-check the element that shifted into the freed slot,
            // so a run of nulls is fully removed. Every remaining entry must be a boxed PointF, or
            // the cast below throws.
            int pi_ = 0;
            for (pi_ = 0; pi_ < apql_.Count; pi_++)
            {
                if (apql_[pi_] == null)
                {
                    apql_.RemoveAt(pi_);
                    pi_--;
                }
            }
            // The array is sized after the nulls are gone, so an input of [p0, null, p1] yields a
            // two-element array.
            PointF[] apqm_ = new PointF[apql_.Count];
            ExportHelper.ClearPoints(apqm_);
            for (int i = 0; i < apql_.Count; i++)
            {
                apqm_[i] = (PointF)apql_[i];
            }
            return apqm_;
        }
        /// <summary>
        /// fix scaleX
        /// </summary>
        internal static float ComputeZoomPercent(DocumentHost r_, bool b_)//b_ true: Width
        {

            // Client size is compared with a base of 480 by 288. Each full base width (or height)
            // beyond it takes 100 off a starting 250, proportionally, and the result never drops
            // below 100. With b_ true and ClientWidth 720: 250 - (240 / 480) * 100 = 200; at 960
            // the result is 150; at 1200 or more it is 100. A client no larger than the base keeps
            // 250.
            SizeF s_ = new SizeF(480, 288);
            float sf_ = 250f;
            if (b_)
            {
                if (r_.ClientWidth > s_.Width)
                {
                    sf_ = sf_ - ((r_.ClientWidth - s_.Width) / s_.Width) * 100;
                }
            }
            else
            {
                if (r_.ClientHeight > s_.Height)
                {
                    sf_ = sf_ - ((r_.ClientHeight - s_.Height) / s_.Height) * 100;
                }
            }

            if (sf_ < 100)
            {
                sf_ = 100;
            }

            return sf_;
            
        }


        /// <summary>
        /// Computes where a stacked point ends. real_value starts as the sum of same-sign values,
        /// read through GetOpacity, at point j_ in the series before index i_. old_value is then
        /// added, and the total is clamped to max_ for non-negative input or to min_ for negative
        /// input. When clamping cuts the point, old_value is rewritten to the part that still fits.
        /// Returns false when the point lies wholly outside the axis; old_value is then 0, and
        /// real_value is either 0 or the limit that the earlier series already reached.
        /// </summary>
        internal static bool ClampStackedValues(ref double old_value, out double real_value, IList datalist_, int i_, int j_, double max_, double min_)
        {
            real_value = 0;
            // A zero old_value takes this non-negative branch. Negative values from earlier series
            // are skipped here, and positive ones are skipped in the other branch, so each sign
            // stacks separately.
            if (old_value >= 0)
            {
                if (old_value > 0 && max_ <= 0)
                {
                    old_value = 0;
                    real_value = 0;
                    return false;
                }
                else if (old_value == 0 && max_ < 0)
                {
                    old_value = 0;
                    real_value = 0;
                    return false;
                }
                // Example with max_ 10: earlier series hold 3 and 4 at this point, so real_value
                // is 7. An old_value of 5 would reach 12, so old_value becomes 3, real_value
                // becomes 10, and the call returns true.
                for (int m = 0; m < i_; m++)
                {
                    RenderStateBase series_ = ((IPageModel)datalist_[m]).GetLayout()[j_];
                    if (series_ != null)
                    {
                        double item_ = series_.GetOpacity();
                        if (item_ >= 0)
                        {
                            if (real_value + item_ <= max_)
                            {
                                real_value = real_value + item_;
                            }
                            else
                            {
                                // If the earlier series alone pass the maximum, this point has no
                                // room left: real_value stops at max_ and old_value becomes 0.
                                real_value = max_;
                                old_value = 0;
                                return false;
                            }
                        }
                    }
                }
                if (old_value + real_value <= max_)
                {
                    real_value = real_value + old_value;
                }
                else
                {
                    old_value = max_ - real_value;
                    real_value = max_;
                }
            }
            else
            {
                // Mirrors the branch above toward min_. With min_ -10, earlier values -6 and
                // old_value -7: the total would be -13, so old_value becomes -4 and real_value
                // -10.
                if (old_value < 0 && min_ >= 0)
                {
                    old_value = 0;
                    real_value = 0;
                    return false;
                }
                else if (old_value == 0 && min_ > 0)
                {
                    old_value = 0;
                    real_value = 0;
                    return false;
                }
                for (int m = 0; m < i_; m++)
                {
                    RenderStateBase series_ = ((IPageModel)datalist_[m]).GetLayout()[j_];
                    if (series_ != null)
                    {
                        double item_ = series_.GetOpacity();
                        if (item_ < 0)
                        {
                            if (real_value + item_ >= min_)
                            {
                                real_value = real_value + item_;
                            }
                            else
                            {
                                real_value = min_;
                                old_value = 0;
                                return false;
                            }
                        }
                    }
                }
                if (old_value + real_value >= min_)
                {
                    real_value = real_value + old_value;
                }
                else
                {
                    old_value = min_ - real_value;
                    real_value = min_;
                }
            }
            return true;
        }
        

        /// <summary>
        /// Total magnitude at point jcj_ across every series, ignoring sign. Null entries are
        /// skipped, so values 3, -2 and a null give 5; an empty list gives 0.
        /// </summary>
        internal static double SumAbsoluteValues(IList datalist_, int jcj_)
        {
            double off_ = 0;
            for (int i = 0; i < datalist_.Count; i++)
            {
                RenderStateBase item_ = ((IPageModel)datalist_[i]).GetLayout()[jcj_];
                if (item_ != null)
                {
                    double cur_ = item_.GetOpacity();
                    off_ += Math.Abs(cur_);
                }
            }
            return off_;
        }

        internal static bool ClampStackedValuesScaled(ref double old_value, out double real_value, IList datalist_, int i_, int j_, AxisSettings a_, double b_)
        {
            // Both axis limits are scaled by b_ before clamping: an axis from -5 to 50 with b_ 2
            // clamps to -10 and 100.
            double max_ = a_.GetMaximum() * b_;
            double min_ = a_.GetMinimum() * b_;
            return ClampStackedValues(ref old_value, out real_value, datalist_, i_, j_, max_, min_);
        }
        /// <summary>
        /// Replaces stored values with their logarithms in place, so running it twice on the same
        /// data takes the log twice. Types in the IsSecondaryCategory group are left untouched.
        /// When l_ is logarithmic and the type is in the IsTertiaryCategory group, each positive
        /// GetScale value becomes its log in l_'s base (1000 in base 10 becomes 3). A non-positive
        /// one is left as is and marked dirty only if it has a tag. When p_ is logarithmic, every
        /// positive GetOpacity value is converted in p_'s base, and every non-positive one is
        /// marked dirty.
        /// </summary>
        internal static void ApplyLogScale(AxisSettings l_, AxisSettings p_, IPageCollection q_, IPageModel s_)
        {
            if (IsSecondaryCategory(s_.GetKey())) return;
            PositionedElement series_;
            RenderStateBase item_;
            int i = 0, v = 0;
            if (l_.IsLogarithmic() && IsTertiaryCategory(s_.GetKey()))
            {
                for (i = 0; i < q_.Count; i++)
                {
                    for (v = 0; v < q_[i].GetLayout().Count; v++)
                    {
                        item_ = q_[i].GetLayout()[v];
                        if (item_ != null)
                        {
                            if (item_.GetScale() > 0)
                            {
                                item_.SetScale(Math.Log(item_.GetScale(), l_.GetLogBase()));
                            }
                            else if (item_.GetHasTag())
                                item_.SetIsDirty(true);
                        }
                    }
                }

                // Casting through object allows the runtime type test. Only a SeriesCollection
                // carries the extra elements, whose positive GetWeight and GetHeight values are
                // converted; the height's log is written back through SetFormat.
                if ((object)q_ is SeriesCollection)
                {
                    SeriesCollection stockSeries_ = (SeriesCollection)(object)q_;
                    if (stockSeries_.HasElements())
                    {
                        for (int stockc = 0; stockc < stockSeries_.GetElements().Count; stockc++)
                        {
                            series_ = (PositionedElement)stockSeries_.GetElements()[stockc];
                            if (series_ != null)
                            {
                                if (series_.GetWeight() > 0)
                                {
                                    series_.SetWeight(Math.Log(series_.GetWeight(), l_.GetLogBase()));

                                }
                                if (series_.GetHeight() > 0)
                                {
                                    series_.SetFormat(Math.Log(series_.GetHeight(), l_.GetLogBase()));

                                }
                            }
                        }
                    }

                }
            }
            if (p_.IsLogarithmic())
            {
                for (int i2 = 0; i2 < q_.Count; i2++)
                {
                    for (int v2 = 0; v2 < q_[i2].GetLayout().Count; v2++)
                    {
                        item_ = q_[i2].GetLayout()[v2];
                        if (item_ != null)
                        {
                            if (item_.GetOpacity() > 0)
                            {
                                item_.SetOpacity(Math.Log(item_.GetOpacity(), p_.GetLogBase()));
                            }
                            else
                                item_.SetIsDirty(true);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// The stacked types that are not 100-percent stacked.
        /// </summary>
        internal static bool IsPrimaryCategory(ChartType2 type_)
        {
            switch (type_)
            {
                case ChartType2.AreaStacked:
                case ChartType2.Area3DStacked:
                case ChartType2.BarStacked:
                case ChartType2.Bar3DStacked:
                case ChartType2.ColumnStacked:
                case ChartType2.Column3DStacked:
                case ChartType2.ConeStacked:
                case ChartType2.ConicalBarStacked:
                case ChartType2.CylinderStacked:
                case ChartType2.CylindricalBarStacked:
                case ChartType2.LineStacked:
                case ChartType2.LineStackedWithDataMarkers:
                case ChartType2.PyramidStacked:
                case ChartType2.PyramidBarStacked:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The 100-percent stacked types; ApplyLogScale returns at once for all of them.
        /// </summary>
        internal static bool IsSecondaryCategory(ChartType2 type_)
        {
            switch (type_)
            {
                case ChartType2.Area100PercentStacked:
                case ChartType2.Area3D100PercentStacked:
                case ChartType2.Bar100PercentStacked:
                case ChartType2.Bar3D100PercentStacked:
                case ChartType2.Column100PercentStacked:
                case ChartType2.Column3D100PercentStacked:
                case ChartType2.Cone100PercentStacked:
                case ChartType2.ConicalBar100PercentStacked:
                case ChartType2.Cylinder100PercentStacked:
                case ChartType2.CylindricalBar100PercentStacked:
                case ChartType2.Line100PercentStacked:
                case ChartType2.Line100PercentStackedWithDataMarkers:
                case ChartType2.Pyramid100PercentStacked:
                case ChartType2.PyramidBar100PercentStacked:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Bubble and scatter types, the only ones whose GetScale values ApplyLogScale converts.
        /// </summary>
        internal static bool IsTertiaryCategory(ChartType2 type_)
        {
            switch (type_)
            {
                case ChartType2.Bubble:
                case ChartType2.Bubble3D:
                case ChartType2.Scatter:
                case ChartType2.ScatterConnectedByCurvesWithDataMarker:
                case ChartType2.ScatterConnectedByCurvesWithoutDataMarker:
                case ChartType2.ScatterConnectedByLinesWithDataMarker:
                case ChartType2.ScatterConnectedByLinesWithoutDataMarker:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Holds exactly the same types as IsSecondaryCategory.
        /// </summary>
        internal static bool IsAlternateCategory(ChartType2 type_)
        {
            switch (type_)
            {
                case ChartType2.Area100PercentStacked:
                case ChartType2.Area3D100PercentStacked:
                case ChartType2.Bar100PercentStacked:
                case ChartType2.Bar3D100PercentStacked:
                case ChartType2.Column100PercentStacked:
                case ChartType2.Column3D100PercentStacked:
                case ChartType2.Cone100PercentStacked:
                case ChartType2.ConicalBar100PercentStacked:
                case ChartType2.Cylinder100PercentStacked:
                case ChartType2.CylindricalBar100PercentStacked:
                case ChartType2.Line100PercentStacked:
                case ChartType2.Line100PercentStackedWithDataMarkers:
                case ChartType2.Pyramid100PercentStacked:
                case ChartType2.PyramidBar100PercentStacked:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// to keep ArrayList inserted in the ascending order 
        /// </summary>
        internal static void InsertSortedPoint(PointF p_, IList al_, IList indexAl_, int i_)
        {
            // Inserts before the first non-null point with a greater X, so points with equal X
            // keep their arrival order: with X values 1, 3, 3, 5, a new X of 3 lands before 5, at
            // position 3. indexAl_ gets i_ at the same position so it stays parallel to al_. Null
            // entries are skipped rather than treated as boundaries.
            if (al_.Count == 0)
            {
                al_.Add(p_);
                indexAl_.Add(i_);
                return;
            }
            int index_ = 0;
            for (; index_ < al_.Count; index_++)
            {
                if (al_[index_] != null)
                {
                    PointF temp_ = (PointF)al_[index_];
                    if (p_.X < temp_.X)
                    {
                        al_.Insert(index_, p_);
                        indexAl_.Insert(index_, i_);
                        break;
                    }
                }
            }
            // After an Insert, the list has grown while index_ stayed put, so index_ equals Count
            // only when the loop ran out without inserting; the point is then appended.
            if (index_ == al_.Count)
            {
                al_.Add(p_);
                indexAl_.Add(i_);
            }
        }


        /// <summary>
        /// Keeps X ascending whichever end the scan starts from, updating indexAl_ at the same
        /// position as al_. With increaseAxis_ true, the scan runs from the front and the point
        /// goes before the first entry that is null or has an X at least as large, so it lands
        /// ahead of equal X values. With false, the scan runs from the back and the point goes
        /// after the last entry that is null or has an X no larger, so it lands behind equal X
        /// values, or at the front if no entry qualifies. Example, false, with X values 1, 3, 5 and
        /// a new X of 4: 5 fails, 3 passes, so 4 goes in at position 2.
        /// </summary>
        internal static void InsertPointOrdered(PointF p_, ArrayList al_, IntList indexAl_, int i_, bool increaseAxis_)
        {
            if (al_.Count == 0)
            {
                al_.Add(p_);
                indexAl_.Add(i_);
                return;
            }
            bool Inserted_ = false;
            if (increaseAxis_)
            {
                for (int i = 0; i <= al_.Count - 1; i++)
                {
                    if (al_[i] == null)
                    {
                        al_.Insert(i, p_);
                        indexAl_.Insert(i, i_);
                        Inserted_ = true;
                        break;
                    }
                    PointF temp_ = (PointF)al_[i];
                    if (p_.X <= temp_.X)
                    {
                        al_.Insert(i, p_);
                        indexAl_.Insert(i, i_);
                        Inserted_ = true;
                        break;
                    }
                }
                if (!Inserted_)
                {
                    al_.Add(p_);
                    indexAl_.Add(i_);
                }
            }
            else
            {
                for (int i = al_.Count - 1; i >= 0; i--)
                {
                    // A null entry stops the backward scan, so the point is placed right after it
                    // and never moves past it.
                    if (al_[i] == null)
                    {
                        if (i == al_.Count - 1)
                        {
                            al_.Add(p_);
                            indexAl_.Add(i_);
                        }
                        else
                        {
                            al_.Insert(i + 1, p_);
                            indexAl_.Insert(i + 1, i_);
                        }
                        Inserted_ = true;
                        break;
                    }
                    PointF temp_ = (PointF)al_[i];
                    if (p_.X >= temp_.X)
                    {
                        if (i == al_.Count - 1)
                        {
                            al_.Add(p_);
                            indexAl_.Add(i_);
                        }
                        else
                        {
                            al_.Insert(i + 1, p_);
                            indexAl_.Insert(i + 1, i_);
                        }
                        Inserted_ = true;
                        break;
                    }
                }
                if (!Inserted_)
                {
                    al_.Insert(0, p_);
                    indexAl_.Insert(0, i_);
                }
            }
        }

        /// <summary>
        /// For each index listed in cleanIndexAl_, finds that same index in keepIndexAl_ and sets
        /// p1al_ at that position to null, so p1al_ must be parallel to keepIndexAl_. The search
        /// runs forward from position i, then backward from i (or from the last position), so every
        /// position gets checked. Only the first match is cleared, and an index that is absent
        /// changes nothing. Entries are nulled rather than removed, so positions stay aligned.
        /// Example: keep 4, 7, 9 and clean 9 clears p1al_[2].
        /// </summary>
        internal static void MarkRemovedPoints(ArrayList p1al_, IntList keepIndexAl_, IntList cleanIndexAl_)
        {
            for (int i = 0; i < cleanIndexAl_.GetCount(); i++)
            {
                int index_ = cleanIndexAl_[i];
                bool Found_ = false;
                int j = i;
                for (; j < keepIndexAl_.GetCount(); j++)
                {
                    if (index_ == keepIndexAl_[j])
                    {
                        p1al_[j] = null;
                        Found_ = true;
                        break;
                    }
                }
                if (!Found_)
                {
                    for (int k_ = Math.Min(i, keepIndexAl_.GetCount() - 1); k_ >= 0; k_--)
                    {
                        if (index_ == keepIndexAl_[k_])
                        {
                            p1al_[k_] = null;
                            break;
                        }
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Builds a fresh color from c_'s ARGB value and appends every transform of eode_ in order.
        /// It then resolves the result against the palette of the workbook that owns b_'s
        /// worksheet; eode_'s own transform list is not modified here.
        /// </summary>
        internal static Color ResolveBlendedColor(ChartItem b_, Color c_, CellColor eode_)
        {
            CellColor cori_ = new CellColor(true);
            cori_.SetColor(ColorModel.Rgb, c_.ToArgb());
            ColorTransformList transforms_ = eode_.GetTransforms();
            for (int q_ = 0; q_ < transforms_.Count; q_++)
            {
                cori_.GetTransforms().Add(transforms_[q_]);
            }
            return cori_.GetColor(b_.GetWorksheet().workbook.GetPalette(), b_);
        }

        internal static bool IsLinePathVisible(Canvas canvas_, ArrayList el_, ChartLineStyle a_, ArrayList paths_, ArrayList penCache_)
        {
            using (GraphicsPath arrayPath_ = new GraphicsPath())
            {
                // Two points give one segment, three give two joined segments, and four give the
                // separate segments 0-1 and 2-3. Points past the fourth are ignored, and fewer
                // than two points throws.
                arrayPath_.AddLine((PointF)el_[0], (PointF)el_[1]);
                if (el_.Count == 3)
                {
                    arrayPath_.AddLine((PointF)el_[1], (PointF)el_[2]);
                }
                else if (el_.Count == 4)
                {
                    arrayPath_.AddLine((PointF)el_[2], (PointF)el_[3]);
                }
                if (penCache_.Count == 0)
                {
                    penCache_.Add(a_.CreateOutlinePen(arrayPath_));
                }
                else
                    penCache_[0] = a_.CreateOutlinePen(arrayPath_);
                // Widening by the outline pen makes the test cover the drawn stroke, not just the
                // centerline.
                arrayPath_.Widen(((OutlinePen)penCache_[0]).GetPen());
                // Each path in paths_ is intersected with the widened line, and the intersection
                // is checked against the canvas clip state. The first invisible intersection
                // returns false; an empty paths_ returns true.
                for (int i = 0; i < paths_.Count; i++)
                {
                    GraphicsPath pPath_ = (GraphicsPath)paths_[i];
                    using (Region r = new Region(arrayPath_))
                    {
                        r.Intersect(pPath_);
                        if (!canvas_.GetClipState().IsVisible(r))
                            return false;
                    }
                }
                return true;
            }
        }
        /// <summary>
        /// Same test as IsLinePathVisible, except the pen comes from ShapeDrawing2.CreateOutlinePen
        /// given only the brush style, without the path.
        /// </summary>
        internal static bool IsLinePathVisibleAlt(Canvas canvas_, ArrayList el_, BrushStyle2 a_, ArrayList paths_, ArrayList penCache_)
        {
            using (GraphicsPath arrayPath_ = new GraphicsPath())
            {
                arrayPath_.AddLine((PointF)el_[0], (PointF)el_[1]);
                if (el_.Count == 3)
                {
                    arrayPath_.AddLine((PointF)el_[1], (PointF)el_[2]);
                }
                else if (el_.Count == 4)
                {
                    arrayPath_.AddLine((PointF)el_[2], (PointF)el_[3]);
                }
                if (penCache_.Count == 0)
                {
                    penCache_.Add(ShapeDrawing2.CreateOutlinePen(a_));
                }
                else
                    penCache_[0] = ShapeDrawing2.CreateOutlinePen(a_);
                arrayPath_.Widen(((OutlinePen)penCache_[0]).GetPen());
                for (int i = 0; i < paths_.Count; i++)
                {
                    GraphicsPath pPath_ = (GraphicsPath)paths_[i];
                    using (Region r = new Region(arrayPath_))
                    {
                        r.Intersect(pPath_);
                        if (!canvas_.GetClipState().IsVisible(r))
                            return false;
                    }
                }
                return true;
            }
        }


        /// <summary>
        /// el_ must hold at least three points, which always form two joined segments; later points
        /// are ignored. Each sector is tested twice: once at its bounds, and once with the same pie
        /// moved down by GetDepth. Both intersections with the widened line must be visible for the
        /// method to return true, and an empty sector array returns true.
        /// </summary>
        internal static bool AreSectorsVisible(Canvas canvas_, ArrayList el_, ChartLineStyle a_, PieSector[] sectors_, ArrayList penCache_)
        {
            using (GraphicsPath arrayPath_ = new GraphicsPath())
            {
                arrayPath_.AddLine((PointF)el_[0], (PointF)el_[1]);
                arrayPath_.AddLine((PointF)el_[1], (PointF)el_[2]);
                if (penCache_.Count == 0)
                {
                    penCache_.Add(a_.CreateOutlinePen(arrayPath_));
                }
                else
                    penCache_[0] = a_.CreateOutlinePen(arrayPath_);
                arrayPath_.Widen(((OutlinePen)penCache_[0]).GetPen());
                RectangleF rect_;
                foreach (PieSector p_ in sectors_)
                {

                    using (GraphicsPath pPath_ = new GraphicsPath())
                    {
                        rect_ = p_.GetBounds();
                        pPath_.AddPie(rect_.X, rect_.Y, rect_.Width, rect_.Height, p_.GetStartAngle(), p_.GetSweepAngle());
                        using (Region r = new Region(arrayPath_))
                        {
                            r.Intersect(pPath_);
                            if (!canvas_.GetClipState().IsVisible(r))
                                return false;
                        }
                    }

                    using (GraphicsPath pPath2_ = new GraphicsPath())
                    {
                        rect_ = p_.GetBounds();
                        // Only Y shifts: bounds at Y 40 with depth 12 test a pie of the same size
                        // at Y 52.
                        RectangleF PieRect2_ = new RectangleF(rect_.X, rect_.Y + p_.GetDepth(), rect_.Width, rect_.Height);
                        pPath2_.AddPie(PieRect2_.X, PieRect2_.Y, PieRect2_.Width, PieRect2_.Height, p_.GetStartAngle(), p_.GetSweepAngle());
                        using (Region r2 = new Region(arrayPath_))
                        {
                            r2.Intersect(pPath2_);
                            if (!canvas_.GetClipState().IsVisible(r2))
                                return false;
                        }
                    }
                }
                return true;
            }
        }


        /// <summary>
        /// Same as AreSectorsVisible, but over PieSlice entries and with the pen made by
        /// ShapeDrawing2.CreateOutlinePen from the brush style.
        /// </summary>
        internal static bool AreSectorsVisibleAlt(Canvas canvas_, ArrayList el_, BrushStyle2 a_, PieSlice[] sectors_, ArrayList penCache_)
        {
            RectangleF rect_;
            using (GraphicsPath arrayPath_ = new GraphicsPath())
            {
                arrayPath_.AddLine((PointF)el_[0], (PointF)el_[1]);
                arrayPath_.AddLine((PointF)el_[1], (PointF)el_[2]);
                if (penCache_.Count == 0)
                {
                    penCache_.Add(ShapeDrawing2.CreateOutlinePen(a_));
                }
                else
                    penCache_[0] = ShapeDrawing2.CreateOutlinePen(a_);
                arrayPath_.Widen(((OutlinePen)penCache_[0]).GetPen());

                foreach (PieSlice p_ in sectors_)
                {
                    using (GraphicsPath pPath_ = new GraphicsPath())
                    {
                        rect_ = p_.GetBounds();
                        pPath_.AddPie(rect_.X, rect_.Y, rect_.Width, rect_.Height, p_.GetStartAngle(), p_.GetSweepAngle());
                        using (Region r = new Region(arrayPath_))
                        {
                            r.Intersect(pPath_);
                            if (!canvas_.GetClipState().IsVisible(r))
                                return false;
                        }
                    }

                    using (GraphicsPath pPath2_ = new GraphicsPath())
                    {
                        rect_ = p_.GetBounds();
                        RectangleF PieRect2_ = new RectangleF(rect_.X, rect_.Y + p_.GetDepth(), rect_.Width, rect_.Height);
                        pPath2_.AddPie(PieRect2_.X, PieRect2_.Y, PieRect2_.Width, PieRect2_.Height, p_.GetStartAngle(), p_.GetSweepAngle());
                        using (Region r2 = new Region(arrayPath_))
                        {
                            r2.Intersect(pPath2_);
                            if (!canvas_.GetClipState().IsVisible(r2))
                                return false;
                        }
                    }
                }
                return true;
            }
        }

        internal static Color ToGrayscale(Color color)
        {
            // Weighted sum of the three channels, truncated to a byte, with alpha kept: pure red
            // gives 255 * 0.299 = 76.2, stored as gray level 76.
            int colorVal = (byte)(color.R * 0.299f + color.G * 0.587f + color.B * 0.114f);
            return Color.FromArgb(color.A, colorVal, colorVal, colorVal);
        }
        #endregion
}
