/*
 * Builds Aspose.Email HTML save options for a mail message, driven entirely by the converter's
 * email load options. It takes the default HTML options and removes the headers the load options
 * switch off. It then sets resource and contact rendering and the format flags. Finally it
 * replaces the DateTime template and any header label the load options map, wrapping each label in
 * an h7 element.
 */
using Aspose.Email;
using QuavaLioptions = GalnoRas.Conversion.Options.Convert.QuavaLioptions;
using EmailLoadOptions = GalnoRas.Conversion.Options.Load.EmailLoadOptions;
using EmailField = GalnoRas.Conversion.Options.Load.EmailField;
using MailMessage = Aspose.Email.MailMessage;

internal sealed class MailToHtmlConverter : LoadConverterBase<MailMessage, HtmlSaveOptions>
{
    /// <summary>
    /// Template passed to string.Format, so a mapped label "Sender" becomes
    /// "&lt;h7&gt;Sender&lt;/h7&gt;".
    /// </summary>
    private readonly string DisplayFieldNameFormat = "<h7>{0}</h7>";

    public override HtmlSaveOptions ConvertItem(MailMessage item, QuavaLioptions quavaLioptions)
    {
        // The background flag is always set; the header flag is added only when DisplayHeader is
        // true.
        var formatFlags = HtmlFormatOptions.InsertBackground;
        // Falls back to a default EmailLoadOptions when LoadOptions is null or of another type, so
        // the later reads never see null.
        var loadOptions = LoadOptions as EmailLoadOptions ?? new EmailLoadOptions();
        if (loadOptions.DisplayHeader)
        {
            formatFlags |= HtmlFormatOptions.WriteHeader;
        }
        // Every later step mutates this object, and it is the value returned.
        HtmlSaveOptions saveOptions = SaveOptions.DefaultHtml;
        RenderHiddenHeaders(loadOptions, saveOptions);
        saveOptions.ResourceRenderingMode = ResourceRenderingMode.HyperLinkToLocalURI;
        saveOptions.RenderedContactFields = ContactFieldsSet.All;
        // Plain assignment, so the flags computed above replace whatever the default options held.
        saveOptions.HtmlFormatOptions = formatFlags;
        // Runs after the flags are set and writes only FormatTemplates, so it leaves the other
        // settings as they are.
        ReadHtmlFormattingOptions(loadOptions, saveOptions);
        return saveOptions;
    }

    /// <summary>
    /// Removes the headers that the load options hide from rendering.
    /// </summary>
    /// <param name="optionsLoad"> Email load options.</param>
    /// <param name="optionsSaveHtml">HTML Save options of Aspose.Email.</param>
    private static void RenderHiddenHeaders(EmailLoadOptions optionsLoad, HtmlSaveOptions optionsSaveHtml)
    {
        // Each false flag removes one header name from RenderingHeaders, while a true flag leaves
        // the existing entry alone, so this method can only shrink the list.
        if (!optionsLoad.DisplayFromEmailAddress)
        {
            optionsSaveHtml.RenderingHeaders.Remove("From");
        }
        if (!optionsLoad.DisplayToEmailAddress)
        {
            optionsSaveHtml.RenderingHeaders.Remove("To");
        }
        if (!optionsLoad.DisplayCcEmailAddress)
        {
            optionsSaveHtml.RenderingHeaders.Remove("Cc");
        }
        if (!optionsLoad.DisplayBccEmailAddress)
        {
            optionsSaveHtml.RenderingHeaders.Remove("Bcc");
        }
        if (!optionsLoad.DisplaySubject)
        {
            optionsSaveHtml.RenderingHeaders.Remove("Subject");
        }
        if (!optionsLoad.DisplayAttachments)
        {
            optionsSaveHtml.RenderingHeaders.Remove("Attachments");
        }
        if (!optionsLoad.DisplaySent)
        {
            optionsSaveHtml.RenderingHeaders.Remove("Sent");
        }
    }


