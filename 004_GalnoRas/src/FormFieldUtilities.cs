/*
 * Finds, renames, extracts, applies and removes the legacy form fields in a document's range.
 * Every method that inspects a document field wraps it in a container built by walking backwards
 * over its preceding siblings to find the enclosing field start and bookmark start, and that
 * container decides whether the field is a valid input field. Names yielded by
 * FindInvalidFormFields are meant to be passed back to FixFormFieldNames, which pairs them by name
 * and position with the invalid fields it finds again. ExtractFormFields turns valid fields into a
 * FormFieldCollection, and UpdateFormFields writes such a collection back by looking each item up
 * by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Editor.Words.FieldManagement;

using ZenbeMex;
using ZenbeMex.Fields;

using FormFieldCollection = GalnoRas.Editor.Words.FieldManagement.FormFieldCollection;

/// <summary>
/// Processes inputs form fields.
/// </summary>
internal static class FormFieldUtilities
{
    /// <summary>
    /// Returns true as soon as any form field's container fails IsValidInputFormField, because All
    /// stops at the first failure; a document with no form fields gives false.
    /// </summary>
    internal static bool HasInvalidFormFields(Document document) =>
        !document.Range.FormFields.Select(v => GetFormFieldContainer(v))
                 .All(v => v.IsValidInputFormField());

    /// <summary>
    /// The scan is lazy and runs only when the result is enumerated; fields sharing a name each
    /// yield their own entry, which FixFormFieldNames uses to pair entries with fields by position.
    /// </summary>
    internal static IEnumerable<InvalidFormField> FindInvalidFormFields(Document document)
    {
        foreach (var item in document.Range.FormFields)
        {
            var formField = GetFormFieldContainer(item);

            if (formField.IsValidInputFormField())
                continue;

            yield return new InvalidFormField(item.Name);
        }
    }

    internal static void FixFormFieldNames(Document document, IEnumerable<InvalidFormField> invalidFormFields)
    {
        var formFieldCollection = document.Range.FormFields;

        // Entries with the same name keep their original order inside a group, so the nth entry
        // for a name supplies the new name of the nth invalid field with that name.
        var invalidFormFieldMap = invalidFormFields.GroupBy(v => v.Name)
                                                   .ToDictionary(v => v.Key, v => v.ToList());

        // All invalid fields are gathered before any is renamed, so the grouping below uses the
        // names as they stand before renaming.
        var formFieldList = new List<FormField>();

        foreach (var formField in formFieldCollection)
        {
            var formFieldContainer = GetFormFieldContainer(formField);

            if (formFieldContainer.IsValidInputFormField())
                continue;

            formFieldList.Add(formField);
        }

        foreach (var group in formFieldList.GroupBy(v => v.Name))
        {
            var valueList = group.ToList();

            // Names with no matching entry fall back to numbered suffixes: three invalid fields
            // named "Text1" become "Text1_1", "Text1_2" and "Text1_3".
            if (!invalidFormFieldMap.TryGetValue(group.Key, out var roots))
            {
                for (int i = 0; i < valueList.Count; i++)
                {
                    var formField = valueList[i];
                    formField.Name = $"{formField.Name}_{i + 1}";

                    var formFieldContainer = GetFormFieldContainer(formField);

                    // When the backward walk found a bookmark, a new bookmark start and end
                    // carrying the new name are inserted right after the existing ones, and the
                    // existing bookmark is then updated.
                    if (formFieldContainer.GetBookmark() != null)
                    {
                        var bookmarkStart = new BookmarkStart(document, formField.Name);
                        var bookmarkEnd = new BookmarkEnd(document, formField.Name);

                        formFieldContainer.GetBookmark().Start.ParentParagraph.InsertAfter(bookmarkStart, formFieldContainer.GetBookmark().Start);
                        formFieldContainer.GetBookmark().End.ParentParagraph.InsertAfter(bookmarkEnd, formFieldContainer.GetBookmark().End);

                        formFieldContainer.GetBookmark().Update(true);
                    }
                }

                continue;
            }

            for (int i = 0; i < valueList.Count; i++)
            {
                var formField = valueList[i];
                // With two entries for "Check1" and three fields of that name, the first two
                // fields take the entries' FixedName values and the third becomes "Check1_3",
                // because i counts positions within the group.
                formField.Name = i < roots.Count ? roots[i].FixedName : $"{formField.Name}_{i + 1}";

                var formFieldContainer = GetFormFieldContainer(formField);

                if (formFieldContainer.GetBookmark() != null)
                {
                    var bookmarkStart = new BookmarkStart(document, formField.Name);
                    var bookmarkEnd = new BookmarkEnd(document, formField.Name);

                    formFieldContainer.GetBookmark().Start.ParentParagraph.InsertAfter(bookmarkStart, formFieldContainer.GetBookmark().Start);
                    formFieldContainer.GetBookmark().End.ParentParagraph.InsertAfter(bookmarkEnd, formFieldContainer.GetBookmark().End);

                    formFieldContainer.GetBookmark().Update(true);
                }
            }
        }

        // Fields are refreshed once, after every group has been renamed.
        document.UpdateFields();
    }

    /// <summary>
    /// Invalid fields are skipped without error; each valid one is mapped by its field type, and
    /// text inputs also by their text input type, to the matching container getter.
    /// </summary>
    internal static FormFieldCollection ExtractFormFields(Document document)
    {
        var fields = document.Range.FormFields;
        var formFields = new FormFieldCollection();

        foreach (var field in fields)
        {
            var formFieldContainer = GetFormFieldContainer(field);

            if (!formFieldContainer.IsValidInputFormField())
                continue;

            switch (field.Type)
            {
                case FieldType.FieldFormCheckBox:
                    formFields.AddField(formFieldContainer.GetCheckBoxFormField());
                    break;
                case FieldType.FieldFormDropDown:
                    formFields.AddField(formFieldContainer.GetDropDownFormField());
                    break;
                case FieldType.FieldFormTextInput:
                    switch (field.TextInputType)
                    {
                        case TextFormFieldType.Regular:
                            formFields.AddField(formFieldContainer.GetTextFormField());
                            break;
                        case TextFormFieldType.Number:
                            formFields.AddField(formFieldContainer.GetNumberFormField());
                            break;
                        case TextFormFieldType.Date:
                            formFields.AddField(formFieldContainer.GetDateFormField());
                            break;
                        case TextFormFieldType.CurrentDate:
                            formFields.AddField(formFieldContainer.GetCurrentDateFormField());
                            break;
                        case TextFormFieldType.CurrentTime:
                            formFields.AddField(formFieldContainer.GetCurrentTimeFormField());
                            break;
                        default:
                            throw new InvalidOperationException(String.Format("Internal error - enumeration 'TextFormFieldType' contains unknown value '{0}' ('{1}')", field.TextInputType, (int)field.TextInputType));
                    }

                    break;
                // Any field type other than check box, drop-down or text input throws, and the
                // message reports the field's TextInputType value.
                default:
                    throw new InvalidOperationException(String.Format("Internal error - enumeration 'TextFormFieldType' contains unknown value '{0}' ('{1}')", field.TextInputType, (int)field.TextInputType));
            }
        }

        return formFields;
    }

    /// <summary>
    /// Each item is matched to a document field through the name indexer, and items whose container
    /// reports missing parts through HasAllFields are skipped without error.
    /// </summary>
    internal static void UpdateFormFields(Document document, FormFieldCollection formFieldCollection)
    {
        var formFields = document.Range.FormFields;

        foreach (var formField in formFieldCollection)
        {
            var formFieldContainer = GetFormFieldContainer(formField, formFields[formField.Name]);

            if (!formFieldContainer.HasAllFields())
                continue;

            // The Apply method is chosen by the collection item's own Type, not by the document
            // field's type.
            switch (formField.Type)
            {
                case FormFieldType.CheckBox:
                    formFieldContainer.ApplyCheckBoxFormField();
                    break;
                case FormFieldType.CurrentDate:
                    formFieldContainer.ApplyCurrentDateFormField();
                    break;
                case FormFieldType.CurrentTime:
                    formFieldContainer.ApplyCurrentTimeFormField();
                    break;
                case FormFieldType.Date:
                    formFieldContainer.ApplyDateFormField();
                    break;
                case FormFieldType.DropDown:
                    formFieldContainer.ApplyDropDownFormField();
                    break;
                case FormFieldType.Number:
                    formFieldContainer.ApplyNumberFormField();
                    break;
                case FormFieldType.Text:
                    formFieldContainer.ApplyTextFormField();
                    break;
                default:
                    throw new InvalidOperationException(String.Format("Internal error - enumeration 'TextFormFieldType' contains unknown value '{0}' ('{1}')", formField.Type, (int)formField.Type));
            }
        }
    }

    internal static void RemoveFormField(Document document, IFormField formField)
    {
        // Removal is by name only, so the passed object need not come from this document.
        document.Range.FormFields.Remove(formField.Name);
    }

    internal static void RemoveFormFields(Document document, IEnumerable<IFormField> formFields)
    {
        var formFieldCollection = document.Range.FormFields;

        // Fields are removed one by one by name, in the order the sequence gives them.
        foreach (var formField in formFields)
            formFieldCollection.Remove(formField.Name);
    }

    /// <summary>
    /// Walks back over preceding siblings until both a field and a bookmark are set or the siblings
    /// run out; while the bookmark is still missing, a further FieldStart is passed to SetField
    /// again.
    /// </summary>
    private static FormFieldContainer GetFormFieldContainer(FormField field)
    {
        var instance = new FormFieldContainer(field);
        var node = field.PreviousSibling;

        while (node != null && (instance.GetBookmark() == null || instance.GetField() == null))
        {
            switch (node.NodeType)
            {
                case NodeType.FieldStart:
                    var fieldStart = (FieldStart)node;
                    instance.SetField(fieldStart.GetField());
                    break;
                case NodeType.BookmarkStart:
                    instance.SetBookmark((BookmarkStart)node);
                    break;
            }

            node = node.PreviousSibling;
        }

        return instance;
    }

    /// <summary>
    /// Same backward walk as above, but it looks only for a FieldStart and stops at the first one;
    /// no bookmark is sought.
    /// </summary>
    private static FormFieldAdapter GetFormFieldContainer(IFormField newFormField, FormField formField)
    {
        var instance = new FormFieldAdapter(newFormField, formField);
        var node = formField.PreviousSibling;

        while (node != null && instance.GetField() == null)
        {
            if (node.NodeType == NodeType.FieldStart)
            {
                var fieldStart = (FieldStart)node;
                instance.SetField(fieldStart.GetField());
            }

            node = node.PreviousSibling;
        }

        return instance;
    }
}
