/*
 * Loads diagram files into convertible documents; CanLoad lists the eleven accepted diagram
 * formats. LoadDocument keeps the loader's options when they are DiagramLoadOptions and otherwise
 * uses a new default instance. It then hands the loader, reconfigured with those options, and the
 * font directories from the converter settings to DiagramDocumentInfoLoader.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;

using V = GalnoRas.Conversion.FileTypes.DiagramFileType;

/// <exclude />
internal sealed partial class DiagramLoader2 : LoaderBase
{
	/// <summary>
	/// Diagram formats.
	/// </summary>
	public static readonly IEnumerable<FileType> CanLoad = new[] { V.Vsd, V.Vsdx, V.Vst, V.Vsx, V.Vtx, V.Vdw, V.Vdx, V.Vstx, V.Vstm, V.Vsdm, V.Vssm };

	public override IConvertibleDocument LoadDocument(ConversionLoader loader)
	{
		DiagramLoadOptions loadOptions = loader.GetLoadOptions() as DiagramLoadOptions ?? new DiagramLoadOptions();
		return new DiagramDocumentInfoLoader(
			loader.WithLoadOptions(loadOptions),
			this.GetConverterSettings().FontDirectories);
	}

	public static DiagramLoader2 Create(GalnoRas.Conversion.ConverterSettings settings)
	{
		return new DiagramLoader2(settings);
	}
}
