/*
 * Writes fill descriptions as nested markup through the ElementWriter3 that the IDocumentContext2
 * returns from GetLoader. WriteNodeWithOptions picks a writer by fill kind. Each writer opens an
 * element with efsg, writes attributes and child content, then calls efsh with the same name. The
 * flag x chooses between two name prefixes, or two attribute names for stops. A context CompatMode
 * of 2 sets a compatibility flag that is passed on to helpers. Picture fills reuse
 * WriteRelationshipElement and WriteRelationshipIds for their embedded image data.
 */
using System;

/// <summary>Provides methods to dump DocumentObjectModel.</summary>
internal static class NodeWriter
{
	internal static void WriteNode(FillStyle3 d, IDocumentContext2 e, bool x)
	{
		NodeWriter.WriteNodeWithOptions(d, e, x, false);
	}

	/// <summary>
	/// A null fill writes nothing. Kinds 0 to 5 are cast to the class their writer expects, so a
	/// mismatched object throws InvalidCastException. Kind 6 writes nothing, and any other kind
	/// throws ArgumentException. The flag y matters only for pattern shading.
	/// </summary>
	internal static void WriteNodeWithOptions(FillStyle3 d, IDocumentContext2 e, bool x, bool y)
	{
		if (d == null)
		{
			return;
		}
		switch (d.GetFillType())
		{
		case (FillKind)0:
			NodeWriter.WriteDigestElement(StringTable2.Lookup(-2076887082), (PictureShape)d, e);
			return;
		case (FillKind)1:
			NodeWriter.WriteGradientFill((GradientFill)d, e, x);
			return;
		case (FillKind)2:
			NodeWriter.WriteNoneMarker(e);
			return;
		case (FillKind)3:
			NodeWriter.WriteFillMarker(e, x);
			return;
		case (FillKind)4:
			NodeWriter.WritePatternShading((PatternShading)d, e, y);
			return;
		case (FillKind)5:
			NodeWriter.WriteShading((ShadingNode)d, e, x);
			return;
		case (FillKind)6:
			return;
		}
		throw new ArgumentException(StringTable2.Lookup(-2076338421));
	}

	internal static void WriteDigestElement(string d, PictureShape e, IDocumentContext2 x)
	{
		ElementWriter3 writer = x.GetLoader();
		bool isCompat = x.GetResolver() == (CompatMode)2;
		string text = string.Format(StringTable2.Lookup(-2076338389), d);
		writer.efsg(text);
		// The scale value is written only when it is above zero.
		if (e.GetScalePercent() > 0U)
		{
			writer.cmuy(StringTable2.Lookup(-2076898897), e.GetScalePercent());
		}
		// The tiled flag is left out only for a tiled picture whose frame is not a TextureFill2.
		if (e.GetFrame() is TextureFill2 || !e.IsTiled())
		{
			writer.arau(StringTable2.Lookup(-2076314481), e.IsTiled());
		}
		NodeWriter.WriteRelationshipElement(e.GetImageContent(), x, StringTable2.Lookup(-2076338344));
		ReportWriter3.WriteDetails(e.GetTransform(), StringTable2.Lookup(-2076887082), StringTable2.Lookup(-2076314407), false, writer, isCompat);
		e.GetFrame().WriteTo(x);
		writer.efsh(text);
	}

	internal static void WriteRelationshipElement(EmbeddedObjectData2 d, IDocumentContext2 e, string x)
	{
		ElementWriter3 writer = e.GetLoader();
		bool isCompat = e.GetResolver() == (CompatMode)2;
		writer.efsg(x);
		NodeWriter.WriteRelationshipIds(d, e);
		// The format attribute is skipped when the format code is 0. The namespace attribute is
		// always written, with its value chosen according to compatibility mode.
		if ((int)d.GetFormat() != 0)
		{
			writer.cmvb(StringTable2.Lookup(-2076314432), DrawingEnumMaps.FormatNhi(d.GetFormat()));
		}
		writer.cmvb(StringTable2.Lookup(-2076318448), NamespaceRegistry.LookupNamespace(OpenXmlPartKind.Relationships, isCompat));
		ChildWriter.edum(d.GetEntries(), e);
		ChartPartWriter.WriteEntries(d.TabStops(), e);
		writer.efsh(x);
	}

	internal static void WriteRelationshipIds(EmbeddedObjectData2 d, IDocumentContext2 e)
	{
		ElementWriter3 writer = e.GetLoader();
		// Raw bytes and path are each optional: the bytes are encoded by the context only when
		// present, and the path only when StringHelper.IsValid accepts it.
		if (d.HasRawData())
		{
			string field = e.EncodeBytes(d.GetRawDataCopy());
			writer.cmvb(StringTable2.Lookup(-2076338357), field);
		}
		if (StringHelper.IsValid(d.GetPath()))
		{
			string field2 = e.EncodeText(d.GetPath());
			writer.cmvb(StringTable2.Lookup(-2076338363), field2);
		}
	}

