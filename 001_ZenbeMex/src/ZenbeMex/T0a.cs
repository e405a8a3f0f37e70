/*
 * Reads a style's paragraph formatting and fill from the importer's current element and attaches
 * the results to the style. Method a builds a fresh cwa, runs ReadAttributes and then
 * ReadChildElements over it, and keeps the format only when Df1RIr reports more than zero. Method
 * b reads a fill and stores it under key 830 of the style's jbb, creating that jbb when the style
 * has none. Attribute names and values are matched against iEb.i strings; unmatched names go to
 * importer.na, and some listed names raise a MajorFormattingLoss warning instead.
 */
using System;
using ZenbeMex.Drawing;

namespace ZenbeMex;

internal static class T0a
{
	internal static void a(X0a importer, SZa style)
	{
		cwa format = new cwa();
		ReadAttributes(importer, style, format);
		ReadChildElements(importer, style, format);
		// A format for which Df1RIr returns zero is dropped, so the style is left untouched.
		if (format.Df1RIr() > 0)
		{
			// When the style has no format yet, the new one is stored; otherwise format.w is
			// called with the existing one and the new format is not stored.
			if (style.i() == null)
			{
				style.j(format);
			}
			else
			{
				format.w(style.i());
			}
		}
	}

	internal static void b(X0a importer, SZa style)
	{
		M7 fill = ReadFill(importer);
		// A null fill, such as an element with no type attribute, leaves the style's jbb unchanged
		// and does not create one.
		if (fill != null)
		{
			if (style.g() == null)
			{
				style.h(new jbb());
			}
			((Df)style.g())[830] = fill;
		}
	}

	private static void ReadAttributes(X0a importer, SZa style, cwa format)
	{
		V0a attributes = importer.nb();
		string justification = null;
		string alignment = null;
		int facing = 0;
		int binding = 0;
		bool shadow = false;
		while (attributes.r())
		{
			// The four shared X0a readers see each attribute first, and because of
			// short-circuiting at most one of them handles it. Any true result skips the name
			// chain below.
			if (X0a.oa(attributes, style, format) || X0a.Ea(attributes, style.J()) || X0a.pa(attributes, style.K()) || X0a.qa(attributes, style.L()))
			{
				continue;
			}
			// Value, number and name are read for every attribute, even in branches that use only
			// one of them.
			string value = attributes.B();
			int number = attributes.G();
			string name = attributes.z();
			if (name == iEb.i(-612609444))
			{
				style.I(value == iEb.i(-612978440));
			}
			else if (name == iEb.i(-612609645))
			{
				// Justification and alignment are only stored during the loop, because
				// ApplyAlignment needs both and runs after it.
				justification = ReadJustification(importer, value);
			}
			else if (name == iEb.i(-612476175))
			{
				alignment = value;
			}
			else if (name == iEb.i(-612481231))
			{
				ApplyLengthValue(importer, format, value);
			}
			else if (name == iEb.i(-612609571))
			{
				((qY)format).h(1240, (object)(value == iEb.i(-612610007)));
			}
			else if (name == iEb.i(-612398216))
			{
				if (value != iEb.i(-613090920))
				{
					style.N(value);
				}
			}
			else if (name == iEb.i(-612609543))
			{
				style.w(number);
			}
			else if (name == iEb.i(-612603196))
			{
				format.La(value != iEb.i(-612978440));
			}
			else if (name == iEb.i(-612608006))
			{
				if (!VO.d(style.f()))
				{
					style.j(TYa.T(value));
				}
			}
			else if (name == iEb.i(-612476192))
			{
				// The same value feeds both the layout flow and the direction flag.
				ApplyVerticalLayoutFlow(style, value);
				ApplyDirection(importer, format, value);
			}
			else if (name == iEb.i(-612903390))
			{
				ApplyLineSpacing(format, value);
			}
			else if (name == iEb.i(-612609768))
			{
				// This branch and ApplyLineSpacing both write K and the rule, so whichever
				// attribute comes later wins.
				format.Ya(LineSpacingRule.AtLeast);
				format.K(GYa.a(value));
			}
			else if (name == iEb.i(-612609787))
			{
				if (value == iEb.i(-612902982))
				{
					((qY)format).h(1040, (object)true);
				}
			}
			else if (name == iEb.i(-612609600))
			{
				if (value == iEb.i(-612902982))
				{
					((qY)format).h(1050, (object)true);
				}
			}
			else if (name == iEb.i(-612903456))
			{
				if (value != iEb.i(-613124985))
				{
					((qY)format).h(1460, TYa.ea(value, (Shading)format[1460]));
				}
			}
			else if (name == iEb.i(-612609467))
			{
				if (value == iEb.i(-612610017))
				{
					((qY)format).h(1090, (object)false);
				}
			}
			else if (name == iEb.i(-612481173))
			{
				BaselineAlignment baseline = JYa.va(value);
				// Baseline is never stored, so only other baseline values reach key 1460's
				// neighbour key 1510.
				if (baseline != BaselineAlignment.Baseline)
				{
					((qY)format).h(1510, (object)baseline);
				}
			}
			else if (name == iEb.i(-612609699))
			{
				if (value == iEb.i(-612978440))
				{
					((qY)format).h(1260, (object)true);
				}
			}
			else if (name == iEb.i(-612609887))
			{
				if (value == iEb.i(-612610038))
				{
					((qY)format).h(1410, (object)true);
				}
			}
			else if (name == iEb.i(-612609906))
			{
				// This writes a document-wide setting rather than the format, and only for a style
				// whose c() is null.
				if (style.c() == null)
				{
					((DocumentBase)importer.lb()).ca().J = GYa.a(value);
				}
			}
			else if (name == iEb.i(-613182200))
			{
				// Shadow is collected here and applied to all four borders once the loop ends.
				shadow = value != iEb.i(-612898600);
			}
			else if (name == iEb.i(-612481245))
			{
				// Facing and binding start at 0, so a missing attribute counts as below 2 in
				// ApplyGutterSettings.
				facing = number;
			}
			else if (name == iEb.i(-612476870))
			{
				binding = number;
			}
			else if (name == iEb.i(-612609622) || name == iEb.i(-612393720) || name == iEb.i(-612609557) || name == iEb.i(-612609737) || name == iEb.i(-612609687) || name == iEb.i(-612609721) || name == iEb.i(-612599554) || name == iEb.i(-612598719) || name == iEb.i(-612598216) || name == iEb.i(-612598354) || name == iEb.i(-612604018) || name == iEb.i(-612609802) || name == iEb.i(-612604141) || name == iEb.i(-612609835))
			{
				importer.la(WarningType.MajorFormattingLoss, false, iEb.i(-612609925));
			}
			else
			{
				importer.na(iEb.i(-612609925), attributes.z());
			}
		}
		// These run after the loop so that the result does not depend on attribute order.
		ApplyAlignment(importer, format, alignment, justification);
		ApplyGutterSettings(((DocumentBase)importer.lb()).ca(), style, format, facing, binding);
		ApplyBorders(format, style, shadow);
	}

