/*
 * Writes an editable HTML document back to a presentation stream, either into a new presentation
 * or into an existing one loaded from the original stream. Both paths first validate the inputs
 * and the document model, then let SlidePresentationBuilder apply shapes before saving in the
 * format mapped from the save options. A separate probe tells whether a stream holds a readable
 * presentation.
 */
using System;
using System.IO;
using GalnoRas.Editor;
using GalnoRas.Editor.Options;

internal static class PresentationEditor
{
	internal static void SavePresentation(EditableDocument input, Stream outputDocumentContent, PresentationSaveOptions savingOptions)
	{
		ValidateInput(input, outputDocumentContent, savingOptions);
		// The license check decides whether the new presentation is opened with the evaluation
		// notice.
		Aspose.Slides.Presentation presentation = CreatePresentation(savingOptions, LicenseState3.DefaultResources.CheckStatus());
		SlidePresentationBuilder.Create(presentation, input).ProcessShapes();
		presentation.Save(outputDocumentContent, PresentationConverter3.GetSaveFormat(savingOptions.OutputFormat));
	}

	internal static void MergePresentation(Stream originalDocument, EditableDocument input, Stream outputDocumentContent, PresentationSaveOptions savingOptions, ILoadOptions loadOptions)
	{
		ValidateInput(input, outputDocumentContent, savingOptions);
		Aspose.Slides.Presentation presentation;
		// Merging needs the existing document; a null original stream throws
		// ArgumentNullException, but only after input validation has passed.
		if (originalDocument != null)
		{
			presentation = LoadPresentation(originalDocument, loadOptions);
			SlidePresentationBuilder.Create(presentation, input).ProcessShapesForSave(savingOptions);
			presentation.Save(outputDocumentContent, PresentationConverter3.GetSaveFormat(savingOptions.OutputFormat));
			return;
		}
		throw new ArgumentNullException("originalDocument", "According to select option 'Insert/Replase' slide into the existing document - destination document does not exist");
	}

	internal static bool IsPresentationFile(Stream stream)
	{
		if (stream == null)
		{
			return false;
		}
		try
		{
			// Any failure while reading presentation info is treated as "not a presentation"
			// instead of being propagated.
			Aspose.Slides.PresentationInfo presentationInfo = (Aspose.Slides.PresentationInfo)Aspose.Slides.PresentationFactory.Instance.GetPresentationInfo(stream);
			return presentationInfo.LoadFormat != Aspose.Slides.LoadFormat.Unknown;
		}
		catch (Exception)
		{
			return false;
		}
	}

	private static Aspose.Slides.Presentation CreatePresentation(PresentationSaveOptions savingOptions, bool licensed)
	{
		Aspose.Slides.LoadOptions loadOptions = new Aspose.Slides.LoadOptions();
		// Unlicensed runs pass false with the evaluation notice; licensed runs pass true with no
		// notice.
		Aspose.Slides.Presentation presentation = ((!licensed) ? PresentationLoader4.OpenPresentation(loadOptions, false, ProductInfo2.Instance().GetEvaluationNotice()) : PresentationLoader4.OpenPresentation(loadOptions, true, null));
		// Write protection is set only when a non-empty password is given.
		if (savingOptions != null && !string.IsNullOrEmpty(savingOptions.Password))
		{
			presentation.ProtectionManager.SetWriteProtection(savingOptions.Password);
		}
		return presentation;
	}

	private static Aspose.Slides.Presentation LoadPresentation(Stream stream, ILoadOptions options)
	{
		bool flag = options != null && !string.IsNullOrEmpty(options.Password);
		Aspose.Slides.LoadOptions loadOptions = new Aspose.Slides.LoadOptions(Aspose.Slides.LoadFormat.Auto);
		Aspose.Slides.PresentationInfo presentationInfo = (Aspose.Slides.PresentationInfo)Aspose.Slides.PresentationFactory.Instance.GetPresentationInfo(stream);
		// An encrypted file needs a non-empty password in the load options, or
		// PasswordRequiredException is thrown; for an unencrypted file any given password is
		// ignored.
		if (presentationInfo.IsEncrypted && !flag)
		{
			throw new PasswordRequiredException("Cannot edit input Presentation document, because it is encrypted, while password is not specified in the 'PresentationLoadOptions'");
		}
		if (presentationInfo.IsEncrypted && flag)
		{
			loadOptions.Password = options.Password;
		}
		return PresentationLoader4.OpenPresentation(stream, loadOptions, true, null);
	}

	private static void ValidateInput(EditableDocument input, Stream outputDocumentContent, PresentationSaveOptions savingOptions)
	{
		if (input == null)
		{
			throw new ArgumentNullException("input", "Internal error - Input document cannot be NULL at this point");
		}
		if (outputDocumentContent == null)
		{
			throw new ArgumentNullException("outputDocumentContent", "According to select option 'Insert/Replase' slide into the existing document - destination document does not exist");
		}
		if (savingOptions == null)
		{
			throw new ArgumentNullException("savingOptions", "Internal error - Specified save options cannot be NULL at this point");
		}
		// The null checks run before CanWrite, so a null output stream gives ArgumentNullException
		// rather than a NullReferenceException.
		if (!outputDocumentContent.CanWrite)
		{
			throw new ArgumentException("The byte stream should be writable", "outputDocumentContent");
		}
		// The model must carry at least one stylesheet; a null or empty list throws.
		if (input.GetModel().bkxx() == null || input.GetModel().bkxx().Count == 0)
		{
			throw new ArgumentException("File is corrupted. Please attach original stylesheet with important meta information.", "stylesheets");
		}
		ElementNode4 rootElement = input.GetModel().bkxu().FirstChildElement() as ElementNode4;
		if (rootElement == null)
		{
			throw new InvalidOperationException("You're trying to convert an empty HTML document. The BODY must have minimum 1 HTML element.");
		}
		// A root matching 'slide' passes unchanged, and one matching 'alert' is passed to CastTo
		// first; anything else throws InvalidOperationException naming the root.
		if (rootElement.GetContext().bebf().uqw("slide"))
		{
			return;
		}
		if (rootElement.GetContext().bebf().uqw("alert"))
		{
			rootElement.CastTo();
			return;
		}
		throw new InvalidOperationException(string.Format("File is corrupted. Root element {0} should contain a CSS class 'slide'", rootElement.GetName2()));
	}
}
