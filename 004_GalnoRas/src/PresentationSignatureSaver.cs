/*
 * Saves a presentation held by a signature operation back into that operation's input stream. Both
 * shorter overloads delegate to the three-argument ExportToStream. Something is written only when
 * the operation is a PresentationSignatureHandler2 with pending changes; otherwise the cast result
 * is returned unchanged.
 */
using System;
using System.IO;
using Aspose.Slides;
using Aspose.Slides.Export;

internal sealed class PresentationSignatureSaver : TypeCache<PresentationSignatureSaver>, IDocumentReader
{
    public object ExportToStream(Stream stream, SignatureOperation operation) {
      return this.ExportToStream(stream, operation, (object) false);
    }

    
    public object ExportToImage(SignatureOperation operation) {
      return this.ExportToStream(null, operation, (object) false);
    }

    
    public object ExportToStream(Stream stream, SignatureOperation operation, object obj) {
      PresentationSignatureHandler2 handler = operation as PresentationSignatureHandler2;
      if (handler != null && handler.HasPendingChanges()) {
        Exception error = null;
        try {
          handler.LogSaveStart();
          Presentation presentationWrapper = handler.Presentation();
          // Pptx is the fallback when no load options are available; otherwise the format follows
          // the source format.
          SaveFormat format = SaveFormat.Pptx;
          SignatureDocument processInput = handler.GetProcessInput();
          GalnoRas.Signature.Options.LoadOptions loadOptions = processInput == null ? null : processInput.GetLoadOptions();
          if (loadOptions != null) {
            format = GalnoRas.Signature.Options.PresentationSaveOptions.FromSourceFormat(loadOptions.GetResourceContext());
          }
          // Saving to memory first means the input stream is overwritten only after Save has
          // succeeded.
          using (MemoryStream memoryStream = new MemoryStream()) {
            presentationWrapper.Save(memoryStream, format);
            handler.GetProcessInput().Rewind();
            Stream output = handler.GetProcessInput().ReadSeekableStream();
            StreamHelper.Copy(memoryStream, output);
            // Progress reports the size of the saved bytes.
            operation.GetProgressTracker().SetProcessedSize(memoryStream.Length);
          }
        } catch (Exception ex) {
          // The error is kept so that the finally block can log the outcome; on success it stays
          // null.
          error = ex;
          throw;
        } finally {
          handler.LogSaveResult(error);
        }
      }
      return handler;
    }
}