	private static void ApplyVerticalLayoutFlow(SZa style, string value)
	{
		// Only TZa styles get a layout flow, and the rca holder is created on first use.
		TZa layoutStyle = (object)style as TZa;
		if (layoutStyle != null && value == iEb.i(-613387850))
		{
			if (layoutStyle.f() == null)
			{
				layoutStyle.g(new rca());
			}
			layoutStyle.f().h(136, (object)LayoutFlow.TopToBottom);
		}
	}

	private static void ApplyLengthValue(X0a importer, cwa format, string value)
	{
		// A value with this suffix raises a warning but is still parsed by GYa.a and stored.
		if (value.EndsWith(iEb.i(-612978616), StringComparison.Ordinal))
		{
			importer.ja(WarningType.MajorFormattingLoss, iEb.i(-612609925), iEb.i(-612605406), iEb.i(-612983019));
		}
		format.I(GYa.a(value));
	}

	private static string ReadJustification(X0a importer, string value)
	{
		// The warning fires unless the new value is the one special value that
		// ApplyAlignment turns into Distributed.
		if (value != iEb.i(-612482593))
		{
			// The value is returned either way, so a warned value still reaches ApplyAlignment.
			importer.ja(WarningType.MajorFormattingLoss, iEb.i(-612609925), iEb.i(-612609958), value);
		}
		return value;
	}

	private static void ApplyLineSpacing(cwa format, string value)
	{
		// One value leaves spacing and rule untouched; any other sets K from TYa.I and picks rule
		// 2 when the value ends with the suffix, otherwise rule 1.
		if (!(value == iEb.i(-613125635)))
		{
			format.K(TYa.I(value));
			format.Ya((LineSpacingRule)(value.EndsWith(iEb.i(-612978616), StringComparison.Ordinal) ? 2 : 1));
		}
	}

