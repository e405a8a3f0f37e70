/// <summary>
/// Reads a CDR version record. The 16-bit version is stored on the loader, the record and the
/// document, and is passed to the loader's object factory.
/// </summary>
internal sealed class CdrVersionRecordHandler : CdrObjectReader {
	protected override void ReadObjectBody(ChunkStreamReader reader, CdrImageLoader loader, SelneNo.FileFormats.Cdr.Objects.CdrObject cdrObject, int size) {
		SelneNo.FileFormats.Cdr.Objects.CdrVersion version = cdrObject as SelneNo.FileFormats.Cdr.Objects.CdrVersion;
		// Objects that aren't CdrVersion are left untouched.
		if (version == null) {
			return;
		}

		loader.Version = reader.ReadInt16();
		// Versions below 600 use 16-bit precision and later ones 32-bit; for example, 550 gives
		// 16.
		loader.Precision = loader.Version < 600 ? 16 : 32;
		version.Version = loader.Version;
		loader.CdrDocument.Version = loader.Version;
		loader.GetObjectFactory().bplm(loader.Version);
	}
}
