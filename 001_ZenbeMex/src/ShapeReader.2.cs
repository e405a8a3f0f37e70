/// <summary>
/// Reads shape elements.
/// </summary>
internal sealed class ShapeReader : ReaderBase
{
	/// <summary>
	/// Only the static members are used, so no instance is created.
	/// </summary>
	private ShapeReader()
	{
	}

	/// <summary>
	/// Returns shape.
	/// </summary>
	internal static ZenbeMex.Drawing.Shape CreateShape(ReaderContext context)
	{
		// Returns null without reading further when the current element's local name does not
		// match.
		if (context.akhr().GetLocalName() != StringTable2.Lookup(-2076313103))
			return null;

		ZenbeMex.Drawing.Shape shape = new ZenbeMex.Drawing.Shape(context.akhs(), ZenbeMex.Drawing.ShapeMarkupLanguage.Dml);

		// The shape goes to dzap before ParseStyle moves the reader through the element's
		// children, and dzap gets NodeType.Shape afterwards. This order is kept here.
		context.dzap(shape);
		shape.femx((CloneableNode3)ParseStyle(context));
		context.dzap(ZenbeMex.NodeType.Shape);

		return shape;
	}

	/// <summary>
	/// Parses shape attributes.
	/// </summary>
	private static StyleContainer ParseStyle(ReaderContext context)
	{
		StyleContainer style = new StyleContainer();
		ReaderBase2 reader = context.akhr();
		ParseState3 state = context.dzbj();

		style.Header(DrawingEnumMaps.ParseUpn(reader.GetAttribute(StringTable2.Lookup(-2076313592), StringTable2.Lookup(-2076768867))));
		// A missing target attribute becomes an empty string before akht resolves it.
		string target = reader.GetAttribute(StringTable2.Lookup(-2076903949), string.Empty);
		style.Footer(context.akhm(context.akht(target)));

		foreach (PackageRelationship relationship in style.Footer().enho())
		{
			// Relationships where dmpp() is false are resolved from the footer entry and stored
			// under their dmpm() key.
			if (!relationship.dmpp())
			{
				ArchiveEntry entry = context.akhm(style.Footer().enhi(relationship));
				style.GetEntries()[relationship.dmpm()] = entry;
			}
		}

		// Moves the reader back to the element so its local name can serve as the parent name that
		// bcub loops over.
		reader.MoveToElement();
		string parentName = reader.GetLocalName();
		while (reader.bcub(parentName))
		{
			string name = reader.GetLocalName();
			if (name == StringTable2.Lookup(-2076313541))
			{
				// The provider is created only on the first matching child, so later matches reuse
				// it.
				if (style.dqgy() == null)
					style.dqgo(new FormatKindProvider());

				ChartTextReader.zvj(style.dqgy(), context);
			}
			else if (name == StringTable2.Lookup(-2076322068))
			{
				style.fkgs = ShapeTransformReader2.ParseTransformedShape(reader, state);
			}
			else if (name == StringTable2.Lookup(-2076322431))
			{
				style.ackg(ChartFormatter2.cstx(context));
			}
			else if (name == StringTable2.Lookup(-2076313555))
			{
				ReaderBase.agvd(reader);
			}
			else
			{
				ReaderBase.agve(reader);
			}
		}

		return style;
	}
}
