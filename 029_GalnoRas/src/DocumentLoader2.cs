/*
 * Works out a document's file type from a file stream's extension, then refines it from the
 * content. An AI file that passes a structure check becomes PDF. An XML file becomes Excel 2003
 * XML or plain text. An MSG file takes whatever mail format is found in its content. It returns
 * the extension type paired with the refined type; streams that are not files, and extensions that
 * map to Unknown, go to the inner loader instead.
 */
using System;
using System.IO;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Logging;

internal sealed class DocumentLoader2 : ResourceLoaderBase
{
    private readonly ILogger logger;

    public DocumentLoader2(IDocumentFactory inner, ILogger logger)
      : base(inner)
    {
        this.logger = logger;
    }

    public override FileTypePair CreateDocument(Func<Stream> streamFactory, Func<GalnoRas.Viewer.Options.LoadOptions> loadOptionsFactory)
    {
        // Only a FileStream has a file name to take the extension from.
        if (streamFactory() is FileStream sourceFile)
        {
            this.logger.Trace(StringTable.Get(678695721));
            var extension = Path.GetExtension(sourceFile.Name);
            var fileType = FileType.FromExtension(extension);
            var fromExtension = fileType;
            if (fileType != FileType.Unknown)
            {
                if (fileType == FileType.AI && FileTypeDetector.TryValidateStructure((Stream)sourceFile, this.logger))
                    fileType = FileType.PDF;
                else if (fileType == FileType.XML)
                {
                    if (FileTypeDetector.TryValidateHeader(sourceFile, this.logger))
                    {
                        fileType = FileType.Excel2003XML;
                    }
                    else
                    {
                        // Reads the whole file as text, then restores the saved position so that
                        // later reads start where they would have. The reader is not disposed,
                        // because disposing it would close the file stream.
                        var position = sourceFile.Position;
                        var end = new StreamReader((Stream)sourceFile).ReadToEnd();
                        sourceFile.Position = position;
                        var sourceString = end;
                        NodeList nodes = TagSupport.Parse(sourceString, 0, TagSupport.TagRules.NoFlags, RuleCollection.Empty);
                        // A parse that yields one NamedTextNode is treated as plain text rather
                        // than XML, and a warning is logged.
                        if (nodes.Count == 1 && nodes[1] is NamedTextNode)
                        {
                            fileType = FileType.TXT;
                            this.logger.Warning(StringTable.Get(678695681));
                        }
                    }
                }
                if (fileType == FileType.MSG)
                {
                    var fileTypeOrUnknown = FileTypeDetector.DetectMailFormat((Stream)sourceFile, this.logger);
                    // Unknown means the mail check found nothing, so the extension-based MSG type
                    // is kept.
                    if (fileTypeOrUnknown != FileType.Unknown)
                        fileType = fileTypeOrUnknown;
                }
                this.logger.Trace(StringTable.Get(678695770) + fileType.FileFormat + StringTable.Get(678439653));
                return new FileTypePair(fromExtension, fileType);
            }
            this.logger.Warning(StringTable.Get(678695602) + fileType.FileFormat + StringTable.Get(678439653));
        }
        return this.LoadInner(streamFactory, loadOptionsFactory);
    }
}
