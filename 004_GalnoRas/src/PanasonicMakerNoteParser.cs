/*
 * Detects a Panasonic maker note by its header and records which header kind matched, then parses
 * it as a TIFF directory. GetHasMakerNote must succeed before CreateMakerNotePackage, which throws
 * while no header kind is recorded. Detection reads from the start of the stream. Parsing starts
 * the TIFF reader at the stream's position at that moment.
 */
using System;
using GalnoRas.Metadata.Standards.Exif.MakerNote;
using System.IO;
internal sealed class PanasonicMakerNoteParser : MakerNoteReaderBase {
	protected override MakerNotePackage CreateMakerNotePackage() {
		if (!(headerKind!=null)) throw new InvalidOperationException("Unknown header type");
		long offset = GetStream().Position;
		TiffReader reader = new TiffReader(GetStream(), offset, GetByteOrder());
		IfdDirectory directory = reader.GetDirectory(0);
		TiffTag2[] entries = ReadEntries(directory.xze(), reader);
		return new PanasonicMakerNotePackage(reader.GetDirectories().bzbt(entries));
	}
	/// <summary>
	/// The Panasonic header is tested first, and MKED only when it fails. An exception in either
	/// test makes the method return false.
	/// </summary>
	public override bool GetHasMakerNote() {
		bool isPanasonic=false;
		bool isMked=false;
		try {
			isPanasonic = IsPanasonicHeader();
			if(!isPanasonic) {
				bool mked = IsMkedHeader();
				isMked = mked;
			}
		}
		catch {
			return false;
		}
		if(isPanasonic)
			headerKind = 1;
		if(isMked)
			headerKind = 2;
		return headerKind!=null;
	}
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int? headerKind;
	private bool IsPanasonicHeader() {
		return HasHeader("Panasonic\0\0\0");
	}
	private bool IsMkedHeader() {
		return HasHeader("MKED");
	}
	/// <summary>
	/// The stream is rewound first, so each test compares the opening characters. Data shorter than
	/// the header returns false. Otherwise the read text must equal the header, ignoring case. The
	/// Panasonic header is "Panasonic" plus three NUL characters, twelve characters in all.
	/// </summary>
	private bool HasHeader(string header) {
		Guard.ThrowIfNull(header, "header");
		GetStream().Seek(0, SeekOrigin.Begin);
		if(GetRawData().Length<header.Length)
			return false;
		if(string.Equals(GetReader().arhc(GetStream(), header.Length), header, StringComparison.OrdinalIgnoreCase))
			return true;
		return false;
	}
}
