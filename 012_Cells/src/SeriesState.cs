/*
 * Holds the show flags and background mode of a chart data table, plus three objects created on
 * first use: the values font, the label format and the trendline formatter, each owned by the
 * given chart item. The values font comes from the workbook font at sourceIndex when one is set,
 * otherwise from a new font with an automatic area. CopyFrom rebuilds these objects for this chart
 * item instead of sharing the source's.
 */
using System;
using System.ComponentModel;

		/// <summary>
		/// Holds the display settings of a chart data table.
		/// </summary>
		internal sealed class SeriesState {
		/// <summary>
		/// -1 means no workbook font is linked; any other value selects one in Values and
		/// ActiveValues.
		/// </summary>
		private int sourceIndex = -1;
		private bool autoValues = true;

		
		[TrackedAttribute]
		private readonly ChartItem chartItem;

		
		private FontSpec values;

		
		private FileFormat2 backgroundMode;

		
		private bool showValues = true;

		
		private bool showMarkers = true;

		
		private bool showLines = true;

		
		private bool showCallouts = true;

		
		private PixelEntry labelFormat;

		
		private TrendlineFormatter trendlineFormat;

		
		internal SeriesState(ChartItem item) {
			chartItem = item;
		}

		internal void CopyFrom(SeriesState source, CopyContext context) {
			autoValues = source.autoValues;
			sourceIndex = -1;
			backgroundMode = source.backgroundMode;
			// A font is copied when the source has one or links a workbook font. Calling
			// source.Values() may create the font on the source. sourceIndex stays -1, so the copy
			// no longer links a workbook font.
			if (source.values != null || source.sourceIndex != -1) {
				values = new FormattedItem(chartItem.GetWorkbook(), chartItem);
				values.CopyFrom(source.Values(), null);
				// The area is copied only when the source is in auto mode, into a region owned by
				// this chart item.
				if (source.Values().GetArea() != null && source.autoValues) {
					ChartRegion sourceArea = source.Values().GetArea();
					ChartRegion area = new ChartRegion(chartItem, 0, false);
					area.CopyFrom(sourceArea);
					values.SetArea(area);
				}
			}
			else {
				values = null;
			}
			showValues = source.showValues;
			showLines = source.showLines;
			showMarkers = source.showMarkers;
			showCallouts = source.showCallouts;
			if (source.labelFormat != null) {
				labelFormat = new PixelEntry(chartItem, this);
				labelFormat.CopyFrom(source.labelFormat, context);
			}
			else {
				labelFormat = null;
			}
			if (source.trendlineFormat != null) {
				trendlineFormat = new TrendlineFormatter(chartItem, this, SeriesKind.DataTable);
				trendlineFormat.CopyFrom(source.trendlineFormat, context);
			}
			else {
				trendlineFormat = null;
			}
		}

		public FontSpec Values() {
			if (values == null) {
				values = new FormattedItem(chartItem.GetWorkbook(), chartItem);
				values.SetFontSize(10);
				if (sourceIndex != -1) {
					// Indexes above 4 are shifted down by one, so 5 reads font 4 and 4 reads font
					// 4 as well.
					FontSpec font = chartItem.GetWorkbook().GetFonts()[sourceIndex > 4? sourceIndex - 1 : sourceIndex];
					values.CopyFrom(font, null);
					values.SetInherited(true);
					ChartRegion region = chartItem.GetRegion(sourceIndex);
					if (region != null) {
						ChartRegion area = new ChartRegion(region.Owner, 0, false);
						area.CopyFrom(region);
						values.SetArea(area);
					}
				}
				else if (IsAutoValues()) {
					values.SetArea(new ChartRegion(chartItem, values.GetIndex(), true));
				}
			}
			return values;
		}

		/// <summary>
		/// Creates nothing: it returns the stored font, the workbook font found by GetFontByIndex
		/// with no index shift, or null.
		/// </summary>
		internal FontSpec ActiveValues() {
			if (values == null) {
				if (sourceIndex != -1) {
					FontSpec font = chartItem.GetWorkbook().GetFonts().GetFontByIndex(sourceIndex);
					return font;
				}
			}
			return values;
		}

		internal int SourceIndex() {
			return sourceIndex;
		}

		internal void SetSourceIndex(int neg) {
			sourceIndex = neg;
		}

		internal void SetAutoValues(bool chartDataTableShow) {
			autoValues = chartDataTableShow;
		}

		public bool IsAutoValues() {
			return autoValues;
		}

		public void ApplyAutoValues(bool value) {
			// Turning auto on gives an automatic area only to a font that already exists. Turning
			// it off creates the font through Values() and then clears its area.
			if (value) {
				if (values != null) {
					ChartRegion area = new ChartRegion(chartItem, values.GetIndex(), true);
					values.SetArea(area);
				}
			}
			else {
				Values().SetArea(null);
			}
			autoValues = value;
		}

		public FileFormat2 GetBackgroundMode() {
			return backgroundMode;
		}

		public void SetBackgroundMode(FileFormat2 value) {
			backgroundMode = value;
		}

		[Obsolete("Use ChartDataTable.BackgroundMode property instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[InternalUseAttribute]
		public FileFormat2 BackgroundMode {
			get {
				return backgroundMode;
			}
			set {
				backgroundMode = value;
			}
		}

		public bool ShowValues() {
			return showValues;
		}

		public void SetShowValues(bool value) {
			showValues = value;
		}

		public bool ShowMarkers() {
			return showMarkers;
		}

		public void SetShowMarkers(bool value) {
			showMarkers = value;
		}

		public bool ShowLines() {
			return showLines;
		}

		public void SetShowLines(bool value) {
			showLines = value;
		}

		public bool ShowCallouts() {
			return showCallouts;
		}

		public void SetShowCallouts(bool value) {
			showCallouts = value;
		}

		public PixelEntry GetLabelFormat() {
			if (labelFormat == null) {
				labelFormat = new PixelEntry(chartItem, this);
			}
			return labelFormat;
		}

		/// <summary>
		/// Unlike GetLabelFormat, this returns null when no label format exists yet.
		/// </summary>
		internal PixelEntry CurrentLabelFormat() {
			return labelFormat;
		}

		internal TrendlineFormatter GetTrendlineFormat() {
			if (trendlineFormat == null) {
				trendlineFormat = new TrendlineFormatter(chartItem, this, SeriesKind.DataTable);
			}
			return trendlineFormat;
		}
	}
