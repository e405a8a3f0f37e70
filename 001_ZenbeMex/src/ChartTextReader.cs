/*
 * Reads drawing markup from a ReaderContext's reader into drawing objects: node properties into a
 * DrawableContainer, child nodes into an IStyleSet, and block items into a ShapeElement. Each
 * public method loops over child elements, compares each name with StringTable2 lookups, and
 * passes the matching element to a helper parser such as FieldCodeParser, ChartSeriesBuilder,
 * ChartFormatter2, ElementReader or ShapeTransformReader2; names that match nothing go to
 * ReaderBase.agve. ReadBlockItems hands effect elements to ReadNode and fill elements to
 * ReadRecordSettings. ReadNode builds an EffectSet through CreateEffect and fills it through
 * ReadFlags, ReadFlagAttributes and ReadEndpoint. In every reader, attributes are read before
 * reader.bcue and before the child loop starts.
 */
using System;
internal sealed class ChartTextReader : ReaderBase
{
	private ChartTextReader()
	{
	}

	/// <summary>
	/// Fills a container from the element the reader is on. DocumentType and Instruction containers
	/// first get one attribute, parsed by DrawingEnumMaps.ParseUpn with a default string. Child
	/// elements are then read one at a time.
	/// </summary>
	internal static void ReadNodeProperties(ReaderContext context, DrawableContainer container)
	{
		ReaderBase2 reader = context.akhr();
		ParseState3 state = context.dzbj();
		// The attribute read and the cast to wzs happen only for these two shape types; every
		// other container skips the attribute.
		if (container.annz() == ShapeType2.DocumentType || container.annz() == ShapeType2.Instruction)
		{
			((wzs)(object)container).eyap(DrawingEnumMaps.ParseUpn(reader.bcub(StringTable2.Lookup(-2076313592), StringTable2.Lookup(-2076768867))));
		}
		// Each pass handles one child element. The loop ends when reader.bcub returns false for
		// the enclosing element name.
		while (reader.bcub(StringTable2.Lookup(-2076313241)))
		{
			string name = reader.bcun();
			// Six different element names all go through FieldCodeParser.ParseNode into the same
			// annt overload. The two ReadItemList branches below also end in annt.
			if (name == StringTable2.Lookup(-2076322234) || name == StringTable2.Lookup(-2076322185) || name == StringTable2.Lookup(-2076322208) || name == StringTable2.Lookup(-2076322159) || name == StringTable2.Lookup(-2076322115) || name == StringTable2.Lookup(-2076322136))
			{
				container.annt(FieldCodeParser.ParseNode(context));
			}
			else if (name == StringTable2.Lookup(-2076322173))
			{
				container.SetOwner(ChartSeriesBuilder.cjpu(context, state));
			}
			else if (name == StringTable2.Lookup(-2076322431))
			{
				container.ackg(ChartFormatter2.cstx(context));
			}
			else if (name == StringTable2.Lookup(-2076322088))
			{
				// The third ReadItemList argument is false here and true in the next branch; that
				// is the only difference between the two element names.
				container.annt(ElementReader.ReadItemList(context, false, false));
			}
			else if (name == StringTable2.Lookup(-2076322104))
			{
				container.annt(ElementReader.ReadItemList(context, false, true));
			}
			else if (name == StringTable2.Lookup(-2076322068))
			{
				// The frame is stored straight into the fkgs field after a cast to
				// ShapeTransform2, not through a setter.
				container.fkgs = (ShapeTransform2)ShapeTransformReader2.ParseShapeFrame(reader, state);
			}
			else
			{
				ReaderBase.agve(reader);
			}
		}
	}

