/*
 * Builds signature document info for a loaded PDF. It counts the pages, capped at the probe page
 * limit when probing is enabled, and records each page's size. It then collects signatures from
 * the form fields and adds any radio buttons found across all pages.
 */
using System.Collections.Generic;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using PdfDocument = DraneZo.Document;
using PdfField = DraneZo.Forms.Field;

internal sealed class PdfDocumentInfoProvider : TypeCache<PdfDocumentInfoProvider>, IDocumentInfoProvider
{
    public IDocumentInfo GetDocumentInfo(DocumentInfoProcess process)
    {
        var document = process.GetWrapper().GetDocument() as PdfDocument;
        
        var numberOfPages = document.Pages.Count;
        if (ProbeConfig.IsProbeEnabled && numberOfPages > ProbeConfig.PageLimit)
        {
            numberOfPages = ProbeConfig.PageLimit;
        }
        
        var documentInfo = process.CreateDocumentInfo(numberOfPages);
        
        // PDF pages are read from index 1, while AddPage takes a 0-based index, so page 1 is
        // stored as 0. Looping to PageCount keeps the probe cap in effect.
        for (int pageNumber = 1; pageNumber <= documentInfo.PageCount; pageNumber++)
        {
            var page = document.Pages[pageNumber];
            // The casts truncate the sizes, so a width of 595.3 is recorded as 595.
            documentInfo.AddPage((int)page.Rect.Width, (int)page.Rect.Height, pageNumber - 1);
        }
        
        // Both loops below append to this list through FormFields, so it must be set first.
        documentInfo.SetFormFields(new List<FormFieldSignature>());
        var formFieldSearchOptions = new FormFieldSearchOptions
        {
            AllPages = true
        };
        
        foreach (PdfField documentField in document.Form.Fields)
        {
            var formFieldSignature = FormFieldSearcher.CreateFormFieldSignature(
                formFieldSearchOptions,
                documentField,
                document);
            
            // Fields that the searcher returns as null are skipped rather than added.
            if (formFieldSignature != null)
            {
                documentInfo.FormFields.Add(formFieldSignature);
            }
        }
        
        foreach (FormFieldSignature radioButtonFieldSignature 
                 in RadioButtonFormFieldSignature.FindRadioButtons(formFieldSearchOptions, document, null))
        {
            documentInfo.FormFields.Add(radioButtonFieldSignature);
        }
        
        return documentInfo;
    }
}
