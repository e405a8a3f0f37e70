/*
 * Writes a chart model out through the kUR writer held by a bUV context. Each method takes one
 * chart part, such as shape or text properties, a title, legend, layout, data cache, data labels,
 * points, markers, error bars, 3D view, axis scaling or binning, and emits it as nested named
 * elements. The isChartEx flag picks between two output shapes: it changes which elements and
 * attributes appear, and Y3 gives the name prefix that e3 and N3 build names from. Most writers
 * leave out null, empty or default input and finish with kUN.v for extensions. The property-bag
 * writers read values by key, so the order of their calls sets the output order.
 */
using ZenbeMex.Drawing.Charts;
using System;
using System.Collections.Generic;

/// <summary>
/// Has no fields. Calls share state only through the bUV context they pass down and the writer it
/// returns, so output goes out in exactly the order the calls are made.
/// </summary>
internal static class XUN
{
	/// <summary>
	/// Passes a null prefix, so v falls back to the prefix that Y3 derives from isChartEx, unless
	/// MN.t accepts null.
	/// </summary>
	internal static void d(mH shapeProperties, bUV context, bool isChartEx)
	{
		v(shapeProperties, context, isChartEx, null);
	}

	/// <summary>
	/// Nothing is written when shapeProperties is null or when its Y() returns true. The caller's
	/// prefix names only the outer element. Every nested part, including the extensions at the end,
	/// takes its names from isChartEx.
	/// </summary>
	internal static void v(mH shapeProperties, bUV context, bool isChartEx, string prefix)
	{
		if (shapeProperties != null && !shapeProperties.Y())
		{
			// The prefix is replaced with Y3(isChartEx) whenever MN.t does not accept it.
			// WriteProperty passes its own prefix, and d passes null.
			if (!MN.t(prefix))
			{
				prefix = Y3(isChartEx);
			}
			kUR writer = context.cURiFt();
			// The name opened here is built the same way as the one closed below, so the two calls
			// stay paired.
			writer.jpiFv(N3(prefix, YFP.O(-746349800)));
			// SUN.c is used only when O() is non-null and its pUmiFe() value casts to 0, with O()
			// cast to yUm. Every other case goes to SUN.d, and that includes a null O().
			if (shapeProperties.O() != null && (int)shapeProperties.O().pUmiFe() == 0)
			{
				SUN.c(YFP.O(-745837186), (yUm)(object)shapeProperties.O(), context);
			}
			else
			{
				SUN.d(shapeProperties.O(), context, false);
			}
			// These five writers always run in this order. Reordering them reorders the child
			// elements in the output.
			WUN.d(YFP.O(-746339104), shapeProperties.e(), context);
			JUN.d(shapeProperties.T(), context, false);
			TUN.d(shapeProperties.I(), context, false);
			TUN.b(shapeProperties.U(), context, false);
			kUN.v(Y3(isChartEx), shapeProperties.DXiFd(), context);
			writer.jpiFc(N3(prefix, YFP.O(-746349800)));
		}
	}

	/// <summary>
	/// Writes nothing for null input or when V() returns true. Otherwise it writes the Y() part
	/// through tUV.N, then a standalone jpiFB element, then the single g() paragraph through tUV.c.
	/// </summary>
	internal static void c(jH textProperties, bUV context, bool isChartEx)
	{
		if (textProperties != null && !textProperties.V())
		{
			kUR writer = context.cURiFt();
			writer.jpiFv(e3(YFP.O(-746349821), isChartEx));
			tUV.N(YFP.O(-746339247), textProperties.Y(), context);
			writer.jpiFB(YFP.O(-746339264));
			tUV.c(textProperties.g(), context);
			writer.jpiFc(e3(YFP.O(-746349821), isChartEx));
		}
	}

	/// <summary>
	/// Runs only when title is non-null and skip is false. The single &amp; evaluates both bool
	/// operands, and that gives the same result as &amp;&amp; here.
	/// </summary>
	internal static void t(L6 title, bUV context, bool skip, bool isChartEx, bool omitPosition)
	{
		if (title != null & !skip)
		{
			kUR writer = context.cURiFt();
			writer.jpiFv(e3(YFP.O(-745852867), isChartEx));
			// In ChartEx output, the position and overlay values are attributes written right
			// after the element opens and before any child. Values equal to (wU3)1 or (LU3)1 are
			// left out. Passing omitPosition drops all three.
			if (isChartEx && !omitPosition)
			{
				if (title.S() != (wU3)1)
				{
					writer.O(YFP.O(-745970154), fUG.J3(title.S()));
				}
				if (title.P() != (LU3)1)
				{
					writer.O(YFP.O(-746348581), fUG.Z3(title.P()));
				}
				writer.kURiFF(YFP.O(-746348593), title.q());
			}
			// The text child comes next in both modes. Non-ChartEx output then adds a layout and
			// an overlay element with q(), which ChartEx output already carries as an attribute.
			XUN.n(title.r(), context, isChartEx);
			if (!isChartEx)
			{
				O(Y3(isChartEx), title.Z(), context, isChartEx);
				writer.p(e3(YFP.O(-746348593), isChartEx), new object[2]
				{
					YFP.O(-746004502),
					title.q()
				});
			}
			// Shape properties, text properties and extensions close the title in both modes,
			// always in this order.
			XUN.d(title.H(), context, isChartEx);
			XUN.c(title.f(), context, isChartEx);
			kUN.v(Y3(isChartEx), ((DX)title).DXiFd(), context);
			writer.jpiFc(e3(YFP.O(-745852867), isChartEx));
		}
	}

	/// <summary>
	/// Writes nothing when text is null or when e() is (pH)1 with an empty paragraph list. For
	/// example, e()==1 with zero paragraphs is skipped, while any other e() writes the element even
	/// with no paragraphs.
	/// </summary>
	internal static void n(FH text, bUV context, bool isChartEx)
	{
		if (text != null && (text.e() != (pH)1 || text.T().u().Count != 0))
		{
			kUR writer = context.cURiFt();
			writer.jpiFv(e3(YFP.O(-745971319), isChartEx));
			// A non-null N() formula takes precedence over all literal content. When N() is null,
			// rich paragraphs are used for e()==1, ChartEx gets the text-data form, and otherwise
			// a plain value element holds u().
			if (text.N() == null)
			{
				if (text.e() == (pH)1)
				{
					WriteRichText(text, context, isChartEx);
				}
				else if (isChartEx)
				{
					WriteTextData(text, context);
				}
				else
				{
					writer.jpiFe(e3(YFP.O(-745835802), isChartEx), text.u());
				}
			}
			else
			{
				// Passes false whatever isChartEx is, so the formula always takes the non-ChartEx
				// form. In that form WriteFormula uses the cache, not point levels.
				WriteFormula(text.N(), context, false);
			}
			kUN.v(Y3(isChartEx), text.DXiFd(), context);
			writer.jpiFc(e3(YFP.O(-745971319), isChartEx));
		}
	}

	/// <summary>
	/// Writes the shared body properties from T().m(), then a standalone jpiFB element, then every
	/// paragraph in list order through tUV.c.
	/// </summary>
	private static void WriteRichText(FH text, bUV context, bool isChartEx)
	{
		kUR writer = context.cURiFt();
		writer.jpiFv(e3(YFP.O(-746347870), isChartEx));
		tUV.N(YFP.O(-746339247), text.T().m(), context);
		writer.jpiFB(YFP.O(-746339264));
		foreach (pUE paragraph in text.T().u())
		{
			tUV.c(paragraph, context);
		}
		writer.jpiFc(e3(YFP.O(-746347870), isChartEx));
	}

	/// <summary>
	/// Always uses ChartEx names. The wrapper is written even when both I() and O() are null, which
	/// leaves it empty.
	/// </summary>
	private static void WriteTextData(FH text, bUV context)
	{
		kUR writer = context.cURiFt();
		writer.jpiFv(e3(YFP.O(-746347878), true));
		if (text.I() != null)
		{
			// The formula child is written only when WriteFormulaElement's own check on I()
			// passes.
			WriteFormulaElement(e3(YFP.O(-745837226), true), text.I(), writer);
		}
		if (text.O() != null)
		{
			writer.jpiFv(e3(YFP.O(-745835802), true));
			writer.jpiFb(text.O());
			writer.jpiFc(e3(YFP.O(-745835802), true));
		}
		writer.jpiFc(e3(YFP.O(-746347878), true));
	}

