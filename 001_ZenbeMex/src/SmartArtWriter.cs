/// <summary>
/// Writes a ColorsPart model as XML through the context's DocumentWriter. WriteSmartArt opens the
/// root and declares two namespaces whose URIs depend on whether the export mode is Transitional.
/// It then writes attributes, child elements, every theme set and the items before closing.
/// WriteThemeSets and WriteProperty write nested elements the same way, each opening and closing
/// its own element.
/// </summary>
internal static class SmartArtWriter
{
	internal static void WriteSmartArt(ColorsPart model, WriteContext context)
	{
		DocumentWriter dataWriter = context.fazw();
		// Transitional and strict exports get different namespace URIs from NamespaceRegistry for
		// the same two namespaces.
		bool isTransitional = context.GetWarningInfo() == ExportMode3.Transitional;
		// Start element
		dataWriter.brdm(StringTable.cgza(1247591971));
		// Write namespace
		dataWriter.eycp(StringTable.cgza(1247591959), NamespaceRegistry.GetPartName(OpenXmlNamespace.DrawingMLDiagram, isTransitional));
		// More namespaces
		dataWriter.eycp(StringTable.cgza(1247594072), NamespaceRegistry.GetPartName(OpenXmlNamespace.DrawingMLMain, isTransitional));
		dataWriter.eycm(StringTable.cgza(1247603777), model.eobi(), string.Empty);
		dataWriter.eycm(StringTable.cgza(1247600230), model.eobj(), string.Empty);
		ElementWriter3.dbcs(StringTable.cgza(1247591943), model.eobm(), context);
		ElementWriter3.dbcs(StringTable.cgza(1247591927), model.eobn(), context);
		ElementWriter3.dbcs(model.eobl(), context);
		WriteThemeSets(model.eobk(), context);
		DrawingWriter.WriteItemsNamed(StringTable.cgza(1247592513), model.aybg(), (AttributeWriter2) context);
		// Close element
		dataWriter.brdm();
	}

	private static void WriteThemeSets(ThemeSet[] points, WriteContext context)
	{
		DocumentWriter writer = context.fazw();
		// points must not be null. Each theme set yields one element with a title attribute, six
		// property children in fixed order from primary to senary, and then its items.
		foreach (ThemeSet point in points)
		{
			// Start element
			writer.brdo(StringTable.cgza(1247591904));
			writer.eycp(StringTable.cgza(1247144043), point.GetTitle());
			WriteProperty(StringTable.cgza(1247591893), point.GetPrimary(), context);
			WriteProperty(StringTable.cgza(1247591864), point.GetSecondary(), context);
			WriteProperty(StringTable.cgza(1247591852), point.GetTertiary(), context);
			WriteProperty(StringTable.cgza(1247591829), point.GetQuaternary(), context);
			WriteProperty(StringTable.cgza(1247591807), point.GetQuinary(), context);
			WriteProperty(StringTable.cgza(1247591776), point.GetSenary(), context);
			DrawingWriter.WriteItemsNamed(StringTable.cgza(1247592513), point.aybg(), (AttributeWriter2) context);
			// End element
			writer.brdp(StringTable.cgza(1247591904));
		}
	}

	private static void WriteProperty(string name, fxx property, WriteContext context)
	{
		DocumentWriter writer = context.fazw();
		// Start element
		writer.brdo(name);
		// Both enum values are formatted through EnumTables, each with its own StringTable string
		// as the third argument. A chart element is then written for each ColorSource.
		writer.eycm(StringTable.cgza(1247602825), EnumTables.FormatModeKind(property.bmwb()), StringTable.cgza(1247103157));
		writer.eycm(StringTable.cgza(1247600068), EnumTables.FormatRoundKind(property.bmwa()), StringTable.cgza(1247160164));
		foreach (ColorSource effectRef in property.bmwc())
			ChartXmlWriter3.WriteChartElement(effectRef, (AttributeWriter2) context);
		// End element
		writer.brdp(name);
	}
}
