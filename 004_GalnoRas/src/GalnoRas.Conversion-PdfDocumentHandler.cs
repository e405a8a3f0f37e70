/*
 * Loads a PDF from the in-memory source stream, demanding a password when the file has an open
 * password, and exposes its document info and embedded files. IsEnabled reads the password flag
 * once and caches it. LoadDocument uses that flag before loading and registers any font
 * substitutions ahead of the load. GetEmbeddedFiles and GetDocumentInfo work on SourceDocument, so
 * they rely on LoadDocument having run.
 */
using System.Collections.Generic;
using System.IO;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.Exceptions;
using GalnoRas.Conversion.FileTypes;
using PdfLoadOptions = GalnoRas.Conversion.Options.Load.PdfLoadOptions;

internal sealed class PdfDocumentHandler : PdfPageStamper, IEnabledState, IStreamSet
{
    /// <summary>
    /// Null until IsEnabled first reads the file; after that it caches whether the PDF has an open
    /// password.
    /// </summary>
    private bool? hasOpenPassword;

    public override void LoadDocument()
    {
        PdfLoadOptions loadOptions = (PdfLoadOptions)GetLoadOptions();
        // A protected file with no password supplied fails before any load is attempted; an
        // unprotected file skips this check.
        if (IsEnabled())
        {
            if (string.IsNullOrEmpty(loadOptions.Password))
            {
                throw new PasswordRequiredException();
            }
        }
        try
        {
            ApplyFontSubstitutions(loadOptions);
            SourceDocument = LoaderFactory2.LoadPdfWithPassword(MemoryStreamSynchronous(),
                string.IsNullOrEmpty(loadOptions.Password) ? null : loadOptions.Password);
        }
        catch (DraneZo.InvalidPasswordException)
        {
            throw new PasswordRequiredException(PdfFileType.Pdf);
        }
    }

    public bool IsEnabled()
    {
        if (hasOpenPassword != null)
        {
            return hasOpenPassword.Value;
        }
        var pdfFileInfo = new DraneZo.Facades.PdfFileInfo(MemoryStreamSynchronous());
        hasOpenPassword = pdfFileInfo.HasOpenPassword;
        return hasOpenPassword.Value;
    }

    public override IDocumentInfo GetDocumentInfo()
    {
        return new PdfDocumentInfo(GetSourceDocument(), GetFileType(), EmbeddedFilesInfo());
    }

    private static void ApplyFontSubstitutions(PdfLoadOptions loadOptions)
    {
        // Nothing is registered when there is neither a default font nor any substitute.
        if (string.IsNullOrEmpty(loadOptions.DefaultFont) && (loadOptions.FontSubstitutes == null || loadOptions.FontSubstitutes.Count == 0))
        {
            return;
        }
        // The substitutor is added to the library's static FontRepository, so every load with font
        // options adds another one.
        DraneZo.Text.FontRepository.Substitutions.Add(new PdfFontSubstitutor(loadOptions));
    }

    public IEnumerable<INamedStream> GetEmbeddedFiles()
    {
        DraneZo.EmbeddedFileCollection fileSpecifications = GetSourceDocument().EmbeddedFiles;
        foreach (DraneZo.FileSpecification fileSpecification in fileSpecifications)
        {
            // Each embedded file is copied into its own MemoryStream and rewound so callers read
            // it from the start; entries are produced lazily as the sequence is enumerated.
            var contents = new MemoryStream();
            fileSpecification.Contents.CopyTo(contents);
            contents.Seek(0, SeekOrigin.Begin);
            yield return new NamedStreamEntry(fileSpecification.Name, contents);
        }
    }
}
