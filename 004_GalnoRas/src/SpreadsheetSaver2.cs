/*
 * Saves a workbook held by a signature operation. ExportToImage acts only when the operation is a
 * WorkbookHandler: it resolves the save format, applies the password, switches to compatible
 * 128-bit encryption for the Excel 97-2003 format when the workbook is encrypted with a non-empty
 * password, then opens an output stream named with that format's extension. It then hands off to
 * the three-argument ExportToStream, which saves in the resolved format, records the stream length
 * as document size, and logs start and result around the save.
 */
using System;
using System.IO;
using GalnoRas.Signature.Options;

/// <summary>
/// Saves the <see cref="Aspose.Cells.Workbook"/> of a signature operation.
/// </summary>
internal sealed class SpreadsheetSaver2 : TypeCache<SpreadsheetSaver2>, IDocumentReader
{
    #region IDocumentReader Members

    /// <summary>
    /// Saves the document.
    /// </summary>
    public object ExportToStream(Stream stream, SignatureOperation saveContext)
    {
        return this.ExportToStream(stream, saveContext, false);
    }


    /// <summary>
    /// Saves the document.
    /// </summary>
    public object ExportToImage(SignatureOperation saveContext)
    {
        object result = null;
        // Any other operation type yields null without saving.
        if (saveContext is WorkbookHandler editorSaveContext)
        {
            Aspose.Cells.SaveFormat saveFormat = SpreadsheetSaveOptions.ResolveSaveFormat(editorSaveContext.GetLoadOptions(), editorSaveContext.GetSaveOptions());
            // The password is assigned before the encryption check, which reads it back.
            editorSaveContext.Workbook().Settings.Password = SignatureOptionsMapper.GetPassword(editorSaveContext);
            if (saveFormat == Aspose.Cells.SaveFormat.Excel97To2003)
            {
                if (editorSaveContext.Workbook().Settings.IsEncrypted &&
                    !string.IsNullOrEmpty(editorSaveContext.Workbook().Settings.Password))
                {
                    editorSaveContext.Workbook().SetEncryptionOptions(Aspose.Cells.EncryptionType.Compatible, 128);
                }
            }

            string newExtension =
                SpreadsheetSaveOptions.ToFileExtension(saveFormat);

            var saveStream = editorSaveContext.GetDocument3().CreateOutputStream(newExtension);
            result = this.ExportToStream(saveStream, saveContext, false);
        }

        return result;
    }


    /// <summary>
    /// Saves the document.
    /// </summary>
    public object ExportToStream(Stream stream, SignatureOperation saveContext, object fixedOptions)
    {
        WorkbookHandler editor = saveContext as WorkbookHandler;

        Exception executionError = null;
        try
        {
            saveContext.LogSaveStart();
            Aspose.Cells.SaveFormat saveFormat = SpreadsheetSaveOptions.ResolveSaveFormat(editor.GetLoadOptions(), editor.GetSaveOptions());
            editor.Workbook().Save(stream, saveFormat);
            // Reading Length needs a seekable stream.
            saveContext.GetProgressTracker().SetDocumentSize(stream.Length);
        }
        catch (Exception exception)
        {
            // Captured so the finally block logs the failure; the exception is then rethrown
            // unchanged, and null is logged on success.
            executionError = exception;
            throw;
        }
        finally
        {
            saveContext.LogSaveResult(executionError);
        }


        // Returns the handler itself, not the stream.
        return editor;
    }

    #endregion
}