	private static void ApplyDirection(X0a importer, cwa format, string value)
	{
		// The three checks are not chained with else, so a value is tested against each list
		// independently.
		if (value == iEb.i(-612479433) || value == iEb.i(-613387660))
		{
			((qY)format).h(1560, (object)true);
		}
		if (value == iEb.i(-613387846) || value == iEb.i(-613387774))
		{
			((qY)format).h(1560, (object)false);
		}
		if (value == iEb.i(-613387651) || value == iEb.i(-613115623) || value == iEb.i(-613387850) || value == iEb.i(-612482193))
		{
			importer.ja(WarningType.MajorFormattingLoss, iEb.i(-612609925), iEb.i(-612609139), value);
		}
	}

	private static void ApplyAlignment(X0a importer, cwa format, string alignment, string justification)
	{
		// Without an alignment, a justification alone has no effect beyond any warning it already
		// raised.
		if (alignment == null)
		{
			return;
		}
		if (alignment == iEb.i(-613182570))
		{
			importer.ja(WarningType.MajorFormattingLoss, iEb.i(-612609925), iEb.i(-612605097), alignment);
		}
		format.V(JYa.La(alignment));
		// Key 1020 is written after V, so for this justification the Distributed entry is the last
		// one written.
		if (justification == iEb.i(-612482593))
		{
			((qY)format).h(1020, (object)ParagraphAlignment.Distributed);
		}
	}

	private static void ApplyGutterSettings(Mbb documentSettings, SZa style, cwa format, int facing, int binding)
	{
		// For a style whose c() is null or matches the string: facing 2 and binding 2 set eb true,
		// and facing 1 sets it false and returns. Facing 3 and binding 3 satisfy neither test and
		// leave eb unchanged.
		bool bothSet = facing == 2 && binding == 2;
		if (style.c() == null || style.c() == iEb.i(-613039284))
		{
			if (facing < 2 || binding < 2)
			{
				documentSettings.eb = false;
				return;
			}
			if (bothSet)
			{
				documentSettings.eb = true;
			}
		}
		else if (bothSet)
		{
			((qY)format).h(1470, (object)true);
		}
	}

	private static void ApplyBorders(VZ format, SZa style, bool shadow)
	{
		JZa borders = style.K();
		O0a widths = style.L();
		F0a spacing = style.J();
		// The first two sides take their spacing from spacing.d() and the last two from
		// spacing.c(), each with its own border and width.
		ApplyBorder(format, 1350, 1200, borders.e(), widths.e(), spacing.d().c(), spacing.d().g(), shadow);
		ApplyBorder(format, 1370, 1220, borders.f(), widths.f(), spacing.d().d(), spacing.d().h(), shadow);
		ApplyBorder(format, 1360, 1160, borders.g(), widths.g(), spacing.c().c(), spacing.c().g(), shadow);
		ApplyBorder(format, 1380, 1150, borders.h(), widths.h(), spacing.c().d(), spacing.c().h(), shadow);
	}

	private static void ApplyBorder(VZ format, int borderKey, int spaceKey, IZa border, double width, double space, bool hasSpace, bool shadow)
	{
		// A border is written when a border object exists or when Fs.j(width) is false, so a width
		// alone can produce one with a null source.
		if (border != null || !Fs.j(width))
		{
			format.VZ1RIe(borderKey, (object)CreateBorder(border, width, shadow));
		}
		// Spacing is written only when its flag is set, after conversion by Ag.L.
		if (hasSpace)
		{
			format.VZ1RIe(spaceKey, (object)Ag.L(space));
		}
	}

	private static Border CreateBorder(IZa source, double width, bool shadow)
	{
		Border border = IZa.e(source, width, false);
		// Every border created here gets the element-level shadow flag, whatever its side.
		border.Shadow = shadow;
		return border;
	}

	private static void ReadChildElements(X0a importer, SZa style, cwa format)
	{
		V0a elements = importer.nb();
		// Only tab stops and the extra-attribute child are read; any other child is passed to
		// Lua1RIg.
		while (elements.d(iEb.i(-612606027)))
		{
			string name = elements.z();
			if (name == iEb.i(-612609979))
			{
				((qY)format).h(1140, ReadTabStops(importer, style));
			}
			else if (name == iEb.i(-612429808))
			{
				ReadExtraAttributes(importer, format, style);
			}
			else
			{
				elements.Lua1RIg();
			}
		}
	}

	private static TabStopCollection ReadTabStops(X0a importer, SZa style)
	{
		TabStopCollection tabStopCollection = new TabStopCollection();
		V0a elements = importer.nb();
		while (elements.d(iEb.i(-612609979)))
		{
			if (elements.z() == iEb.i(-612394908))
			{
				// The indent offset is recomputed through the base-style chain for every tab stop.
				tabStopCollection.Add(ReadTabStop(importer, GetIndentOffset(importer.pb(), style)));
			}
			else
			{
				elements.Lua1RIg();
			}
		}
		return tabStopCollection;
	}