	/// <summary>
	/// Fills a style set in two passes: attributes first, then child elements. Compared with
	/// ReadNodeProperties, it handles more child names, including document names, a shape line and
	/// a cjpv series.
	/// </summary>
	internal static void ReadChildNodes(ReaderContext context, IStyleSet styles)
	{
		ReaderBase2 reader = context.akhr();
		ParseState3 state = context.dzbj();
		// The attribute pass acts only on the same attribute that ReadNodeProperties reads; every
		// other attribute goes to ReaderBase.agvg.
		while (reader.bcuf())
		{
			if (reader.bcun() == StringTable2.Lookup(-2076313592))
			{
				styles.Assign(DrawingEnumMaps.ParseUpn(reader.bcuq()));
			}
			else
			{
				ReaderBase.agvg(reader);
			}
		}
		// The child pass is bounded by a different element name from the one ReadNodeProperties
		// uses.
		while (reader.bcub(StringTable2.Lookup(-2076322396)))
		{
			string name = reader.bcun();
			if (name == StringTable2.Lookup(-2076791117) || name == StringTable2.Lookup(-2076791124))
			{
				// Both of these names are parsed by NameConverter.ParseDocument.
				styles.Assign(NameConverter.ParseDocument(reader, state));
			}
			else if (name == StringTable2.Lookup(-2076322208) || name == StringTable2.Lookup(-2076322234) || name == StringTable2.Lookup(-2076322185) || name == StringTable2.Lookup(-2076322159) || name == StringTable2.Lookup(-2076322115) || name == StringTable2.Lookup(-2076322136))
			{
				((IPartialStyleSet)styles).Assign(FieldCodeParser.ParseNode(context));
			}
			else if (name == StringTable2.Lookup(-2076322068))
			{
				// Uses ParseTransformedShape, not ParseShapeFrame as in ReadNodeProperties, and
				// passes the result to Assign without a cast.
				styles.Assign(ShapeTransformReader2.ParseTransformedShape(reader, state));
			}
			else if (name == StringTable2.Lookup(-2076322057))
			{
				styles.Assign(ChartSeriesBuilder.cjpv(context, state));
			}
			else if (name == StringTable2.Lookup(-2076322173))
			{
				styles.Assign(ChartSeriesBuilder.cjpu(context, state));
			}
			else if (name == StringTable2.Lookup(-2076322056))
			{
				((IPartialStyleSet)styles).Assign(ShapeLineParser.Parse(context));
			}
			else if (name == StringTable2.Lookup(-2076322088))
			{
				styles.Assign(ElementReader.ReadItemList(context, false, false));
			}
			else if (name == StringTable2.Lookup(-2076322104))
			{
				styles.Assign(ElementReader.ReadItemList(context, false, true));
			}
			else if (name == StringTable2.Lookup(-2076322431))
			{
				styles.Assign(ChartFormatter2.cstx(context));
			}
			else
			{
				ReaderBase.agve(reader);
			}
		}
	}

	/// <summary>
	/// Works on whatever element the reader is on. It takes that element's name before the loop and
	/// uses it as the loop bound.
	/// </summary>
	internal static void ReadBlockItems(ShapeElement element, ReaderContext context)
	{
		ReaderBase2 reader = context.akhr();
		string text = reader.bcun();
		while (reader.bcub(text))
		{
			string name = reader.bcun();
			// Each of these six names is one that CreateEffect accepts, so ReadNode does not throw
			// for any of them.
			if (name == StringTable2.Lookup(-2076313740) || name == StringTable2.Lookup(-2076313150) || name == StringTable2.Lookup(-2076315299) || name == StringTable2.Lookup(-2076313701) || name == StringTable2.Lookup(-2076313708) || name == StringTable2.Lookup(-2076313722))
			{
				element.SetEffects(ReadNode(context));
				continue;
			}
			// This name is also the loop bound in ReadRecordSettings, so that method reads the
			// children of this same element.
			if (name == StringTable2.Lookup(-2076313155))
			{
				element.SetFill(ReadRecordSettings(context));
				continue;
			}
			ReaderBase.agve(reader);
		}
	}

