/// <summary>
/// Detects spreadsheet-family formats by probing the stream with CellsFormatProbe.cdb and
/// translating the Aspose.Cells format it reports into the parser's FileType through the
/// formatTypes table. The constructor also fills the inherited FileTypesByName and
/// FileTypesByExtension tables with resource-string keys. Detection returns a FileInfo holding the
/// mapped type, the stream length and the encryption flag, or the base class's UnknownFileInfo for
/// formats outside the table.
/// </summary>
internal sealed class SpreadsheetFormatDetector : FileSignatureDetector
{
	public SpreadsheetFormatDetector()
	{
		// The name keys map to seven types, and several names may share one type, as two keys here
		// both map to XLSX.
		FileTypesByName[ResourceStrings.azv(844071233)] = GalnoRas.Parser.Options.FileType.XLS;
		FileTypesByName[ResourceStrings.azv(844071270)] = GalnoRas.Parser.Options.FileType.XLSX;
		FileTypesByName[ResourceStrings.azv(844071200)] = GalnoRas.Parser.Options.FileType.XLSX;
		FileTypesByName[ResourceStrings.azv(844071400)] = GalnoRas.Parser.Options.FileType.XLSB;
		FileTypesByName[ResourceStrings.azv(844071340)] = GalnoRas.Parser.Options.FileType.ODS;
		FileTypesByName[ResourceStrings.azv(844071035)] = GalnoRas.Parser.Options.FileType.NUMBERS;
		FileTypesByName[ResourceStrings.azv(844071609)] = GalnoRas.Parser.Options.FileType.CSV;
		// The extension keys cover more variants than the name table, including template and
		// macro-enabled types such as XLSM, XLTM and XLAM.
		FileTypesByExtension[ResourceStrings.azv(844070926)] = GalnoRas.Parser.Options.FileType.XLS;
		FileTypesByExtension[ResourceStrings.azv(844070963)] = GalnoRas.Parser.Options.FileType.XLSX;
		FileTypesByExtension[ResourceStrings.azv(844070951)] = GalnoRas.Parser.Options.FileType.XLSB;
		FileTypesByExtension[ResourceStrings.azv(844070955)] = GalnoRas.Parser.Options.FileType.ODS;
		FileTypesByExtension[ResourceStrings.azv(844071132)] = GalnoRas.Parser.Options.FileType.OTS;
		FileTypesByExtension[ResourceStrings.azv(844071105)] = GalnoRas.Parser.Options.FileType.XLSM;
		FileTypesByExtension[ResourceStrings.azv(844071157)] = GalnoRas.Parser.Options.FileType.XLAM;
		FileTypesByExtension[ResourceStrings.azv(844071161)] = GalnoRas.Parser.Options.FileType.XLA;
		FileTypesByExtension[ResourceStrings.azv(844071138)] = GalnoRas.Parser.Options.FileType.XLT;
		FileTypesByExtension[ResourceStrings.azv(844071063)] = GalnoRas.Parser.Options.FileType.XLTX;
		FileTypesByExtension[ResourceStrings.azv(844071067)] = GalnoRas.Parser.Options.FileType.XLTM;
		FileTypesByExtension[ResourceStrings.azv(844071055)] = GalnoRas.Parser.Options.FileType.NUMBERS;
		FileTypesByExtension[ResourceStrings.azv(844071598)] = GalnoRas.Parser.Options.FileType.CSV;
		// Keyed by numeric Aspose.Cells.FileFormatType values. Several values can map to one
		// FileType: both 22 and 5 give XLS, and both 6 and 46 give XLSX.
		this.formatTypes = new global::System.Collections.Generic.Dictionary<Aspose.Cells.FileFormatType, GalnoRas.Parser.Options.FileType>();
		this.formatTypes[(Aspose.Cells.FileFormatType)22] = GalnoRas.Parser.Options.FileType.XLS;
		this.formatTypes[(Aspose.Cells.FileFormatType)5] = GalnoRas.Parser.Options.FileType.XLS;
		this.formatTypes[(Aspose.Cells.FileFormatType)52] = GalnoRas.Parser.Options.FileType.XLT;
		this.formatTypes[(Aspose.Cells.FileFormatType)6] = GalnoRas.Parser.Options.FileType.XLSX;
		this.formatTypes[(Aspose.Cells.FileFormatType)10] = GalnoRas.Parser.Options.FileType.XLAM;
		this.formatTypes[(Aspose.Cells.FileFormatType)16] = GalnoRas.Parser.Options.FileType.XLSB;
		this.formatTypes[(Aspose.Cells.FileFormatType)7] = GalnoRas.Parser.Options.FileType.XLSM;
		this.formatTypes[(Aspose.Cells.FileFormatType)8] = GalnoRas.Parser.Options.FileType.XLTX;
		this.formatTypes[(Aspose.Cells.FileFormatType)9] = GalnoRas.Parser.Options.FileType.XLTM;
		this.formatTypes[(Aspose.Cells.FileFormatType)46] = GalnoRas.Parser.Options.FileType.XLSX;
		this.formatTypes[(Aspose.Cells.FileFormatType)14] = GalnoRas.Parser.Options.FileType.ODS;
		this.formatTypes[(Aspose.Cells.FileFormatType)55] = GalnoRas.Parser.Options.FileType.OTS;
		this.formatTypes[(Aspose.Cells.FileFormatType)56] = GalnoRas.Parser.Options.FileType.NUMBERS;
		// The probe may also report presentation and word-processing formats. These are mapped as
		// well, so such files come back with their own FileType rather than as unknown.
		this.formatTypes[(Aspose.Cells.FileFormatType)26] = GalnoRas.Parser.Options.FileType.PPTX;
		this.formatTypes[(Aspose.Cells.FileFormatType)41] = GalnoRas.Parser.Options.FileType.PPTM;
		this.formatTypes[(Aspose.Cells.FileFormatType)44] = GalnoRas.Parser.Options.FileType.PPSX;
		this.formatTypes[(Aspose.Cells.FileFormatType)45] = GalnoRas.Parser.Options.FileType.PPSM;
		this.formatTypes[(Aspose.Cells.FileFormatType)42] = GalnoRas.Parser.Options.FileType.POTX;
		this.formatTypes[(Aspose.Cells.FileFormatType)43] = GalnoRas.Parser.Options.FileType.POTM;
		this.formatTypes[(Aspose.Cells.FileFormatType)27] = GalnoRas.Parser.Options.FileType.DOCX;
		this.formatTypes[(Aspose.Cells.FileFormatType)38] = GalnoRas.Parser.Options.FileType.DOCM;
		this.formatTypes[(Aspose.Cells.FileFormatType)39] = GalnoRas.Parser.Options.FileType.DOTX;
		this.formatTypes[(Aspose.Cells.FileFormatType)40] = GalnoRas.Parser.Options.FileType.DOTM;
	}
	public override GalnoRas.Parser.Options.FileInfo GetFileInfo(global::System.IO.Stream inputStream, GalnoRas.Parser.Options.LoadOptions parameters)
	{
		if (inputStream == null)
		{
			throw new global::System.ArgumentNullException(ResourceStrings.azv(844071100));
		}
		Aspose.Cells.FileFormatInfo fileFormatInfo = null;
		try
		{
			// Probe errors other than InvalidPasswordException reach the caller unchanged.
			fileFormatInfo = CellsFormatProbe.cdb(inputStream, parameters);
		}
		catch (GalnoRas.Parser.Exceptions.InvalidPasswordException)
		{
			// If a password was supplied and still rejected, the failure is passed on. Without
			// one, the file is reported as encrypted with no type.
			if (parameters != null && !string.IsNullOrEmpty(parameters.Password))
			{
				throw;
			}
			// The third argument is the encrypted flag, as with IsEncrypted below, and the
			// FileType is left null.
			return new GalnoRas.Parser.Options.FileInfo(null, inputStream.Length, true);
		}
		// Any reported format missing from the table, spreadsheet or not, yields UnknownFileInfo
		// even though the probe succeeded.
		if (this.formatTypes.ContainsKey(fileFormatInfo.FileFormatType))
		{
			return new GalnoRas.Parser.Options.FileInfo(this.formatTypes[fileFormatInfo.FileFormatType], inputStream.Length, fileFormatInfo.IsEncrypted);
		}
		return FileSignatureDetector.UnknownFileInfo;
	}
	private readonly global::System.Collections.Generic.Dictionary<Aspose.Cells.FileFormatType, GalnoRas.Parser.Options.FileType> formatTypes;
}