	private static TabStop ReadTabStop(X0a importer, double offset)
	{
		TabStop tabStop = new TabStop();
		V0a attributes = importer.nb();
		string firstLeaderValue = string.Empty;
		string secondLeaderValue = string.Empty;
		string alignmentValue = string.Empty;
		while (attributes.r())
		{
			string value = attributes.B();
			string name = attributes.z();
			if (name == iEb.i(-612944724))
			{
				alignmentValue = value;
			}
			else if (name == iEb.i(-612606050))
			{
				firstLeaderValue = value;
			}
			else if (name == iEb.i(-612605991))
			{
				secondLeaderValue = value;
			}
			else if (name == iEb.i(-612898478))
			{
				// The position is the parsed value plus the converted indent, so an offset of 0
				// leaves GYa.a's result unchanged.
				tabStop.g(GYa.a(value) + Ag.L(offset));
			}
			else if (name == iEb.i(-613136123) || name == iEb.i(-612606077) || name == iEb.i(-612605964) || name == iEb.i(-612606005) || name == iEb.i(-612606147))
			{
				importer.la(WarningType.MajorFormattingLoss, false, iEb.i(-612606171));
			}
			else
			{
				importer.na(iEb.i(-612606171), attributes.z());
			}
		}
		// Both leader parts are gathered before JYa.Ia is called, so their order in the element
		// does not matter.
		if (VO.d(firstLeaderValue) || VO.d(secondLeaderValue))
		{
			tabStop.Leader = JYa.Ia(firstLeaderValue, secondLeaderValue);
		}
		// Alignment is always assigned, even from an empty string when no alignment attribute
		// appears.
		tabStop.Alignment = JYa.Ha(alignmentValue);
		return tabStop;
	}

	private static void ReadExtraAttributes(X0a importer, cwa format, SZa style)
	{
		V0a attributes = importer.nb();
		while (attributes.r())
		{
			string name = attributes.z();
			if (name == iEb.i(-612422245))
			{
				format.R(attributes.G());
			}
			else if (name == iEb.i(-612427508))
			{
				((qY)format).h(1500, (object)GYa.a(attributes.B()));
			}
			else if (name == iEb.i(-612606200))
			{
				// One special value sets D(true); any other value is read as a number and passed
				// to u.
				if (attributes.B() == iEb.i(-612606201))
				{
					style.D(true);
				}
				else
				{
					style.u(attributes.G());
				}
			}
			else if (name == iEb.i(-612389927))
			{
				importer.la(WarningType.MajorFormattingLoss, false, iEb.i(-612606096));
			}
			else
			{
				importer.na(iEb.i(-612606096), attributes.z());
			}
		}
	}

	private static double GetIndentOffset(SYa styles, SZa style)
	{
		double indent = ((dY)(object)style.J().c()).c();
		// A style whose own indent has its g() flag set returns that indent without consulting its
		// base style.
		if (style.J().c().g())
		{
			return indent;
		}
		if (!string.IsNullOrEmpty(((RYa)style).g()))
		{
			// The base style is looked up by the name from g() together with style.e(); if it is
			// not found, the style's own indent is returned.
			SZa baseStyle = (SZa)(object)styles.k(((RYa)style).g(), style.e());
			if (baseStyle != null)
			{
				indent = GetIndentOffset(styles, baseStyle);
			}
		}
		return indent;
	}

	private static M7 ReadFill(X0a importer)
	{
		M7 fill = null;
		V0a attributes = importer.nb();
		string colorValue = null;
		string alphaValue = null;
		while (attributes.r())
		{
			string name = attributes.z();
			if (name == iEb.i(-612604376))
			{
				colorValue = attributes.B();
			}
			else if (name == iEb.i(-612476724))
			{
				alphaValue = attributes.B();
			}
			else if (name == iEb.i(-612922015))
			{
				// The fill exists only if a type attribute is present, and a second type attribute
				// replaces the earlier fill.
				S7 fillType = JYa.T(attributes.B());
				fill = M7.c(fillType);
			}
			else
			{
				importer.ja(WarningType.MajorFormattingLoss, iEb.i(-612604590), iEb.i(-612604305), attributes.B());
			}
		}
		if (fill != null)
		{
			// Colour and alpha are applied after the loop, so they may appear before the type;
			// colour is applied only when the fill type is S7.f.
			if (VO.d(colorValue) && fill.M71RIk() == S7.f)
			{
				fill.L71RIe(TYa.oa(colorValue));
			}
			if (VO.d(alphaValue))
			{
				fill.L71RIm(Ag.Pa(TYa.K(alphaValue)));
			}
		}
		return fill;
	}
}
