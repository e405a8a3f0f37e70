/*
 * Writes the formatting element for a TrendlineFormatter through a MarkupWriter: fill, line, text
 * properties, features and effects, in that order, between an opening thk call and a closing
 * parameterless thh(). When the formatter's awso is UseTextbox and its awsn is an ArrayFormula,
 * each missing part is taken from the formatter that formula's spec returns through avxu(). Fill
 * and line are written straight from there, while text, features and effects are first copied into
 * this formatter. The Section2 constructor builds an instance for WriteValue that resolves picture
 * fills through the section's builder instead of a ResourceEmitter.
 */
using System;

internal sealed class StyleWriter
{
	[Tracked]
	private ResourceEmitter resources;

	[Tracked]
	private TrendlineFormatter formatter;

	[Tracked]
	private Workbook workbook;

	/// <summary>
	/// Picks the resolver used by ResolveStyleName; only the Section2 constructor sets it.
	/// </summary>
	private bool useSection;

	[Tracked]
	private Section2 section;

	private StyleWriter(ResourceEmitter emitter, TrendlineFormatter trendlineFormatter)
	{
		resources = emitter;
		workbook = emitter.GetResources().bbar;
		formatter = trendlineFormatter;
	}

	/// <summary>
	/// Leaves formatter and resources null, so this instance can only serve WriteValue and
	/// ResolveStyleName.
	/// </summary>
	internal StyleWriter(Section2 owner)
	{
		useSection = true;
		section = owner;
		workbook = owner.Context.bbar;
	}

	internal static bool Write(MarkupWriter writer, ResourceEmitter emitter, TrendlineFormatter trendlineFormatter)
	{
		// A null formatter produces no output and returns false.
		if (trendlineFormatter == null)
		{
			return false;
		}
		StyleWriter styleWriter = new StyleWriter(emitter, trendlineFormatter);
		return styleWriter.WriteStyle(writer);
	}

	private bool WriteStyle(MarkupWriter writer)
	{
		// A pending cancellation stops the write before anything is emitted.
		if (workbook.CancellationChecker.zne())
		{
			return false;
		}
		CellFormat8 format = formatter.awte();
		PixelEntry line = formatter.awtg();
		// A missing line can come from the wrapper's spec, but only when that spec's avvy() is
		// RefCell.
		if (line == null && formatter.awso == SeriesKind.UseWrapper)
		{
			ElementSpec spec = (ElementSpec)formatter.awsn;
			if (spec.avvy() == BuildOptions.RefCell)
			{
				line = spec.avwa().adiz();
			}
		}
		bool hasFill = HasFill(format);
		bool hasLine = line != null && !line.avaj();
		bool hasEffects = HasEffects();
		// With no fill, line or effects, nothing is written, so callers see false and no empty
		// element appears.
		if (!hasFill && !hasLine && !hasEffects)
		{
			return false;
		}
		writer.thk(StringPool.Lookup(-188011176), null);
		if (hasFill)
		{
			WriteValue(writer, format.GetFormat());
		}
		else if (formatter.awso == SeriesKind.UseTextbox && formatter.awsn is ArrayFormula)
		{
			ElementSpec spec = ((ArrayFormula)formatter.awsn).aopc();
			if (spec != null)
			{
				CellFormat8 inheritedFormat = spec.avxu().awte();
				if (inheritedFormat != null && HasFill(inheritedFormat))
				{
					WriteValue(writer, inheritedFormat.GetFormat());
				}
			}
		}
		if (hasLine)
		{
			WriteLine(writer, line);
		}
		else if (formatter.awso == SeriesKind.UseTextbox && formatter.awsn is ArrayFormula)
		{
			ElementSpec spec = ((ArrayFormula)formatter.awsn).aopc();
			if (spec != null)
			{
				PixelEntry inheritedLine = spec.avxu().awtg();
				if (inheritedLine != null && !inheritedLine.avaj())
				{
					WriteLine(writer, inheritedLine);
				}
			}
		}
		ecx text = formatter.awta();
		if (text == null || text.arht())
		{
			if (formatter.awso == SeriesKind.UseTextbox && formatter.awsn is ArrayFormula)
			{
				ElementSpec spec = ((ArrayFormula)formatter.awsn).aopc();
				if (spec != null)
				{
					ecx inheritedText = spec.avxu().awta();
					if (inheritedText != null && !inheritedText.arht())
					{
						// The inherited text is copied into this formatter through awtb(), so the
						// formatter keeps it after the write.
						formatter.awtb().arhs(inheritedText, null);
						text = formatter.awta();
					}
				}
			}
		}
		dji.anjq(writer, text);
		WriteFeatures(writer);
		WriteEffects(writer);
		writer.thh();
		return true;
	}