	/// <summary>
	/// Builds the effect type from the current element name and reads the one boolean attribute
	/// that belongs to that type. It then calls reader.bcue and walks the children of the current
	/// element.
	/// </summary>
	internal static EffectSet ReadNode(ReaderContext context)
	{
		ReaderBase2 reader = context.akhr();
		EffectSet effect = CreateEffect(reader.bcun());
		// Attribute defaults differ by type: AssociShape falls back to false, while WrapShape and
		// TSORecShape fall back to true.
		if (effect.aifh() == NodeKind.AssociShape)
		{
			((FlagNode)(object)effect).SetEnabled(reader.bcub(StringTable2.Lookup(-2076313681), false));
		}
		if (effect.aifh() == NodeKind.WrapShape)
		{
			((FlaggedNode3)(object)effect).Enabled(reader.bcub(StringTable2.Lookup(-2076313637), true));
		}
		if (effect.aifh() == NodeKind.TSORecShape)
		{
			((ToggleNode)(object)effect).SetEnabled(reader.bcub(StringTable2.Lookup(-2076313664), true));
		}
		// The order is attributes, then bcue, then the element name for the loop. ReadFlags and
		// ReadEndpoint use the same order.
		reader.bcue();
		string text = reader.bcun();
		while (reader.bcub(text))
		{
			string name = reader.bcun();
			// The two endpoint branches below cast the effect to EndpointPair2, which CreateEffect
			// returns for two names. If an effect of any other type reaches those branches, the
			// cast throws InvalidCastException.
			if (name == StringTable2.Lookup(-2076313629) || name == StringTable2.Lookup(-2076314094) || name == StringTable2.Lookup(-2076314062) || name == StringTable2.Lookup(-2076314068) || name == StringTable2.Lookup(-2076315557) || name == StringTable2.Lookup(-2076314111))
			{
				// All six flag-element names write into the same FlagState2 returned by
				// effect.ehjv().
				ReadFlags(effect.ehjv(), context);
			}
			else if (name == StringTable2.Lookup(-2076314018))
			{
				((EndpointPair2)(object)effect).SetSecond(ReadEndpoint(reader));
			}
			else if (name == StringTable2.Lookup(-2076313616))
			{
				((EndpointPair2)(object)effect).SetFirst(ReadEndpoint(reader));
			}
			else if (name == StringTable2.Lookup(-2076322431))
			{
				effect.ackg(ChartFormatter2.cstx(context));
			}
			else
			{
				ReaderBase.agve(reader);
			}
		}
		return effect;
	}

	/// <summary>
	/// Reads two unsigned attributes, each defaulting to 0, then calls bcue and FlushWarning. It
	/// reads no child elements.
	/// </summary>
	private static sxf ReadEndpoint(ReaderBase2 reader)
	{
		sxf endpoint = new sxf();
		endpoint.ebxw(reader.bcub(StringTable2.Lookup(-2076903949), 0u));
		endpoint.ebxx(reader.bcub(StringTable2.Lookup(-2076325552), 0u));
		reader.bcue();
		reader.FlushWarning();
		return endpoint;
	}

	/// <summary>
	/// Maps eight element names to six effect classes; two classes each accept two names.
	/// </summary>
	private static EffectSet CreateEffect(string name)
	{
		if (name == StringTable2.Lookup(-2076313740) || name == StringTable2.Lookup(-2076314038))
		{
			return new EndpointPair2();
		}
		if (name == StringTable2.Lookup(-2076313150))
		{
			return new KindedNode();
		}
		if (name == StringTable2.Lookup(-2076313199) || name == StringTable2.Lookup(-2076315299))
		{
			return new SingleValueKind();
		}
		if (name == StringTable2.Lookup(-2076313708))
		{
			return new FlagNode();
		}
		if (name == StringTable2.Lookup(-2076313701))
		{
			return new FlaggedNode3();
		}
		if (name == StringTable2.Lookup(-2076313722))
		{
			return new ToggleNode();
		}
		// An unknown name throws ArgumentException, which ReadNode passes on to its caller.
		throw new ArgumentException(StringTable2.Lookup(-2076314044));
	}

