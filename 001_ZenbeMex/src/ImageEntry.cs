/*
 * Decodes an image stream into a BitmapStreamSource, with settings stored through ApplySettings
 * used only when decoding fails. After each load that returns, the resource collection is rebuilt
 * with two fixed entries, so Resources() returns null until ReadImage has returned once.
 */
using System;
using System.Drawing;
using System.IO;

internal class ImageEntry : DecoderBase3
{
    private NamedItemCollection resources;
    private NamedItemCollection settings;

    #region Properties, new and overriding methods

    [System.Runtime.CompilerServices.SpecialName]
    internal override bool IsStreamable()
    {
        return true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override NamedItemCollection Resources()
    {
        return this.resources;
    }

    internal override BitmapSourceBase ReadImage(Stream d)
    {
        Bitmap2 bitmap = this.LoadBitmap(d);
        // Runs after the load, so a load that throws leaves the earlier resources as they were.
        this.InitializeCache();
        return new BitmapStreamSource(bitmap);
    }

    internal override void ApplySettings(NamedItemCollection d)
    {
        this.settings = d;
    }
    #endregion New and overriding methods

    #region Other methods

    protected void InitializeCache()
    {
        System.Collections.Generic.Dictionary<string, BitmapSourceBase> entries = new System.Collections.Generic.Dictionary<string, BitmapSourceBase>
        {
            { StringTable2.Lookup(-2077002320), new FrameMarker(8L) },
            { StringTable2.Lookup(-2077002279), new Descriptor(StringTable2.Lookup(-2077002670)) },
        };
        // Each call replaces the whole collection instead of adding to it.
        this.resources = new NamedItemCollection(this.cpfz(), entries);
    }

    /// <summary>
    /// Reads an image stream and returns an Image object. If loading the image fails
    /// and the image size has been provided in the settings, then a blank image of
    /// the specified size is created.
    /// </summary>
    private Bitmap2 LoadBitmap(Stream d)
    {
        try
        {
            return new Bitmap2(new Bitmap(d));
        }
        catch (Exception ex)
        {
            // With no settings both sizes stay -1 and the check below fails, so the exception is
            // thrown.
            int width = settings?.bcix(StringTable2.Lookup(-2076915841), -1) ?? -1;
            int height = settings?.bcix(StringTable2.Lookup(-2076915861), -1) ?? -1;
            if (height > 0 && width > 0)
                return FallbackBitmap.etyw(width, height);

            throw new ImageException(StringTable2.Lookup(-2077007179), ex);
        }
    }
    #endregion Other methods

    #region Constructors

    /// <summary>
    /// Public callers get entry kind 8; subclasses pass their own kind.
    /// </summary>
    internal ImageEntry(DocumentLoader loader) : base((EntryKind)8, loader)
    {
    }

    protected ImageEntry(EntryKind kind, DocumentLoader loader) : base(kind, loader)
    {
    }
    #endregion Constructors
}