    /// <summary>
    /// Update data format in mail header.
    /// </summary>
    /// <param name="optionsLoad"> Email message options to convert.</param>
    /// <param name="optionsSaveHtml">HTML Save options of Aspose.Email</param>
    private void ReadHtmlFormattingOptions(EmailLoadOptions optionsLoad, HtmlSaveOptions optionsSaveHtml)
    {
        System.Globalization.CultureInfo myCulture = System.Globalization.CultureInfo.CurrentCulture;
        // Built from the current culture at conversion time; under en-US this yields "dddd, MMMM
        // d, yyyy h:mm tt", so output changes with the thread culture.
        optionsSaveHtml.FormatTemplates["DateTime"] = myCulture.DateTimeFormat.LongDatePattern + " " + myCulture.DateTimeFormat.ShortTimePattern;

        // Each call pairs an EmailField with the template key it writes; the key strings,
        // including those with spaces such as "Recurrence Pattern", are used exactly as given.
        ReadEmailFieldFormatOptions(optionsLoad, EmailField.Start, optionsSaveHtml, "Start");
        ReadEmailFieldFormatOptions(optionsLoad, EmailField.Attachments, optionsSaveHtml, "Attachments");
        ReadEmailFieldFormatOptions(optionsLoad, EmailField.Cc, optionsSaveHtml, "Cc");
        ReadEmailFieldFormatOptions(optionsLoad, EmailField.Bcc, optionsSaveHtml, "Bcc");
        ReadEmailFieldFormatOptions(optionsLoad, EmailField.End, optionsSaveHtml, "End");
        ReadEmailFieldFormatOptions(optionsLoad, EmailField.From, optionsSaveHtml, "From");
        ReadEmailFieldFormatOptions(optionsLoad, EmailField.Importance, optionsSaveHtml, "Importance");
        ReadEmailFieldFormatOptions(optionsLoad, EmailField.Location, optionsSaveHtml, "Location");
        ReadEmailFieldFormatOptions(optionsLoad, EmailField.Organizer, optionsSaveHtml, "Organizer");
        ReadEmailFieldFormatOptions(optionsLoad, EmailField.PageHeader, optionsSaveHtml, "PageHeader");
        ReadEmailFieldFormatOptions(optionsLoad, EmailField.Recurrence, optionsSaveHtml, "Recurrence");
        ReadEmailFieldFormatOptions(optionsLoad, EmailField.RecurrencePattern, optionsSaveHtml, "Recurrence Pattern");
        ReadEmailFieldFormatOptions(optionsLoad, EmailField.RequiredAttendees, optionsSaveHtml, "Required Attendees");
        ReadEmailFieldFormatOptions(optionsLoad, EmailField.Sent, optionsSaveHtml, "Sent");
        ReadEmailFieldFormatOptions(optionsLoad, EmailField.ShowTimeAs, optionsSaveHtml, "Show Time As");
        ReadEmailFieldFormatOptions(optionsLoad, EmailField.Subject, optionsSaveHtml, "Subject");
        ReadEmailFieldFormatOptions(optionsLoad, EmailField.TabField, optionsSaveHtml, "TabField");
        ReadEmailFieldFormatOptions(optionsLoad, EmailField.To, optionsSaveHtml, "To");
    }

    /// <summary>
    ///  Updates optionsSaveHtml with the label text that the load options map to the field.
    /// </summary>
    /// <param name="loadOptions">Email message options to convert.</param>
    /// <param name="field">Email message field to convert.</param>
    /// <param name="optionsSaveHtml">HTML Save options of Aspose.Email.</param>
    /// <param name="templateName">Template name.</param>
    private void ReadEmailFieldFormatOptions(EmailLoadOptions loadOptions, EmailField field, HtmlSaveOptions optionsSaveHtml, string templateName)
    {
        // Fields absent from FieldTextMap keep their existing template; a present value replaces
        // it even when empty, giving "<h7></h7>".
        if (loadOptions.FieldTextMap.TryGetValue(field, out var templateValue))
        {
            optionsSaveHtml.FormatTemplates[templateName] = string.Format(DisplayFieldNameFormat, templateValue);
        }
    }
}
