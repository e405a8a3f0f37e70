/*
 * Builds document information for a word-processing document: the size of each page in points,
 * truncated to whole numbers, and one signature for each check box, drop-down or text-input form
 * field. Any other kind of form field is left out.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZenbeMex;
using ZenbeMex.Fields;

using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class WordDocumentInfoBuilder : TypeCache<WordDocumentInfoBuilder>, IDocumentInfoProvider
{
    public IDocumentInfo GetDocumentInfo(DocumentInfoProcess process)
    {
        // The source must hold an ZenbeMex Document. Any other type gives null here, and the
        // next line then throws.
        var document = process.GetSource().GetDocument() as Document;

        int pageCount = document.PageCount;
        var documentInfo = process.CreateDocumentInfo(pageCount);

        // The loop is bounded by the page count of the created info, not by the document's own
        // count.
        for (int i = 0; i < documentInfo.PageCount; i++)
        {
            var pageSize = document.GetPageInfo(i).SizeInPoints;
            // Sizes are truncated toward zero, so a width of 595.3 points becomes 595.
            documentInfo.AddPage((int)pageSize.Width, (int)pageSize.Height, i);
        }

        var builtInDocumentProperties = document.BuiltInDocumentProperties;
        // A new empty list replaces any form fields set earlier before it is filled.
        documentInfo.SetFormFields(new List<FormFieldSignature>());

        var formFieldOptions = new FormFieldSearchOptions { AllPages = true };
        foreach (FormField formField in document.Range.FormFields)
        {
            var field = CreateFormFieldSignature(formFieldOptions, formField);
            // Form field types that are not supported give null and are skipped.
            if (field != null)
            {
                documentInfo.FormFields.Add(field);
            }
        }

        return documentInfo;
    }

    /// <summary>
    /// Returns null for every field type outside the three cases.
    /// </summary>
    internal static FormFieldSignature? CreateFormFieldSignature(FormFieldSearchOptions options, FormField formField)
    {
        FormFieldSignature? field = null;
        switch (formField.Type)
        {
            case FieldType.FieldFormCheckBox:
                field = new CheckboxFormFieldSignature(formField.Name, formField.Checked);
                break;
            case FieldType.FieldFormDropDown:
                // The selected item stays an empty string when there is no index, the index is
                // negative, or it is past the end; for example, index 2 with two items.
                string? dropDownItem = string.Empty;
                int? index = formField.DropDownSelectedIndex;
                if (index != null && index > -1 && index < formField.DropDownItems.Count)
                {
                    dropDownItem = formField.DropDownItems[index.Value];
                }

                // The drop-down items are copied into a new list instead of passing the field's
                // collection.
                var dropDownItems = new List<string>();
                foreach (string item in formField.DropDownItems)
                {
                    dropDownItems.Add(item);
                }

                field = new ComboboxFormFieldSignature(formField.Name, dropDownItems, dropDownItem);
                break;
            case FieldType.FieldFormTextInput:
                field = new TextFormFieldSignature(formField.Name, formField.Result);
                break;
        }

        return field;
    }
}
