/*
 * Loads CAD documents of the listed types. It makes sure a CadLoadOptions object is present, adds
 * the configured font directories to it, and passes the options to a CadDocumentLoader.
 */
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;
using System.Collections.Generic;

#nullable disable
internal sealed partial class CadConverter2 : LoaderBase
{
  public static readonly IEnumerable<FileType> CanLoad = (IEnumerable<FileType>) new CadFileType[11]
  {
    CadFileType.Dxf,
    CadFileType.Dwg,
    CadFileType.Dgn,
    CadFileType.Dwf,
    CadFileType.Stl,
    CadFileType.Ifc,
    CadFileType.Plt,
    CadFileType.Igs,
    CadFileType.Dwt,
    CadFileType.Dwfx,
    CadFileType.Cf2
  };

  public override IConvertibleDocument LoadDocument(ConversionLoader asyncContext)
  {
    CadLoadOptions options = asyncContext.GetLoadOptions() as CadLoadOptions;
    // Options that are missing, or that are not CAD options, are replaced with defaults.
    if (options == null)
      options = new CadLoadOptions();
    // The converter settings' font directories are copied into the options before they are
    // attached to the context.
    options.SetLayoutNameList(this.bfwk().FontDirectories);
    return (IConvertibleDocument) new CadDocumentLoader(asyncContext.WithLoadOptions((LoadOptions) options));
  }

  public static CadConverter2 Create(ConverterSettings globalSettings) => new CadConverter2(globalSettings);
}