	/// <summary>
	/// Reads five attributes through the ajtj, ajtk and ajtl overloads: three strings that default
	/// to empty, one bool that defaults to false, and one int that defaults to 0. It then reads the
	/// fill's children.
	/// </summary>
	internal static FillStyle ReadRecordSettings(ReaderContext context)
	{
		FillStyle fill = new FillStyle();
		ReaderBase2 reader = context.akhr();
		fill.ajtj(reader.bcub(StringTable2.Lookup(-2076315581), string.Empty));
		fill.ajtk(reader.bcub(StringTable2.Lookup(-2076914704), string.Empty));
		fill.ajtl(reader.bcub(StringTable2.Lookup(-2076873805), string.Empty));
		fill.ajtj(reader.bcub(StringTable2.Lookup(-2076936620), false));
		fill.ajtj(reader.bcub(StringTable2.Lookup(-2076903949), 0));
		while (reader.bcub(StringTable2.Lookup(-2076313155)))
		{
			string name = reader.bcun();
			if (name == StringTable2.Lookup(-2076315521))
			{
				fill.ajtj(ObjectReader2.Read(context));
			}
			else if (name == StringTable2.Lookup(-2076322431))
			{
				fill.ackg(ChartFormatter2.cstx(context));
			}
			else if (name == StringTable2.Lookup(-2076315538))
			{
				// This child is handed to ReaderBase.agvd rather than agve, and nothing from it is
				// stored in the fill.
				ReaderBase.agvd(reader);
			}
			else
			{
				ReaderBase.agve(reader);
			}
		}
		return fill;
	}

	/// <summary>
	/// Reads flag attributes, calls bcue, then walks the children. Chart formatting is the only
	/// child it stores.
	/// </summary>
	private static void ReadFlags(FlagState2 flags, ReaderContext context)
	{
		ReaderBase2 reader = context.akhr();
		ReadFlagAttributes(flags, reader);
		reader.bcue();
		string text = reader.bcun();
		while (reader.bcub(text))
		{
			if (reader.bcun() == StringTable2.Lookup(-2076322431))
			{
				flags.ackg(ChartFormatter2.cstx(context));
			}
			else
			{
				ReaderBase.agve(reader);
			}
		}
	}

	/// <summary>
	/// Maps 14 attribute names to IntKind flags, each set to the attribute's boolean value. A flag
	/// whose attribute is absent is never passed to SetFlag. Unknown attributes go to
	/// ReaderBase.agvg.
	/// </summary>
	private static void ReadFlagAttributes(FlagState2 flags, ReaderBase2 reader)
	{
		while (reader.bcuf())
		{
			string name = reader.bcun();
			if (name == StringTable2.Lookup(-2076322433))
			{
				flags.SetFlag(IntKind.SFPictArray, reader.ValueBool());
			}
			else if (name == StringTable2.Lookup(-2076322465))
			{
				flags.SetFlag(IntKind.SFGradFill, reader.ValueBool());
			}
			else if (name == StringTable2.Lookup(-2076322453))
			{
				flags.SetFlag(IntKind.SFSolidFill, reader.ValueBool());
			}
			else if (name == StringTable2.Lookup(-2076322516))
			{
				flags.SetFlag(IntKind.SFPerspective, reader.ValueBool());
			}
			else if (name == StringTable2.Lookup(-2076322457))
			{
				flags.SetFlag(IntKind.SFShadow, reader.ValueBool());
			}
			else if (name == StringTable2.Lookup(-2076322416))
			{
				flags.SetFlag(IntKind.SFFillShadeShape, reader.ValueBool());
			}
			else if (name == StringTable2.Lookup(-2076322486))
			{
				flags.SetFlag(IntKind.SFPara, reader.ValueBool());
			}
			else if (name == StringTable2.Lookup(-2076313968))
			{
				flags.SetFlag(IntKind.SFThreeD, reader.ValueBool());
			}
			else if (name == StringTable2.Lookup(-2076322538))
			{
				flags.SetFlag(IntKind.SFTextEffect, reader.ValueBool());
			}
			else if (name == StringTable2.Lookup(-2076322556))
			{
				flags.SetFlag(IntKind.SFHelpText, reader.ValueBool());
			}
			else if (name == StringTable2.Lookup(-2076313982))
			{
				flags.SetFlag(IntKind.SFDiffEffect, reader.ValueBool());
			}
			else if (name == StringTable2.Lookup(-2076323118))
			{
				flags.SetFlag(IntKind.SFScrollWrap, reader.ValueBool());
			}
			else if (name == StringTable2.Lookup(-2076323132))
			{
				flags.SetFlag(IntKind.SFEqKimbal, reader.ValueBool());
			}
			else if (name == StringTable2.Lookup(-2076323101))
			{
				flags.SetFlag(IntKind.SFComplexNumber, reader.ValueBool());
			}
			else
			{
				ReaderBase.agvg(reader);
			}
		}
	}
}