	/// <summary>
	/// Counts only the formatter's own text, features and effects; inherited ones are written only
	/// once something else has already opened the element.
	/// </summary>
	private bool HasEffects()
	{
		if (formatter.awta() != null && !formatter.awta().arht())
		{
			return true;
		}
		if (formatter.awsy() != null)
		{
			return true;
		}
		if (formatter.awsv() == null)
		{
			return false;
		}
		return true;
	}

	[Toggle(true)]
	private void WriteEffects(MarkupWriter writer)
	{
		emb effects = formatter.awsv();
		if (effects == null && formatter.awso == SeriesKind.UseTextbox && formatter.awsn is ArrayFormula)
		{
			ElementSpec spec = ((ArrayFormula)formatter.awsn).aopc();
			if (spec != null)
			{
				emb inheritedEffects = spec.avxu().awsv();
				if (inheritedEffects != null)
				{
					formatter.awsw().atrz(inheritedEffects);
					effects = formatter.awsv();
				}
			}
		}
		dji.anjq(writer, effects);
	}

	private void WriteFeatures(MarkupWriter writer)
	{
		SheetFeatures features = formatter.awsy();
		if (features == null && formatter.awso == SeriesKind.UseTextbox && formatter.awsn is ArrayFormula)
		{
			ElementSpec spec = ((ArrayFormula)formatter.awsn).aopc();
			if (spec != null)
			{
				SheetFeatures inheritedFeatures = spec.avxu().awsy();
				if (inheritedFeatures != null)
				{
					formatter.awsz().CopyFrom(inheritedFeatures);
					features = formatter.awsy();
				}
			}
		}
		dji.anjq(writer, features);
	}

	private bool HasFill(CellFormat8 format)
	{
		// A null format or kind 0 means no fill, as does an Enum fill with a Normal pattern whose
		// vup.anij() is true.
		bool flag = format != null && format.GetKind() != 0;
		if (flag && format.GetFormat().GetFillType() == FillKind2.Enum && format.GetFormat().GetPatternType() == FormatCode2.Normal && format.GetFormat().GetPatternFill().vup.anij())
		{
			flag = false;
		}
		return flag;
	}

	internal void WriteValue(MarkupWriter writer, FillFormatCore fill)
	{
		// Default writes one empty element, and fill types not listed below write nothing.
		if (fill.GetFillType() == FillKind2.Default)
		{
			writer.thj(StringPool.Lookup(-188013099), null);
		}
		else
		{
			if (fill.GetFillType() == FillKind2.Symbol)
			{
				writer.thj(StringPool.Lookup(-188016377), null);
				return;
			}
			if (fill.GetFillType() == FillKind2.Dash)
			{
				GradientEditor gradient = fill.GetGradientFill();
				dji.anjq(writer, gradient, workbook);
				return;
			}
			if (fill.GetFillType() == FillKind2.Enum)
			{
				dji.anjq(writer, fill.GetPatternFill(), workbook);
				return;
			}
			if (fill.GetFillType() == FillKind2.Gradient)
			{
				// This type is written through its picture fill and needs ResolveStyleName to turn
				// the resource into a name.
				dji.anjq(writer, fill.GetPictureFill(), ResolveStyleName(fill.GetPictureFill()));
				return;
			}
			if (fill.GetFillType() == FillKind2.Custom)
			{
				dji.anjq(writer, fill.GetSolidFill(), workbook);
				return;
			}
		}
	}

	internal string ResolveStyleName(BinaryResource resource)
	{
		string result = null;
		// A section-backed instance resolves through the section's builder; otherwise the
		// ResourceEmitter writes the binary and returns its name.
		if (useSection)
		{
			result = section.Builder.amix(resource);
		}
		else
		{
			result = resources.WriteBinary(resource);
		}
		return result;
	}

	[Toggle(true)]
	private void WriteLine(MarkupWriter writer, PixelEntry line)
	{
		writer.thk(StringPool.Lookup(-188016361), null);
		object property = null;
		// Width is written only when avac() holds, and cap and compound only when avai() holds.
		if (line.avac())
		{
			string width = ColorCodec.agrl(UnitConverter3.mtd(line.auzy()));
			writer.thh(StringPool.Lookup(-187711466), width);
		}
		if (line.avai())
		{
			property = line.auzd().broj(gvh.LineCap);
			if (property != null)
			{
				CapStyle cap = (CapStyle)property;
				writer.thh(StringPool.Lookup(-187943682), ColorLookup.bbhb(cap));
			}
			property = line.auzd().broj(gvh.MiterLimit);
			if (property != null)
			{
				CompoundBorder compound = (CompoundBorder)property;
				writer.thh(StringPool.Lookup(-188016360), ColorCodec.CompoundBorderName(compound));
			}
		}
		// Without avai() the same empty element as WriteValue's Default case is written; otherwise
		// compound styles take precedence over node and dash fills.
		if (!line.avai())
		{
			writer.thj(StringPool.Lookup(-188013099), null);
		}
		else if (line.auzw() == az.Double || line.auzw() == az.Triple || line.auzw() == az.ThickThin)
		{
			WriteCompoundLine(writer, line);
		}
		else if (line.avaa() == duu.AtNode && line.avak() != null)
		{
			dji.anjq(writer, line.avak(), workbook);
		}
		else if (line.avaa() == duu.Dash)
		{
			if (!line.auzr().IsEmpty)
			{
				WriteDash(writer, line);
			}
		}
		// The color is written whenever LineColor is set, independent of the branch above.
		property = line.auzd().broj(gvh.LineColor);
		if (property != null)
		{
			string text = ColorLookup.bbhb(line.auzf());
			WriteValueElement(writer, StringPool.Lookup(-187829861), StringPool.Lookup(-188016147), text);
		}
		// Join, then the Shadow properties, then the Reflection properties are written, each after
		// the line's fill and color.
		WriteLineJoin(writer, line);
		WriteEffect(writer, line, true);
		WriteEffect(writer, line, false);
		writer.thh();
	}

