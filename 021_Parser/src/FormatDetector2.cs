/*
 * Finds a stream's file type in two stages and rewinds to position 0 before each. A stream that
 * opens with the XML declaration bytes is parsed only as far as its DOCTYPE. It is reported as SVG
 * when that name, lowercased, equals a resource string, and as unknown otherwise. Any other stream
 * goes to the SelneNo image probe, whose result is mapped through formatMap; DetectFileType
 * decides the formats the map lacks.
 */
using System;
using System.Collections.Generic;
internal sealed class FormatDetector2 : FileSignatureDetector {
	private readonly System.Collections.Generic.Dictionary<SelneNo.FileFormat, GalnoRas.Parser.Options.FileType> formatMap;
	#region Public methods
	public override GalnoRas.Parser.Options.FileInfo GetFileInfo(System.IO.Stream stream, GalnoRas.Parser.Options.LoadOptions loadOptions) {
		if(stream == null) {
			throw new System.ArgumentNullException(ResourceStrings.azv(844077387));
		} 
		stream.Position = 0;
		// The checks short-circuit, so a mismatch leaves the position just after the first
		// differing byte; the rewinds that follow undo this.
		if(stream.ReadByte() == (int)'<' && stream.ReadByte() == (int)'?' && stream.ReadByte() == (int)'x' && stream.ReadByte() == (int)'m' && stream.ReadByte() == (int)'l') {
			stream.Position = 0;
			System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
			settings.DtdProcessing = System.Xml.DtdProcessing.Parse;
			// DTD parsing is enabled so the DOCTYPE node is reported, but with no resolver,
			// external DTDs and entities are not fetched.
			settings.XmlResolver = null;
			using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(new NonClosingStream(stream, true), settings)) {
				// Reads until a DocumentType node or the end of input, so XML without a DOCTYPE
				// falls through as unknown.
				do {} while (reader.Read() && reader.NodeType != System.Xml.XmlNodeType.DocumentType);
				if(reader.NodeType == System.Xml.XmlNodeType.DocumentType && reader.Name.ToLowerInvariant() == ResourceStrings.azv(844102691)) {
					return new GalnoRas.Parser.Options.FileInfo(GalnoRas.Parser.Options.FileType.SVG, stream.Length, false);
				} 
			} 
			return FileSignatureDetector.UnknownFileInfo;
		} 
		stream.Position = 0;
		// The wrapper keeps the SelneNo probe and the using block from closing the caller's
		// stream.
		using (System.IO.Stream wrapper = new NonClosingStream(stream, true)) {
			SelneNo.FileFormat format = SelneNo.Image.GetFileFormat(StreamHelpers.NormalizeStream(wrapper));
			GalnoRas.Parser.Options.FileType fileType = GalnoRas.Parser.Options.FileType.Unknown;
			if(formatMap.ContainsKey(format)) {
				fileType = formatMap[format];
			} else {
				fileType = DetectFileType(wrapper);
			} 
			return fileType == GalnoRas.Parser.Options.FileType.Unknown ? FileSignatureDetector.UnknownFileInfo : new GalnoRas.Parser.Options.FileInfo(fileType, stream.Length, false);
		}
	}
	#endregion
}
