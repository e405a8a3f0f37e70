/*
 * Answers every resource request during presentation loading with Skip.
 */
using Aspose.Slides;

internal sealed class ResourceLoadingCallback : IResourceLoadingCallback
{
	public ResourceLoadingAction ResourceLoading(IResourceLoadingArgs args) => ResourceLoadingAction.Skip;
}