	/// <summary>
	/// Writes a data reference under elementName, and writes nothing at all when the B() cache is
	/// null. A usable formula wins. Without one, non-ChartEx type-3 caches get a two-branch form,
	/// and all others get the cache alone.
	/// </summary>
	internal static void m(string elementName, r6 data, bUV context, bool isChartEx)
	{
		AH cache = data.B();
		if (cache != null)
		{
			kUR writer = context.cURiFt();
			writer.jpiFv(elementName);
			// When data.O().O() returns false, the formula is written and WriteFormula supplies
			// its own cached values. The branches below run only when that test is true.
			if (!data.O().O())
			{
				WriteFormula(data.O(), context, isChartEx);
			}
			else if (!isChartEx && cache.Q() == (fH)3)
			{
				writer.jpiFv(YFP.O(-746339279));
				writer.O(YFP.O(-746339285), bUb.N(BUb.MarkupCompatibility, false));
				writer.jpiFv(YFP.O(-746339302));
				writer.O(YFP.O(-746339318), YFP.O(-746338823));
				writer.O(YFP.O(-746338835), bUb.N(BUb.Chart16Ac, false));
				WriteCache(cache, context, false, false);
				writer.jpiFc(YFP.O(-746339302));
				writer.jpiFv(YFP.O(-746338849));
				// data.n() must be non-null here, because WriteCache reads its Q() without a
				// check.
				WriteCache(data.n(), context, false, false);
				writer.jpiFc(YFP.O(-746338849));
				writer.jpiFc(YFP.O(-746339279));
			}
			else
			{
				WriteCache(cache, context, false, isChartEx);
			}
			writer.jpiFc(elementName);
		}
	}

	/// <summary>
	/// The outer element name comes from a format string with prefix substituted in. A null layout
	/// is written as a single standalone element with that name, and the method returns early.
	/// </summary>
	internal static void O(string prefix, R6 layout, bUV context, bool isChartEx)
	{
		kUR writer = context.cURiFt();
		if (layout == null)
		{
			writer.jpiFB(string.Format(YFP.O(-746338871), prefix));
			return;
		}
		writer.jpiFv(string.Format(YFP.O(-746338871), prefix));
		writer.jpiFv(e3(YFP.O(-746347788), isChartEx));
		// The r() value is written only when it casts to 0. Its text comes from fUG.Y3.
		if ((int)layout.r() == 0)
		{
			writer.p(e3(YFP.O(-746347849), isChartEx), new object[2]
			{
				YFP.O(-746004502),
				fUG.Y3(layout.r())
			});
		}
		// The four mode elements each drop out when their mode is (jU3)1; see WriteLayoutMode.
		WriteLayoutMode(layout.F(), writer, e3(YFP.O(-746347809), isChartEx));
		WriteLayoutMode(layout.j(), writer, e3(YFP.O(-746347837), isChartEx));
		WriteLayoutMode(layout.X(), writer, e3(YFP.O(-746347797), isChartEx));
		WriteLayoutMode(layout.U(), writer, e3(YFP.O(-746347801), isChartEx));
		// Y() and M() are written together, whenever either f() or Q() is set. A layout with only
		// Q() set still gets both values.
		if (layout.f() || layout.Q())
		{
			writer.p(e3(YFP.O(-745846577), isChartEx), new object[2]
			{
				YFP.O(-746004502),
				bu.i3(layout.Y())
			});
			writer.p(e3(YFP.O(-745835818), isChartEx), new object[2]
			{
				YFP.O(-746004502),
				bu.i3(layout.M())
			});
		}
		// The N() and e() values each have their own flag, so either one can appear without the
		// other.
		if (layout.a())
		{
			writer.p(e3(YFP.O(-745835794), isChartEx), new object[2]
			{
				YFP.O(-746004502),
				bu.i3(layout.N())
			});
		}
		if (layout.H())
		{
			writer.p(e3(YFP.O(-745837218), isChartEx), new object[2]
			{
				YFP.O(-746004502),
				bu.i3(layout.e())
			});
		}
		kUN.v(Y3(isChartEx), layout.DXiFd(), context);
		writer.jpiFc(e3(YFP.O(-746347788), isChartEx));
		writer.jpiFc(string.Format(YFP.O(-746338871), prefix));
	}

	/// <summary>
	/// Writes the element only for true. False is left out, so a reader sees a missing flag, not an
	/// explicit false value.
	/// </summary>
	internal static void u(string elementName, bool value, kUR writer)
	{
		if (value)
		{
			writer.p(elementName, new object[2]
			{
				YFP.O(-746004502),
				value
			});
		}
	}

	/// <summary>
	/// Skips any value for which YJ.Y returns true. Other values are formatted with bu.a3.
	/// </summary>
	internal static void g(string elementName, double value, kUR writer)
	{
		if (!YJ.Y(value))
		{
			writer.p(elementName, new object[2]
			{
				YFP.O(-746004502),
				bu.a3(value)
			});
		}
	}

	/// <summary>
	/// Writes nothing for null or when u() is true. The m() flag element appears only in
	/// non-ChartEx output with g() set, and picture options are likewise only for non-ChartEx.
	/// </summary>
	internal static void e(string elementName, KH chartElement, bUV context, bool isChartEx)
	{
		if (chartElement != null && !chartElement.u())
		{
			kUR writer = context.cURiFt();
			writer.jpiFv(elementName);
			if (!isChartEx && chartElement.g())
			{
				writer.p(e3(YFP.O(-746349139), isChartEx), new object[2]
				{
					YFP.O(-746004502),
					chartElement.m()
				});
			}
			XUN.d(chartElement.b(), context, isChartEx);
			if (!isChartEx)
			{
				N(chartElement.n(), writer, isChartEx);
			}
			kUN.v(Y3(isChartEx), chartElement.DXiFd(), context);
			writer.jpiFc(elementName);
		}
	}

	/// <summary>
	/// The three boolean options go through u, so each appears only when true. The N() value is
	/// always written, and M() is skipped when YJ.Y accepts it.
	/// </summary>
	internal static void N(J6 pictureOptions, kUR writer, bool isChartEx)
	{
		if (pictureOptions != null)
		{
			writer.jpiFv(e3(YFP.O(-746349155), isChartEx));
			u(e3(YFP.O(-746347639), isChartEx), pictureOptions.O(), writer);
			u(e3(YFP.O(-746347654), isChartEx), pictureOptions.b(), writer);
			u(e3(YFP.O(-746347691), isChartEx), pictureOptions.m(), writer);
			writer.p(e3(YFP.O(-746347712), isChartEx), new object[2]
			{
				YFP.O(-746004502),
				fUG.s3(pictureOptions.N())
			});
			if (!YJ.Y(pictureOptions.M()))
			{
				writer.p(e3(YFP.O(-746347716), isChartEx), new object[2]
				{
					YFP.O(-746004502),
					pictureOptions.M()
				});
			}
			writer.jpiFc(e3(YFP.O(-746349155), isChartEx));
		}
	}

	/// <summary>
	/// Runs only when legend is non-null and F() returns true. ChartEx output puts position and
	/// overlay on attributes. Non-ChartEx output writes them as child elements, together with the
	/// entries and the layout.
	/// </summary>
	internal static void Y(ChartLegend legend, bUV context, bool isChartEx)
	{
		if (legend != null && legend.F())
		{
			kUR writer = context.cURiFt();
			writer.jpiFv(e3(YFP.O(-746348641), isChartEx));
			if (isChartEx)
			{
				// As in t, a value equal to (wU3)1 or (LU3)1 adds no attribute.
				if (legend.I() != (wU3)1)
				{
					writer.O(YFP.O(-745970154), fUG.J3(legend.I()));
				}
				if (legend.U() != (LU3)1)
				{
					writer.O(YFP.O(-746348581), fUG.Z3(legend.U()));
				}
				writer.kURiFF(YFP.O(-746348593), legend.Overlay);
			}
			else
			{
				writer.p(e3(YFP.O(-746348625), isChartEx), new object[2]
				{
					YFP.O(-746004502),
					fUG.T3(legend.Position)
				});
				// Entries are visited in the order g() returns them, and WriteLegendEntry skips
				// any entry whose O() is false.
				foreach (ChartLegendEntry legendEntry in legend.LegendEntries.g())
				{
					WriteLegendEntry(legendEntry, context, isChartEx);
				}
				O(Y3(isChartEx), legend.s(), context, isChartEx);
				writer.p(e3(YFP.O(-746348593), isChartEx), new object[2]
				{
					YFP.O(-746004502),
					legend.Overlay
				});
			}
			// Shape properties, text properties and extensions follow in both modes.
			XUN.d(legend.r(), context, isChartEx);
			XUN.c(legend.L(), context, isChartEx);
			kUN.v(Y3(isChartEx), ((DX)legend).DXiFd(), context);
			writer.jpiFc(e3(YFP.O(-746348641), isChartEx));
		}
	}

	/// <summary>
	/// Gated on e(). Each of the five flags goes through u and appears only when true, so an
	/// all-false set still writes an empty wrapper.
	/// </summary>
	internal static void M(vH options, kUR writer, bool isChartEx)
	{
		if (options != null && options.e())
		{
			writer.jpiFv(e3(YFP.O(-746349405), isChartEx));
			u(e3(YFP.O(-746349340), isChartEx), options.b(), writer);
			u(e3(YFP.O(-745831918), isChartEx), options.m(), writer);
			u(e3(YFP.O(-746349354), isChartEx), options.O(), writer);
			u(e3(YFP.O(-746349369), isChartEx), options.u(), writer);
			u(e3(YFP.O(-746349385), isChartEx), options.g(), writer);
			writer.jpiFc(e3(YFP.O(-746349405), isChartEx));
		}
	}

