/// <summary>
/// Rasterizes an OpenDocument enhanced-geometry object as one path. It returns early for other
/// objects, empty paths and types on the skip list. Otherwise it marks the context open and filled
/// before BeginPath, hands each path entry to the handler that OdObjectFactory creates for it, and
/// then ends the path.
/// </summary>
internal sealed class EnhancedGeometryRenderer : OdObjectVisitor
{
	public EnhancedGeometryRenderer()
	{
	}

	protected override void WriteContent(OdRasterizationContext context, SelneNo.FileFormats.OpenDocument.OdObject odObject)
	{
		SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdEnhancedGeometry odEnhancedGeometry = odObject as SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdEnhancedGeometry;
		if (odEnhancedGeometry == null || odEnhancedGeometry.EnhancedPath == null || odEnhancedGeometry.EnhancedPath.Length == 0)
		{
			return;
		}
		if (IsSkippedType(odEnhancedGeometry.Type))
		{
			return;
		}
		context.SetClosed(false);
		context.SetFilled(true);
		context.GetRasterizer().BeginPath();
		SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdGraphicObject[] enhancedPath = odEnhancedGeometry.EnhancedPath;
		foreach (SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdGraphicObject graphicObject in enhancedPath)
		{
			OdObjectFactory.CreateHandler(graphicObject).Process(context, graphicObject);
		}
		context.GetRasterizer().EndPath();
	}

	private static bool IsSkippedType(string type)
	{
		string[] skippedTypes = FormatNames.SkippedTypes;
		foreach (string text in skippedTypes)
		{
			// The comparison is exact and case-sensitive; a null type matches only a null entry.
			if (text == type)
			{
				return true;
			}
		}
		return false;
	}
}
