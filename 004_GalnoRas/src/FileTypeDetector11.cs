/*
 * Detects a file's type from its extension when the stream is a FileStream, then refines some
 * results by checking the content. An AI file that is really a PDF becomes PDF, XML that is Excel
 * 2003 XML becomes Excel2003XML, and MSG takes the detected email format. In all other cases
 * detection falls back to the base class.
 */
using GalnoRas.Viewer;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using System;
using System.IO;

#nullable disable
internal sealed class FileTypeDetector11 : FileTypeDetectorBase
{
  private readonly ILogger logger;

  public FileTypeDetector11(IViewerFactory viewerFactory, ILogger logger)
    : base(viewerFactory)
  {
    this.logger = logger;
  }

  public override FileTypeDetection DetectFileType(
    Func<Stream> getFileStream,
    Func<LoadOptions> getLoadOptions)
  {
    // Only a FileStream has a name, so other streams go straight to the base detection.
    FileStream fileStream = getFileStream() as FileStream;
    if (fileStream != null)
    {
      this.logger.Trace("Detecting file type by extension.");
      FileType fromExtension = FileType.FromExtension(Path.GetExtension(fileStream.Name));
      // The type taken from the extension is kept apart from the refined one, and the result
      // carries both.
      FileType fileType = fromExtension;
      if (fromExtension != FileType.Unknown)
      {
        if (fromExtension == FileType.AI && FileTypeDetector3.IsPdf((Stream) fileStream, this.logger))
        {
          fromExtension = FileType.PDF;
        }
        else
        {
          if (fromExtension == FileType.XML && FileTypeDetector3.IsExcel2003Xml((Stream) fileStream, this.logger))
            fromExtension = FileType.Excel2003XML;
        }
        // If the content check gives Unknown, the MSG type taken from the extension is kept.
        if (fromExtension == FileType.MSG)
        {
          FileType fileTypeFromMessageBody = FileTypeDetector3.DetectEmailFormat((Stream) fileStream, this.logger);
          if (fileTypeFromMessageBody != FileType.Unknown)
            fromExtension = fileTypeFromMessageBody;
        }
        this.logger.Trace("File type detected successfully: " + fromExtension.FileFormat + ".");
        return new FileTypeDetection(fileType, fromExtension);
      }
      // An unknown extension is logged and detection continues with the base class.
      this.logger.Warning("Unable to detect file type by extension: " + fromExtension.FileFormat + ".");
    }
    return this.avzf(getFileStream, getLoadOptions);
  }
}
