/// <summary>
/// Describes the file type.
/// </summary>
internal enum DocumentFormat : long
{
    /// <summary>
    /// The undefined.
    /// </summary>
    Undefined = -1,
    /// <summary>
    /// Word 97-2003 Document.
    /// </summary>
    Doc,
    /// <summary>
    /// Word 2007 Macro-enabled Document.
    /// </summary>
    Docm,
    /// <summary>
    /// Word 2007 Document.
    /// </summary>
    Docx,
    /// <summary>
    /// Word 97-2003 Template.
    /// </summary>
    Dot,
    /// <summary>
    /// Word 2007 Macro-enabled Template.
    /// </summary>
    Dotm,
    /// <summary>
    /// Word 2007 Template.
    /// </summary>
    Dotx,
    /// <summary>
    /// Rich Text Format.
    /// </summary>
    Rtf,
    /// <summary>
    /// OpenDocument Text.
    /// </summary>
    Odt,
    /// <summary>
    /// OpenDocument Text Template.
    /// </summary>
    Ott,
    /// <summary>
    /// HTML File.
    /// </summary>
    Html,
    /// <summary>
    /// HTML MIME File.
    /// </summary>
    Mht,
    /// <summary>
    /// Text File.
    /// </summary>
    Txt,
    /// <summary>
    /// CSV File.
    /// </summary>
    Csv,
    /// <summary>
    /// GARVIRA File.
    /// </summary>
    Garvira,
    /// <summary>
    /// MS PowerPoint 97-2003 Presentation.
    /// </summary>
    Ppt,
    /// <summary>
    /// MS PowerPoint 97-2003 Show.
    /// </summary>
    Pps,
    /// <summary>
    /// MS PowerPoint 2007 Presentation.
    /// </summary>
    Pptx,
    /// <summary>
    /// MS PowerPoint 2007/2010 Show.
    /// </summary>
    Ppsx,
    /// <summary>
    /// OpenDocument Presentation.
    /// </summary>
    Odp,
    /// <summary>
    /// OpenDocument Presentation Template.
    /// </summary>
    Otp,
    /// <summary>
    /// PowerPoint Macro-enabled Presentation.
    /// </summary>
    Pptm,
    /// <summary>
    /// PowerPoint Macro-enabled Show.
    /// </summary>
    Ppsm,
    /// <summary>
    /// MS Excel 97-2003 Workbook.
    /// </summary>
    Xls,
    /// <summary>
    /// MS Excel 2007 Workbook.
    /// </summary>
    Xlsx,
    /// <summary>
    /// MS Excel 2007 Macro-Enabled Workbook.
    /// </summary>
    Xlsm,
    /// <summary>
    /// MS Excel 2007 Binary Workbook.
    /// </summary>
    Xlsb,
    /// <summary>
    /// MS Excel 2007 Macro-Enabled Template.
    /// </summary>
    Xltm,
    /// <summary>
    /// MS Excel 2007 Template.
    /// </summary>
    Xltx,
    /// <summary>
    /// MS Excel 97-2003 Template.
    /// </summary>
    Xlt,
    /// <summary>
    /// OpenDocument Spreadsheet.
    /// </summary>
    Ods,
    /// <summary>
    /// MS Excel 2007 Add-In.
    /// </summary>
    Xlam,
    /// <summary>
    /// Portable Document Format.
    /// </summary>
    Pdf,
    /// <summary>
    /// Electronic Publication.
    /// </summary>
    Epub,
    /// <summary>
    /// XML Paper Specification (XPS).
    /// </summary>
    Xps,
    /// <summary>
    /// PostScript.
    /// </summary>
    Ps,
    /// <summary>
    /// TeX File.
    /// </summary>
    Tex,
    /// <summary>
    /// Visio 2003 Drawing.
    /// </summary>
    Vsd,
    /// <summary>
    /// Visio 2013 Drawing (*.vsdx).
    /// </summary>
    Vsdx,
    /// <summary>
    /// Visio 2013 Macro-enabled Drawing.
    /// </summary>
    Vsdm,
    /// <summary>
    /// Visio 2013 Stencil.
    /// </summary>
    Vssx,
    /// <summary>
    /// Visio 2013 Macro-enabled Stencil.
    /// </summary>
    Vssm,
    /// <summary>
    /// Visio 2003 XML Template.
    /// </summary>
    Vtx,
    /// <summary>
    /// Visio 2013 Macro-enabled Template.
    /// </summary>
    Vstm,
    /// <summary>
    /// Visio 2003 XML Drawing.
    /// </summary>
    Vdx,
    /// <summary>
    /// Visio 2013 Template.
    /// </summary>
    Vstx,
    /// <summary>
    /// Visio 2003 XML Stencil.
    /// </summary>
    Vsx,
    /// <summary>
    /// MS OneNote.
    /// </summary>
    One,
    /// <summary>
    /// Microsoft Windows Bitmap.
    /// </summary>
    Bmp,
    /// <summary>
    /// Portable Network Graphics.
    /// </summary>
    Png,
    /// <summary>
    /// Graphics Interchange Format.
    /// </summary>
    Gif,
    /// <summary>
    /// Tagged Image File Format.
    /// </summary>
    Tif,
    /// <summary>
    /// Tagged Image File Format.
    /// </summary>
    Tiff,
    /// <summary>
    /// JPEG Interchange Format.
    /// </summary>
    Jpg,
    /// <summary>
    /// JPEG Interchange Format.
    /// </summary>
    Jpeg,
    /// <summary>
    /// Scalable Vector Graphics.
    /// </summary>
    Svg, 
    /// <summary>
    /// Compressed SVG files.
    /// </summary>
    Svgz,
    /// <summary>
    /// Enhanced Metafile.
    /// </summary>
    Emf,
    /// <summary>
    /// Compressed Enhanced Metafile.
    /// </summary>
    Emz,
    /// <summary>
    /// ZIP archive.
    /// </summary>
    Zip,
    /// <summary>
    /// GZIP archive.
    /// </summary>
    Gz,
    /// <summary>
    /// 7-ZIP archive.
    /// </summary>
    SevenZ,
    /// <summary>
    /// TAR archive.
    /// </summary>
    Tar,
    /// <summary>
    /// RAR archive.
    /// </summary>
    Rar,
    /// <summary>
    /// BZIP2 archive.
    /// </summary>
    Bz2,
    /// <summary>
    /// Wave audio File.
    /// </summary>
    Wav,
    /// <summary>
    /// MP3 audio file.
    /// </summary>
    Mp3
}
