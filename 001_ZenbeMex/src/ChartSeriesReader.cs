/// <summary>
/// Builds a chart series from the reader's current element in one forward pass. Attributes are read
/// first, and only when the element is in the chart-extension namespace. Each child element is then
/// matched by local name and sent either to a series setter or to a chart reader helper. An index
/// attribute that points past the entries the chart has loaded so far is not resolved now; the
/// series and the index go to the pending map instead. Once the children are read,
/// invert-if-negative settings on the data points are reconciled with the series value, and the
/// series is finalized and returned.
/// </summary>
internal sealed class ChartSeriesReader : ReaderBase
{
	private ChartSeriesReader()
	{
	}

	internal static ZenbeMex.Drawing.Charts.ChartSeries ReadSeries(ReaderContext context, ChartContext chart, SeriesIndexMap<ZenbeMex.Drawing.Charts.ChartSeries> pendingSeries)
	{
		ReaderBase2 reader = context.akhr();
		ZenbeMex.Drawing.Charts.ChartSeries chartSeries = new ZenbeMex.Drawing.Charts.ChartSeries(chart);
		// Captured before the attribute loop because that loop moves the reader onto attributes,
		// which changes what GetLocalName returns. The child loop needs this element name to know
		// where to stop.
		string elementName = reader.GetLocalName();
		// For any other namespace, attributes are not inspected and the reader goes straight to
		// the child elements.
		if (reader.GetNamespaceUri() == NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLChartEx, false))
		{
			while (reader.HasAttributes())
			{
				string attributeName = reader.GetLocalName();
				if (attributeName == StringTable2.Lookup(-2076326467))
				{
					chartSeries.fdwk(EnumNameTables.ParseKa(reader.GetValue()));
				}
				else if (attributeName == StringTable2.Lookup(-2076936620))
				{
					chartSeries.fdwm(reader.ValueBool());
				}
				else if (attributeName == StringTable2.Lookup(-2076326482))
				{
					int index = reader.ValueInt();
					// An index below the chart's current count resolves at once. For example, with
					// three entries loaded, index 2 takes entry 2, while index 3 is queued in the
					// pending map together with this series.
					if (index < chart.bbse().fade())
					{
						chartSeries.fdwk(chart.bbse()[index]);
					}
					else
					{
						pendingSeries.dufo(chartSeries, index);
					}
				}
				else if (attributeName == StringTable2.Lookup(-2076325259))
				{
					chartSeries.fdwk(reader.GetValue());
				}
				else if (attributeName == StringTable2.Lookup(-2076326433))
				{
					chartSeries.fdws(reader.ValueInt());
				}
				else
				{
					ReaderBase.agvg(reader);
				}
			}
			// Moves the reader from the last attribute back to the element, which is where the
			// child loop has to start.
			reader.MoveToElement();
		}
		// Loops over the children of the element whose name was captured above.
		while (reader.bcub(elementName))
		{
			string name = reader.GetLocalName();
			// Several branches accept two alternative element names that lead to the same call.
			if (name == StringTable2.Lookup(-2076322873) || name == StringTable2.Lookup(-2076326882))
			{
				ChartXmlReader.aohw(context, chartSeries.fdxa().elpy());
			}
			else if (name == StringTable2.Lookup(-2076800189) || name == StringTable2.Lookup(-2076326901))
			{
				ChartXmlReader.aohw(context, chartSeries.fdxb().elpy());
			}
			else if (name == StringTable2.Lookup(-2076326912))
			{
				ChartXmlReader.aohw(context, chartSeries.fdxc().elpy());
			}
			else if (name == StringTable2.Lookup(-2076326449) || name == StringTable2.Lookup(-2076326459))
			{
				chartSeries.DataPoints.fdnp(ChartXmlReader.aohw(context, chart));
			}
			else if (name == StringTable2.Lookup(-2076326416))
			{
				chartSeries.fdwl(reader.ReadAttribute(-1));
			}
			else if (name == StringTable2.Lookup(-2076325552))
			{
				chartSeries.fdwk(reader.ReadAttribute(0));
			}
			else if (name == StringTable2.Lookup(-2076327333) || name == StringTable2.Lookup(-2076326857))
			{
				chartSeries.fdwk(ChartXmlReader.aohw(context, chart, chartSeries));
			}
			else if (name == StringTable2.Lookup(-2076323842))
			{
				chartSeries.fdwm(reader.ReadAttribute(0));
			}
			else if (name == StringTable2.Lookup(-2076760236))
			{
				chartSeries.fdwk(EnumNameTables.ParseUth(reader.ReadAttribute(string.Empty)));
			}
			else if (name == StringTable2.Lookup(-2076324558))
			{
				chartSeries.fdwn().fdnk().aias(Orientation2.Explosion, reader.ReadAttribute(0));
			}
			else if (name == StringTable2.Lookup(-2076324349))
			{
				chartSeries.fdwk(ChartXmlReader.aoik(context));
			}
			else if (name == StringTable2.Lookup(-2076324607))
			{
				chartSeries.fdwn().fdnk().aias(Orientation2.Bubble3D, reader.ReadFlag(true));
			}
			else if (name == StringTable2.Lookup(-2076327663))
			{
				ChartXmlReader.aohw(context, chartSeries.fdxw());
			}
			else if (name == StringTable2.Lookup(-2076326429))
			{
				chartSeries.fdxr(reader.ReadAttribute(-1));
			}
			else if (name == StringTable2.Lookup(-2076322431))
			{
				((IListHolder)chartSeries).TabStops(ChartFormatter2.cstx(context));
			}
			else if (name == StringTable2.Lookup(-2076323651))
			{
				// The marker is created against the chart, filled from the child element, and only
				// then stored in the series property set under the marker key.
				ZenbeMex.Drawing.Charts.ChartMarker chartMarker = new ZenbeMex.Drawing.Charts.ChartMarker(chart);
				ChartXmlReader.aohw(context, chartMarker);
				chartSeries.fdwn().fdnk().aias(Orientation2.Marker, chartMarker);
			}
			else if (name == StringTable2.Lookup(-2076323617))
			{
				chartSeries.Smooth = reader.ReadFlag(true);
			}
			else if (name == StringTable2.Lookup(-2076322396))
			{
				AttributeValue shapeProperties = new AttributeValue();
				ChartXmlReader.aohw(context, shapeProperties);
				chartSeries.fdwn().fdnk().aias(Orientation2.ShapeProperties, shapeProperties);
			}
			else if (name == StringTable2.Lookup(-2076324574))
			{
				chartSeries.fdwn().fdnk().aias(Orientation2.InvertIfNegative, reader.ReadFlag(true));
			}
			else if (name == StringTable2.Lookup(-2076324041))
			{
				chartSeries.fdwk(ChartXmlReader.aoii(context));
			}
			else if (name == StringTable2.Lookup(-2076325081))
			{
				chartSeries.fdwn().fdnk().aias(Orientation2.PictureOptions, ChartXmlReader.aoia(reader));
			}
			else if (name == StringTable2.Lookup(-2076766703))
			{
				chartSeries.fdwk(ChartXmlReader.aoid(context));
			}
			else if (name == StringTable2.Lookup(-2076324231))
			{
				chartSeries.fdwk(ChartXmlReader.aoin(context));
			}
			else
			{
				// Any child name not matched above goes to the base reader's fallback call.
				ReaderBase.agve(reader);
			}
		}
		// Has to run after all children are read, because it compares the data points parsed from
		// the children with the series-level setting.
		ChartSeriesReader.NormalizeInvertIfNegative(chartSeries);
		chartSeries.fdws();
		return chartSeries;
	}

	/// <summary>
	/// Does nothing when the series property set holds no invert-if-negative entry. If a data point
	/// has its own entry and its value equals the series getter's value, the point's property set
	/// gets the key-only call. A point with no entry of its own is assigned the stored series
	/// value, but only when the getter's value differs from it.
	/// </summary>
	private static void NormalizeInvertIfNegative(ZenbeMex.Drawing.Charts.ChartSeries series)
	{
		ChartDataPointPart properties = series.fdwn().fdnk();
		if (!properties.aiaw(Orientation2.InvertIfNegative))
		{
			return;
		}
		bool invertIfNegative = series.InvertIfNegative;
		// Example: the getter returns true and the stored value is false, so a point with no entry
		// is set to false. When both are true, nothing is assigned.
		bool flag = (bool)properties.aiav(Orientation2.InvertIfNegative);
		foreach (ZenbeMex.Drawing.Charts.ChartDataPoint chartDataPoint in series.DataPoints.fdnt())
		{
			if (chartDataPoint.fdnk().aiaw(Orientation2.InvertIfNegative))
			{
				if (chartDataPoint.InvertIfNegative == invertIfNegative)
				{
					chartDataPoint.fdnk().aias(Orientation2.InvertIfNegative);
				}
			}
			else if (invertIfNegative != flag)
			{
				chartDataPoint.InvertIfNegative = flag;
			}
		}
	}
}
