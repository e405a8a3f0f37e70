/*
 * Saves a loaded document as Z-compressed output. Its content is extracted into memory, rewound,
 * and passed to a Z archive that writes to the output stream. CanSaveTo pairs the loadable
 * compression types with Z as the target.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalnoRas.Conversion.FileTypes;

internal sealed class ZipArchiveConverter3 : ConverterBase2
{
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionLoader2.CanLoad, new FileType[1] { CompressionFileType.Z });

	protected override void SaveTo(IConvertibleDocument A_0, Stream A_1, CancellationToken A_2 = default(CancellationToken))
	{
		ZstandardDocument obj = (ZstandardDocument)A_0;
		using (Aspose.Zip.Z.ZArchive val = LoaderFactory2.CreateZArchive())
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				obj.brsy().Extract(memoryStream);
				// The buffer is rewound so the archive reads it from the start, not from where the
				// extraction stopped writing.
				memoryStream.Position = 0L;
				val.SetSource(memoryStream);
				val.Save(A_1, null);
			}
		}
	}
}
