/*
 * Sets mail-merge format options on fields and decides whether a merge field needs a merge-time
 * result. The entry points differ only in whether AllowOptions is added and whether a MailMerge is
 * supplied; null falls back to the field document's MailMerge. The Create methods return a result
 * object during a merge or for a blank cached value; otherwise they apply the flags and return
 * null.
 */
using System;

using ZenbeMex.MailMerging;
using ZenbeMex.Fields;

internal static class MergeFieldHelper
{
    internal static void ApplyMergeFlags(Field field)
    {
        ApplyMergeFlagsTo(field, null);
    }

    internal static void ApplyMergeFlagsTo(Field field, MailMerge mailMerge)
    {
        SetMergeFlags(field, mailMerge, true);
    }

    internal static void ApplyMergeFlagsWithoutOptions(Field field)
    {
        ApplyMergeFlagsWithoutOptionsTo(field, null);
    }

    internal static void ApplyMergeFlagsWithoutOptionsTo(Field field, MailMerge mailMerge)
    {
        SetMergeFlags(field, mailMerge, false);
    }

    private static void SetMergeFlags(Field field, MailMerge mailMerge, bool allowOptions)
    {
        if (mailMerge == null)
            mailMerge = field.GetDocument().MailMerge;

        FieldOptions2 options = FieldOptions2.None;
        // Every field except the one whose name matches the table string, compared ordinally, gets
        // MergeFormat.
        if (!field.GetFieldInfo().GetName().Equals(StringTable.Get(1247230790), StringComparison.Ordinal))
            options |= FieldOptions2.MergeFormat;

        if (allowOptions)
            options |= FieldOptions2.AllowOptions;

        if (mailMerge.HasCleanupUnusedFields())
            options |= FieldOptions2.RemoveUnused;

        if (mailMerge.HasCleanupEmptyParagraphs())
        {
            options |= FieldOptions2.RemoveEmptyParagraphs;
            // Punctuation cleanup is added only together with empty-paragraph cleanup.
            if (mailMerge.CleanupParagraphsWithPunctuationMarks)
                options |= FieldOptions2.RemovePunctuation;
        }

        field.GetFormat().SetOptions(options);
    }

    internal static FieldResult2 CreateMergeField(Field field, string fieldName)
    {
        MailMerge mailMerge = field.GetDocument().MailMerge;
        if (mailMerge.IsInProgress())
            return new MailMergeField(field, fieldName);

        ApplyMergeFlagsTo(field, mailMerge);
        return null;
    }

    internal static FieldResult2 CreateMappedField(Field field, string fieldName)
    {
        // A cached value found for the field takes precedence over the merge path, and a blank one
        // passes its text to the updater.
        FieldValueBase value = field.GetUpdateContext().GetValueCache().Find(field);
        if (value == null)
            return CreateMergeField(field, fieldName);

        if (value.IsBlankValue())
            return new BoldTextFieldUpdater(field, value.GetText());

        ApplyMergeFlags(field);
        return null;
    }
}
