/*
 * Lists which CAD formats can be saved as DWF, DXF or IFC, built by PairFileTypes from the CAD
 * types CadConverter2 can load. Writing page by page always throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class CadToCadConverter : ConversionJob
{
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CadConverter2.CanLoad, new FileType[]
	{
		CadFileType.Dwf,
		CadFileType.Dxf,
		CadFileType.Ifc
	});
	protected override void WriteOutputPage(IConvertibleDocument document, System.IO.Stream outputStream, int pageNumber, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
	{
		throw new NotSupportedException("Saving cad to cad by page is not supported");
	}
}
