/*
 * Parses one fixed-layout PSD image resource into a VersionInfoResource; GetBlockCount returns the
 * fixed value 1057.
 */
using System;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Resources;

internal sealed class VersionInfoResourceLoader : IResourceReader {
	public VersionInfoResourceLoader()
	{

	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetBlockCount() {
		return 1057;
	}

	public ResourceBlock ParseBlock(byte[] data) {
		VersionInfoResource resource = new VersionInfoResource();
		// Layout: big-endian 32-bit version at 0, a flag byte at 4 that is true only when it
		// equals 1, reader name from 5, writer name right after it, then the big-endian file
		// version; each offset adds the sizes of the strings before it.
		resource.Version = BigEndianConverter.ReadUInt32(data, 0L);
		resource.HasRealMergedData = data[4] == 1;
		resource.ReaderName = PsdStringIO.ReadUnicodeStringAt(data, 5);
		resource.WriterName = PsdStringIO.ReadUnicodeStringAt(data, 5 + PsdStringIO.GetUnicodeStringSize(resource.ReaderName));
		resource.FileVersion = BigEndianConverter.ReadUInt32(data, (long)(5 + PsdStringIO.GetUnicodeStringSize(resource.ReaderName) + PsdStringIO.GetUnicodeStringSize(resource.WriterName)));

		return resource;
	}
}
