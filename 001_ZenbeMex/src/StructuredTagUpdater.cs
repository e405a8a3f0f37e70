/*
 * Refreshes the visible content of an XML-mapped structured document tag according to its kind.
 * UpdateContent filters out unmapped tags and those in glossary documents. It then hands list tags
 * to UpdateListContent, checkboxes to ContentWriter and dates to UpdateDateContent; other kinds
 * are left as they are.
 */
using System;
using ZenbeMex;
using ZenbeMex.Markup;

internal sealed class StructuredTagUpdater
{
    public StructuredTagUpdater()
    {
    }

    internal static void UpdateContent(StructuredDocumentTag sdt)
    {
        if (!sdt.XmlMapping.HasMapping() || sdt.Document.NodeType == NodeType.GlossaryDocument)
        {
            return;
        }

        SdtType sdtType = sdt.SdtType;
        if (sdtType == SdtType.DropDownList || sdtType == SdtType.ComboBox)
        {
            UpdateListContent(sdt);
            return;
        }

        // Tag types other than checkbox and date fall through without any change.
        switch (sdtType)
        {
        case SdtType.Checkbox:
            ContentWriter.UpdateCheckbox(sdt);
            break;
        case SdtType.Date:
            UpdateDateContent(sdt);
            break;
        }
    }

    private static void UpdateListContent(StructuredDocumentTag sdt)
    {
        SdtListItemCollection listItems = sdt.ListItems;
        // With no selected item, the content and the placeholder state stay as they are.
        if (listItems.SelectedValue != null)
        {
            sdt.IsShowingPlaceholderText = false;
            ContentWriter.SetContent(sdt, new Run(sdt.GetDocumentBase(), listItems.SelectedValue.DisplayText), true);
        }
    }

    private static void UpdateDateContent(StructuredDocumentTag sdt)
    {
        if (sdt.GetFieldSettings().IsUpdateEnabled())
        {
            string text = CodePageMap.GetCultureName(sdt.DateDisplayLocale);
            bool hasCulture = TextUtilities.HasContent(text);
            try
            {
                // The culture is switched only when the locale maps to a non-empty name. The
                // finally block restores it on that same condition, even when formatting throws.
                if (hasCulture)
                {
                    CultureLoader.Initialize();
                    CultureLoader.SetCulture(text);
                }

                // DateTime.MinValue means no date is set, so the one-argument SetContent overload
                // is called with no date text.
                if (sdt.FullDate != DateTime.MinValue)
                {
                    string text2 = DocumentHelpers.FormatDate(sdt.FullDate, sdt.DateDisplayFormat, sdt.DateDisplayLocale);
                    ContentWriter.SetContent(sdt, text2);
                }
                else
                {
                    ContentWriter.SetContent(sdt);
                }
            }
            finally
            {
                if (hasCulture)
                {
                    CultureLoader.SetCulture();
                }
            }
        }
    }
}