	/// <summary>
	/// When B() is null or empty, a fixed fallback string from YFP.O is written in its place, so
	/// that attribute is always present. m() goes out through kURiFX.
	/// </summary>
	internal static void T(W6 numberFormat, kUR writer, bool isChartEx)
	{
		if (numberFormat != null)
		{
			writer.jpiFv(e3(YFP.O(-746350465), isChartEx));
			writer.O(YFP.O(-746349174), (!string.IsNullOrEmpty(numberFormat.B())) ? numberFormat.B() : YFP.O(-746013215));
			writer.kURiFX(YFP.O(-746349189), numberFormat.m());
			writer.jpiFc(e3(YFP.O(-746350465), isChartEx));
		}
	}

	/// <summary>
	/// labels must be non-null, because R() is called before any check. The wrapper name depends on
	/// the mode, and so does the name used to close it.
	/// </summary>
	internal static void K(ChartDataLabelCollection labels, bUV context, bool isChartEx)
	{
		p6 properties = labels.R();
		kUR writer = context.cURiFt();
		writer.jpiFv(e3(isChartEx ? YFP.O(-746346323) : YFP.O(-746345831), isChartEx));
		if (isChartEx)
		{
			// In ChartEx output, the collection-wide position (key 2) becomes an attribute,
			// provided the property bag holds one.
			object position = properties.M((j6)2);
			if (position != null)
			{
				writer.O(YFP.O(-745970154), fUG.Z((ChartDataLabelPosition)position));
			}
		}
		// The list is read once and walked twice: full labels first, and in ChartEx output the
		// index-only hidden entries after the shared properties.
		List<ChartDataLabel> labelList = labels.F();
		foreach (ChartDataLabel label in labelList)
		{
			// In ChartEx mode, WriteDataLabel skips hidden labels. For indices 0 and 2 with label
			// 2 hidden, label 0 is written in full, then the collection properties, then an
			// element carrying only index 2.
			WriteDataLabel(label, context, isChartEx);
		}
		WriteDataLabelProperties(Y3(isChartEx), labels.R(), context, isChartEx, false);
		if (isChartEx)
		{
			foreach (ChartDataLabel label in labelList)
			{
				if (label.IsHidden)
				{
					writer.p(e3(YFP.O(-746348406), true), new object[2]
					{
						YFP.O(-746348660),
						label.Index
					});
				}
			}
		}
		writer.jpiFc(e3(isChartEx ? YFP.O(-746346323) : YFP.O(-746345831), isChartEx));
	}

	/// <summary>
	/// A thin wrapper: elementName is prefixed through e3, and the element holds only c()'s shape
	/// properties and the extensions.
	/// </summary>
	internal static void I(string elementName, S6 element, bUV context, bool isChartEx)
	{
		if (element != null)
		{
			context.cURiFt().jpiFv(e3(elementName, isChartEx));
			XUN.d(element.c(), context, isChartEx);
			kUN.v(Y3(isChartEx), element.DXiFd(), context);
			context.cURiFt().jpiFc(e3(elementName, isChartEx));
		}
	}

	/// <summary>
	/// force bypasses the Y() check only for this wrapper. d then calls v, which tests Y() again,
	/// so a forced call with Y() true writes an empty element.
	/// </summary>
	internal static void V(string elementName, mH shapeProperties, bUV context, bool force, bool isChartEx)
	{
		if (shapeProperties != null && (!shapeProperties.Y() || force))
		{
			context.cURiFt().jpiFv(elementName);
			XUN.d(shapeProperties, context, isChartEx);
			context.cURiFt().jpiFc(elementName);
		}
	}

	/// <summary>
	/// Writes one element for each data point whose V() is true. Others are skipped. writeInvert
	/// comes from the series' chart type and forces the invert flag onto every written non-ChartEx
	/// point.
	/// </summary>
	internal static void U(ChartSeries series, bUV context, bool isChartEx)
	{
		bool writeInvert = ChartDataPointCollection.O(series.J3().I1iFk());
		kUR writer = context.cURiFt();
		foreach (ChartDataPoint dataPoint in series.DataPoints.Y())
		{
			if (!dataPoint.V())
			{
				continue;
			}
			writer.jpiFv(e3(isChartEx ? YFP.O(-746346241) : YFP.O(-746346251), isChartEx));
			A6 properties = dataPoint.i();
			if (isChartEx)
			{
				// ChartEx output puts the index on an attribute. Non-ChartEx output writes it as
				// the s6.d property element.
				writer.Y(YFP.O(-746348660), dataPoint.Index);
			}
			else
			{
				WriteDataPointProperty(properties, s6.d, context, isChartEx);
				// The value written is dataPoint.InvertIfNegative, not the stored s6.c property.
				// The property only decides whether the element appears when writeInvert is false.
				if (writeInvert || dataPoint.i().g(s6.c))
				{
					writer.p(e3(YFP.O(-746347630), false), new object[2]
					{
						YFP.O(-746004502),
						dataPoint.InvertIfNegative
					});
				}
				WriteDataPointProperty(properties, s6.t, context, isChartEx);
				WriteDataPointProperty(properties, s6.v, context, isChartEx);
				WriteDataPointProperty(properties, s6.n, context, isChartEx);
			}
			// The keys go out in a fixed order. ChartEx output writes only s6.B and s6.m, while
			// non-ChartEx output adds s6.b between them.
			WriteDataPointProperty(properties, s6.B, context, isChartEx);
			if (!isChartEx)
			{
				WriteDataPointProperty(properties, s6.b, context, isChartEx);
			}
			WriteDataPointProperty(properties, s6.m, context, isChartEx);
			writer.jpiFc(e3(isChartEx ? YFP.O(-746346241) : YFP.O(-746346251), isChartEx));
		}
	}

	/// <summary>
	/// Skips markers whose property count g() is 0. Otherwise keys 0 to 3 go out in numeric order,
	/// and each is left out when unset.
	/// </summary>
	internal static void X(ChartMarker marker, bUV context, bool isChartEx)
	{
		q6 properties = marker.X();
		if (properties.g() != 0)
		{
			context.cURiFt().jpiFv(e3(YFP.O(-746351577), isChartEx));
			WriteMarkerProperty(properties, (P6)0, context, isChartEx);
			WriteMarkerProperty(properties, (P6)1, context, isChartEx);
			WriteMarkerProperty(properties, (P6)2, context, isChartEx);
			WriteMarkerProperty(properties, (P6)3, context, isChartEx);
			context.cURiFt().jpiFc(e3(YFP.O(-746351577), isChartEx));
		}
	}

	/// <summary>
	/// The f() value is left out when it is (TU3)1. The L(), a() and w() values are always written,
	/// and P() is skipped when YJ.Y accepts it.
	/// </summary>
	internal static void F(a6 errorBars, bUV context, bool isChartEx)
	{
		if (errorBars != null)
		{
			kUR writer = context.cURiFt();
			writer.jpiFv(e3(YFP.O(-746348115), isChartEx));
			if (errorBars.f() != (TU3)1)
			{
				writer.p(e3(YFP.O(-746348087), isChartEx), new object[2]
				{
					YFP.O(-746004502),
					fUG.t3(errorBars.f())
				});
			}
			writer.p(e3(YFP.O(-746348049), isChartEx), new object[2]
			{
				YFP.O(-746004502),
				fUG.B3(errorBars.L())
			});
			writer.p(e3(YFP.O(-746348072), isChartEx), new object[2]
			{
				YFP.O(-746004502),
				fUG.m3(errorBars.a())
			});
			writer.p(e3(YFP.O(-746348098), isChartEx), new object[2]
			{
				YFP.O(-746004502),
				errorBars.w()
			});
			// Both value sets go through m, which writes nothing when its cache B() is null, so
			// either one can be absent.
			m(e3(YFP.O(-745836630), isChartEx), errorBars.V().T(), context, isChartEx);
			m(e3(YFP.O(-745834865), isChartEx), errorBars.I().T(), context, isChartEx);
			if (!YJ.Y(errorBars.P()))
			{
				writer.p(e3(YFP.O(-746004502), isChartEx), new object[2]
				{
					YFP.O(-746004502),
					errorBars.P()
				});
			}
			XUN.d(errorBars.R(), context, isChartEx);
			kUN.v(Y3(isChartEx), errorBars.DXiFd(), context);
			writer.jpiFc(e3(YFP.O(-746348115), isChartEx));
		}
	}

