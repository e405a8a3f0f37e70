/*
 * Decides how Aspose.Slides export handles embedded objects, and every object is linked rather
 * than embedded. GetObjectStoringLocation records a Resource for the object id, GetUrl turns that
 * Resource into a URL through resourceNamer, and SaveExternal writes the object's bytes into the
 * stream that streamProvider opens for it. SaveExternal therefore needs the id to have been stored
 * first.
 */
#nullable disable
using System.Collections.Generic;
using Aspose.Slides.Export;

internal sealed class LinkEmbedController : ILinkEmbedController
{
    private readonly ResourceFactory resourceFactory;
    private readonly StreamProvider streamProvider;
    private readonly ResourceNamer resourceNamer;
    protected readonly Dictionary<int, GalnoRas.Viewer.Results.Resource> Resources = new Dictionary<int, GalnoRas.Viewer.Results.Resource>();

    public LinkEmbedController(ResourceFactory resourceFactory, ResourceNamer resourceNamer, StreamProvider streamProvider)
    {
        this.resourceFactory = resourceFactory;
        this.streamProvider = streamProvider;
        this.resourceNamer = resourceNamer;
    }

    public LinkEmbedDecision GetObjectStoringLocation(int id, byte[] entityData, string semanticName, string contentType, string recommendedExtension)
    {
        // Storing happens before Link is returned so that later GetUrl and SaveExternal calls for
        // this id find the Resource.
        StoreResource(id, recommendedExtension);
        return LinkEmbedDecision.Link;
    }

    public string GetUrl(int id, int referrer)
    {
        return GetStoredUrl(id);
    }

    public void SaveExternal(int id, byte[] entityData)
    {
        StreamExtensions.WriteBytes(OpenResourceStream(id), entityData);
    }

    protected string EnsureAbsolute(string extension)
    {
        // Extensions lacking the expected prefix are reformatted through a template, so
        // StoreResource always works on normalized text.
        if (!extension.StartsWith(StringTable.Lookup(678439653)))
        {
            return string.Format(StringTable.Lookup(678677925), extension);
        }
        return extension;
    }

    protected bool IsCustomUrl(string extension)
    {
        // True unless the normalized extension equals one of two fixed strings; the result is
        // passed to resourceFactory along with the extension.
        return extension != StringTable.Lookup(678503570) && extension != StringTable.Lookup(678664008);
    }

    protected void StoreResource(int id, string extension)
    {
        string normalized = EnsureAbsolute(extension);
        bool isCustom = IsCustomUrl(normalized);
        GalnoRas.Viewer.Results.Resource resource = resourceFactory.Invoke(normalized, isCustom);
        // A repeated id replaces the earlier Resource, so the last call for an id wins.
        if (Resources.ContainsKey(id))
        {
            Resources[id] = resource;
            return;
        }
        Resources.Add(id, resource);
    }

    protected string GetStoredUrl(int id)
    {
        if (!Resources.ContainsKey(id))
        {
            // An unknown id gives an empty URL rather than an exception.
            return string.Empty;
        }
        return resourceNamer.Invoke(Resources[id]);
    }

    protected System.IO.Stream OpenResourceStream(int id)
    {
        // The dictionary indexer throws KeyNotFoundException for an id never stored through
        // GetObjectStoringLocation.
        GalnoRas.Viewer.Results.Resource resource = Resources[id];
        return streamProvider.Invoke(resource);
    }
}
