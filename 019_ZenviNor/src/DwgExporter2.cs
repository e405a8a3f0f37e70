using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.ImageOptions;
using Rectangle = ZenviNor.Rectangle;

/// <summary>
/// Exports images to the DWG format.
/// </summary>
internal sealed class DwgExporter2 : RasterizerBase<DwgOptions>
{
	/// <summary>
	/// If NOT (AcadVersion is in this list), no direct saving to the dwg.
	/// </summary>
	private readonly List<CadAcadVersion> allowedAcadVersions = new List<CadAcadVersion> { CadAcadVersion.AC1027, CadAcadVersion.AC1032 };

	/// <summary>
	/// Rasterizes the page into DWG entities and saves them to the stream.
	/// </summary>
	/// <param name="image">The image to export.</param>
	/// <param name="exportOptions">The export options.</param>
	/// <param name="stream">The stream.</param>
	/// <param name="tolerance">The tolerance.</param>
	/// <returns>Always <c>false</c>.</returns>
	protected override bool TryRasterizePage(Image image, ImageOptionsBase exportOptions, Stream stream, ToleranceValue tolerance)
	{
		// The cast throws if the options are not DwgOptions; this exporter is typed for DwgOptions
		// only.
		DwgOptions dwgOptions = (DwgOptions)exportOptions;

		//exporting
		ShapeExporter shapeExporter = new ShapeExporter(true, false, 8, true, exportOptions.ShouldExportLayers());
		EntryBundle[] entries = shapeExporter.ProcessAndCollect(tolerance);
		HatchMeshBuilder meshBuilder = new HatchMeshBuilder(1F, false);
		ICadDocument[] shapes = meshBuilder.BuildFillEntities(entries, dwgOptions.OriginPosition);

		DwgImage dwgImage = new LayerSynchronizer().CreateDwgImage(shapes, image, tolerance, dwgOptions);
		SaveToDwg(dwgImage, stream, dwgOptions);

		// The page is already written to the stream, so false is returned here.
		return false;
	}

	/// <summary>
	/// Saves the specified image to the specified stream with the specified size using the specified options.
	/// </summary>
	/// <param name="image">The image to save.</param>
	/// <param name="stream">The stream to save the image to.</param>
	/// <param name="options">The options to use while exporting.</param>
	/// <param name="exportArea">The area of the image to export.</param>
	public override void Export(Image image, Stream stream, ImageOptionsBase options, Rectangle exportArea)
	{
		// A CAD image in Convert mode, with a header version in the allowed list, is written
		// straight to DWG. Every other case goes through rasterizing.
		if (image is EldeTix eldeTix && options is DwgOptions dwgOptions && dwgOptions.OutputMode == CadOutputMode.Convert)
		{
			if (allowedAcadVersions.Contains(eldeTix.Header.AcadVersion))
			{
				SaveToDwg(eldeTix, stream, dwgOptions);
				return;
			}
		}
		base.Export(image, stream, options, exportArea);
	}

	/// <summary>
	/// Calculates the page size in inches.
	/// </summary>
	/// <param name="pageSizingOptions">The page sizing options.</param>
	/// <param name="image">The image to export.</param>
	/// <param name="imageExportOptions">The image export options.</param>
	/// <param name="exportOptions">The export options.</param>
	/// <param name="pageIndex">Index of the page.</param>
	/// <param name="eldeTixHelper">The rasterizer.</param>
	/// <param name="currentLayoutPageSize">Current layout page size</param>
	/// <returns>Size in inches</returns>
	public override SizeF CalculateSize(PageSizingOptions pageSizingOptions, Image image, CadRasterizationOptions imageExportOptions, ImageOptionsBase exportOptions, int pageIndex, IRasterizer eldeTixHelper, SizeF currentLayoutPageSize)
	{
		// Unset page sizes become 0 here. The fields are then overwritten at the end, so this
		// value only matters when it is assigned as the layout page size.
		SizeF resultSizeInInches = new SizeF(
			(float)(pageSizingOptions.Width ?? 0),
			(float)(pageSizingOptions.Height ?? 0),
			(float)(pageSizingOptions.Depth ?? 0));
		double height = 0.0, width = 0.0, depth = 0.0;
		UnitType sourceUnitType = image.UnitType;
		if (sourceUnitType == UnitType.Unitless)
		{
			sourceUnitType = image.UnitlessDefaultUnitType;
		}

		UnitType outputUnitType = pageSizingOptions.OverrideSourceUnitType ?? UnitType.Unitless;

		// The names do not match the contents: resultWidthInPixels holds the height and
		// resultHeightInPixels holds the width. The final assignments swap them back, so Height
		// gets height and Width gets width. Keep both sides in step when editing.
		double resultWidthInPixels = width;
		double resultHeightInPixels = height;
		double resultDepthInPixels = height;
		// A null dimension compares as not equal to 0, so an unset size still counts as set for
		// this test.
		if ((pageSizingOptions.Height != 0 && pageSizingOptions.Width != 0) || imageExportOptions.LayoutPageSizes.Count != 0)
		{
			imageExportOptions.PageSize = resultSizeInInches;
		}

		// Comparing a null dimension with > gives false, so an explicit size needs both width and
		// height to be positive.
		if (pageSizingOptions.Width > 0 && pageSizingOptions.Height > 0)
		{
			height = pageSizingOptions.Height ?? 1;
			width = pageSizingOptions.Width ?? 1;
			depth = pageSizingOptions.Depth ?? 1;

			if (outputUnitType != UnitType.Unitless)
			{
				double ratio = UnitConverter4.GetConversionFactor(outputUnitType, UnitType.Inch);

				resultWidthInPixels = height * ratio;
				resultHeightInPixels = width * ratio;
				resultDepthInPixels = depth * ratio;
			}
			else
			{
				resultWidthInPixels = height;
				resultHeightInPixels = width;
				resultDepthInPixels = depth;
			}
		}
		else
		{
			Vector3D2 minMaxInfo = eldeTixHelper.CalculateMinMax(pageIndex, exportOptions);

			height = minMaxInfo.GetY();
			width = minMaxInfo.GetX();
			depth = minMaxInfo.GetZ();

			// An output unit set in the options takes precedence over the source unit. With both
			// unitless, the raw extents are used as inches.
			if (sourceUnitType != UnitType.Unitless || outputUnitType != UnitType.Unitless)
			{
				if (outputUnitType != UnitType.Unitless)
				{
					sourceUnitType = outputUnitType;
				}

				double ratio = UnitConverter4.GetConversionFactor(sourceUnitType, UnitType.Inch);

				resultWidthInPixels = height * ratio;
				resultHeightInPixels = width * ratio;
				resultDepthInPixels = depth * ratio;
			}
		}

		resultSizeInInches.Height = (float)resultWidthInPixels;
		resultSizeInInches.Width = (float)resultHeightInPixels;
		resultSizeInInches.Depth = (float)resultDepthInPixels;

		return resultSizeInInches;
	}

	/// <summary>
	/// Gets the unit type used for the export.
	/// </summary>
	/// <param name="options">The export options.</param>
	/// <returns>
	/// The <see cref="UnitType"/> unit.
	/// </returns>
	public override UnitType GetUnitType(ImageOptionsBase options)
	{
		// Sizes from CalculateSize are always in inches.
		return UnitType.Inch;
	}

	private void SaveToDwg(EldeTix eldeTix, Stream stream, DwgOptions dwgOptions)
	{
		ICloseable dwgFileWriter = EldeTixLoader.Load(stream, new StreamContainer(stream), eldeTix, CodePages.Default, string.Empty);
		dwgFileWriter?.Close();
	}
}
