/*
 * Reports the Dxf format and builds a DxfRootPackage only when the format detected from the stream
 * is one of twelve listed values; any other value yields null.
 */
using System;
using System.IO;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Cad;
using GalnoRas.Metadata.Options;

#nullable disable
internal sealed class DxfPackageLoader : MetadataPackageLoader
{
  internal override FileFormat GetFileFormat() => FileFormat.Dxf;

  protected override RootMetadataPackage LoadPackage(Stream stream, LoadOptions loadOptions)
  {
    long cadFormat = (long) ZenviNor.Image.GetFileFormat(stream);
    // Detection runs before this try, so its exceptions propagate. A failure while building the
    // package is printed to the console and turned into null.
    try
    {
      switch (cadFormat)
      {
        case 65562:
        case 65563:
        case 65564:
        case 65571:
        case 65572:
        case 65573:
        case 65574:
        case 65575:
        case 65576:
        case 65577:
        case 65578:
        case 65579:
          return new DxfRootPackage(stream);
        default:
          return null;
      }
    }
    catch (Exception ex)
    {
      Console.WriteLine(ex);
      return null;
    }
  }
}