	private static void WritePatternShading(PatternShading d, IDocumentContext2 e, bool x)
	{
		ElementWriter3 writer = e.GetLoader();
		writer.efsg(StringTable2.Lookup(-2076338320));
		writer.cmvb(StringTable2.Lookup(-2076791075), DrawingEnumMaps.FormatPatternType(d.Pattern()));
		ColorConverter4 background = d.BackgroundFormat();
		// A color is written when abmt() is false, or, when x is set, also when abmp() is (az)3;
		// otherwise its element is left out entirely. Background and foreground use the same test.
		if (!background.abmt() || (x && background.abmp() == (az)3))
		{
			writer.efsg(StringTable2.Lookup(-2076338329));
			ChartXmlWriter.WriteChart(d.BackgroundFormat(), e);
			writer.efsh(StringTable2.Lookup(-2076338329));
		}
		ColorConverter4 foreground = d.ForegroundFormat();
		if (!foreground.abmt() || (x && foreground.abmp() == (az)3))
		{
			writer.efsg(StringTable2.Lookup(-2076338287));
			ChartXmlWriter.WriteChart(d.ForegroundFormat(), e);
			writer.efsh(StringTable2.Lookup(-2076338287));
		}
		writer.efsh(StringTable2.Lookup(-2076338320));
	}

	private static void WriteGradientFill(GradientFill d, IDocumentContext2 e, bool x)
	{
		ElementWriter3 writer = e.GetLoader();
		bool isCompat = e.GetResolver() == (CompatMode)2;
		string field = x ? StringTable2.Lookup(-2076792820) : StringTable2.Lookup(-2076887082);
		string text = string.Format(StringTable2.Lookup(-2076338301), field);
		writer.efsg(text);
		writer.cmuy(StringTable2.Lookup(-2076789002), DrawingEnumMaps.FormatCzo(d.GetGradientData()), StringTable2.Lookup(-2076936680));
		writer.arau(StringTable2.Lookup(-2076314481), d.IsTiled());
		NodeWriter.WriteGradientStops(d, e, x);
		d.GetGradientShape().bjfl(e, x);
		ReportWriter3.WriteDetails(d.GetGradientColors(), field, StringTable2.Lookup(-2076314456), false, writer, isCompat);
		writer.efsh(text);
	}

	private static void WriteGradientStops(GradientFill d, IDocumentContext2 e, bool x)
	{
		ElementWriter3 writer = e.GetLoader();
		string field = x ? StringTable2.Lookup(-2076338270) : StringTable2.Lookup(-2076338256);
		writer.efsg(field);
		foreach (GradientStop stop in d.GetStopList())
		{
			NodeWriter.WriteGradientStop(stop, e, x);
		}
		writer.efsh(field);
	}

	private static void WriteGradientStop(GradientStop d, IDocumentContext2 e, bool x)
	{
		bool isCompat = e.GetResolver() == (CompatMode)2;
		ElementWriter3 writer = e.GetLoader();
		string field = x ? StringTable2.Lookup(-2076792820) : StringTable2.Lookup(-2076887082);
		string text = string.Format(StringTable2.Lookup(-2076338222), field);
		writer.efsg(text);
		// In compatibility mode, the stop's own value is overwritten with its deic form before
		// writing, so the change stays on the GradientStop after this call.
		if (isCompat)
		{
			d.dpbs(NumberFormatter2.deic(d.dpbu()));
		}
		writer.cmvb(x ? StringTable2.Lookup(-2076338227) : StringTable2.Lookup(-2076769932), NumberFormatter2.dehy(d.dpbu(), isCompat));
		ChartXmlWriter.WriteChart(field, d.dpbt(), e);
		writer.efsh(text);
	}

	private static void WriteShading(ShadingNode d, IDocumentContext2 e, bool x)
	{
		ElementWriter3 writer = e.GetLoader();
		string field = x ? StringTable2.Lookup(-2076792820) : StringTable2.Lookup(-2076887082);
		string text = string.Format(StringTable2.Lookup(-2076338177), field);
		ColorConverter4 shadingColor;
		// An empty shading whose holder's abmp() is not (az)3 is written as a new color built from
		// ColorValue2.Auto, with the holder's fbve() passed to its fbvb. This leaves the holder
		// untouched; otherwise the holder is written as is.
		if (d.IsEmpty() && d.Holder().abmp() != (az)3)
		{
			ColorConverter4 color = ColorConverter4.fbvb(ColorValue2.Auto);
			color.fbvb(d.Holder().fbve());
			shadingColor = color;
		}
		else
		{
			shadingColor = d.Holder();
		}
		writer.efsg(text);
		ChartXmlWriter.WriteChart(field, shadingColor, e);
		writer.efsh(text);
	}

	/// <summary>
	/// Both markers write a single element through efsk, and e picks which of two names the fill
	/// marker uses.
	/// </summary>
	private static void WriteFillMarker(IDocumentContext2 d, bool e)
	{
		d.GetLoader().efsk(e ? StringTable2.Lookup(-2076338660) : StringTable2.Lookup(-2076338205));
	}

	private static void WriteNoneMarker(IDocumentContext2 d)
	{
		d.GetLoader().efsk(StringTable2.Lookup(-2076338685));
	}
}
