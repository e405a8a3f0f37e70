/// <summary>
/// Describes DICOM export. Constructing it registers DicomOptions for FileFormat.Dicom. CanExport
/// accepts any image whenever the options are DicomOptions, and CreateInstance returns a new
/// FrameSequenceExporter on each call.
/// </summary>
internal sealed class DicomExporterDescriptor : global::SelneNo.IImageExporterDescriptor, global::SelneNo.IImageDescriptor {
	internal DicomExporterDescriptor() {
		ImageOptionsRegistry.RegisterOptions(StringDecoder.DecodeString(312536041), new global::SelneNo.ImageOptions.DicomOptions(), global::SelneNo.FileFormat.Dicom);
	}

	public global::SelneNo.FileFormat SupportedFormat {
		get {
			return global::SelneNo.FileFormat.Dicom;
		}
	}

	public bool CanExport(SelneNo.Image image, SelneNo.ImageOptionsBase options) {
		return options is global::SelneNo.ImageOptions.DicomOptions;
	}

	public global::SelneNo.IImageExporter CreateInstance() {
		return new FrameSequenceExporter();
	}
}
