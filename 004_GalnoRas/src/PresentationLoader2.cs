/*
 * Opens a presentation from a stream at most once per container and caches it there. It checks for
 * a password before loading and skips external resources.
 */
using System.IO;

using Aspose.Slides;
using Aspose.Slides.Export;

using GalnoRas.Editor.Options;

using Presentation = Aspose.Slides.Presentation;

internal static class PresentationLoader2
{
	private static Presentation LoadPresentation(Stream stream, PresentationLoadOptions options, OfficeDocumentsContainer container)
	{
		// If the container already holds a presentation, that presentation is returned and the
		// options are ignored.
		if (container.GetPresentation() == null)
		{
			bool flag = !string.IsNullOrEmpty(options.Password);
			Aspose.Slides.LoadOptions loadOptions = new Aspose.Slides.LoadOptions(LoadFormat.Auto);
			IPresentationInfo presentationInfo = PresentationFactory.Instance.GetPresentationInfo(stream);
			// Encrypted input without a password throws PasswordRequiredException. A password
			// given for unencrypted input is not applied.
			if (presentationInfo.IsEncrypted)
			{
				if (!flag)
				{
					throw new GalnoRas.Editor.PasswordRequiredException("Cannot edit input Presentation document, because it is encrypted, while password is not specified in the 'PresentationLoadOptions'");
				}
			}
			if (presentationInfo.IsEncrypted && flag)
			{
				loadOptions.Password = options.Password;
			}
			// Every external resource request is answered with Skip, so linked resources are not
			// fetched during the load.
			loadOptions.ResourceLoadingCallback = new SkipResourceLoadingCallback();
			container.SetPresentation(PresentationLoader4.OpenPresentation(stream, loadOptions, true, null));
		}
		return container.GetPresentation();
	}

	private sealed class SkipResourceLoadingCallback : IResourceLoadingCallback
	{
		public ResourceLoadingAction ResourceLoading(IResourceLoadingArgs args)
		{
			return ResourceLoadingAction.Skip;
		}
	}
}
