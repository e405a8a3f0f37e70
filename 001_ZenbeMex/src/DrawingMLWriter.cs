/// <summary>
/// Writes a shape as a "pic" element. It calls brdm("pic") and declares the "a", "ve" and "p"
/// prefixes with namespace names from NamespaceRegistry, using a flag that is set when the
/// context's warning info equals ExportMode3.fkyw. It then writes the "nvPicPr" element and calls
/// brdm() without a name. WriteElement opens the named element, writes blip data for the shape's
/// fexa() and walks only the direct children. Children resolving to evye go to WriteBlipFill,
/// children resolving to eowo recurse as "ext", and others are skipped. WriteBlipFill writes a
/// rotWithShape attribute and the blip parts, adding "a:stretch" and "a:srcRect" only when agyk()
/// is not null.
/// </summary>
internal static class DrawingMLWriter
{
	internal static void Write(ZenbeMex.Drawing.ShapeBase shape, WriteContext context)
	{
		DocumentWriter writer = context.fazw();
		bool flag = context.GetWarningInfo() == ExportMode3.fkyw;
		writer.brdm("pic");
		writer.eycp("a", NamespaceRegistry.GetPartName(OpenXmlNamespace.DrawingMLMain, flag));
		writer.eycp("ve", NamespaceRegistry.GetPartName(OpenXmlNamespace.DrawingMLDiagram2008, flag));
		writer.eycp("p", NamespaceRegistry.GetPartName(OpenXmlNamespace.DrawingMLMain, flag));
		WriteElement("nvPicPr", shape, context);
		writer.brdm();
	}

	private static void WriteBlipFill(GroupShape2 group, WriteContext context)
	{
		DocumentWriter writer = context.fazw();
		writer.brdo("blipFill");
		writer.eycp("rotWithShape", EnumTables.FormatShapeKind(group.GetStoryContext()));
		WordMlWriter.WriteElement("blip", (ShapeAdapter)group, context);
		ReportWriter.WriteReport("blip", (IDocumentStyles)group, (AttributeWriter2)context);
		ContainerRenderer.dcln("blip", group.Color(), context);
		if (group.agyk() != null)
		{
			DocumentWriter3.WriteElement("a:stretch", group.agyk().czee(), (AttributeWriter2)context);
			ShapeXmlWriter.WriteShapeNamed("a:srcRect", group.agyk().czec(), (AttributeWriter2)context);
		}
		writer.brdp("blipFill");
	}

	private static void WriteElement(string elementName, ZenbeMex.Drawing.ShapeBase shape, WriteContext context)
	{
		DocumentWriter writer = context.fazw();
		writer.brdo(elementName);
		WordMlWriter.WriteElement("blip", shape.fexa(), context);
		ShapeAnnotator.WriteShapeTag("blip", (PageElement)(object)shape.fexa(), context);
		foreach (ZenbeMex.Drawing.Shape childNode in shape.GetChildNodes(ZenbeMex.NodeType.Any, isDeep: false))
		{
			switch (childNode.fexa().ResolveKind())
			{
			case CellState2.evye:
				WriteBlipFill((GroupShape2)childNode.fexa(), context);
				break;
			case CellState2.eowo:
				WriteElement("ext", childNode, context);
				break;
			}
		}
		writer.brdp(elementName);
	}
}
