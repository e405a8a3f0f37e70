using System;
using System.Collections.Generic;
/// <summary>
/// Registers the font and image resources used by the output.
/// </summary>
internal sealed class ResourceRegistry
    {
    /// <summary>
    /// Metafile controller.
    /// </summary>
    [ZenbeMex.XAttr.Link]
    private readonly DocumentContext context;

    /// <summary>
    /// Table of used fonts.
    /// </summary>
    private readonly ItemMap<ValueBinding> fonts = new ItemMap<ValueBinding>();

    /// <summary>
    /// Table of used images.
    /// </summary>
    private readonly ItemMap<ImageRegion> images = new ItemMap<ImageRegion>();

    /// <summary>
    /// Lookup table with the key by used glyphs sequence.
    /// </summary>
    private readonly HashKeyedCache<ImageRegion> imageCache = new HashKeyedCache<ImageRegion>();

    /// <summary>
    /// SVG tag nodes for reference by id.
    /// </summary>
    private static readonly ResourceDescriptor[] descriptors;

    static ResourceRegistry() {
        // Slots are indexed by the enum value. Slot 0 gets no descriptor, so GetTagName with that
        // value would read null.
        descriptors = new ResourceDescriptor[ReflectionHelper.GetEnumCount(((object)ResourceKind.Image).GetType(), 3)];
        descriptors[1] = new ResourceDescriptor("font", "SVGFont");
        descriptors[2] = new ResourceDescriptor("image", "SVGImage");
    }

    internal ResourceRegistry(DocumentContext context) {
        this.context = context;
    }

    /// <summary>
    /// Insert image based on text information.
    /// </summary>
    /// <param name="border">The text information.</param>
    /// <returns>SVG image resource.</returns>
    internal ImageRegion GetOrCreateImage(Border3 border)
    {
        // Images are cached by data and key type. Repeat requests return the registered instance,
        // so each image is written only once.
        var image = this.imageCache.Get(border.GetData(), border.GetKeyType());
        if (image == null)
        {
            image = new ImageRegion(this.context, border);
            this.imageCache.Set(border.GetData(), border.GetKeyType(), image);
            // The image is added under its own id, so GetCount(Image) increases only for new
            // images.
            this.images[image.GetId()] = image;
        }

        return image;
    }

    /// <summary>
    /// Gets a reference to the resource by type.
    /// </summary>
    /// <param name="kind">Type of the resource.</param>
    /// <returns>SVG tag identifier.</returns>
    internal string BuildResourceName(ResourceKind kind) {
        // The name uses the current count plus one. For example, with 2 images it gives
        // "#image-3", which is the id the next registered image will have.
        return string.Format("#{0}-{1}", GetTagName(kind), this.GetCount(kind) + 1);
    }

    internal void UpdateImages(ByteEmitter emitter)
        => WriteResources(this.images, emitter);

    /// <summary>
    /// Gets reference count by type.
    /// </summary>
    /// <param name="kind">Type of the resource.</param>
    /// <returns>Image or font count.</returns>
    private int GetCount(ResourceKind kind)
    {
        switch (kind)
        {
            case ResourceKind.Font:
                return this.fonts.Count;
            case ResourceKind.Image:
                return this.images.Count;
            default:
                // Only Font and Image have a count. Any other kind throws.
                throw new System.ArgumentOutOfRangeException(nameof(kind));
        }
    }

    /// <summary>
    /// Gets the SVG tag from item type.
    /// </summary>
    /// <param name="kind">Type of the resource.</param>
    /// <returns>SVG tag name.</returns>
    private static string GetTagName(ResourceKind kind) {
        return descriptors[(int)kind].TagName;
    }

    /// <summary>
    /// Adds a required resources.
    /// </summary>
    /// <param name="resources">List of resources.</param>
    /// <param name="emitter">Output of the resources.</param>
    private static void WriteResources(ItemMap<ImageRegion> resources, ByteEmitter emitter)
    {
        // With no images, nothing is written to the emitter.
        if (resources.Count == 0) {
            return;
        }

        foreach (var resource in resources.Values) {
            resource.WriteTo(emitter);
        }
    }
}
