using System;
using System.Collections;
using System.IO;
using Aspose.Cells;

internal sealed class FlagTrackingReader : ChainedTerm
{
	// Whether a match has been found.
	private bool found;

	// Whether a filter without condition has been attached.
	private bool hasUnconditionalFilter;

	// Checks whether the given binder can be attached.
	protected override bool CanAttach (ScopeBinder inst, BandNode op)
	{
        // Once a filter without condition is attached, no further binder is accepted. The flag is
        // never cleared.
        if (hasUnconditionalFilter)
        {
            return false;
        }
        return inst.IsApplicable();
	}
	
	// Called when a binder has been attached.
	protected override void OnAttached (ScopeBinder inst)
	{
        // The cast assumes every attached binder is a ConditionalFilter. Any other type throws
        // InvalidCastException.
        if (((ConditionalFilter)inst).HasNoCondition())
        {
            hasUnconditionalFilter = true;
        }
    }
	
	// Traverses the chained terms and resets the flag.
	protected override ScopeBinder.ResolveResult Resolve (ISerializer nameToken, ObjectPair operandToken, IDictionary parameters, TraversalState context)
	{
		Traverse (nameToken, parameters, context);
		// The reset comes after Traverse, so a match marked during traversal is seen only while it
		// runs. Afterwards IsFound is false until the next MarkAsFound.
		found = false;
		return ScopeBinder.ResolveResult.None;
	}
	
	// Sets the current flag.
	internal void MarkAsFound ()
	{
		found = true;
	}
	
	// Gets the current flag.
	internal bool IsFound ()
	{
		return found;
	}
}
// Provides stream for opened files.
internal sealed class ResourceStreamProvider : IStreamProvider
{
	// List of files provided in XLSX in memory.
	private readonly System.Collections.Generic.List<GalnoRas.Editor.HtmlCss.Resources.IHtmlResource> resources;

	internal ResourceStreamProvider(GalnoRas.Editor.EditableDocument editableDocument)
	{
		resources = editableDocument.AllResources;
	}

	// Initializes stream
	public void InitStream (StreamProviderOptions options)
	{
		GalnoRas.Editor.HtmlCss.Resources.IHtmlResource fileResource = null;

		// extracting filename from path in query string
        string fileName = Path.GetFileName(options.DefaultPath);
		// GetFileName returns null only for a null path.
		if (fileName == null)
			throw new InvalidOperationException (string.Format ("Internal error - Cannot extract a filename from query string '{0}'", options.DefaultPath));
		
		// search through memory files, which filename equals requested filename or
		// requested filename symbols finishes in memory file name
		foreach (GalnoRas.Editor.HtmlCss.Resources.IHtmlResource resource in resources)
		{
            fileResource = resource;
            if (fileResource == null)
            {
                continue;
            }

            // The first match wins. EndsWith also matches longer names, e.g. "mylogo.png" picks a
            // resource named "logo.png".
            if (fileName.Equals(fileResource.FilenameWithExtension, StringComparison.OrdinalIgnoreCase) ||
                fileName.EndsWith(fileResource.FilenameWithExtension, StringComparison.OrdinalIgnoreCase))
            {
                // The resource's own content is handed over and nothing is opened here, which is
                // why CloseStream has no work.
                options.Stream = fileResource.ByteContent;
                options.ResourceLoadingType = ResourceLoadingType.UserProvided;
                return;
            }
        }
		// An unknown resource is skipped rather than failing the load.
		options.ResourceLoadingType = ResourceLoadingType.SkipLoading;
	}
	
	// Closes the stream.
	public void CloseStream (StreamProviderOptions options)
	{
		// never is streams were opened, nothing to do.
	}
}