	/// <summary>
	/// One element per item. The twelve keys are emitted in this exact order, not in numeric order,
	/// so changing a line moves that child in the output. Unset keys are skipped inside
	/// WriteItemProperty.
	/// </summary>
	internal static void j(IList<IH> items, bUV context, bool isChartEx)
	{
		kUR writer = context.cURiFt();
		foreach (IH item in items)
		{
			writer.jpiFv(e3(YFP.O(-746346831), isChartEx));
			XH properties = item.u3();
			WriteItemProperty(properties, (VH)5, context, isChartEx);
			WriteItemProperty(properties, (VH)8, context, isChartEx);
			WriteItemProperty(properties, (VH)10, context, isChartEx);
			WriteItemProperty(properties, (VH)6, context, isChartEx);
			WriteItemProperty(properties, (VH)7, context, isChartEx);
			WriteItemProperty(properties, (VH)3, context, isChartEx);
			WriteItemProperty(properties, (VH)0, context, isChartEx);
			WriteItemProperty(properties, (VH)4, context, isChartEx);
			WriteItemProperty(properties, (VH)2, context, isChartEx);
			WriteItemProperty(properties, (VH)1, context, isChartEx);
			WriteItemProperty(properties, (VH)9, context, isChartEx);
			WriteItemProperty(properties, (VH)11, context, isChartEx);
			writer.jpiFc(e3(YFP.O(-746346831), isChartEx));
		}
	}

	/// <summary>
	/// Writes nothing when the chart has no view settings. The three double values are compared
	/// with defaults of 100, 100 and 30, and each one equal to its default is left out.
	/// </summary>
	internal static void p(k1 chart, bUV context, bool isChartEx)
	{
		QH view3D = chart.S();
		if (view3D != null)
		{
			kUR writer = context.cURiFt();
			writer.jpiFv(e3(YFP.O(-746349321), isChartEx));
			writer.p(e3(YFP.O(-746348775), isChartEx), new object[2]
			{
				YFP.O(-746004502),
				view3D.e()
			});
			WriteIfNotDefault(e3(YFP.O(-746348725), isChartEx), view3D.u(), 100.0, writer);
			int rotation = view3D.N();
			// For a Pie3DChart whose U() is false, rotation is written as 0 whatever N() holds.
			// For example, N()==45 becomes 0.
			if (chart.x().G().I1iFk() == C1.Pie3DChart && !view3D.U())
			{
				rotation = 0;
			}
			writer.p(e3(YFP.O(-746348788), isChartEx), new object[2]
			{
				YFP.O(-746004502),
				rotation
			});
			WriteIfNotDefault(e3(YFP.O(-746348712), isChartEx), view3D.O(), 100.0, writer);
			writer.p(e3(YFP.O(-746348780), isChartEx), new object[2]
			{
				YFP.O(-746004502),
				view3D.V()
			});
			WriteIfNotDefault(e3(YFP.O(-746348742), isChartEx), view3D.g(), 30.0, writer);
			kUN.v(Y3(isChartEx), view3D.DXiFd(), context);
			writer.jpiFc(e3(YFP.O(-746349321), isChartEx));
		}
	}

	/// <summary>
	/// One format element is written per G6 from n().i(), holding the index u() followed by shape,
	/// text, marker and data label. The wrapper is written even when the list is empty.
	/// </summary>
	internal static void y(Z6 pivotFormats, bUV context, bool isChartEx)
	{
		if (pivotFormats != null)
		{
			kUR writer = context.cURiFt();
			writer.jpiFv(e3(YFP.O(-746348699), isChartEx));
			foreach (G6 format in pivotFormats.n().i())
			{
				writer.jpiFv(e3(YFP.O(-746348682), isChartEx));
				writer.p(e3(YFP.O(-746348660), isChartEx), new object[2]
				{
					YFP.O(-746004502),
					format.u()
				});
				XUN.d(format.N(), context, isChartEx);
				XUN.c(format.Y(), context, isChartEx);
				X(format.e(), context, isChartEx);
				WriteDataLabel(format.m(), context, isChartEx);
				kUN.v(Y3(isChartEx), format.DXiFd(), context);
				writer.jpiFc(e3(YFP.O(-746348682), isChartEx));
			}
			writer.jpiFc(e3(YFP.O(-746348699), isChartEx));
		}
	}

	/// <summary>
	/// Writes B() as a value element and t() as a second element, followed by extensions, whenever
	/// element is non-null.
	/// </summary>
	internal static void s(dH element, bUV context, bool isChartEx)
	{
		if (element != null)
		{
			kUR writer = context.cURiFt();
			writer.jpiFv(e3(YFP.O(-746349440), isChartEx));
			writer.jpiFe(e3(YFP.O(-745893540), isChartEx), element.B());
			writer.p(e3(YFP.O(-746349412), isChartEx), new object[2]
			{
				YFP.O(-746004502),
				element.t()
			});
			kUN.v(Y3(isChartEx), element.DXiFd(), context);
			writer.jpiFc(e3(YFP.O(-746349440), isChartEx));
		}
	}

	/// <summary>
	/// Skipped for null or when g() is false, and the wrapper name itself depends on the mode. When
	/// Unit casts to 0, no unit is written, but the label and extensions still are.
	/// </summary>
	internal static void A(AxisDisplayUnit displayUnit, bUV context, bool isChartEx)
	{
		if (displayUnit != null && displayUnit.g())
		{
			kUR writer = context.cURiFt();
			string elementName = (isChartEx ? YFP.O(-745883410) : YFP.O(-746350216));
			writer.jpiFv(e3(elementName, isChartEx));
			if ((int)displayUnit.Unit != 0)
			{
				// A ChartEx built-in unit becomes an attribute, and a Custom unit writes nothing
				// there. Non-ChartEx output writes a built-in unit element or, for Custom, the
				// CustomUnit value.
				if (isChartEx)
				{
					if (displayUnit.Unit != AxisBuiltInUnit.Custom)
					{
						writer.O(YFP.O(-746349244), fUG.h(displayUnit.Unit));
					}
				}
				else if (displayUnit.Unit != AxisBuiltInUnit.Custom)
				{
					writer.p(e3(YFP.O(-746349233), isChartEx), new object[2]
					{
						YFP.O(-746004502),
						fUG.h(displayUnit.Unit)
					});
				}
				else
				{
					writer.p(e3(YFP.O(-746349255), isChartEx), new object[2]
					{
						YFP.O(-746004502),
						bu.i3(displayUnit.CustomUnit)
					});
				}
			}
			WriteDisplayUnitLabel(displayUnit.O(), context, isChartEx);
			kUN.v(Y3(isChartEx), ((DX)displayUnit).DXiFd(), context);
			writer.jpiFc(e3(elementName, isChartEx));
		}
	}

	/// <summary>
	/// scaling must be non-null. The log base appears only for Logarithmic scaling, the orientation
	/// from Y() is always written, and each bound is written only when it is not auto.
	/// </summary>
	internal static void r(AxisScaling scaling, bUV context, bool isChartEx)
	{
		kUR writer = context.cURiFt();
		writer.jpiFv(e3(YFP.O(-746350414), isChartEx));
		if (scaling.Type == AxisScaleType.Logarithmic)
		{
			writer.p(e3(YFP.O(-746349226), isChartEx), new object[2]
			{
				YFP.O(-746004502),
				bu.i3(scaling.LogBase)
			});
		}
		writer.p(e3(YFP.O(-745882436), isChartEx), new object[2]
		{
			YFP.O(-746004502),
			fUG.F3(scaling.Y())
		});
		if (!scaling.Maximum.IsAuto)
		{
			writer.p(e3(YFP.O(-745882432), isChartEx), new object[2]
			{
				YFP.O(-746004502),
				bu.i3(scaling.Maximum.Value)
			});
		}
		if (!scaling.Minimum.IsAuto)
		{
			writer.p(e3(YFP.O(-745882422), isChartEx), new object[2]
			{
				YFP.O(-746004502),
				bu.i3(scaling.Minimum.Value)
			});
		}
		kUN.v(Y3(isChartEx), ((DX)scaling).DXiFd(), context);
		writer.jpiFc(e3(YFP.O(-746350414), isChartEx));
	}

	/// <summary>
	/// Skipped when formats is null or B() is 0. Each entry writes its index t() and its n() shape
	/// properties.
	/// </summary>
	internal static void L(N6 formats, bUV context, bool isChartEx)
	{
		if (formats != null && formats.B() != 0)
		{
			kUR writer = context.cURiFt();
			writer.jpiFv(e3(YFP.O(-746349562), isChartEx));
			foreach (e6 item in formats.n())
			{
				writer.jpiFv(e3(YFP.O(-746349552), isChartEx));
				writer.p(e3(YFP.O(-746348660), isChartEx), new object[2]
				{
					YFP.O(-746004502),
					item.t()
				});
				XUN.d(item.n(), context, isChartEx);
				writer.jpiFc(e3(YFP.O(-746349552), isChartEx));
			}
			writer.jpiFc(e3(YFP.O(-746349562), isChartEx));
		}
	}

