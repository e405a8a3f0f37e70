/*
 * Loads a word-processing document from a stream into a shared OfficeDocumentsContainer and then
 * passes the loaded document to FormFieldUtilities to list, check, update or remove form fields.
 * Every public method first calls EnsureDocumentLoaded, so the container keeps the document
 * between calls. The stream and password are used only when a document has to be loaded or
 * reloaded.
 */
using System.Collections.Generic;
using System.IO;
using ZenbeMex;
using ZenbeMex.Loading;
using GalnoRas.Editor;
using GalnoRas.Editor.Words.FieldManagement;

internal static class FormFieldLoader
{
	internal static FormFieldCollection ReadFormFields(Stream stream, string password, OfficeDocumentsContainer container)
	{
		EnsureDocumentLoaded(stream, password, container);
		return FormFieldUtilities.ExtractFormFields(container.GetDocument());
	}

	/// <summary>
	/// Despite the name, the result is whatever HasInvalidFormFields reports for the loaded
	/// document.
	/// </summary>
	internal static bool HasFormFields(Stream stream, string password, OfficeDocumentsContainer container)
	{
		EnsureDocumentLoaded(stream, password, container);
		return FormFieldUtilities.HasInvalidFormFields(container.GetDocument());
	}

	/// <summary>
	/// Removes the given invalid fields from the document; nothing is written back to the stream
	/// here.
	/// </summary>
	internal static void WriteFormFieldList(Stream stream, string password, OfficeDocumentsContainer container, IEnumerable<InvalidFormField> formFields)
	{
		EnsureDocumentLoaded(stream, password, container);
		FormFieldUtilities.RemoveFormFields(container.GetDocument(), formFields);
	}

	internal static void WriteFormFieldCollection(Stream stream, string password, OfficeDocumentsContainer container, FormFieldCollection formFields)
	{
		EnsureDocumentLoaded(stream, password, container);
		FormFieldUtilities.UpdateFormFields(container.GetDocument(), formFields);
	}

	/// <summary>
	/// Removes a single field from the loaded document.
	/// </summary>
	internal static void WriteFormField(Stream stream, string password, OfficeDocumentsContainer container, IFormField formField)
	{
		EnsureDocumentLoaded(stream, password, container);
		FormFieldUtilities.RemoveFormField(container.GetDocument(), formField);
	}

	internal static IEnumerable<InvalidFormField> ReadInvalidFormFields(Stream stream, string password, OfficeDocumentsContainer container)
	{
		EnsureDocumentLoaded(stream, password, container);
		return FormFieldUtilities.FindInvalidFormFields(container.GetDocument());
	}

	/// <summary>
	/// Overload for plain IFormField items; it removes them the same way as the InvalidFormField
	/// overload.
	/// </summary>
	internal static void WriteFormFieldList(Stream stream, string password, OfficeDocumentsContainer container, IEnumerable<IFormField> formFields)
	{
		EnsureDocumentLoaded(stream, password, container);
		FormFieldUtilities.RemoveFormFields(container.GetDocument(), formFields);
	}

	/// <summary>
	/// On the first call this detects the format, checks it and loads the document into the
	/// container. Later calls reuse the cached document, unless CheckStatus returns false; in that
	/// case the document is loaded again from the stream in its original format.
	/// </summary>
	private static void EnsureDocumentLoaded(Stream stream, string password, OfficeDocumentsContainer container)
	{
		if (container.GetDocument() == null)
		{
			StreamUtilities.ValidateInputStream(stream, false);
			// Format detection may read ahead, so the position is saved and restored afterwards.
			// Non-seekable streams are treated as starting at 0 and are never rewound.
			long position = stream.CanSeek ? stream.Position : 0;
			FileFormatInfo fileFormatInfo = FileFormatUtil.DetectFileFormat(stream);
			if (stream.CanSeek && stream.Position != position)
			{
				stream.Position = position;
			}
			// An unrecognised format is rejected before any loading is attempted.
			if (fileFormatInfo.LoadFormat == LoadFormat.Unknown)
			{
				throw new InvalidFormatException("Specified document is not of WordProcessing format");
			}
			// Encrypted input needs a non-empty password; a null or empty password fails here
			// instead of inside the loader.
			if (fileFormatInfo.IsEncrypted && string.IsNullOrEmpty(password))
			{
				throw new PasswordRequiredException("Cannot edit input document, because it is encrypted, while password is not specified in the 'ILoadOptions'");
			}
			LoadOptions loadOptions;
			// HTML and MHTML input get HtmlLoadOptions with a WebRequestTimeout of 5000; other
			// formats use plain LoadOptions.
			if (fileFormatInfo.LoadFormat == LoadFormat.Html || fileFormatInfo.LoadFormat == LoadFormat.Mhtml)
			{
				loadOptions = new HtmlLoadOptions();
				((HtmlLoadOptions)loadOptions).WebRequestTimeout = 5000;
			}
			else
			{
				loadOptions = new LoadOptions();
			}
			loadOptions.LoadFormat = fileFormatInfo.LoadFormat;
			// The password is passed on only when detection reports the input as encrypted.
			if (fileFormatInfo.IsEncrypted)
			{
				loadOptions.Password = password;
			}
			container.SetDocument(DocumentEditLoader.LoadDocument(stream, loadOptions, LicenseState3.DefaultResources.CheckStatus()));
			return;
		}
		// Reload path: this runs only when a document is already cached.
		if (!LicenseState3.DefaultResources.CheckStatus())
		{
			LoadOptions reloadOptions;
			if (container.GetDocument().OriginalLoadFormat == LoadFormat.Html || container.GetDocument().OriginalLoadFormat == LoadFormat.Mhtml)
			{
				reloadOptions = new HtmlLoadOptions();
				((HtmlLoadOptions)reloadOptions).WebRequestTimeout = 5000;
			}
			else
			{
				reloadOptions = new LoadOptions();
			}
			reloadOptions.LoadFormat = container.GetDocument().OriginalLoadFormat;
			// Unlike the first load, the password is set whether or not the document is encrypted.
			reloadOptions.Password = password;
			container.SetDocument(DocumentEditLoader.LoadDocument(stream, reloadOptions, false));
		}
	}
}
