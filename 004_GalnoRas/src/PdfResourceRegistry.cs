/*
 * Creates PDF resources through the context's resource store and records each one by its resource
 * name in one of four maps. After the Create calls, WriteResources writes the recorded resources
 * as one resources dictionary, with one sub-dictionary per non-empty map.
 */
using System.Drawing;

internal sealed class PdfResourceRegistry
{
    public PdfResourceRegistry(FormFieldContext context)
    {
        this.context = context;
    }

    public FontDescriptorSource Create(SizedFont font)
    {
        return this.Create(font, null);
    }

    public FontDescriptorSource Create(SizedFont font, string name)
    {
        FontDescriptorSource source = this.context.Resources().Add(font, name);
        // Entries are keyed by resource name, so a second resource with the same name replaces the
        // first in the map.
        this.fonts[source.ResourceName()] = source;
        return source;
    }

    public PdfShading Create(Brush2 brush, RectangleF bounds, RectangleF area)
    {
        PdfShading shading = this.context.Resources().Add(brush, bounds, area);
        // The store may return no shading; that case is not recorded, and null goes back to the
        // caller.
        if (shading != null)
        {
            this.shadings[shading.ResourceName()] = shading;
        }

        return shading;
    }

    public PdfPattern Create(float fillAlpha, float strokeAlpha)
    {
        PdfPattern pattern = this.context.Resources().Add(fillAlpha, strokeAlpha);
        this.patterns[pattern.ResourceName()] = pattern;
        return pattern;
    }

    public ImageXObject Create(byte[] data, RelativeBounds bounds)
    {
        ImageXObject image = this.context.Resources().Add(data, bounds);
        this.images[image.ResourceName()] = image;
        return image;
    }

    public void WriteResources(PdfWriter writer)
    {
        writer.BeginDictionary();
        WriteDictionary(writer, "/Font", this.fonts);
        // Shadings are written under "/Pattern" and the alpha-based patterns under "/ExtGState".
        WriteDictionary(writer, "/Pattern", this.shadings);
        WriteDictionary(writer, "/ExtGState", this.patterns);
        WriteDictionary(writer, "/XObject", this.images);
        writer.EndDictionary();
    }

    private static void WriteDictionary(PdfWriter writer, string name, FieldDictionary<IColorSpaceProvider> resources)
    {
        // An empty map writes nothing at all, so a registry with no resources writes only the
        // empty outer dictionary.
        if (resources.Count == 0)
        {
            return;
        }

        writer.WriteName(name);
        writer.BeginDictionary();
        foreach (IColorSpaceProvider resource in resources.Values)
        {
            // A resource named F1 becomes the key "/F1", paired with that resource's reference
            // string.
            writer.WriteEntry(string.Format("/{0}", resource.ResourceName()), resource.ReferenceString());
        }

        writer.EndDictionary();
    }

    /// <summary>
    /// True as soon as any of the four maps holds an entry.
    /// </summary>
    public bool HasResources()
    {
        return this.fonts.Count > 0 || this.shadings.Count > 0 || this.patterns.Count > 0 || this.images.Count > 0;
    }

    private readonly FormFieldContext context;
    private readonly FieldDictionary<IColorSpaceProvider> fonts = new FieldDictionary<IColorSpaceProvider>();
    private readonly FieldDictionary<IColorSpaceProvider> shadings = new FieldDictionary<IColorSpaceProvider>();
    private readonly FieldDictionary<IColorSpaceProvider> patterns = new FieldDictionary<IColorSpaceProvider>();
    private readonly FieldDictionary<IColorSpaceProvider> images = new FieldDictionary<IColorSpaceProvider>();
}