	/// <summary>
	/// The wrapper is written even for an empty array, and values must be non-null. Each value
	/// becomes its own element, in array order.
	/// </summary>
	internal static void i(int[] values, kUR writer, bool isChartEx)
	{
		writer.jpiFv(e3(YFP.O(-746349536), isChartEx));
		foreach (int value in values)
		{
			writer.p(e3(YFP.O(-746349514), isChartEx), new object[2]
			{
				YFP.O(-746004502),
				value
			});
		}
		writer.jpiFc(e3(YFP.O(-746349536), isChartEx));
	}

	/// <summary>
	/// Skipped for null or when M() is true. The two style elements pass N() and Y() as force
	/// flags, so either one can be written empty even when its properties report Y() true.
	/// </summary>
	internal static void f(yH upDownBars, bUV context, bool isChartEx)
	{
		if (upDownBars != null && !upDownBars.M())
		{
			context.cURiFt().jpiFv(e3(YFP.O(-746349499), isChartEx));
			context.cURiFt().p(e3(YFP.O(-746349471), isChartEx), new object[2]
			{
				YFP.O(-746004502),
				upDownBars.m()
			});
			V(e3(YFP.O(-746349488), isChartEx), upDownBars.u(), context, upDownBars.N(), isChartEx);
			V(e3(YFP.O(-746349454), isChartEx), upDownBars.g(), context, upDownBars.Y(), isChartEx);
			kUN.v(Y3(isChartEx), upDownBars.DXiFd(), context);
			context.cURiFt().jpiFc(e3(YFP.O(-746349499), isChartEx));
		}
	}

	/// <summary>
	/// The element name comes from the cache type in formula.u().Q(). ChartEx output writes an
	/// attribute, two formula parts and point levels. Non-ChartEx output writes b().t() as text,
	/// then the cache with isCache true, then extensions, so b() must be non-null there.
	/// </summary>
	private static void WriteFormula(iH formula, bUV context, bool isChartEx)
	{
		kUR writer = context.cURiFt();
		string elementName = GetFormulaElementName(formula.u().Q(), isChartEx);
		writer.jpiFv(elementName);
		if (isChartEx)
		{
			writer.O(YFP.O(-745881819), fUG.h3(formula.g()));
			WriteFormulaElement(e3(YFP.O(-745837226), isChartEx), formula.b(), writer);
			WriteFormulaElement(e3(YFP.O(-746347938), isChartEx), formula.m(), writer);
			WritePointLevels(formula.u(), writer, isChartEx);
		}
		else
		{
			writer.jpiFe(e3(YFP.O(-745837226), isChartEx), formula.b().t());
			WriteCache(formula.u(), context, true, isChartEx);
			kUN.v(Y3(isChartEx), formula.DXiFd(), context);
		}
		writer.jpiFc(elementName);
	}

	/// <summary>
	/// Writes nothing when formula is null or when MN.t does not accept t(). The B() attribute is
	/// left out when B() casts to 0, and the element is finished with jpiFO, not with a named
	/// jpiFc.
	/// </summary>
	private static void WriteFormulaElement(string elementName, k6 formula, kUR writer)
	{
		if (formula != null && MN.t(formula.t()))
		{
			writer.jpiFv(elementName);
			if ((int)formula.B() != 0)
			{
				writer.O(YFP.O(-745827814), fUG.W3(formula.B()));
			}
			writer.jpiFb(formula.t());
			writer.jpiFO();
		}
	}

	/// <summary>
	/// Types 1 and 2 map to fixed names. Type 3 picks its name by mode. Type 4 exists only in
	/// ChartEx, and non-ChartEx output with type 4 throws, as do 0 and every other value.
	/// </summary>
	private static string GetFormulaElementName(fH cacheType, bool isChartEx)
	{
		switch (cacheType)
		{
		case (fH)1:
			return e3(YFP.O(-746347883), isChartEx);
		case (fH)2:
			return e3(YFP.O(-746347560), isChartEx);
		case (fH)3:
			return e3(isChartEx ? YFP.O(-746347541) : YFP.O(-746347522), isChartEx);
		case (fH)4:
			if (isChartEx)
			{
				return e3(YFP.O(-746348023), isChartEx);
			}
			throw new ArgumentException(YFP.O(-746338886));
		default:
			throw new ArgumentException(YFP.O(-746338886));
		}
	}

	/// <summary>
	/// Writes nothing for a null cache, a point count p() of 0 or less, or a type that casts to 0.
	/// The format code element is written only for type 2 and only when MN.t accepts i().
	/// </summary>
	internal static void w(string elementName, AH cache, bUV context, bool isChartEx)
	{
		if (cache != null && cache.p() > 0 && (int)cache.Q() != 0)
		{
			kUR writer = context.cURiFt();
			writer.jpiFv(elementName);
			if (cache.Q() == (fH)2 && MN.t(cache.i()))
			{
				writer.jpiFe(e3(YFP.O(-746349174), isChartEx), cache.i());
			}
			// The count written is p(), not the number of non-null points. With p()==3 and slot 1
			// null, the count is 3 but only points 0 and 2 are written.
			writer.p(e3(YFP.O(-746347571), isChartEx), new object[2]
			{
				YFP.O(-746004502),
				cache.p()
			});
			// Type-3 caches are written as levels, always in non-ChartEx form. Other types go out
			// point by point, indexing 0 to p()-1.
			if (cache.Q() == (fH)3)
			{
				WritePointLevels(cache, writer, false);
			}
			else
			{
				for (int index = 0; index < cache.p(); index++)
				{
					f6 point = cache[index];
					if (point != null)
					{
						WritePoint(point, writer, isChartEx);
					}
				}
			}
			kUN.v(Y3(isChartEx), cache.DXiFd(), context);
			writer.jpiFc(elementName);
		}
	}

	/// <summary>
	/// Returns on type 0 before GetCacheElementName runs, because that method throws on any type it
	/// does not map. w repeats the same test.
	/// </summary>
	private static void WriteCache(AH cache, bUV context, bool isCache, bool isChartEx)
	{
		if ((int)cache.Q() == 0)
		{
			return;
		}
		w(GetCacheElementName(cache, isCache, isChartEx), cache, context, isChartEx);
	}

	/// <summary>
	/// isCache chooses between two names for types 1 and 2. Type 3 gets a name without a prefix
	/// only when it is neither a cache nor ChartEx, and every other value throws ArgumentException.
	/// </summary>
	private static string GetCacheElementName(AH cache, bool isCache, bool isChartEx)
	{
		switch (cache.Q())
		{
		case (fH)1:
			return e3(isCache ? YFP.O(-746347961) : YFP.O(-746348178), isChartEx);
		case (fH)2:
			return e3(isCache ? YFP.O(-746347978) : YFP.O(-746348205), isChartEx);
		case (fH)3:
			if (!isCache && !isChartEx)
			{
				return YFP.O(-746338934);
			}
			return e3(YFP.O(-746348014), isChartEx);
		default:
			throw new ArgumentException(YFP.O(-746338963));
		}
	}

	/// <summary>
	/// The number of levels comes from cache.a() in ChartEx. Otherwise it is the largest t().Count
	/// of any item: items with 2, 3 and 1 levels give 3. In that path each item must be non-null
	/// and a C6, because the cast and t() are not checked.
	/// </summary>
	private static void WritePointLevels(AH cache, kUR writer, bool isChartEx)
	{
		int count = 0;
		if (isChartEx)
		{
			count = cache.a().Count;
		}
		else
		{
			foreach (f6 item in cache)
			{
				count = Math.Max(((C6)(object)item).t().Count, count);
			}
		}
		for (int levelIndex = 0; levelIndex < count; levelIndex++)
		{
			// One level element per index. ChartEx levels carry count, format code and name
			// attributes, but only when the matching cache.a() entry is non-null.
			writer.jpiFv(e3(YFP.O(-745970093), isChartEx));
			if (isChartEx)
			{
				y6 level = cache.a()[levelIndex];
				if (level != null)
				{
					writer.Y(YFP.O(-746347571), level.n());
					writer.O(YFP.O(-746349174), level.b());
					writer.O(YFP.O(-745893540), level.m());
				}
			}
			// The loop runs up to and including cache.s(), so s() acts as the last slot index, not
			// as a count.
			for (int seriesIndex = 0; seriesIndex <= cache.s(); seriesIndex++)
			{
				D6 series = (D6)(object)cache[seriesIndex];
				// A point is written only when that series has a non-null entry at this level.
				// Shorter series simply drop out of the deeper levels.
				if (series != null && series.t().Count > levelIndex && series.t()[levelIndex] != null)
				{
					writer.jpiFv(e3(YFP.O(-745852609), isChartEx));
					writer.Y(YFP.O(-746348660), series.O());
					if (isChartEx)
					{
						// ChartEx output writes the value as a string for type 3 and otherwise
						// formats it as a double with bu.A3. Non-ChartEx output always casts it to
						// string.
						writer.jpiFb((((fH)3 == cache.Q()) ? ((string)series.t()[levelIndex]) : bu.A3((double)series.t()[levelIndex])));
					}
					else
					{
						writer.jpiFe(e3(YFP.O(-745835802), isChartEx), (string)series.t()[levelIndex]);
					}
					writer.jpiFc(e3(YFP.O(-745852609), isChartEx));
				}
			}
			writer.jpiFc(e3(YFP.O(-745970093), isChartEx));
		}
	}

