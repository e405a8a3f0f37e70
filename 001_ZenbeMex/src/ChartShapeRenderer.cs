/*
 * Turns a legacy chart embedded in a shape into a new chart shape and renders that shape back into
 * image bytes. Detach drives the conversion: it stores the source shape and warning callback in
 * fields that later helpers read, builds the chart container from the source chart type, then
 * converts series (creating axis groups and axes on demand), chart area, legend and title in that
 * order. Attach runs Detach and, when it yields a shape, stores the rendered bytes in the original
 * shape's image data. Names, categories and values are read from the source table through parsed
 * cell references.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Charts;
using ZenbeMex.Saving;

/// <summary>
/// Converts an embedded legacy chart to a DrawingML chart.
/// </summary>
/// <remarks>
/// Image data of the shape will be updated to represent the converted chart in image form.
/// </remarks>
internal sealed class ChartShapeRenderer : IShapeBinder
{
	/// <summary>
	/// Captured from the source document in Detach and handed to the lfp.cnvc mapping helpers that
	/// take a callback.
	/// </summary>
	private IWarningCallback mCallback;
	/// <summary>
	/// Set in Detach; ConvertChartType reads its document version and ConvertLayout divides by its
	/// width and height, so it must be set before either runs.
	/// </summary>
	private Shape mOriginalShape;
	/// <summary>
	/// False by default, so charts are saved as EMF until EnableEmfOutput sets it.
	/// </summary>
	private bool mChartSavedToOdf;

	/// <summary>
	/// Shared compiled, case-insensitive pattern for ParseCellReference, whose fourth and fifth
	/// capture groups supply the column and the row.
	/// </summary>
	private static readonly Regex CellReferenceRegex = new Regex(StringTable.cgza(1247751352), RegexOptions.IgnoreCase | RegexOptions.Compiled);

	public ChartShapeRenderer()
	{
	}

	/// <summary>
	/// Converts the chart and updates the image data of the shape.
	/// </summary>
	/// <param name="shape">The shape to convert.</param>
	public void Attach(Shape shape)
	{
		// When Detach returns null the shape has no convertible chart, and its image data is left
		// as it was.
		Shape convertedShape = Detach(shape);
		if (convertedShape != null)
		{
			// The bytes are rendered from the converted shape but stored on the original one.
			shape.ImageData.ImageBytes = GetChartImageData(convertedShape);
		}
	}

	internal void EnableEmfOutput()
	{
		// Setting the flag makes GetChartImageData write PNG instead of EMF.
		mChartSavedToOdf = true;
	}

	private byte[] GetChartImageData(Shape shape)
	{
		ShapeRenderContext renderContext = new ShapeRenderContext();
		// Warnings raised while rendering are forwarded to the document's warning callback.
		renderContext.SetTheme((IWarningSink)new WarningForwarder(shape.Document.WarningCallback));
		hxf renderer = klf.cjdc((ShapeBase)shape, (IDrawingContext)renderContext);
		// An empty rendered size gives null rather than an empty image.
		if (renderer.bvzf().Size.IsEmpty)
		{
			return null;
		}

		using (MemoryStream chartImageStream = new MemoryStream())
		{
			// PNG when the flag is set, otherwise EMF; the GDI EMF renderer is turned off in both
			// cases.
			ImageSaveOptions options = new ImageSaveOptions(mChartSavedToOdf ? SaveFormat.Png : SaveFormat.Emf)
			{
				UseGdiEmfRenderer = false
			};

			ShapeImageRenderer.SaveToStream((LayoutNode2)renderer.bvzd(), shape.fevp(), chartImageStream, options, (ILayoutContext)shape.Document.fcry());

			return StreamHelper2.ReadAllBytes(chartImageStream);
		}
	}

	/// <summary>
	/// Converts the chart.
	/// </summary>
	/// <param name="shape">Shape to be converted</param>
	/// <returns>Converted shape</returns>
	public Shape Detach(Shape shape)
	{
		// Both fields are assigned first because ConvertChartType and ConvertLayout, reached from
		// the calls below, read them.
		mCallback = shape.Document.WarningCallback;
		mOriginalShape = shape;

		Document doc = new Document(DocumentKind.Blank);

		// The source chart is read into a fresh blank document; null means there is no readable
		// chart, and nothing is converted.
		hxz excelChart = lfp.cnvc(shape, doc);
		if (excelChart == null)
		{
			return null;
		}

		// Builds the target container from the source chart type and its chart-group options.
		ChartContainer newChart = ConvertChartType(excelChart.bwct(), excelChart.bwcy().dhos());

		Shape newShape = lfp.cnvc(shape);
		newShape.fett((ShapeAdapter)newChart);

		ChartContext2 wd = newChart.GetDataSource();
		// The collection from fblp is emptied so that only the groups ConvertAxisGroup adds back
		// while series are converted remain.
		wd.ejyy().fblp().Clear();
		wd.ejyy().fblh();

		// Series conversion creates one axis group per source series type, along with its axes, as
		// series of that type are met.
		ConvertSeries(excelChart, newShape.Chart);
		lfp.cnvc((DrawingImage)excelChart.GetTarget(), newChart.GetOrCreateOptions(), true);

		ConvertChartArea(wd.ejyy(), excelChart.bwcy(), excelChart.bwct());
		ConvertLegend(excelChart, newChart);

		// With a source title it is converted against the new chart's data source; without one,
		// ejym(true) is set instead.
		if (excelChart.bwcz() != null)
		{
			wd.aeog(ConvertLabel(excelChart.bwcz(), (ChartAxisFlags)newChart.GetDataSource()));
		}
		else
		{
			newChart.GetDataSource().ejym(true);
		}

		return newShape;
	}

	private void ConvertChartArea(ChartAxesHolder excelSpPr, pcl chartSpace, ItemOptions chartType)
	{
		// Size and position come from the chart space and are scaled by ConvertLayout to fractions
		// of the original shape size.
		excelSpPr.fblh(ConvertLayout(chartSpace.dhok(), chartSpace.dhol(), chartSpace.dhoj(), chartSpace.dhoi(), chartSpace.GetTarget()));
		lfp.cnvc((DrawingImage)chartSpace.GetTarget(), excelSpPr.fblw());
		// Flag44 is carried over only when flag57 is set and the chart is not a surface chart.
		if (chartSpace.dhos().GetFlag57() && chartType != ItemOptions.Surface)
		{
			excelSpPr.fbls().ejyz().binz(chartSpace.dhos().GetFlag44());
		}
	}

	/// <summary>
	/// Creates an empty container, has the layout engine apply the mapped chart type for the source
	/// document's version, then adjusts the primary group's properties from the chart-group flags.
	/// </summary>
	private ChartContainer ConvertChartType(ItemOptions chartType, OptionsReader chartGroup)
	{
		ChartContainer excelProperties = new ChartContainer();
		ChartType newChartType = lfp.cnvc(chartType, chartGroup, mCallback);
		IChartFactory chartFactory = LoaderFactory.CreateLayoutEngine();
		Document chartXmlDoc = mOriginalShape.Document as Document;
		// -1 when the original shape's document is not a Document.
		int chartVersion = chartXmlDoc != null ? chartXmlDoc.BuiltInDocumentProperties.Version : -1;

		chartFactory.ApplyChart(excelProperties, newChartType, chartVersion);
		ChartGroupBase chartSpace = excelProperties.GetPrimarySeries();

		PropertyStore u = chartSpace.GetPropertyBag();

		// Either stacking flag gives overlap 100; flag51 selects percent stacking, otherwise plain
		// stacking. Pie and doughnut charts are left out.
		if (chartGroup.GetFlag51() || chartGroup.GetFlag41())
		{
			if (chartType != ItemOptions.Doughnut && chartType != ItemOptions.Pie)
			{
				u.SetValue(PropertyKey.Overlap, 100);
				u.SetFormatKind(chartGroup.GetFlag51() ? SectionState.PercentStacked : SectionState.Stacked);
			}
		}

		// Pie and doughnut charts differ here only in the pie style written: standard versus ring.
		if (chartType == ItemOptions.Pie)
		{
			u.SetValue(PropertyKey.PieStyle, AnchorKind.Standard);
		}

		if (chartType == ItemOptions.Doughnut)
		{
			u.SetValue(PropertyKey.PieStyle, AnchorKind.Ring);
		}

		// Unless flag10 is set, a series axis id present on the group is moved: it is registered
		// on the data source through fblh and then cleared on the group.
		if (!chartGroup.GetFlag10() && chartSpace.GetPropertyBag().HasValue(PropertyKey.SeriesAxisId))
		{
			int seriesAxisId = (int)u.FindValue(PropertyKey.SeriesAxisId);
			excelProperties.GetDataSource().ejyy().fblh(seriesAxisId);
			u.SetValue(PropertyKey.SeriesAxisId, null);
		}

		return excelProperties;
	}

	private void ConvertSeries(hxz excelChart, Chart chart)
	{
		// Axis groups indexed by source series type, and the first group met for each category
		// key; both persist across all series and are shared with ConvertAxisGroup.
		NodeList2<ChartGroupBase> axisGroups = new NodeList2<ChartGroupBase>();
		StringKeyedDictionary<ChartGroupBase> categoryGroups = new StringKeyedDictionary<ChartGroupBase>();
		// Counts only the series actually converted, so skipped series leave no gap in the numbers
		// passed on.
		int counter = 0;

		foreach (PageCacheItem series in excelChart.bwcy().dhoh())
		{
			// Series whose value reference fails the StringHelper.dwlf check are skipped.
			if (StringHelper.dwlf(series.bxrh()))
			{
				ChartGroupBase axisGroup = ConvertAxisGroup(series, excelChart, chart.fdli(), axisGroups, categoryGroups);
				// A series whose category lookup returns null is skipped, although its axis group
				// has already been created above.
				llm seriesRange = excelChart.bwcy().dhoh(series, gtn.Category, true);

				if (seriesRange != null)
				{
					// Passing true turns unparsable cells into 0, so values is never null here.
					double[] values = GetRangeValues(excelChart.bwcw(), series.bxrh(), true);
					double[] dates = null;
					double[] categories = null;
					// For bubble series with a bxri reference, x values come from bxri and the
					// categories from the category range when every cell there parses.
					if (series.bxrf() == ItemOptions.Bubble && StringHelper.dwlf(series.bxri()))
					{
						dates = GetRangeValues(excelChart.bwcw(), series.bxri(), true);
						// With false, one unparsable category cell makes the whole array null, and
						// the fallback below takes over.
						categories = StringHelper.dwlf(seriesRange.cpar()) ? GetRangeValues(excelChart.bwcw(), seriesRange.cpar(), false) : null;
						if (categories == null)
						{
							// The fallback numbers points from one: three x values give categories
							// 1, 2 and 3.
							categories = new double[dates.Length];
							for (int i = 0; i < dates.Length; i++)
							{
								categories[i] = i + 1;
							}
						}
					}
					string name = GetCellText(excelChart.bwcw(), series.bxrg());

					ChartSeriesCollection seriesCollection = chart.Series;
					ChartSeries dataScope;

					// Without bubble data, the first choice is the category texts, then numeric
					// bxri values, then generated labels, one for each value.
					if (dates == null)
					{
						if (StringHelper.dwlf(seriesRange.cpar()))
						{
							string[] cats = GetRangeTexts(excelChart.bwcw(), seriesRange.cpar());
							dataScope = seriesCollection.fefe(axisGroup, name, cats, values);
						}
						else if (StringHelper.dwlf(series.bxri()))
						{
							double[] xValues = GetRangeValues(excelChart.bwcw(), series.bxri(), true);
							dataScope = seriesCollection.fefe(axisGroup, name, xValues, values);
						}
						else
						{
							dataScope = seriesCollection.fefe(axisGroup, name, CreateDefaultCategories(values.Length), values);
						}
					}
					else
					{
						dataScope = seriesCollection.fefe(axisGroup, name, categories, dates, values);
					}

					ConvertSeriesFormat(series, dataScope);
					// The running counter is passed to both fedg and fedi.
					dataScope.fedg(counter);
					dataScope.fedi(counter);
					counter++;

					// When lfp.cnvc rejects the series type, the esgw fill of the series format is
					// reset to null.
					if (!lfp.cnvc(series.bxrf()))
					{
						dataScope.fedj().fdue().esgw((FillFormat2)null);
					}

					// A nonzero value here marks every converted series as smooth.
					if ((int)excelChart.bwcy().dhos().GetObject25() != 0)
					{
						dataScope.Smooth = true;
					}
				}
			}
		}

		// Runs once after the loop, so the series counts of the groups are final.
		SetStockSeriesNames(axisGroups);
	}

	/// <summary>
	/// Builds count labels from a string-table format with a one-based index: count 3 gives labels
	/// for 1, 2 and 3.
	/// </summary>
	private static string[] CreateDefaultCategories(int count)
	{
		string[] cats = new string[count];
		for (int i = 0; i < count; i++)
		{
			cats[i] = string.Format(StringTable.cgza(1247751316), i + 1);
		}
		return cats;
	}

	private static void SetStockSeriesNames(NodeList2<ChartGroupBase> axisGroups)
	{
		// Reads the group stored under source type index 10, the same int index ConvertAxisGroup
		// uses; the null check covers the case where none was stored.
		ChartGroupBase group = axisGroups[10];
		if (group != null)
		{
			// Three series get three names; four series get an extra name first, and the same
			// three names move down by one.
			if (group.GetSeries2().buot() == 3)
			{
				group.GetSeries2()[0].Name = StringTable.cgza(1247751289);
				group.GetSeries2()[1].Name = StringTable.cgza(1247751287);
				group.GetSeries2()[2].Name = StringTable.cgza(1247751276);
			}
			else if (group.GetSeries2().buot() == 4)
			{
				group.GetSeries2()[0].Name = StringTable.cgza(1247763133);
				group.GetSeries2()[1].Name = StringTable.cgza(1247751289);
				group.GetSeries2()[2].Name = StringTable.cgza(1247751287);
				group.GetSeries2()[3].Name = StringTable.cgza(1247751276);
			}
		}
	}

	/// <summary>
	/// Converts the axis group of a series, reusing already converted groups.
	/// </summary>
	/// <param name="excelSeries">The series to convert from.</param>
	/// <param name="excelChart">The source chart.</param>
	/// <param name="chartSpace">The target chart.</param>
	/// <param name="axisGroups">All axis groups.</param>
	/// <param name="categories">The axis groups by category key.</param>
	private ChartGroupBase ConvertAxisGroup(PageCacheItem excelSeries, hxz excelChart, ChartContainer chartSpace, NodeList2<ChartGroupBase> axisGroups, StringKeyedDictionary<ChartGroupBase> categories)
	{
		// Only the first series of each source type builds a group; every later series of that
		// type receives the stored one at the end.
		if (!axisGroups.abdu((int)excelSeries.bxrf()))
		{
			// A throwaway container built for this series type supplies the new group and its
			// axes.
			ChartAxesHolder excelAxisGroup = ConvertChartType(excelSeries.bxrf(), excelChart.bwcy().dhos()).GetDataSource().ejyy();
			ChartGroupBase newAxisGroup = excelAxisGroup.fblr();

			chartSpace.GetDataSource().ejyy().fblh(newAxisGroup);

			// Series without a category key share the empty-string key.
			string catKey = StringHelper.dwlf(excelSeries.bxre()) ? excelSeries.bxre() : string.Empty;
			// The first group for a key adds its axes to the target chart and converts them; later
			// groups copy the three axis ids from that first group and so share its axes.
			if (!categories.ContainsKey(catKey))
			{
				foreach (ChartAxis excelCategory in excelAxisGroup.fblt())
				{
					chartSpace.GetDataSource().ejyy().fblh(excelCategory);
				}

				ConvertDataArea(excelSeries, excelChart, newAxisGroup);
				categories[catKey] = newAxisGroup;
			}
			else
			{
				PropertyStore commonFormat = categories[catKey].GetPropertyBag();
				PropertyStore commonProperties = newAxisGroup.GetPropertyBag();

				commonProperties.SetValue(PropertyKey.CategoryAxisId, commonFormat.FindValue(PropertyKey.CategoryAxisId));
				commonProperties.SetValue(PropertyKey.ValueAxisId, commonFormat.FindValue(PropertyKey.ValueAxisId));
				commonProperties.SetValue(PropertyKey.SeriesAxisId, commonFormat.FindValue(PropertyKey.SeriesAxisId));
			}

			((IChartBuilder)excelAxisGroup).ClearSelection();

			// Line groups also get drop lines and up/down bars when the chart space has references
			// for them.
			if (newAxisGroup.GetChartKind() == ChartTypeCode.Line)
			{
				if (StringHelper.dwlf(excelChart.bwcy().dhom()))
				{
					ChartFrame dropLines = new ChartFrame();
					lfp.cnvc((DrawingImage)excelChart.bwcy().dhop(), dropLines);
					newAxisGroup.GetPropertyBag().SetValue(PropertyKey.DropLines, dropLines);
				}

				if (StringHelper.dwlf(excelChart.bwcy().dhon()) || StringHelper.dwlf(excelChart.bwcy().dhoo()))
				{
					ChartDataTable2 upDownBars = new ChartDataTable2();
					lfp.cnvc((DrawingImage)excelChart.bwcy().dhor(), upDownBars.eodk());
					lfp.cnvc((DrawingImage)excelChart.bwcy().dhoq(), upDownBars.eodj());
					// Both bar formats lose their line formats, and the eodj and eodi flags are
					// then set from negated eshb results.
					upDownBars.eodk().esgw((ShapeLineFormat)null);
					upDownBars.eodj().esgw((ShapeLineFormat)null);
					upDownBars.eodj(!upDownBars.eodk().eshb());
					upDownBars.eodi(!upDownBars.eodj().eshb());
					newAxisGroup.GetPropertyBag().SetValue(PropertyKey.UpDownBars, upDownBars);
				}
			}

			// Stored by source type so that later series of this type reuse the group.
			axisGroups[(int)excelSeries.bxrf()] = newAxisGroup;
		}

		return axisGroups[(int)excelSeries.bxrf()];
	}

	private void ConvertDataArea(PageCacheItem excelSeries, hxz excelChart, ChartGroupBase axisGroup)
	{
		pcl chartSpace = excelChart.bwcy();
		// Each of the three source axes may be null; ConvertAxis handles that case.
		llm excelCategoryAxis = chartSpace.dhoh(excelSeries, gtn.Category, false);
		llm excelValueAxis = chartSpace.dhoh(excelSeries, gtn.Value, false);
		llm excelSecondaryValueAxis = chartSpace.dhoh(excelSeries, gtn.Series, false);

		ChartAxis naaCategoryAxis = lfp.cnvc(axisGroup, PropertyKey.CategoryAxisId);
		ChartAxis newValueAxis = lfp.cnvc(axisGroup, PropertyKey.ValueAxisId);
		ChartAxis newSecondaryValueAxis = lfp.cnvc(axisGroup, PropertyKey.SeriesAxisId);

		ConvertAxis(excelCategoryAxis, naaCategoryAxis);
		ConvertAxis(excelValueAxis, newValueAxis);
		ConvertAxis(excelSecondaryValueAxis, newSecondaryValueAxis);

		// For bar charts the gap width always comes from the value axis, but overlap only when
		// neither stacking flag is set, because ConvertChartType already wrote overlap 100 for
		// stacked charts.
		if (excelChart.bwct() == ItemOptions.Bar)
		{
			axisGroup.GetPropertyBag().SetValue(PropertyKey.GapWidth, excelValueAxis.cpaw().eulv());
			if (!excelChart.bwcy().dhos().GetFlag51() && !excelChart.bwcy().dhos().GetFlag41())
			{
				axisGroup.GetPropertyBag().SetValue(PropertyKey.Overlap, excelValueAxis.cpaw().eume());
			}
		}

		// With flag41 on a chart that is neither pie nor doughnut, the value axis gets a new
		// StyleKey named from the string table.
		if (chartSpace.dhos().GetFlag41() && excelChart.bwct() != ItemOptions.Doughnut && excelChart.bwct() != ItemOptions.Pie)
		{
			newValueAxis.fdmw(new StyleKey());
			newValueAxis.fdnk().SetName(StringTable.cgza(1247267181));
		}
	}

	/// <summary>
	/// Returns early when there is no target axis; a missing source axis only sets fdoo(true) on
	/// the target.
	/// </summary>
	private void ConvertAxis(llm excelAxis, ChartAxis naa)
	{
		if (naa == null)
		{
			return;
		}

		if (excelAxis == null)
		{
			naa.fdoo(true);
			return;
		}

		naa.fdnb(ConvertLabel(excelAxis.cpaq(), (ChartAxisFlags)naa));
		ChartAxisReader.ApplyAxisTextRotation(naa);

		lfp.cnvc((DrawingImage)excelAxis.GetTarget(), naa.fdng());
		lfp.cnvc(excelAxis.GetTarget().bmnk(), naa.fdnm().GetTextRunFormat());
		wmg options = excelAxis.cpaw();

		// fdoo receives the inverse of eumm.
		naa.fdoo(!options.eumm());
		naa.TickLabels.Position = lfp.cnvc(excelAxis, mCallback);

		// A NaN major unit means automatic.
		if (!double.IsNaN(options.eulw()))
		{
			naa.fdnh().dupa(options.eulw());
		}
		else
		{
			naa.MajorUnitIsAuto = true;
		}

		// The minor unit is the major unit divided by the division count: major 10 with count 5
		// gives 2. A zero count or an automatic major unit leaves it unset.
		if (options.eulx() > 0 && !naa.MajorUnitIsAuto)
		{
			naa.MinorUnit = naa.MajorUnit / options.eulx();
		}

		naa.MajorTickMark = ConvertTickMarks(options.eumh(), options.eumi());
		naa.MinorTickMark = ConvertTickMarks(options.eumj(), options.eumk());

		// eumf selects min-to-max direction, otherwise max-to-min.
		naa.Scaling.fdjx(options.eumf() ? AxisDirection.MinMax : AxisDirection.MaxMin);

		// NaN bounds leave the minimum and maximum unset.
		if (!double.IsNaN(options.eumc()))
		{
			naa.Scaling.Minimum = new AxisBound(options.eumc());
		}

		if (!double.IsNaN(options.eumb()))
		{
			naa.Scaling.Maximum = new AxisBound(options.eumb());
		}

		// double.MaxValue and double.MinValue act as markers for crossing at the maximum or
		// minimum, and a value passing MathUtil.adyp means automatic; any other value, such as 5,
		// becomes a custom crossing at 5.
		if (MathUtil.adye(options.eult(), double.MaxValue))
		{
			naa.Crosses = AxisCrosses.Maximum;
		}
		else if (MathUtil.adye(options.eult(), double.MinValue))
		{
			naa.Crosses = AxisCrosses.Minimum;
		}
		else if (MathUtil.adyp(options.eult()))
		{
			naa.Crosses = AxisCrosses.Automatic;
		}
		else
		{
			naa.Crosses = AxisCrosses.Custom;
			naa.CrossesAt = options.eult();
		}

		naa.fdmw(ConvertAxisFormat(excelAxis.cpau()));
		naa.fdnb(ConvertAxisFormat(excelAxis.cpav()));

		// A null number format leaves the axis number format unchanged.
		string numFmt = excelAxis.ResolveText();
		if (numFmt != null)
		{
			naa.NumberFormat.FormatCode = numFmt;
		}
	}

	private static ChartCollection ConvertAxisFormat(ServiceHost excelFormat)
	{
		// No source format gives null.
		if (excelFormat == null)
		{
			return null;
		}

		ChartCollection format = new ChartCollection();
		lfp.cnvc((DrawingImage)excelFormat, format.cepm());
		return format;
	}

	private ChartAxisData ConvertLabel(lqt label, ChartAxisFlags textParent)
	{
		if (label == null)
		{
			return null;
		}

		ChartAxisData arl = new ChartAxisData(textParent);
		if (StringHelper.dwlf(label.cqqi()))
		{
			arl.edes(label.cqqi());
		}
		lfp.cnvc((DrawingImage)label.GetTarget(), arl.edfm());
		// Run formatting goes to the first paragraph of fdfn when that exists, otherwise to the
		// run format of fdfo.
		BorderSet6 it = arl.edfn() == null ? arl.edfo().GetTextRunFormat() : arl.edfn().aujt().dhkb()[0].ccrg().ctvu();

		lfp.cnvc(label.GetTarget().bmnk(), it);

		// Labels have no manual position here, so NaN is passed for both coordinates, and
		// ConvertLayout skips them.
		arl.edes(ConvertLayout(label.cqqf(), label.cqqg(), double.NaN, double.NaN, label.GetTarget()));

		return arl;
	}

	/// <summary>
	/// True only when the session holds the option as true; a missing value counts as false.
	/// </summary>
	private static bool Converted(ServiceHost formattingContainer, vat option)
	{
		object val = formattingContainer.GetSession().aslg(option);
		return val != null && (bool)val;
	}

	/// <summary>
	/// Turns absolute sizes and positions into fractions of the original shape: a width of 150 on a
	/// 300-wide shape gives 0.5. A value is skipped if it is NaN, if the shape dimension passes
	/// MathUtil.adyp, or if the object's AutoSize or AutoPosition option is true.
	/// </summary>
	private ChartLayoutData ConvertLayout(double layoutWidth, double layoutHeight, double manualPosX, double manualPosY, ServiceHost @object)
	{
		ChartLayoutData layout = new ChartLayoutData();

		if (!Converted(@object, vat.AutoSize))
		{
			if (!double.IsNaN(layoutWidth) && !MathUtil.adyp(mOriginalShape.Width))
			{
				layout.cwbz(layoutWidth / mOriginalShape.Width);
			}

			if (!double.IsNaN(layoutHeight) && !MathUtil.adyp(mOriginalShape.Height))
			{
				layout.cwcb(layoutHeight / mOriginalShape.Height);
			}
		}

		if (!Converted(@object, vat.AutoPosition))
		{
			if (!double.IsNaN(manualPosX) && !MathUtil.adyp(mOriginalShape.Width))
			{
				layout.cwbx(manualPosX / mOriginalShape.Width);
			}

			if (!double.IsNaN(manualPosY) && !MathUtil.adyp(mOriginalShape.Height))
			{
				layout.cwbu(manualPosY / mOriginalShape.Height);
			}
		}

		// A true cwcd result returns null instead of a layout.
		if (layout.cwcd())
		{
			return null;
		}

		// Otherwise the cwbx and cwbz overloads taking jpw receive Edge before the layout is
		// returned.
		layout.cwbx(jpw.Edge);
		layout.cwbz(jpw.Edge);

		return layout;
	}

	private void ConvertLegend(hxz excelChart, ChartContainer newChart)
	{
		// A chart without a source legend has its target legend cleared.
		if (excelChart.bwcx() == null)
		{
			newChart.GetDataSource().ejym((ChartLegend)null);
			return;
		}

		// The legend is attached before its position and layout are set.
		ChartLegend newLegend = new ChartLegend(newChart.GetDataSource());
		newLegend.fdyq(true);
		newChart.GetDataSource().ejym(newLegend);

		newLegend.fdyq(lfp.cnvc(excelChart.bwcx().ahve(), mCallback));

		// Only a position code of zero gets a converted manual layout.
		if ((int)excelChart.bwcx().ahve() == 0)
		{
			newLegend.fdyq(ConvertLayout(excelChart.bwcx().ahvf(), excelChart.bwcx().ahvg(), double.NaN, double.NaN, excelChart.bwcx().GetTarget()));
		}

		if (excelChart.bwcx().GetTarget().bmnk() != null)
		{
			lfp.cnvc(excelChart.bwcx().GetTarget().bmnk(), newLegend.fdyv().GetTextRunFormat());
			// When ebcd is false after the text properties are copied, ctvh(true) is applied to
			// the primary paragraph.
			if (!newLegend.fdyv().GetTextRunFormat().ebcd())
			{
				newLegend.fdyv().GetPrimaryParagraph().ccrg().ctvh(true);
			}
		}

		lfp.cnvc((DrawingImage)excelChart.bwcx().GetTarget(), newLegend.fdyu());
	}

	private void ConvertSeriesFormat(PageCacheItem excelSeries, ChartSeries series)
	{
		ChartGroupBase group = series.feeg();
		ConvertDataPoint(excelSeries.bxrm(), series.fedj());
		// Label text formatting comes from the series label's own target when there is one, else
		// from the series target; label options always come from the series target.
		ConvertDataLabels(excelSeries.GetTarget(), excelSeries.bxrj() != null && excelSeries.bxrj().GetTarget() != null ? excelSeries.bxrj().GetTarget() : excelSeries.GetTarget(), (NamedReference2)excelSeries, series.DataLabels.fdsx(), group.GetChartKind());

		// A positive digh count marks the series through fedg(true).
		if (series.DataLabels.fdsx().digh() > 0)
		{
			series.fedg(true);
		}

		if (group.GetChartKind() == ChartTypeCode.Bubble)
		{
			group.GetPropertyBag().SetValue(PropertyKey.BubbleScale, lfp.cnvc(excelSeries.bxrm().ebgv().cznn()));
		}

		// pointIndex tracks position in the series: unnamed entries skip ebgt points and named
		// entries create ebgt consecutive points. Unnamed count 2, then named count 3, gives
		// points 2, 3 and 4.
		int pointIndex = 0;
		foreach (ItemTemplate excelPoint in excelSeries.bxrk())
		{
			if (!StringHelper.dwlf(excelPoint.GetName()))
			{
				pointIndex += excelPoint.ebgt();
			}
			else
			{
				excelPoint.GetTarget().GetSession().aslg(excelSeries.GetTarget().GetSession());
				for (int i = 0; i < excelPoint.ebgt(); i++)
				{
					ChartDataPoint dataPoint = new ChartDataPoint(group);
					dataPoint.fdtt(pointIndex);
					dataPoint.fdug().cqyf(FieldState.Shape, new ChartFrame());
					ConvertDataPoint(excelPoint, dataPoint);
					series.DataPoints.fdul(dataPoint);
					series.fedg(true);

					// The label at the same index gets the point's own label formatting or, when
					// it has none, the point's format.
					ChartDataLabel dataLabel = series.DataLabels[pointIndex];
					ServiceHost labelFormat = excelPoint.ebgu() != null && excelPoint.ebgu().GetTarget() != null ? excelPoint.ebgu().GetTarget() : excelPoint.GetTarget();
					ConvertDataLabels(excelPoint.GetTarget(), labelFormat, (NamedReference2)excelPoint.ebgu(), dataLabel.fdre(), group.GetChartKind());
					pointIndex++;
				}
			}
		}
	}

	private void ConvertDataLabels(ServiceHost format, ServiceHost textFormat, NamedReference2 reference, pey labels, ChartTypeCode chartKind)
	{
		// Text formatting first, then options, then the number format if the reference resolves
		// one.
		ConvertDataLabelText(textFormat, labels);
		ConvertDataLabelOptions(format, labels, chartKind);

		if (reference != null)
		{
			string numberFormat = reference.ResolveText();
			if (numberFormat != null)
			{
				StyleKey formatKey = new StyleKey();
				formatKey.SetName(numberFormat);
				// The key is marked inactive before it is stored as the label number format.
				formatKey.SetActive(false);
				labels.digb(DataLabelFlag.NumberFormat, formatKey);
			}
		}
	}

	private static void ConvertDataLabelText(ServiceHost format, pey labels)
	{
		if (format == null)
		{
			return;
		}

		PropertyBag4 textProperties = format.bmnk();
		// Nothing is written when there are no text properties or bedi is zero.
		if (textProperties == null || textProperties.bedi() == 0)
		{
			return;
		}

		ShapeTextContent text = new ShapeTextContent();
		lfp.cnvc(textProperties, text.GetTextRunFormat());
		text.GetPrimaryParagraph().ccrg().ctvh(true);
		labels.digb(DataLabelFlag.TextFormat, text);
	}

	private void ConvertDataLabelOptions(ServiceHost format, pey labels, ChartTypeCode chartKind)
	{
		if (format == null)
		{
			return;
		}

		ChartFormatOptions options = new ChartFormatOptions(format.GetSession());
		nfb labelType = options.GetChartFormat();
		// Value and percentage flags follow the label type; None and any unlisted type clear both.
		switch (labelType)
		{
			case nfb.Percentage:
				labels.digb(DataLabelFlag.ShowPercentage, true);
				break;
			case nfb.Value:
				labels.digb(DataLabelFlag.ShowValue, true);
				break;
			case nfb.ValueAndPercentage:
				labels.digb(DataLabelFlag.ShowValue, true);
				labels.digb(DataLabelFlag.ShowPercentage, true);
				break;
			case nfb.None:
			default:
				labels.digb(DataLabelFlag.ShowValue, false);
				labels.digb(DataLabelFlag.ShowPercentage, false);
				break;
		}

		labels.digb(DataLabelFlag.ShowLegendKey, options.HasLegend());
		labels.digb(DataLabelFlag.ShowCategoryName, options.HasAxis());

		if (StringHelper.dwlf(options.GetTitle()))
		{
			labels.digb(DataLabelFlag.Separator, options.GetTitle());
		}

		ChartDataLabelPosition position = lfp.cnvc(options.GetPlotArea(), chartKind, mCallback);
		// -1 means no position mapping, so the position is left unset.
		if (position != (ChartDataLabelPosition)(-1))
		{
			labels.digb(DataLabelFlag.Position, position);
		}
	}

	private static void ConvertDataPoint(ItemTemplate excelPoint, ChartDataPoint dataPoint)
	{
		if (excelPoint.GetTarget() == null)
		{
			return;
		}

		lfp.cnvc((DrawingImage)excelPoint.GetTarget(), dataPoint.fdue());

		// Explosion is copied only when positive.
		if (excelPoint.ebgv().cznm() > 0)
		{
			dataPoint.Explosion = excelPoint.ebgv().cznm();
		}

		ChartMarker marker = dataPoint.Marker;
		// A named symbol turns the marker on and gives it its own shape, line and miter joins,
		// with the size truncated to int; jxu.None turns it off. Other codes leave the marker as
		// it is.
		if (excelPoint.ebgv().cznq() == jxu.NamedSymbol)
		{
			dataPoint.fduh().GetPropertyBag().SetValue(PropertyKey.ShowMarker, true);
			marker.feap(lfp.cnvc(excelPoint.ebgv().cznp()));
			marker.Size = (int)excelPoint.ebgv().cznr();
			marker.feaz().ejbf(mzm.Shape, new ChartFrame());
			lfp.cnvc((DrawingImage)excelPoint.GetTarget(), marker.feay());
			marker.feay().esgy().RawJoinStyle(JoinStyle.Miter);
		}

		if (excelPoint.ebgv().cznq() == jxu.None)
		{
			dataPoint.fduh().GetPropertyBag().SetValue(PropertyKey.ShowMarker, false);
			marker.feap(MarkerSymbol.None);
		}

		// A scatter point with no line fill and no marker gets a new line format, formatted from
		// esgx.
		if (dataPoint.fduh().GetChartKind() == ChartTypeCode.Scatter && dataPoint.fdue().esgy().Format().FillKind() == TextRunKind.None && dataPoint.Marker.Symbol == MarkerSymbol.None)
		{
			dataPoint.fdue().esgw(new ShapeLineFormat());
			dataPoint.fdue().esgy().Format(dataPoint.fdue().esgx());
		}
	}

	/// <summary>
	/// Both flags give Cross and neither gives None; minor alone gives Outside and major alone
	/// Inside.
	/// </summary>
	private static AxisTickMark ConvertTickMarks(bool major, bool minor)
	{
		if (!major && !minor)
		{
			return AxisTickMark.None;
		}
		if (major & minor)
		{
			return AxisTickMark.Cross;
		}
		if (!major)
		{
			return AxisTickMark.Outside;
		}
		return AxisTickMark.Inside;
	}

	private static string GetCellText(TableContext table, string reference)
	{
		Point cell = ParseCellReference(reference);
		// The table is indexed row first, then column; the cell text is trimmed.
		return table[cell.Y][cell.X].eilc().ToString(SaveFormat.Text).Trim();
	}

	private static string[] GetRangeTexts(TableContext table, string address)
	{
		Rectangle range = ParseRange(address);
		// Height is bottom minus top, so +1 includes both ends: rows 1 and 4 give four texts. Only
		// the left column is read.
		string[] texts = new string[range.Height + 1];
		Point location = range.Location;
		for (int i = 0; i < texts.Length; i++)
		{
			texts[i] = table[location.Y + i][location.X].eilb();
		}
		return texts;
	}

	private static double[] GetRangeValues(TableContext table, string address, bool zeroForInvalid)
	{
		string[] texts = GetRangeTexts(table, address);
		double[] values = new double[texts.Length];
		for (int i = 0; i < values.Length; i++)
		{
			values[i] = FormatHelper.ParseDoubleFlexible(texts[i]);
			// NaN becomes 0 when zeroForInvalid is set; otherwise the first NaN makes the whole
			// result null.
			values[i] = double.IsNaN(values[i]) & zeroForInvalid ? 0d : values[i];
			if (double.IsNaN(values[i]))
			{
				return null;
			}
		}
		return values;
	}

	private static Rectangle ParseRange(string address)
	{
		string[] addressParts = address.Split(new char[] { ':' });
		Point topLeft = ParseCellReference(addressParts[0]);
		// A single reference gives a one-cell range with zero width and height.
		Point bottomRight = addressParts.Length == 1 ? topLeft : ParseCellReference(addressParts[1]);

		return Rectangle.FromLTRB(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y);
	}

	private static Point ParseCellReference(string reference)
	{
		Match match = CellReferenceRegex.Match(reference);
		int columnIndex = NumberFormatter2.apgm(match.Groups[4].Value);
		int rowIndex = FormatHelper.ParseIntInvariant(match.Groups[5].Value);
		// The row from group 5 is reduced by one to a zero-based row; the column index comes from
		// group 4 through NumberFormatter2.apgm.
		return new Point(columnIndex, rowIndex - 1);
	}
}
