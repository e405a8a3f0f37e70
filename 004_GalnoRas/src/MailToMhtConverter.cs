/*
 * Builds the MHT save options used to render an email, driven by the email load options.
 * ConvertItem takes the default MHTML options and sets their format flags, then removes the header
 * rows the load options turn off. It also copies the date-preservation setting and writes
 * per-field format templates. The templates are written after the headers are removed and do not
 * depend on the Display flags, so a hidden field can still receive a template.
 */
using Aspose.Email;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;
using System.Globalization;

internal sealed class MailToMhtConverter : LoadConverterBase<MailMessage, MhtSaveOptions>
{
	/// <summary>
	/// Format string passed to string.Format; the caller's text for a field becomes argument {0}.
	/// </summary>
	private readonly string headerTemplate;

	public override MhtSaveOptions ConvertItem(MailMessage message, QuavaLioptions quavaLioptions)
	{
		MhtFormatOptions options = MhtFormatOptions.RenderVCardInfo;
		// If LoadOptions is null or is not an EmailLoadOptions, a new EmailLoadOptions with its
		// own defaults is used instead.
		EmailLoadOptions emailLoadOptions = LoadOptions as EmailLoadOptions ?? new EmailLoadOptions();
		// RenderVCardInfo is always set; WriteHeader is added only when DisplayHeader is true.
		if (emailLoadOptions.DisplayHeader)
		{
			options |= MhtFormatOptions.WriteHeader;
		}
		MhtSaveOptions defaultMhtml = SaveOptions.DefaultMhtml;
		// The default options object is changed in place and then returned to the caller.
		HideDisabledHeaders(emailLoadOptions, defaultMhtml);
		defaultMhtml.PreserveOriginalDate = emailLoadOptions.PreserveOriginalDate;
		defaultMhtml.MhtFormatOptions = options;
		defaultMhtml.RenderedContactFields = (ContactFieldsSet)256;
		ApplyFieldTemplates(emailLoadOptions, defaultMhtml);
		return defaultMhtml;
	}

	private static void HideDisabledHeaders(EmailLoadOptions loadOptions, MhtSaveOptions saveOptions)
	{
		// Each Display flag that is false removes that English header name from RenderingHeaders;
		// a true flag leaves the existing entry as it is.
		if (!loadOptions.DisplayFromEmailAddress)
		{
			((HeadersFormattingOptions)saveOptions).RenderingHeaders.Remove("From");
		}
		if (!loadOptions.DisplayToEmailAddress)
		{
			((HeadersFormattingOptions)saveOptions).RenderingHeaders.Remove("To");
		}
		if (!loadOptions.DisplayCcEmailAddress)
		{
			((HeadersFormattingOptions)saveOptions).RenderingHeaders.Remove("Cc");
		}
		if (!loadOptions.DisplayBccEmailAddress)
		{
			((HeadersFormattingOptions)saveOptions).RenderingHeaders.Remove("Bcc");
		}
		if (!loadOptions.DisplaySubject)
		{
			((HeadersFormattingOptions)saveOptions).RenderingHeaders.Remove("Subject");
		}
		if (!loadOptions.DisplayAttachments)
		{
			((HeadersFormattingOptions)saveOptions).RenderingHeaders.Remove("Attachments");
		}
		if (!loadOptions.DisplaySent)
		{
			((HeadersFormattingOptions)saveOptions).RenderingHeaders.Remove("Sent");
		}
	}

	private void ApplyFieldTemplates(EmailLoadOptions loadOptions, MhtSaveOptions saveOptions)
	{
		// The date format follows the current thread culture. For example, en-US gives "dddd, MMMM
		// d, yyyy h:mm tt", so the output changes with the culture of the converting thread.
		CultureInfo currentCulture = CultureInfo.CurrentCulture;
		((HeadersFormattingOptions)saveOptions).FormatTemplates["DateTime"] = currentCulture.DateTimeFormat.LongDatePattern + " " + currentCulture.DateTimeFormat.ShortTimePattern;
		// Keys are display names and can contain spaces, such as "Recurrence Pattern" and "Show
		// Time As".
		ApplyFieldTemplate(loadOptions, EmailField.Start, saveOptions, "Start");
		ApplyFieldTemplate(loadOptions, EmailField.Attachments, saveOptions, "Attachments");
		ApplyFieldTemplate(loadOptions, EmailField.Cc, saveOptions, "Cc");
		ApplyFieldTemplate(loadOptions, EmailField.Bcc, saveOptions, "Bcc");
		ApplyFieldTemplate(loadOptions, EmailField.End, saveOptions, "End");
		ApplyFieldTemplate(loadOptions, EmailField.From, saveOptions, "From");
		ApplyFieldTemplate(loadOptions, EmailField.Importance, saveOptions, "Importance");
		ApplyFieldTemplate(loadOptions, EmailField.Location, saveOptions, "Location");
		ApplyFieldTemplate(loadOptions, EmailField.Organizer, saveOptions, "Organizer");
		ApplyFieldTemplate(loadOptions, EmailField.PageHeader, saveOptions, "PageHeader");
		ApplyFieldTemplate(loadOptions, EmailField.Recurrence, saveOptions, "Recurrence");
		ApplyFieldTemplate(loadOptions, EmailField.RecurrencePattern, saveOptions, "Recurrence Pattern");
		ApplyFieldTemplate(loadOptions, EmailField.RequiredAttendees, saveOptions, "Required Attendees");
		ApplyFieldTemplate(loadOptions, EmailField.Sent, saveOptions, "Sent");
		ApplyFieldTemplate(loadOptions, EmailField.ShowTimeAs, saveOptions, "Show Time As");
		ApplyFieldTemplate(loadOptions, EmailField.Subject, saveOptions, "Subject");
		ApplyFieldTemplate(loadOptions, EmailField.TabField, saveOptions, "TabField");
		ApplyFieldTemplate(loadOptions, EmailField.To, saveOptions, "To");
	}

	private void ApplyFieldTemplate(EmailLoadOptions loadOptions, EmailField field, MhtSaveOptions saveOptions, string templateKey)
	{
		string value;
		// Fields missing from FieldTextMap leave their template unchanged. If From maps to
		// "Sender", then FormatTemplates["From"] becomes string.Format(headerTemplate, "Sender").
		if (loadOptions.FieldTextMap.TryGetValue(field, out value))
		{
			((HeadersFormattingOptions)saveOptions).FormatTemplates[templateKey] = string.Format(headerTemplate, value);
		}
	}
}