	/// <summary>
	/// A point whose M() casts to 0 writes nothing. Type 1 writes f6iFT as text. Type 2 writes an
	/// optional format code, then the number, with NaN replaced by a fixed YFP.O string. Any other
	/// type writes an index-only element.
	/// </summary>
	private static void WritePoint(f6 point, kUR writer, bool isChartEx)
	{
		if ((int)point.M() != 0)
		{
			writer.jpiFv(e3(YFP.O(-745852609), isChartEx));
			writer.Y(YFP.O(-746348660), point.O());
			if ((int)point.M() == 1)
			{
				writer.jpiFe(e3(YFP.O(-745835802), isChartEx), point.f6iFT());
			}
			if ((int)point.M() == 2)
			{
				o6 numericPoint = (o6)(object)point;
				if (MN.t(numericPoint.g()))
				{
					writer.O(YFP.O(-746349174), numericPoint.g());
				}
				writer.jpiFe(e3(YFP.O(-745835802), isChartEx), double.IsNaN(numericPoint.f6iFI()) ? YFP.O(-745975212) : bu.i3(numericPoint.f6iFI()));
			}
			writer.jpiFc(e3(YFP.O(-745852609), isChartEx));
		}
	}

	/// <summary>
	/// Mode (jU3)1 is left out. Every other mode is written through fUG.e3 under the given name.
	/// </summary>
	private static void WriteLayoutMode(jU3 mode, kUR writer, string elementName)
	{
		if (mode != (jU3)1)
		{
			writer.p(elementName, new object[2]
			{
				YFP.O(-746004502),
				fUG.e3(mode)
			});
		}
	}

	/// <summary>
	/// Skipped when O() is false. The hidden flag appears only when true, because it goes through
	/// u.
	/// </summary>
	private static void WriteLegendEntry(ChartLegendEntry entry, bUV context, bool isChartEx)
	{
		if (entry.O())
		{
			kUR writer = context.cURiFt();
			writer.jpiFv(e3(YFP.O(-746348611), isChartEx));
			writer.p(e3(YFP.O(-746348660), isChartEx), new object[2]
			{
				YFP.O(-746004502),
				entry.u()
			});
			u(e3(YFP.O(-746350454), isChartEx), entry.IsHidden, writer);
			XUN.c(entry.e(), context, isChartEx);
			kUN.v(Y3(isChartEx), ((DX)entry).DXiFd(), context);
			writer.jpiFc(e3(YFP.O(-746348611), isChartEx));
		}
	}

	/// <summary>
	/// A null label writes nothing, and so does a hidden label in ChartEx output, since K writes
	/// hidden ChartEx labels as index-only entries. A hidden non-ChartEx label is still written,
	/// with fewer properties.
	/// </summary>
	private static void WriteDataLabel(ChartDataLabel label, bUV context, bool isChartEx)
	{
		if (label != null && (!isChartEx || !label.IsHidden))
		{
			kUR writer = context.cURiFt();
			writer.jpiFv(e3(isChartEx ? YFP.O(-746347761) : YFP.O(-746348715), isChartEx));
			if (isChartEx)
			{
				writer.Y(YFP.O(-746348660), label.Index);
				object position = label.T3().M((j6)2);
				if (position != null)
				{
					writer.O(YFP.O(-745970154), fUG.Z((ChartDataLabelPosition)position));
				}
			}
			WriteDataLabelProperties(Y3(isChartEx), label.T3(), context, isChartEx, label.IsHidden);
			writer.jpiFc(e3(isChartEx ? YFP.O(-746347761) : YFP.O(-746348715), isChartEx));
		}
	}

	/// <summary>
	/// The call order here is the output order. For a hidden non-ChartEx label only keys 3, 1, 4,
	/// 5, 15, 17, 6, 13, 18 and 19 go out: key 16 and the run from 2 to 7 are skipped.
	/// </summary>
	private static void WriteDataLabelProperties(string prefix, p6 properties, bUV context, bool isChartEx, bool isHidden)
	{
		if (!isChartEx)
		{
			WriteProperty(prefix, properties, (j6)3, context, isChartEx);
			WriteProperty(prefix, properties, (j6)1, context, isChartEx);
			WriteProperty(prefix, properties, (j6)4, context, isChartEx);
			if (!isHidden)
			{
				WriteProperty(prefix, properties, (j6)16, context, isChartEx);
			}
		}
		WriteProperty(prefix, properties, (j6)5, context, isChartEx);
		WriteProperty(prefix, properties, (j6)15, context, isChartEx);
		WriteProperty(prefix, properties, (j6)17, context, isChartEx);
		if (isChartEx)
		{
			// ChartEx output folds keys 11, 8 and 12 into one visibility element. Non-ChartEx
			// output writes them as separate elements among keys 2 to 7.
			WriteDataLabelVisibility(prefix, properties, context);
		}
		else if (!isHidden)
		{
			WriteProperty(prefix, properties, (j6)2, context, isChartEx);
			WriteProperty(prefix, properties, (j6)9, context, isChartEx);
			WriteProperty(prefix, properties, (j6)12, context, isChartEx);
			WriteProperty(prefix, properties, (j6)8, context, isChartEx);
			WriteProperty(prefix, properties, (j6)11, context, isChartEx);
			WriteProperty(prefix, properties, (j6)10, context, isChartEx);
			WriteProperty(prefix, properties, (j6)7, context, isChartEx);
		}
		WriteProperty(prefix, properties, (j6)6, context, isChartEx);
		if (!isChartEx)
		{
			WriteProperty(prefix, properties, (j6)13, context, isChartEx);
			WriteProperty(prefix, properties, (j6)18, context, isChartEx);
		}
		WriteProperty(prefix, properties, (j6)19, context, isChartEx);
	}

	/// <summary>
	/// A fixed non-ChartEx property order, with keys 21, 22, 14 and 20 used alongside the data
	/// label keys. Each key is left out when unset.
	/// </summary>
	internal static void q(string prefix, p6 properties, bUV context)
	{
		WriteProperty(prefix, properties, (j6)4, context, false);
		WriteProperty(prefix, properties, (j6)21, context, false);
		WriteProperty(prefix, properties, (j6)17, context, false);
		WriteProperty(prefix, properties, (j6)22, context, false);
		WriteProperty(prefix, properties, (j6)14, context, false);
		WriteProperty(prefix, properties, (j6)13, context, false);
		WriteProperty(prefix, properties, (j6)18, context, false);
		WriteProperty(prefix, properties, (j6)20, context, false);
	}

	/// <summary>
	/// One element with three attribute pairs, built from keys 11, 8 and 12, is written if any of
	/// the three is set. The unset ones are passed to p as null.
	/// </summary>
	private static void WriteDataLabelVisibility(string prefix, p6 properties, bUV context)
	{
		object firstFlag = properties.M((j6)11);
		object secondFlag = properties.M((j6)8);
		object thirdFlag = properties.M((j6)12);
		if (firstFlag != null || secondFlag != null || thirdFlag != null)
		{
			context.cURiFt().p(string.Format(YFP.O(-746338997), prefix), new object[6]
			{
				YFP.O(-746348541),
				firstFlag,
				YFP.O(-746348036),
				secondFlag,
				YFP.O(-745830193),
				thirdFlag
			});
		}
	}