	[Toggle(true)]
	private void WriteEffect(MarkupWriter writer, PixelEntry line, bool shadow)
	{
		object blur;
		object direction;
		object color;
		string text;
		if (shadow)
		{
			blur = line.auzd().broj(gvh.ShadowBlur);
			direction = line.auzd().broj(gvh.ShadowDirection);
			color = line.auzd().broj(gvh.ShadowColor);
			text = StringPool.Lookup(-188016142);
		}
		else
		{
			blur = line.auzd().broj(gvh.ReflectionBlur);
			direction = line.auzd().broj(gvh.ReflectionDirection);
			color = line.auzd().broj(gvh.ReflectionColor);
			text = StringPool.Lookup(-188016192);
		}
		// The element is skipped entirely when none of the three properties is set; its name joins
		// a shared prefix with the chosen suffix.
		if (color == null && blur == null && direction == null)
		{
			return;
		}
		writer.thk(StringPool.Lookup(-188016170) + text, null);
		if (blur != null)
		{
			writer.thh(StringPool.Lookup(-187747941), ColorLookup.bbhb((LineStyle3)blur));
		}
		if (direction != null)
		{
			writer.thh(StringPool.Lookup(-187711466), ColorLookup.bbhb((ArrowKind2)direction));
		}
		if (color != null)
		{
			writer.thh(StringPool.Lookup(-188016167), ColorLookup.bbhb((BrushKind2)color));
		}
		writer.thh();
	}

	[Toggle(true)]
	private void WriteLineJoin(MarkupWriter writer, PixelEntry line)
	{
		object property = line.auzd().broj(gvh.LineJoin);
		if (property == null)
		{
			return;
		}
		JoinStyle join = (JoinStyle)property;
		// Bevel and Round are written as empty elements and Miter as an element with one
		// attribute; any other join writes nothing.
		if (join == JoinStyle.Bevel)
		{
			writer.thj(StringPool.Lookup(-188016221), null);
			return;
		}
		if (join == JoinStyle.Miter)
		{
			writer.thk(StringPool.Lookup(-188016207), null);
			writer.thh(StringPool.Lookup(-188016249), StringPool.Lookup(-188016247));
			writer.thh();
		}
		else if (join == JoinStyle.Round)
		{
			writer.thj(StringPool.Lookup(-188016228), null);
		}
	}

	private void WriteDash(MarkupWriter writer, PixelEntry line)
	{
		writer.thk(StringPool.Lookup(-188012416), null);
		line.auzu();
		dji.anjq(writer, line.auyx, -1, workbook);
		writer.thh();
	}

	[Toggle(true)]
	private void WriteCompoundLine(MarkupWriter writer, PixelEntry line)
	{
		// Double keeps the first value, while Triple and ThickThin replace it; two child elements
		// then each hold one value element.
		string value = StringPool.Lookup(-188016542);
		if (line.auzw() == az.Triple)
		{
			value = StringPool.Lookup(-188016522);
		}
		else if (line.auzw() == az.ThickThin)
		{
			value = StringPool.Lookup(-188016518);
		}
		writer.thk(StringPool.Lookup(-188016562), null);
		writer.thh(StringPool.Lookup(-188011080), value);
		writer.thk(StringPool.Lookup(-188016551), null);
		WriteValueElement(writer, StringPool.Lookup(-187829861), StringPool.Lookup(-188016593), StringPool.Lookup(-187800825));
		writer.thh();
		writer.thk(StringPool.Lookup(-188016579), null);
		WriteValueElement(writer, StringPool.Lookup(-187829861), StringPool.Lookup(-188016593), StringPool.Lookup(-188016637));
		writer.thh();
		writer.thh();
	}

	[Toggle(true)]
	private static void WriteValueElement(MarkupWriter writer, string prefix, string name, string value)
	{
		// The element name is prefix, a separator string and name joined together, and its one
		// attribute carries value.
		writer.thk(prefix + StringPool.Lookup(-187745934) + name, null);
		writer.thh(StringPool.Lookup(-187710620), value);
		writer.thh();
	}
}
