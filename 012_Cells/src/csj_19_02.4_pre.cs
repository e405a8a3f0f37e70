internal sealed partial class AxisScaleHelper {
	internal static void StyleRows(ChartContext chart) {
		DataPoint2 point;
		ChartType2 chartType;
		ChartSeries3 series;
		System.Drawing.Color color;
		SeriesCollection3 seriesList = chart.GetSeriesList();
		for (int i = 0; i < seriesList.Count; i++) {
			series = seriesList.GetSeriesAt(i);
			int seriesIndex = series.GetIndex();
			chartType = series.GetChartType();
			bool hasMarkers = series.HasMarkers();
			// The area colour is the palette entry at the series index itself, read from the
			// palette chosen by UsesFillPalette.
			System.Drawing.Color areaColor = chart.GetPalette(series.UsesFillPalette()).GetColor(seriesIndex);
			int index = seriesIndex;
			// Without the fill palette the line colour is read eight entries further along the
			// same palette than the area colour; for series index 2 the area uses entry 2 and the
			// line uses entry 10. With the fill palette both read the same entry.
			if (!series.UsesFillPalette()) {
				index += 8;
			}
			System.Drawing.Color lineColor = chart.GetPalette(series.UsesFillPalette()).GetColor(index);
			// color keeps the series line colour for the marker steps below and for points that do
			// not vary their colours.
			color = lineColor;
			series.GetArea().SetForegroundColor(areaColor);
			if (series.UsesFillPalette()) {
				// The border colour is written only when the border draws something (solid, or
				// automatic and not None) and the chart type is in this line-type list; other
				// types keep their border colour.
				if ((series.GetBorder().GetFillStyle() == FillStyle4.Solid || series.GetBorder().IsAutomatic() && series.GetBorder().GetFillStyle() != FillStyle4.None) && (chartType == ChartType2.Line || chartType == ChartType2.LineStacked || chartType == ChartType2.Line100PercentStacked || chartType == ChartType2.ScatterSmooth || chartType == ChartType2.ScatterLines || chartType == ChartType2.Radar)) {
					series.GetBorder().SetColor(lineColor);
				}
				// In the fill-palette case each visible marker gets a black outline and the line
				// colour as fill. Then every marker, including one set to None, is given the
				// Square shape.
				if (hasMarkers) {
					if (series.GetMarker().GetShape() != MarkerShape.None) {
						series.GetMarker().GetBorder().SetColor(System.Drawing.Color.Black);
						series.GetMarker().GetArea().SetForegroundColor(color);
					}
					series.GetMarker().SetShape(MarkerShape.Square);
				}
			} else {
				// This list is wider than the fill-palette one. It adds the marker variants, plain
				// scatter and marker radar.
				if ((series.GetBorder().GetFillStyle() == FillStyle4.Solid || series.GetBorder().IsAutomatic() && series.GetBorder().GetFillStyle() != FillStyle4.None) && (chartType == ChartType2.Line || chartType == ChartType2.Line100PercentStacked || chartType == ChartType2.Line100PercentStackedWithMarkers || chartType == ChartType2.LineStacked || chartType == ChartType2.LineStackedWithMarkers || chartType == ChartType2.LineWithMarkers || chartType == ChartType2.Scatter || chartType == ChartType2.ScatterSmoothWithMarkers || chartType == ChartType2.ScatterSmooth || chartType == ChartType2.ScatterLinesWithMarkers || chartType == ChartType2.ScatterLines || chartType == ChartType2.Radar || chartType == ChartType2.RadarWithMarkers)) {
					series.GetBorder().SetColor(lineColor);
				}
				if (hasMarkers) {
					// Fills are decided while the shape still reads Automatic, and the shape is
					// replaced only further down. Moving that replacement above this block would
					// send automatic markers through the explicit-shape branch instead.
					if (series.GetMarker().GetShape() == MarkerShape.Automatic) {
						series.GetMarker().GetBorder().SetColor(color);
						// Series whose index modulo 9 is 3, 4, 6, 7 or 8 get an empty marker fill,
						// leaving only the outline. Index 12 gives 12 % 9 = 3 and so is hollow;
						// index 10 gives 1 and is filled.
						if (seriesIndex % 9 == 3 || seriesIndex % 9 == 4 || seriesIndex % 9 == 6 || seriesIndex % 9 == 7 || seriesIndex % 9 == 8) {
							series.GetMarker().GetArea().SetForegroundColor(System.Drawing.Color.Empty);
						} else {
							series.GetMarker().GetArea().SetForegroundColor(color);
						}
					} else if (series.GetMarker().GetShape() != MarkerShape.None) {
						series.GetMarker().GetBorder().SetColor(color);
						// These explicit shapes get an empty fill and show only the outline
						// colour; every other non-None shape is filled with the line colour.
						if (series.GetMarker().GetShape() == MarkerShape.X || series.GetMarker().GetShape() == MarkerShape.Star || series.GetMarker().GetShape() == MarkerShape.Dash || series.GetMarker().GetShape() == MarkerShape.Dot || series.GetMarker().GetShape() == MarkerShape.Plus) {
							series.GetMarker().GetArea().SetForegroundColor(System.Drawing.Color.Empty);
						} else {
							series.GetMarker().GetArea().SetForegroundColor(color);
						}
					}
					// GetBulletStyle receives the series and its index and returns the concrete
					// shape that replaces Automatic.
					if (series.GetMarker().GetShape() == MarkerShape.Automatic) {
						series.GetMarker().SetShape(BorderStyleFactory.GetBulletStyle(series, seriesIndex));
					}
				}
			}
			// The pie and doughnut types, including the exploded and of-pie forms, decide below
			// whether per-point colours apply.
			bool isPieLike = false;
			if (series.GetChartType() == ChartType2.Pie || series.GetChartType() == ChartType2.Pie3D || series.GetChartType() == ChartType2.Pie3DExploded || series.GetChartType() == ChartType2.BarOfPie || series.GetChartType() == ChartType2.PieExploded || series.GetChartType() == ChartType2.PieOfPie || series.GetChartType() == ChartType2.Doughnut || series.GetChartType() == ChartType2.DoughnutExploded) {
				isPieLike = true;
			}
			ItemCollection7 points = series.GetPoints();
			// Null entries in the point collection are skipped; only points that exist receive
			// styling.
			for (int j = 0; j < points.Count; j++) {
				point = points.GetItem(j);
				int pointIndex = j;
				if (point != null) {
					// Points get their own colours when the series is pie-like with VaryColors
					// set. They also do when VaryColors is set on a non-pie series that is the
					// only series in the chart. Otherwise they take the series colours.
					if ((isPieLike && series.IsVaryColors()) || (!isPieLike && series.IsVaryColors() && seriesList.Count == 1)) {
						// Here the point index, not the series index, selects the palette entries.
						// The line colour keeps the same eight-entry offset when the fill palette
						// is not used, so point 3 reads area entry 3 and line entry 11.
						System.Drawing.Color pointAreaColor = chart.GetPalette(series.UsesFillPalette()).GetColor(pointIndex);
						int paletteIndex = pointIndex;
						if (!series.UsesFillPalette()) {
							paletteIndex += 8;
						}
						System.Drawing.Color pointLineColor = chart.GetPalette(series.UsesFillPalette()).GetColor(paletteIndex);
						System.Drawing.Color pointColor = pointLineColor;
						point.GetArea().SetForegroundColor(pointAreaColor);
						if (series.UsesFillPalette()) {
							if ((point.GetBorder().GetFillStyle() == FillStyle4.Solid || point.GetBorder().IsAutomatic() && point.GetBorder().GetFillStyle() != FillStyle4.None) && (chartType == ChartType2.Line || chartType == ChartType2.LineStacked || chartType == ChartType2.Line100PercentStacked || chartType == ChartType2.ScatterSmooth || chartType == ChartType2.ScatterLines || chartType == ChartType2.Radar)) {
								point.GetBorder().SetColor(pointLineColor);
							}
							if (hasMarkers) {
								if (point.GetMarker().GetShape() != MarkerShape.None) {
									point.GetMarker().GetBorder().SetColor(System.Drawing.Color.Black);
									point.GetMarker().GetArea().SetForegroundColor(pointColor);
								}
								point.GetMarker().SetShape(MarkerShape.Square);
							}
						} else {
							// Unlike the list used for the series, this one also includes
							// RadarFilled.
							if ((point.GetBorder().GetFillStyle() == FillStyle4.Solid || point.GetBorder().IsAutomatic() && point.GetBorder().GetFillStyle() != FillStyle4.None) && (chartType == ChartType2.Line || chartType == ChartType2.Line100PercentStacked || chartType == ChartType2.Line100PercentStackedWithMarkers || chartType == ChartType2.LineStacked || chartType == ChartType2.LineStackedWithMarkers || chartType == ChartType2.LineWithMarkers || chartType == ChartType2.Scatter || chartType == ChartType2.ScatterSmoothWithMarkers || chartType == ChartType2.ScatterSmooth || chartType == ChartType2.ScatterLinesWithMarkers || chartType == ChartType2.ScatterLines || chartType == ChartType2.Radar || chartType == ChartType2.RadarFilled || chartType == ChartType2.RadarWithMarkers)) {
								point.GetBorder().SetColor(pointLineColor);
							}
							if (hasMarkers) {
								if (point.GetMarker().GetShape() == MarkerShape.Automatic) {
									point.GetMarker().GetBorder().SetColor(pointColor);
									// The hollow-marker rule uses the point index modulo 9 here,
									// so the hollow pattern follows point positions rather than
									// the series.
									if (pointIndex % 9 == 3 || pointIndex % 9 == 4 || pointIndex % 9 == 6 || pointIndex % 9 == 7 || pointIndex % 9 == 8) {
										point.GetMarker().GetArea().SetForegroundColor(System.Drawing.Color.Empty);
									} else {
										point.GetMarker().GetArea().SetForegroundColor(pointColor);
									}
								} else if (point.GetMarker().GetShape() != MarkerShape.None) {
									point.GetMarker().GetBorder().SetColor(color);
									if (point.GetMarker().GetShape() == MarkerShape.X || point.GetMarker().GetShape() == MarkerShape.Star || point.GetMarker().GetShape() == MarkerShape.Dash || point.GetMarker().GetShape() == MarkerShape.Dot || point.GetMarker().GetShape() == MarkerShape.Plus) {
										point.GetMarker().GetArea().SetForegroundColor(System.Drawing.Color.Empty);
									} else {
										point.GetMarker().GetArea().SetForegroundColor(color);
									}
								}
								if (point.GetMarker().GetShape() == MarkerShape.Automatic) {
									// Passing the point index gives each automatic point marker
									// its own shape, matching the per-point colours.
									point.GetMarker().SetShape(BorderStyleFactory.GetBulletStyle(series, pointIndex));
								}
							}
						}
					} else {
						// Points that do not vary copy the series area colour and reuse the
						// lineColor and color values computed for the series.
						point.GetArea().SetForegroundColor(areaColor);
						if (series.UsesFillPalette()) {
							if ((point.GetBorder().GetFillStyle() == FillStyle4.Solid || point.GetBorder().IsAutomatic() && point.GetBorder().GetFillStyle() != FillStyle4.None) && (chartType == ChartType2.Line || chartType == ChartType2.LineStacked || chartType == ChartType2.Line100PercentStacked || chartType == ChartType2.ScatterSmooth || chartType == ChartType2.ScatterLines || chartType == ChartType2.Radar)) {
								point.GetBorder().SetColor(lineColor);
							}
							if (hasMarkers) {
								if (point.GetMarker().GetShape() != MarkerShape.None) {
									point.GetMarker().GetBorder().SetColor(System.Drawing.Color.Black);
									point.GetMarker().GetArea().SetForegroundColor(color);
								}
								point.GetMarker().SetShape(MarkerShape.Square);
							}
						} else {
							if ((point.GetBorder().GetFillStyle() == FillStyle4.Solid || point.GetBorder().IsAutomatic() && point.GetBorder().GetFillStyle() != FillStyle4.None) && (chartType == ChartType2.Line || chartType == ChartType2.Line100PercentStacked || chartType == ChartType2.Line100PercentStackedWithMarkers || chartType == ChartType2.LineStacked || chartType == ChartType2.LineStackedWithMarkers || chartType == ChartType2.LineWithMarkers || chartType == ChartType2.Scatter || chartType == ChartType2.ScatterSmoothWithMarkers || chartType == ChartType2.ScatterSmooth || chartType == ChartType2.ScatterLinesWithMarkers || chartType == ChartType2.ScatterLines || chartType == ChartType2.Radar || chartType == ChartType2.RadarFilled || chartType == ChartType2.RadarWithMarkers)) {
								point.GetBorder().SetColor(lineColor);
							}
							if (hasMarkers) {
								if (point.GetMarker().GetShape() == MarkerShape.Automatic) {
									point.GetMarker().GetBorder().SetColor(color);
									// Here the series index drives both the hollow rule and the
									// shape, so every point of one series gets the same marker
									// look as the series itself.
									if (seriesIndex % 9 == 3 || seriesIndex % 9 == 4 || seriesIndex % 9 == 6 || seriesIndex % 9 == 7 || seriesIndex % 9 == 8) {
										point.GetMarker().GetArea().SetForegroundColor(System.Drawing.Color.Empty);
									} else {
										point.GetMarker().GetArea().SetForegroundColor(color);
									}
								} else if (point.GetMarker().GetShape() != MarkerShape.None) {
									point.GetMarker().GetBorder().SetColor(color);
									if (point.GetMarker().GetShape() == MarkerShape.X || point.GetMarker().GetShape() == MarkerShape.Star || point.GetMarker().GetShape() == MarkerShape.Dash || point.GetMarker().GetShape() == MarkerShape.Dot || point.GetMarker().GetShape() == MarkerShape.Plus) {
										point.GetMarker().GetArea().SetForegroundColor(System.Drawing.Color.Empty);
									} else {
										point.GetMarker().GetArea().SetForegroundColor(color);
									}
								}
								if (point.GetMarker().GetShape() == MarkerShape.Automatic) {
									point.GetMarker().SetShape(BorderStyleFactory.GetBulletStyle(series, seriesIndex));
								}
							}
							// A point filled with a texture image whose marker has no image gets a
							// Picture marker with a texture fill that uses the same image data.
							// This runs after the automatic shape was resolved, so it overrides
							// that shape. Only points in this non-varying, non-fill-palette path
							// get it.
							if (point.GetFillSource().GetFillFormat().GetTextureFill().GetImageData() != null && point.GetMarker().GetFillSource().GetFillFormat().GetTextureFill().GetImageData() == null) {
								point.GetMarker().SetShape(MarkerShape.Picture);
								point.GetMarker().GetArea().SetFillStyle(FillStyle4.Texture);
								point.GetMarker().GetArea().GetOrCreateFillFormat().GetOrCreateTextureFill().SetImageData(point.GetFillSource().GetFillFormat().GetTextureFill().GetImageData());
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Recomputes tick spacing for the primary and secondary category and value axes and for the
	/// series axis. Each call reads and writes only its own axis, so the order of the calls does
	/// not matter.
	/// </summary>
	internal static void AdjustAllSections(ChartContext chart) {
		AxisScaleHelper.ComputeSpacing(chart.GetCategoryAxis());
		AxisScaleHelper.ComputeSpacing(chart.GetSecondaryCategoryAxis());
		AxisScaleHelper.ComputeSpacing(chart.GetValueAxis());
		AxisScaleHelper.ComputeSpacing(chart.GetSecondaryValueAxis());
		AxisScaleHelper.ComputeSpacing(chart.GetSeriesAxis());
	}

	/// <summary>
	/// Derives major and minor spacing from the label font size, which is first truncated to an
	/// integer. Size 10 gives a major spacing of (10 - 1) / 3 + 1 = 4 and a minor spacing of
	/// (int)(4 * 0.7 + 0.5) = 3.
	/// </summary>
	private static void ComputeSpacing(Axis2 axis) {
		LabelStyle2 labelStyle = axis.GetLabelStyle();
		axis.SetMajorSpacing(((int)labelStyle.GetFont().Size - 1) / 3 + 1);
		// Fonts below 6 points use half the size plus one instead; size 4 gives 4 / 2 + 1 = 3
		// rather than 2.
		if (labelStyle.GetFont().Size < 6f) {
			axis.SetMajorSpacing((int)labelStyle.GetFont().Size / 2 + 1);
		}
		axis.SetMinorSpacing((int)(((float)axis.GetMajorSpacing()) * 0.7f + 0.5f));
		// Minor spacing is kept below major spacing where it can be, and never below 1. Size 1
		// gives a major spacing of 1 and a minor of (int)(1.2) = 1. That equals the major spacing,
		// so the minor drops to 0 and is then raised back to 1.
		if (axis.GetMinorSpacing() == axis.GetMajorSpacing()) {
			axis.SetMinorSpacing(axis.GetMajorSpacing() - 1);
		}
		if (axis.GetMinorSpacing() < 1) {
			axis.SetMinorSpacing(1);
		}
	}

	/// <summary>
	/// True for the plain, conical, cylindrical and pyramid bar families. Each family is taken as
	/// an inclusive range of ChartType2 values. The check therefore depends on each family's
	/// members lying, in enum order, between its first member and its 100-percent-stacked member.
	/// </summary>
	internal static bool IsSpecialKind(ChartType2 chartType) {
		return (chartType >= ChartType2.Bar && chartType <= ChartType2.Bar3D100PercentStacked) || (chartType >= ChartType2.ConicalBar && chartType <= ChartType2.ConicalBar100PercentStacked) || (chartType >= ChartType2.CylindricalBar && chartType <= ChartType2.CylindricalBar100PercentStacked) || (chartType >= ChartType2.PyramidBar && chartType <= ChartType2.PyramidBar100PercentStacked);
	}

	/// <summary>
	/// Sets a 90-degree title rotation on a vertical axis, but only while the title's rotation is
	/// still automatic, so an explicit rotation is kept.
	/// </summary>
	private static void ApplyRotation(Axis2 axis, bool vertical) {
		axis.GetChart();
		// Value axes invert the orientation flag, so the same flag means opposite directions for
		// value and category axes. The same flip appears in every title-placement helper below.
		if (axis.GetKind() == AxisKind.Value || axis.GetKind() == AxisKind.SecondaryValue) {
			vertical = !vertical;
		}
		if (vertical && axis.GetTitle().IsRotationAuto) {
			axis.GetTitle().SetRotation(90);
		}
	}

	/// <summary>
	/// Applies the same rule as ApplyRotation to the tick labels instead of the title.
	/// </summary>
	private static void ApplyAltRotation(Axis2 axis, bool vertical) {
		axis.GetChart();
		if (axis.GetKind() == AxisKind.Value || axis.GetKind() == AxisKind.SecondaryValue) {
			vertical = !vertical;
		}
		if (vertical && axis.GetTickLabels().IsRotationAuto()) {
			axis.GetTickLabels().SetRotation(90);
		}
	}

	/// <summary>
	/// Carves a strip of the title's size from one edge of rect and puts the title frame in that
	/// strip. It shrinks rect through the ref parameter, so later placement starts from what is
	/// left.
	/// </summary>
	private static void PlaceInRect(Axis2 axis, ref System.Drawing.Rectangle rect, bool vertical, System.Drawing.Size titleSize) {
		System.Drawing.Size size = new System.Drawing.Size(titleSize.Width, titleSize.Height);
		axis.GetChart();
		if (axis.GetKind() == AxisKind.Value || axis.GetKind() == AxisKind.SecondaryValue) {
			vertical = !vertical;
		}
		if (vertical) {
			// In the vertical case a leading axis takes the left strip and pushes rect right. For
			// X 0, width 500 and title width 30, the title sits at X 0 and rect becomes X 30,
			// width 470. A trailing axis takes the right strip, and only the width shrinks.
			if (axis.IsLeading) {
				axis.GetTitle().GetFrame().Bounds.X = rect.X;
				rect.X += size.Width;
				rect.Width -= size.Width;
			} else {
				axis.GetTitle().GetFrame().Bounds.X = rect.Right - size.Width;
				rect.Width -= size.Width;
			}
		} else if (axis.IsLeading) {
			axis.GetTitle().GetFrame().Bounds.Y = rect.Bottom - size.Height;
			rect.Height -= size.Height;
		} else {
			axis.GetTitle().GetFrame().Bounds.Y = rect.Y;
			rect.Y += size.Height;
			rect.Height -= size.Height;
		}
		// Only one coordinate was set above; the other keeps its value, and the size is copied
		// last.
		axis.GetTitle().GetFrame().Bounds.Size = size;
	}

	/// <summary>
	/// Places the title 4 units outside rect, on the side chosen by orientation and IsLeading,
	/// without changing rect. Only one coordinate of the title frame is written.
	/// </summary>
	private static void PositionAgainstRect(Axis2 axis, System.Drawing.Rectangle rect, bool vertical) {
		System.Drawing.Size titleSize = axis.GetTitle().GetFrame().Bounds.Size;
		System.Drawing.Size size = new System.Drawing.Size(titleSize.Width, titleSize.Height);
		ChartContext chart = axis.GetChart();
		if (axis.GetKind() == AxisKind.Value || axis.GetKind() == AxisKind.SecondaryValue) {
			vertical = !vertical;
		}
		if (vertical) {
			if (axis.IsLeading) {
				// When the gap left of rect is smaller than the title width plus 8 and X is
				// automatic, the title is pinned 8 units from the chart edge. rect.X 20 with title
				// width 30 gives 20 < 38, so X = 8; otherwise X would be 20 - 30 - 4 = -14.
				if (rect.X < size.Width + 8 && axis.GetTitle().GetFrame().IsAutoX()) {
					axis.GetTitle().GetFrame().Bounds.X = 8;
				} else {
					axis.GetTitle().GetFrame().Bounds.X = rect.X - size.Width - 4;
				}
			} else if (chart.ChartWidth - rect.Right < size.Width + 4 && axis.GetTitle().GetFrame().IsAutoX()) {
				axis.GetTitle().GetFrame().Bounds.X = chart.ChartWidth - size.Width - 4;
			} else {
				axis.GetTitle().GetFrame().Bounds.X = rect.Right + 4;
			}
		} else if (axis.IsLeading) {
			// A leading horizontal title goes below rect. If fewer than the title height plus 8
			// units remain under rect and Y is automatic, it sits 4 units above the chart's bottom
			// edge instead.
			if (chart.ChartHeight - rect.Bottom < size.Height + 8 && axis.GetTitle().GetFrame().IsAutoY()) {
				axis.GetTitle().GetFrame().Bounds.Y = chart.ChartHeight - size.Height - 4;
			} else {
				axis.GetTitle().GetFrame().Bounds.Y = rect.Bottom + 4;
			}
		} else if (rect.Y < size.Height + 8 && axis.GetTitle().GetFrame().IsAutoY()) {
			axis.GetTitle().GetFrame().Bounds.Y = 8;
		} else {
			axis.GetTitle().GetFrame().Bounds.Y = rect.Y - size.Height - 4;
		}
	}

	/// <summary>
	/// Centres the title on the plot area along the axis direction. With plot Y 50, height 300 and
	/// title height 100, the title Y becomes 50 + (300 - 100) / 2 = 150. Integer division drops
	/// half units.
	/// </summary>
	private static void CenterOnParent(Axis2 axis, bool vertical) {
		ChartContext chart = axis.GetChart();
		if (axis.GetKind() == AxisKind.Value || axis.GetKind() == AxisKind.SecondaryValue) {
			vertical = !vertical;
		}
		if (vertical) {
			axis.GetTitle().GetFrame().Bounds.Y = chart.GetPlotArea().Bounds.Y + (chart.GetPlotArea().Bounds.Height - axis.GetTitle().GetFrame().Bounds.Height) / 2;
		} else {
			axis.GetTitle().GetFrame().Bounds.X = chart.GetPlotArea().Bounds.X + (chart.GetPlotArea().Bounds.Width - axis.GetTitle().GetFrame().Bounds.Width) / 2;
		}
	}

	/// <summary>
	/// Integer wrapper that converts its arguments and delegates to ComputeFloatValue.
	/// </summary>
	internal static float ComputeIntValue(Axis2 axis, int start, int length, bool reverse) {
		return AxisScaleHelper.ComputeFloatValue(axis, (float)start, (float)length, reverse);
	}

	/// <summary>
	/// Returns where the crossing value falls between start and start + length, as a fraction of
	/// the min-to-max span. Logarithmic axes do the arithmetic on log10 values. The clamped
	/// crossing value is written back to the axis, so calling this changes CrossesAt.
	/// </summary>
	internal static float ComputeFloatValue(Axis2 axis, float start, float length, bool reverse) {
		bool reversed;
		// reverse flips the axis's own IsReversed setting rather than replacing it.
		if (reverse) {
			reversed = !axis.IsReversed();
		} else {
			reversed = axis.IsReversed();
		}
		double crossValue = ((!axis.IsLogarithmic())?axis.GetCrossesAt():ExportHelper.SafeLog10(axis.GetCrossesAt()));
		double maxValue = ((!axis.IsLogarithmic())?axis.GetMaxValue():ExportHelper.SafeLog10(axis.GetMaxValue()));
		double minValue = ((!axis.IsLogarithmic())?axis.GetMinValue():ExportHelper.SafeLog10(axis.GetMinValue()));
		// Maximum and Minimum modes pin the crossing to the ends of the range; any other mode
		// clamps the stored value into [min, max].
		if (axis.GetCrossMode() == ScaleMode.Maximum) {
			crossValue = maxValue;
		} else if (axis.GetCrossMode() == ScaleMode.Minimum) {
			crossValue = minValue;
		} else {
			if (crossValue > maxValue) {
				crossValue = maxValue;
			}
			if (crossValue < minValue) {
				crossValue = minValue;
			}
		}
		// The stored value is converted back from log space with PowerOfTen, so the axis keeps a
		// value in data units.
		axis.SetCrossesAt((!axis.IsLogarithmic())?crossValue:ExportHelper.PowerOfTen(crossValue));
		float result;
		// Without reversal the position is measured from the maximum. Min 0, max 100, cross 25,
		// start 10 and length 200 give 10 + 75 / 100 * 200 = 160; reversed gives 10 + 25 / 100 *
		// 200 = 60.
		if (!reversed) {
			result = (float)((double)start + (maxValue - crossValue) / (maxValue - minValue) * (double)length);
		} else {
			result = (float)((double)start + (crossValue - minValue) / (maxValue - minValue) * (double)length);
		}
		return result;
	}

	internal static float ComputeIntValueInRange(Axis2 axis, int start, int length, bool reverse, SeriesCollection3 seriesList) {
		return AxisScaleHelper.ComputeFloatValueInRange(axis, (float)start, (float)length, reverse, seriesList);
	}

	/// <summary>
	/// Does the same for a category axis, whose scale is either the point count, numeric categories
	/// using min and max, or dates on a time scale. An empty series list returns 0 before any axis
	/// state is touched. Unlike ComputeFloatValue, the non-reversed position here is measured from
	/// the minimum.
	/// </summary>
	internal static float ComputeFloatValueInRange(Axis2 axis, float start, float length, bool reverse, SeriesCollection3 seriesList) {
		if (seriesList.Count == 0) {
			return 0f;
		}
		float result = 0f;
		bool reversed;
		if (reverse) {
			reversed = !axis.IsReversed();
		} else {
			reversed = axis.IsReversed();
		}
		ChartContext chart = axis.GetChart();
		double crossValue;
		if (axis.GetCategoryType() != AxisKind3.TimeScale) {
			// Categories run from 1 to the largest point count over all series. The axis gets one
			// more slot when it sits between categories or the chart is 3D. A count of 1 or less
			// becomes 2, so the span is never zero; five points between categories give a range of
			// 1 to 6.
			int maxCount = AxisScaleHelper.GetMaxPointCount(seriesList.GetValueLists());
			if (axis.IsBetweenCategories() || chart.Is3D()) {
				maxCount++;
			}
			int minCount = 1;
			if (maxCount <= minCount) {
				maxCount = 2;
			}
			crossValue = axis.GetCrossesAt();
			if (axis.GetCrossMode() == ScaleMode.Maximum) {
				crossValue = (double)maxCount;
			} else if (axis.GetCrossMode() == ScaleMode.Minimum) {
				crossValue = (double)minCount;
			} else if (crossValue > (double)maxCount) {
				crossValue = (double)maxCount;
			} else if (crossValue < (double)minCount) {
				crossValue = (double)minCount;
			}
			// Only the first series decides whether categories are numeric. If they are, the
			// count-based crossing is discarded and the value-axis arithmetic on min and max, with
			// optional log10, is used instead.
			if (seriesList.GetSeriesAt(0).HasNumericCategories()) {
				crossValue = ((!axis.IsLogarithmic())?axis.GetCrossesAt():ExportHelper.SafeLog10(axis.GetCrossesAt()));
				double maxValue = ((!axis.IsLogarithmic())?axis.GetMaxValue():ExportHelper.SafeLog10(axis.GetMaxValue()));
				double minValue = ((!axis.IsLogarithmic())?axis.GetMinValue():ExportHelper.SafeLog10(axis.GetMinValue()));
				if (axis.GetCrossMode() == ScaleMode.Maximum) {
					crossValue = maxValue;
				} else if (axis.GetCrossMode() == ScaleMode.Minimum) {
					crossValue = minValue;
				} else {
					if (crossValue > maxValue) {
						crossValue = maxValue;
					}
					if (crossValue < minValue) {
						crossValue = minValue;
					}
				}
				axis.SetCrossesAt((!axis.IsLogarithmic())?crossValue:ExportHelper.PowerOfTen(crossValue));
				if (reversed) {
					result = (float)((double)start + (maxValue - crossValue) / (maxValue - minValue) * (double)length);
				} else {
					result = (float)((double)start + (crossValue - minValue) / (maxValue - minValue) * (double)length);
				}
			} else {
				axis.SetCrossesAt(crossValue);
				if (reversed) {
					// With a range of 1 to 6 and a crossing of 3, the non-reversed result is start
					// + (3 - 1) / 5 * length, two fifths of the way along.
					result = (float)((double)start + ((double)maxCount - crossValue) / ((double)maxCount - (double)minCount) * (double)length);
				} else {
					result = (float)((double)start + (crossValue - (double)minCount) / ((double)maxCount - (double)minCount) * (double)length);
				}
			}
		} else {
			DateUnit baseUnit = axis.GetBaseUnit();
			// Time-scale bounds are treated as whole date serials, truncating any fraction.
			int maxDate = (int)axis.GetMaxValue();
			int minDate = (int)axis.GetMinValue();
			int periodCount = 0;
			// Between categories or in 3D, the maximum is pushed out by one base unit before the
			// periods are counted. Otherwise a zero period count is raised to 1, which keeps the
			// later division defined.
			if (axis.IsBetweenCategories() || chart.Is3D()) {
				maxDate = AxisPainter.AddPeriods(baseUnit, baseUnit, 1, maxDate, chart.Is1904Date());
				periodCount = AxisPainter.DateDifference(baseUnit, maxDate, minDate, chart.Is1904Date());
			} else {
				periodCount = AxisPainter.DateDifference(baseUnit, maxDate, minDate, chart.Is1904Date());
				if (periodCount == 0) {
					periodCount = 1;
				}
			}
			// The stored crossing is snapped to the start of its base-unit period before clamping,
			// and the snapped value is what is written back.
			int crossDate = AxisPainter.GetPeriodStart(baseUnit, (int)axis.GetCrossesAt(), chart.Is1904Date());
			if (axis.GetCrossMode() == ScaleMode.Maximum) {
				crossDate = maxDate;
			} else if (axis.GetCrossMode() == ScaleMode.Minimum) {
				crossDate = minDate;
			} else if (crossDate > maxDate) {
				crossDate = maxDate;
			} else if (crossDate < minDate) {
				crossDate = minDate;
			}
			axis.SetCrossesAt((double)crossDate);
			// Reversed positions are measured back from start + length, so a crossing at the
			// minimum date lands at the far end.
			if (reversed) {
				result = start + length - (float)AxisPainter.DateDifference(baseUnit, crossDate, minDate, chart.Is1904Date()) / (float)periodCount * length;
			} else {
				result = start + (float)AxisPainter.DateDifference(baseUnit, crossDate, minDate, chart.Is1904Date()) / (float)periodCount * length;
			}
		}
		return result;
	}

	/// <summary>
	/// Sets axis.Position from the tick-label position and the crossing axis: 0 for none, 1 for
	/// low, 2 for high and 3 for next to the axis. A reversed crossing axis swaps 1 and 2. The
	/// first series must exist, because its base chart type is read at once. In the next-to-axis
	/// case this can also change the crossing axis's CrossesAt or cross mode.
	/// </summary>
	private static void UpdateSectionMode(Axis2 axis, Axis2 crossAxis, SeriesCollection3 seriesList, ChartContext chart) {
		ChartType2 chartType = seriesList.GetSeriesAt(0).GetBaseChartType();
		switch (axis.GetTickLabelPosition()) {
		case AxisKind2.None:
			axis.Position = 0;
			return;
		case AxisKind2.High:
			axis.Position = 2;
			if (crossAxis.IsReversed()) {
				axis.Position = 1;
				return;
			}
			break;
		case AxisKind2.Low:
			axis.Position = 1;
			if (crossAxis.IsReversed()) {
				axis.Position = 2;
				return;
			}
			break;
		case AxisKind2.NextToAxis:
			axis.Position = 3;
			// A crossing axis set to cross at its maximum sends the labels to the high side, or to
			// the low side when it is reversed.
			if (crossAxis.GetCrossMode() == ScaleMode.Maximum) {
				if (!crossAxis.IsReversed()) {
					axis.Position = 2;
				} else {
					axis.Position = 1;
				}
			} else if (crossAxis.GetCrossMode() == ScaleMode.Automatic) {
				if (crossAxis.GetKind() == AxisKind.Value || crossAxis.GetKind() == AxisKind.SecondaryValue) {
					crossAxis.SetCrossesAt(0.0);
				} else if (crossAxis.GetKind() == AxisKind.Category || crossAxis.GetKind() == AxisKind.SecondaryCategory) {
					if (AxisScaleHelper.IsNumericDataType(chartType)) {
						crossAxis.SetCrossesAt(0.0);
					} else if (crossAxis.GetKind() == AxisKind.SecondaryCategory && crossAxis.GetChart().GetCategoryAxis().IsAutoMinimum() && crossAxis.GetChart().GetCategoryAxis().GetCrossesAt() == crossAxis.GetChart().GetCategoryAxis().GetMinValue()) {
						crossAxis.SetCrossMode(ScaleMode.Maximum);
						if (!crossAxis.IsReversed()) {
							axis.Position = 2;
						} else {
							axis.Position = 1;
						}
					} else {
						crossAxis.SetCrossesAt(crossAxis.GetMinValue());
					}
				}
			}
			// For a custom crossing, the labels leave position 3 only when the crossing sits at
			// the low end of the crossing axis. For non-time categories other than bubble and
			// scatter the low end is count 1; otherwise it is the minimum value.
			if (crossAxis.GetCrossMode() == ScaleMode.Custom) {
				if (crossAxis.GetCategoryType() != AxisKind3.TimeScale && (crossAxis.GetKind() == AxisKind.Category || crossAxis.GetKind() == AxisKind.SecondaryCategory) && seriesList.GetSeriesAt(0).GetBaseChartType() != ChartType2.Bubble && seriesList.GetSeriesAt(0).GetBaseChartType() != ChartType2.Scatter) {
					int maxCount = AxisScaleHelper.GetMaxPointCount(seriesList.GetValueLists());
					if (crossAxis.IsBetweenCategories() || chart.Is3D()) {
						maxCount++;
					}
					int minCount = 1;
					if (maxCount <= minCount) {
						maxCount = 2;
					}
					double crossValue = crossAxis.GetCrossesAt();
					if (crossAxis.GetCrossMode() == ScaleMode.Maximum) {
						crossValue = (double)maxCount;
					}
					if (crossValue > (double)maxCount) {
						crossValue = (double)maxCount;
					} else if (crossValue < (double)minCount) {
						crossValue = (double)minCount;
					}
					if (crossAxis.IsReversed()) {
						if (crossValue == (double)minCount) {
							axis.Position = 2;
						}
					} else if (crossValue == (double)minCount) {
						axis.Position = 1;
					}
				} else {
					double minValue = crossAxis.GetMinValue();
					if (crossAxis.GetCrossesAt() <= minValue) {
						if (!crossAxis.IsReversed()) {
							axis.Position = 1;
						} else {
							axis.Position = 2;
						}
					}
				}
			}
			break;
		}
	}

	/// <summary>
	/// Makes room for an axis title and its labels, usually by shrinking rect. When the plot area
	/// has a fixed size and the chart area is automatic or a manual layout is set, it grows the
	/// chart margins instead, so the plot keeps its size. Orientation picks heights or widths, and
	/// axis.Position picks the side.
	/// </summary>
	private static void ShrinkRectWithBorders(ChartContext chart, Canvas canvas, Axis2 axis, System.Drawing.Size titleSize, System.Drawing.Size labelSize, ref System.Drawing.Rectangle rect, bool vertical) {
		if (vertical) {
			switch (axis.Position) {
			case 1:
				if (!chart.GetPlotArea().IsAutoSize() && (chart.GetChartArea().IsAutoSize() || chart.HasManualLayout())) {
					chart.GetDepthFrame().Offset.Y += titleSize.Height + labelSize.Height;
					chart.MarginHeight += titleSize.Height;
					// The label size is added to the margins only when at least one tick-label
					// offset component is 0.
					if (axis.GetTickLabels().GetOffset().GetX() == 0 || axis.GetTickLabels().GetOffset().GetY() == 0) {
						chart.MarginHeight += labelSize.Height;
					}
				} else {
					// Position 1 takes the space from the bottom, so only the height shrinks.
					// Position 2 takes it from the top and also moves Y down.
					rect.Height -= titleSize.Height;
					rect.Height -= labelSize.Height;
				}
				break;
			case 2:
				if (!chart.GetPlotArea().IsAutoSize() && (chart.GetChartArea().IsAutoSize() || chart.HasManualLayout())) {
					chart.MarginTop -= titleSize.Height;
					chart.MarginHeight += titleSize.Height;
					if (axis.GetTickLabels().GetOffset().GetX() == 0 || axis.GetTickLabels().GetOffset().GetY() == 0) {
						chart.MarginTop -= labelSize.Height;
						chart.MarginHeight += labelSize.Height;
					}
				} else {
					rect.Y += titleSize.Height;
					rect.Height -= titleSize.Height;
					rect.Y += labelSize.Height;
					rect.Height -= labelSize.Height;
				}
				break;
			case 3:
				// Position 3 trims 5 units of height only in 3D, and only when rect itself is
				// being resized.
				if (chart.GetPlotArea().IsAutoSize() || !chart.GetChartArea().IsAutoSize() && !chart.HasManualLayout()) {
					if (chart.Is3D()) {
						rect.Height -= 5;
					}
				}
				break;
			}
		} else {
			switch (axis.Position) {
			case 1:
				if (!chart.GetPlotArea().IsAutoSize() && (chart.GetChartArea().IsAutoSize() || chart.HasManualLayout())) {
					if (!chart.Is3D()) {
						chart.MarginLeft -= titleSize.Width;
						chart.MarginWidth += titleSize.Width;
						if (axis.GetTickLabels().GetOffset().GetX() == 0 || axis.GetTickLabels().GetOffset().GetY() == 0) {
							chart.MarginLeft -= labelSize.Width;
							chart.MarginWidth += labelSize.Width;
						}
					} else {
						// In 3D the depth size already provides room on the left, so only the part
						// beyond it is reserved. A title of 20 plus labels of 30 against a depth
						// width of 35 moves rect.X by 15; nothing moves when the total fits.
						System.Drawing.Size depthSize = chart.GetDepthFrame().GetDepthSize();
						if (axis.GetTickLabels().GetOffset().GetX() == 0 || axis.GetTickLabels().GetOffset().GetY() == 0) {
							if (titleSize.Width + labelSize.Width > depthSize.Width) {
								chart.MarginLeft -= titleSize.Width + labelSize.Width - depthSize.Width;
								chart.MarginWidth += titleSize.Width + labelSize.Width - depthSize.Width;
							}
						} else if (titleSize.Width > depthSize.Width) {
							chart.MarginLeft -= titleSize.Width - depthSize.Width;
							chart.MarginWidth += titleSize.Width - depthSize.Width;
						}
					}
				} else if (!chart.Is3D()) {
					rect.X += titleSize.Width;
					rect.Width -= titleSize.Width;
					rect.X += labelSize.Width;
					rect.Width -= labelSize.Width;
				} else {
					System.Drawing.Size depthSize = chart.GetDepthFrame().GetDepthSize();
					if (titleSize.Width + labelSize.Width > depthSize.Width) {
						rect.X += titleSize.Width + labelSize.Width - depthSize.Width;
						rect.Width -= titleSize.Width + labelSize.Width - depthSize.Width;
					}
				}
				break;
			case 2:
				if (!chart.GetPlotArea().IsAutoSize() && (chart.GetChartArea().IsAutoSize() || chart.HasManualLayout())) {
					chart.MarginWidth += titleSize.Width;
					if (axis.GetTickLabels().GetOffset().GetX() == 0 || axis.GetTickLabels().GetOffset().GetY() == 0) {
						chart.MarginWidth += labelSize.Width;
					}
				} else {
					rect.Width -= titleSize.Width;
					rect.Width -= labelSize.Width;
				}
				break;
			}
		}
		// ClampNegativeSize clamps any negative width or height left by the subtractions.
		ExportHelper.ClampNegativeSize(ref rect);
	}

	/// <summary>
	/// Follows the same side and margin rules as ShrinkRectWithBorders for a single size. The
	/// horizontal branch, however, always shrinks rect and never touches the margins.
	/// </summary>
	private static void ShrinkRectForSide(ChartContext chart, Canvas canvas, Axis2 axis, System.Drawing.Size size, ref System.Drawing.Rectangle rect, bool vertical) {
		if (vertical) {
			switch (axis.Position) {
			case 1:
				if (!chart.GetPlotArea().IsAutoSize() && (chart.GetChartArea().IsAutoSize() || chart.HasManualLayout())) {
					chart.MarginHeight += size.Height;
				} else {
					rect.Height -= size.Height;
				}
				break;
			case 2:
				if (!chart.GetPlotArea().IsAutoSize() && (chart.GetChartArea().IsAutoSize() || chart.HasManualLayout())) {
					chart.MarginTop -= size.Height;
					chart.MarginHeight += size.Height;
				} else {
					rect.Y += size.Height;
					rect.Height -= size.Height;
				}
				break;
			case 3:
				if (chart.GetPlotArea().IsAutoSize() || !chart.GetChartArea().IsAutoSize() && !chart.HasManualLayout()) {
					if (chart.Is3D()) {
						rect.Height -= 5;
					}
				}
				break;
			}
		} else {
			switch (axis.Position) {
			case 1:
				if (!chart.Is3D()) {
					rect.X += size.Width;
					rect.Width -= size.Width;
				} else {
					System.Drawing.Size depthSize = chart.GetDepthFrame().GetDepthSize();
					if (size.Width > depthSize.Width) {
						rect.X += size.Width - depthSize.Width;
						rect.Width -= size.Width - depthSize.Width;
					}
				}
				break;
			case 2:
				rect.Width -= size.Width;
				break;
			}
		}
		ExportHelper.ClampNegativeSize(ref rect);
	}

	/// <summary>
	/// Reserves space for the axis labels plus the tick length on the side given by axis.Position.
	/// It grows the margins or shrinks rect under the same plot-area test as the other helpers. The
	/// adjusted dimension never drops below a quarter of its starting value.
	/// </summary>
	private static void ArrangeSectionBounds(ChartContext chart, Canvas canvas, Axis2 axis, System.Drawing.Size size, int tickLength, ref System.Drawing.Rectangle rect, bool vertical) {
		// This copy of the incoming rect keeps the original size for the quarter-size floor below.
		System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(rect.X, rect.Y, rect.Width, rect.Height);
		float minRatio = 0.25f;
		if (vertical) {
			switch (axis.Position) {
			case 1:
				if (!chart.GetPlotArea().IsAutoSize() && (chart.GetChartArea().IsAutoSize() || chart.HasManualLayout())) {
					if (!chart.Is3D()) {
						chart.MarginLeft -= size.Width + tickLength;
						chart.MarginWidth += size.Width + tickLength;
					} else {
						System.Drawing.Size depthSize = chart.GetDepthFrame().GetDepthSize();
						if (size.Width + tickLength > depthSize.Width) {
							chart.MarginLeft -= size.Width + tickLength - depthSize.Width;
							chart.MarginWidth += size.Width + tickLength - depthSize.Width;
						}
					}
				} else if (!chart.Is3D()) {
					rect.X += size.Width + tickLength;
					rect.Width -= size.Width + tickLength;
				} else {
					System.Drawing.Size depthSize = chart.GetDepthFrame().GetDepthSize();
					if (size.Width + tickLength > depthSize.Width) {
						rect.X += size.Width + tickLength - depthSize.Width;
						rect.Width -= size.Width + tickLength - depthSize.Width;
					}
				}
				break;
			case 2:
				if (!chart.GetPlotArea().IsAutoSize() && (chart.GetChartArea().IsAutoSize() || chart.HasManualLayout())) {
					chart.MarginWidth += size.Width + tickLength;
				} else {
					rect.Width -= size.Width + tickLength;
				}
				break;
			case 3:
				// Position 3 hands the work to ArrangeBarBounds, with the axis returned by
				// GetAxisForPosition.
				AxisScaleHelper.ArrangeBarBounds(AxisPainter.GetAxisForPosition(axis), ref rect, vertical, size, tickLength);
				break;
			}
			// For an original width of 400, the width cannot end below (int)(400 * 0.25) = 100,
			// even if the reserved space is larger.
			if (rect.Width < (int)((float)rectangle.Width * minRatio)) {
				rect.Width = (int)((float)rectangle.Width * minRatio);
			}
		} else {
			// In 3D a non-time-scale axis is hidden here: Position 0 and no tick marks. No case
			// below then matches, so rect only passes through the floor and the clamp.
			if (chart.Is3D() && axis.GetCategoryType() != AxisKind3.TimeScale) {
				axis.Position = 0;
				axis.SetMajorTickMode(TickMode.None);
				axis.SetMinorTickMode(TickMode.None);
				tickLength = 0;
			}
			switch (axis.Position) {
			case 1:
				if (!chart.GetPlotArea().IsAutoSize() && (chart.GetChartArea().IsAutoSize() || chart.HasManualLayout())) {
					chart.MarginHeight += size.Height + tickLength;
					// When the margins grow in place of rect, the depth frame offset moves down by
					// the same amount.
					chart.GetDepthFrame().Offset.Y += size.Height + tickLength;
				} else {
					rect.Height -= size.Height + tickLength;
				}
				break;
			case 2:
				if (!chart.GetPlotArea().IsAutoSize() && (chart.GetChartArea().IsAutoSize() || chart.HasManualLayout())) {
					// A 3D time-scale axis reserves 8 more units of height. The extra is not added
					// to Y, so it comes off the bottom.
					if (chart.Is3D() && axis.GetCategoryType() == AxisKind3.TimeScale) {
						chart.MarginTop -= size.Height + tickLength;
						chart.MarginHeight += size.Height + tickLength + 8;
					} else {
						chart.MarginTop -= size.Height + tickLength;
						chart.MarginHeight += size.Height + tickLength;
					}
				} else if (chart.Is3D() && axis.GetCategoryType() == AxisKind3.TimeScale) {
					rect.Y += size.Height + tickLength;
					rect.Height -= size.Height + tickLength + 8;
				} else {
					rect.Y += size.Height + tickLength;
					rect.Height -= size.Height + tickLength;
				}
				break;
			case 3:
				if (!chart.GetPlotArea().IsAutoSize() && (chart.GetChartArea().IsAutoSize() || chart.HasManualLayout())) {
					if (chart.Is3D() && axis.GetCategoryType() == AxisKind3.TimeScale) {
						chart.MarginHeight += 8;
					} else {
						AxisScaleHelper.ArrangeBarBounds(AxisPainter.GetAxisForPosition(axis), ref rect, vertical, size, tickLength);
					}
				} else if (chart.Is3D() && axis.GetCategoryType() == AxisKind3.TimeScale) {
					rect.Height -= 8;
				} else {
					AxisScaleHelper.ArrangeBarBounds(AxisPainter.GetAxisForPosition(axis), ref rect, vertical, size, tickLength);
				}
				break;
			}
			// The height floor works like the width floor in the vertical branch.
			if (rect.Height < (int)((float)rectangle.Height * minRatio)) {
				rect.Height = (int)((float)rectangle.Height * minRatio);
			}
		}
		ExportHelper.ClampNegativeSize(ref rect);
	}
}