	/// <summary>
	/// Writes nothing when the key is unset. Each case casts value to the type its key expects, so
	/// a value of another type throws InvalidCastException. Keys with no case, such as 0, write
	/// nothing.
	/// </summary>
	private static void WriteProperty(string prefix, p6 properties, j6 key, bUV context, bool isChartEx)
	{
		kUR writer = context.cURiFt();
		object value = properties.M(key);
		if (value == null)
		{
			return;
		}
		switch (key)
		{
		case (j6)1:
			writer.p(string.Format(YFP.O(-746339040), prefix), new object[2]
			{
				YFP.O(-746004502),
				value
			});
			break;
		case (j6)2:
			writer.p(string.Format(YFP.O(-746339055), prefix), new object[2]
			{
				YFP.O(-746004502),
				fUG.Z((ChartDataLabelPosition)value)
			});
			break;
		case (j6)3:
			writer.p(string.Format(YFP.O(-746339069), prefix), new object[2]
			{
				YFP.O(-746004502),
				value
			});
			break;
		case (j6)4:
			// Keys 4, 15 and 18 pass the caller's prefix on. Keys 5, 16, 17 and 19 delegate to
			// writers that derive their names from isChartEx alone.
			O(prefix, (R6)value, context, isChartEx);
			break;
		case (j6)5:
			T((W6)value, writer, isChartEx);
			break;
		case (j6)6:
			writer.jpiFe(string.Format(YFP.O(-746337551), prefix), (string)value);
			break;
		case (j6)7:
			writer.p(string.Format(YFP.O(-746337555), prefix), new object[2]
			{
				YFP.O(-746004502),
				value
			});
			break;
		case (j6)8:
			writer.p(string.Format(YFP.O(-746337594), prefix), new object[2]
			{
				YFP.O(-746004502),
				value
			});
			break;
		case (j6)9:
			writer.p(string.Format(YFP.O(-746337604), prefix), new object[2]
			{
				YFP.O(-746004502),
				value
			});
			break;
		case (j6)10:
			writer.p(string.Format(YFP.O(-746337644), prefix), new object[2]
			{
				YFP.O(-746004502),
				value
			});
			break;
		case (j6)11:
			writer.p(string.Format(YFP.O(-746337662), prefix), new object[2]
			{
				YFP.O(-746004502),
				value
			});
			break;
		case (j6)12:
			writer.p(string.Format(YFP.O(-746337672), prefix), new object[2]
			{
				YFP.O(-746004502),
				value
			});
			break;
		case (j6)13:
			writer.p(string.Format(YFP.O(-746337686), prefix), new object[2]
			{
				YFP.O(-746004502),
				value
			});
			break;
		case (j6)14:
			writer.p(string.Format(YFP.O(-746337716), prefix), new object[2]
			{
				YFP.O(-746004502),
				value
			});
			break;
		case (j6)15:
			v((mH)value, context, isChartEx, prefix);
			break;
		case (j6)21:
			GUN.v(prefix, (bH)value, context);
			break;
		case (j6)16:
			n((FH)value, context, isChartEx);
			break;
		case (j6)17:
			c((jH)value, context, isChartEx);
			break;
		case (j6)18:
			V(string.Format(YFP.O(-746337758), prefix), (mH)value, context, false, isChartEx);
			break;
		case (j6)20:
			writer.p(string.Format(YFP.O(-746337768), prefix), new object[2]
			{
				YFP.O(-746004502),
				value
			});
			break;
		case (j6)22:
		{
			List<string> values = (List<string>)value;
			WriteStringList(prefix, values, context.cURiFt());
			break;
		}
		case (j6)19:
			kUN.v(Y3(isChartEx), (og<QU4>)value, context);
			break;
		}
	}

	/// <summary>
	/// Writes nothing for a null or empty list. Otherwise each string becomes one jpiFn entry under
	/// a prefixed wrapper, in list order.
	/// </summary>
	private static void WriteStringList(string prefix, List<string> values, kUR writer)
	{
		if (values != null && values.Count != 0)
		{
			string elementName = string.Format(YFP.O(-746337781), prefix);
			writer.jpiFv(elementName);
			foreach (string item in values)
			{
				writer.jpiFn(item);
			}
			writer.jpiFc(elementName);
		}
	}

	/// <summary>
	/// Unset keys and keys outside the handled set are ignored. The s6.n, s6.B and s6.b values must
	/// be of the types their writers cast to.
	/// </summary>
	private static void WriteDataPointProperty(A6 properties, s6 key, bUV context, bool isChartEx)
	{
		object value = properties.O(key);
		if (value != null)
		{
			kUR writer = context.cURiFt();
			switch (key)
			{
			case s6.d:
				writer.p(e3(YFP.O(-746348660), isChartEx), new object[2]
				{
					YFP.O(-746004502),
					value
				});
				break;
			case s6.v:
				writer.p(e3(YFP.O(-746347614), isChartEx), new object[2]
				{
					YFP.O(-746004502),
					value
				});
				break;
			case s6.c:
				writer.p(e3(YFP.O(-746347630), isChartEx), new object[2]
				{
					YFP.O(-746004502),
					value
				});
				break;
			case s6.t:
				writer.p(e3(YFP.O(-746347597), isChartEx), new object[2]
				{
					YFP.O(-746004502),
					value
				});
				break;
			case s6.n:
				X((ChartMarker)value, context, isChartEx);
				break;
			case s6.B:
				d((mH)value, context, isChartEx);
				break;
			case s6.b:
				N((J6)value, writer, isChartEx);
				break;
			case s6.m:
				kUN.v(Y3(isChartEx), (og<QU4>)value, context);
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Key 0 is formatted as a MarkerSymbol through fUG.I3, and key 1 is written raw. Keys 2 and 3
	/// delegate to the shape and extension writers.
	/// </summary>
	private static void WriteMarkerProperty(q6 properties, P6 key, bUV context, bool isChartEx)
	{
		object value = properties.m(key);
		if (value != null)
		{
			kUR writer = context.cURiFt();
			switch (key)
			{
			case (P6)0:
				writer.p(e3(YFP.O(-746355991), isChartEx), new object[2]
				{
					YFP.O(-746004502),
					fUG.I3((MarkerSymbol)value)
				});
				break;
			case (P6)1:
				writer.p(e3(YFP.O(-745995442), isChartEx), new object[2]
				{
					YFP.O(-746004502),
					value
				});
				break;
			case (P6)2:
				d((mH)value, context, isChartEx);
				break;
			case (P6)3:
				kUN.v(Y3(isChartEx), (og<QU4>)value, context);
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Most keys are written raw under fixed names. Key 5 becomes a text element, 8 becomes shape
	/// properties, 9 becomes a nested label, 10 is formatted through fUG.q3 and 11 becomes
	/// extensions.
	/// </summary>
	private static void WriteItemProperty(XH properties, VH key, bUV context, bool isChartEx)
	{
		object value = properties.B(key);
		if (value != null)
		{
			kUR writer = context.cURiFt();
			switch (key)
			{
			case (VH)0:
				writer.p(e3(YFP.O(-746348227), isChartEx), new object[2]
				{
					YFP.O(-746004502),
					value
				});
				break;
			case (VH)1:
				writer.p(e3(YFP.O(-746348269), isChartEx), new object[2]
				{
					YFP.O(-746004502),
					value
				});
				break;
			case (VH)2:
				writer.p(e3(YFP.O(-746348244), isChartEx), new object[2]
				{
					YFP.O(-746004502),
					value
				});
				break;
			case (VH)3:
				writer.p(e3(YFP.O(-746348288), isChartEx), new object[2]
				{
					YFP.O(-746004502),
					value
				});
				break;
			case (VH)4:
				writer.p(e3(YFP.O(-746346762), isChartEx), new object[2]
				{
					YFP.O(-746004502),
					value
				});
				break;
			case (VH)5:
				writer.jpiFe(e3(YFP.O(-745893540), isChartEx), (string)value);
				break;
			case (VH)6:
				writer.p(e3(YFP.O(-746346778), isChartEx), new object[2]
				{
					YFP.O(-746004502),
					value
				});
				break;
			case (VH)7:
				writer.p(e3(YFP.O(-745836682), isChartEx), new object[2]
				{
					YFP.O(-746004502),
					value
				});
				break;
			case (VH)8:
				d((mH)value, context, isChartEx);
				break;
			case (VH)9:
				WriteItemLabel((UH)value, context, isChartEx);
				break;
			case (VH)10:
				writer.p(e3(YFP.O(-746346811), isChartEx), new object[2]
				{
					YFP.O(-746004502),
					fUG.q3((kU3)value)
				});
				break;
			case (VH)11:
				kUN.v(Y3(isChartEx), (og<QU4>)value, context);
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Writes layout, number format, shape, text body, text properties and extensions, in that
	/// order. Each sub-writer skips its own null input.
	/// </summary>
	private static void WriteItemLabel(UH label, bUV context, bool isChartEx)
	{
		if (label != null)
		{
			kUR writer = context.cURiFt();
			writer.jpiFv(e3(YFP.O(-746346774), isChartEx));
			O(Y3(isChartEx), label.b(), context, isChartEx);
			T(label.O(), writer, isChartEx);
			XUN.d(label.g(), context, isChartEx);
			n(label.M(), context, isChartEx);
			XUN.c(label.K(), context, isChartEx);
			kUN.v(Y3(isChartEx), label.DXiFd(), context);
			writer.jpiFc(e3(YFP.O(-746346774), isChartEx));
		}
	}

	/// <summary>
	/// Leaves the element out whenever YJ.w(value, defaultValue) holds. p uses this for the
	/// defaults 100 and 30.
	/// </summary>
	private static void WriteIfNotDefault(string elementName, double value, double defaultValue, kUR writer)
	{
		if (!YJ.w(value, defaultValue))
		{
			writer.p(elementName, new object[2]
			{
				YFP.O(-746004502),
				value
			});
		}
	}

	/// <summary>
	/// The wrapper name depends on the mode, and only non-ChartEx output writes a layout. The rest
	/// matches the title writer t, except that the text comes after the shape and text properties.
	/// </summary>
	private static void WriteDisplayUnitLabel(L6 label, bUV context, bool isChartEx)
	{
		if (label != null)
		{
			kUR writer = context.cURiFt();
			string elementName = (isChartEx ? YFP.O(-746349285) : YFP.O(-746349272));
			writer.jpiFv(e3(elementName, isChartEx));
			if (!isChartEx)
			{
				O(Y3(isChartEx), label.Z(), context, isChartEx);
			}
			XUN.d(label.H(), context, isChartEx);
			XUN.c(label.f(), context, isChartEx);
			n(label.r(), context, isChartEx);
			kUN.v(Y3(isChartEx), ((DX)label).DXiFd(), context);
			writer.jpiFc(e3(elementName, isChartEx));
		}
	}

	/// <summary>
	/// Always writes each dimension's formula in ChartEx form, whatever isChartEx is, after the b()
	/// attribute.
	/// </summary>
	internal static void v3(X6 data, bUV context, bool isChartEx)
	{
		kUR writer = context.cURiFt();
		writer.jpiFv(e3(YFP.O(-745831918), isChartEx));
		writer.Y(YFP.O(-745882630), data.b());
		foreach (r6 dimension in data.B())
		{
			WriteFormula(dimension.O(), context, true);
		}
		kUN.v(Y3(isChartEx), data.DXiFd(), context);
		writer.jpiFc(e3(YFP.O(-745831918), isChartEx));
	}

	/// <summary>
	/// Writes B() as the index attribute and adds shape properties only when t() is non-null.
	/// </summary>
	internal static void c3(x6 item, bUV context, bool isChartEx)
	{
		kUR writer = context.cURiFt();
		writer.jpiFv(e3(YFP.O(-746346847), isChartEx));
		writer.Y(YFP.O(-746348660), item.B());
		if (item.t() != null)
		{
			XUN.d(item.t(), context, isChartEx);
		}
		kUN.v(Y3(isChartEx), item.DXiFd(), context);
		writer.jpiFc(e3(YFP.O(-746346847), isChartEx));
	}

	/// <summary>
	/// The attribute name depends on the mode. extensions is written only for ChartEx and is
	/// otherwise ignored.
	/// </summary>
	internal static void t3(string elementName, AxisTickMark tickMark, og<QU4> extensions, bUV context, bool isChartEx)
	{
		kUR writer = context.cURiFt();
		writer.jpiFv(e3(elementName, isChartEx));
		writer.O(isChartEx ? YFP.O(-745881819) : YFP.O(-746004502), fUG.S3(tickMark));
		if (isChartEx)
		{
			kUN.v(Y3(isChartEx), extensions, context);
		}
		writer.jpiFc(e3(elementName, isChartEx));
	}

	/// <summary>
	/// Always uses ChartEx names. Skipped for null or when g() is true, and each of the three parts
	/// goes through B3, which drops null values.
	/// </summary>
	internal static void n3(rH properties, bUV context)
	{
		if (properties != null && !properties.g())
		{
			kUR writer = context.cURiFt();
			writer.jpiFv(e3(YFP.O(-746346885), true));
			B3(YFP.O(-746346858), properties.n(), context);
			B3(YFP.O(-746346875), properties.B(), context);
			B3(YFP.O(-746346892), properties.b(), context);
			writer.jpiFc(e3(YFP.O(-746346885), true));
		}
	}

	internal static void B3(string elementName, gH value, bUV context)
	{
		if (value != null)
		{
			context.cURiFt().jpiFv(e3(elementName, true));
			rUN.d(value, context);
			context.cURiFt().jpiFc(e3(elementName, true));
		}
	}

	/// <summary>
	/// Skipped when the property count O() is 0. Keys 0 and 1 are formatted and optional. Keys 2 to
	/// 6 share one element as five attribute pairs, written even when some of them are null.
	/// </summary>
	internal static void b3(tH properties, bUV context)
	{
		if (properties.O() != 0)
		{
			kUR writer = context.cURiFt();
			writer.jpiFv(e3(YFP.O(-746346557), true));
			object value = properties.b((cH)0);
			if (value != null)
			{
				writer.p(e3(YFP.O(-746346923), true), new object[2]
				{
					YFP.O(-746004502),
					fUG.BK((AU3)value)
				});
			}
			value = properties.b((cH)1);
			if (value != null)
			{
				writer.p(e3(YFP.O(-746346931), true), new object[2]
				{
					YFP.O(-746004502),
					fUG.tK((QU3)value)
				});
			}
			writer.p(e3(YFP.O(-746348452), true), new object[10]
			{
				YFP.O(-746346574),
				properties.b((cH)2),
				YFP.O(-746346577),
				properties.b((cH)3),
				YFP.O(-746346594),
				properties.b((cH)4),
				YFP.O(-746346609),
				properties.b((cH)5),
				YFP.O(-746346631),
				properties.b((cH)6)
			});
			// Only the presence of key 7 matters: a standalone element is written, and the value
			// itself is never used.
			value = properties.b((cH)7);
			if (value != null)
			{
				writer.jpiFB(e3(YFP.O(-746346986), true));
			}
			WriteBinning((M6)properties.b((cH)8), context);
			value = properties.b((cH)10);
			if (value != null)
			{
				writer.p(e3(YFP.O(-746346971), true), new object[2]
				{
					YFP.O(-746346538),
					fUG.uK((iU3)value)
				});
			}
			// Key 11 must be a List<int> or null, and key 12 must be an og<QU4>, because both are
			// cast without a check. Key 9 is never written here.
			WriteIndexList((List<int>)properties.b((cH)11), writer);
			kUN.v(Y3(true), (og<QU4>)properties.b((cH)12), context);
			writer.jpiFc(e3(YFP.O(-746346557), true));
		}
	}

	/// <summary>
	/// Skipped for null or when O() is 0. The key 2 attribute and the two O3 bounds come first,
	/// then either the key 0 element or the key 1 element.
	/// </summary>
	private static void WriteBinning(M6 binning, bUV context)
	{
		if (binning != null && binning.O() != 0)
		{
			kUR writer = context.cURiFt();
			writer.jpiFv(e3(YFP.O(-746347008), true));
			object value = binning.b((Y6)2);
			if (value != null)
			{
				writer.O(YFP.O(-746346648), fUG.mK((XU3)value));
			}
			O3(YFP.O(-746346683), (MU3)binning.b((Y6)3), writer);
			O3(YFP.O(-745916092), (MU3)binning.b((Y6)4), writer);
			// Key 0 takes precedence. When both are set, only key 0 is written, and key 1 is read
			// only when key 0 is unset.
			value = binning.b((Y6)0);
			if (value != null)
			{
				writer.p(e3(YFP.O(-746346699), true), new object[2]
				{
					YFP.O(-746004502),
					value
				});
			}
			else
			{
				value = binning.b((Y6)1);
				if (value != null)
				{
					writer.p(e3(YFP.O(-746346693), true), new object[2]
					{
						YFP.O(-746004502),
						value
					});
				}
			}
			writer.jpiFc(e3(YFP.O(-746347008), true));
		}
	}

	/// <summary>
	/// Writes nothing for null or when g() is true. A u() value writes a fixed YFP.O string, and
	/// any other value writes m() through writer.a.
	/// </summary>
	internal static void O3(string attributeName, MU3 value, kUR writer)
	{
		if (value != null && !value.g())
		{
			if (value.u())
			{
				writer.O(attributeName, YFP.O(-745969139));
			}
			else
			{
				writer.a(attributeName, value.m());
			}
		}
	}

	/// <summary>
	/// An auto bound writes the same fixed string that O3 uses for u(). Any other bound writes its
	/// Value.
	/// </summary>
	internal static void u3(string attributeName, AxisBound bound, kUR writer)
	{
		if (bound.IsAuto)
		{
			writer.O(attributeName, YFP.O(-745969139));
			return;
		}
		writer.a(attributeName, bound.Value);
	}

	/// <summary>
	/// Writes nothing for a null or empty list. Each index becomes its own element, in list order.
	/// </summary>
	private static void WriteIndexList(List<int> indexes, kUR writer)
	{
		if (indexes != null && indexes.Count != 0)
		{
			writer.jpiFv(e3(YFP.O(-746346506), true));
			foreach (int index in indexes)
			{
				writer.p(e3(YFP.O(-746348660), true), new object[2]
				{
					YFP.O(-746004502),
					index
				});
			}
			writer.jpiFc(e3(YFP.O(-746346506), true));
		}
	}

	/// <summary>
	/// Builds the mode-specific name by passing Y3's prefix and the bare name to N3.
	/// </summary>
	internal static string e3(string name, bool isChartEx)
	{
		return N3(Y3(isChartEx), name);
	}

	/// <summary>
	/// Combines prefix and name through one fixed format string from YFP.O. Both O and v rely on
	/// this for their prefixed names.
	/// </summary>
	internal static string N3(string prefix, string name)
	{
		return string.Format(YFP.O(-745935001), prefix, name);
	}

	/// <summary>
	/// Returns one of two fixed prefixes: the second for ChartEx output, the first otherwise.
	/// </summary>
	internal static string Y3(bool isChartEx)
	{
		return (!isChartEx) ? YFP.O(-745846703) : YFP.O(-745954555);
	}
}
