/*
 * Writes SVG resource definitions: fonts, paints, cached images and clip paths are collected
 * during rendering and emitted together by Initialize. When a resource writer is supplied,
 * resource naming and font registration go to it instead of to this class. Font handling depends
 * on the change mode: Full embeds whole fonts, Subset embeds subsets and other modes skip fonts.
 * Images are cached by their bytes and bounds, and clip paths get names from a named collection
 * and are written later under those names.
 */
using System.Collections.Generic;

internal sealed class SvgRenderer3 : ResourceHandler
{
    private readonly ChangeOptions options;
    private readonly IPropertyWriter resourceWriter;
    private readonly NamedCollection<FontDescriptor2> fonts;
    private readonly NamedCollection<PathBuilder> clipPaths;
    private SvgPaintWriter paintWriter;
    /// <summary>
    /// A cache keyed by source bytes and bounds, so WriteBytes reuses an element for repeated input
    /// and Initialize writes each cached element once.
    /// </summary>
    private readonly HashedCache<SvgImageElement> images = new HashedCache<SvgImageElement>();

    internal SvgRenderer3(MarkupWriter writer, ChangeOptions options, IPropertyWriter resourceWriter) : base(writer, options, LogCategory.Svg)
    {
        this.options = options;
        this.resourceWriter = resourceWriter;
        fonts = new NamedCollection<FontDescriptor2>(this, PaperSizeGroup.Font);
        clipPaths = new NamedCollection<PathBuilder>(this, PaperSizeGroup.ClipPath);
    }

    public override string ResolveResourceName(PaperSizeGroup group)
    {
        if (resourceWriter != null)
        {
            return resourceWriter.ResolveResourceName(group);
        }

        return base.ResolveResourceName(group);
    }

    public override void RegisterResource(string name, FontDescriptor2 font, bool embedded)
    {
        if (resourceWriter != null)
        {
            resourceWriter.RegisterResource(name, font, embedded);
            return;
        }

        // Without a resource writer, fonts are registered only in Full or Subset mode; other modes
        // drop them.
        if (options.Mode() == ChangeMode.Full || options.Mode() == ChangeMode.Subset)
        {
            base.RegisterResource(name, font, embedded);
        }
    }

    internal override void Initialize()
    {
        // This Warn call is balanced by the WarnEmpty at the end of the method, so all of the
        // definitions below are written between the two.
        Options().Warn("defs");
        if (options.Mode() == ChangeMode.Full || options.Mode() == ChangeMode.Subset)
        {
            FontEmbedder embedder = new FontEmbedder(this, null);
            foreach (FontCacheBase font in GetEntries())
            {
                EmbedFont(embedder, font);
            }
        }

        // GetPaintWriter creates the paint writer if no style has been requested yet, so the paint
        // definitions are written in every case.
        GetPaintWriter().WriteDefinitions();
        if (images.Count() > 0)
        {
            for (int index = 0; index < images.Count(); index++)
            {
                images.GetByIndex(index).WriteImageElement();
            }
        }

        WriteClipPaths();
        Options().WarnEmpty();
    }

    internal override string GetResourcePath(FontDescriptor2 font)
    {
        return fonts.GetName(font);
    }

    internal string GetClipPathId(PathBuilder path)
    {
        // A path rejected by EmptyChecks.IsNotZero gets no id, so callers receive null instead of
        // a clip path reference.
        if (!EmptyChecks.IsNotZero(path))
        {
            return null;
        }

        return clipPaths.GetName(path);
    }

    internal string GetStyle(Brush2 brush)
    {
        return GetPaintWriter().GetPaintReference(brush);
    }

    internal ChangeOptions GetSettings()
    {
        return options;
    }

    protected override string WriteBytes(byte[] data, RelativeBounds bounds)
    {
        SvgImageElement image = images.Get(data, bounds);
        if (image == null)
        {
            // Only a cache miss processes the bytes and allocates a new image name.
            byte[] imageBytes = Storage().Process(data, bounds);
            image = new SvgImageElement(ResolveResourceName(PaperSizeGroup.Image), imageBytes, this);
            images.Set(data, bounds, image);
        }

        return image.GetImageId();
    }

    protected override ImageDetectorBase CreateStorage()
    {
        int quality = Host().GetQuality();
        return new ExcludedValueRule(quality, Writer(), LogCategory.Svg);
    }

    private void WriteClipPaths()
    {
        if (clipPaths.GetCount() <= 0)
        {
            return;
        }

        PathDataWriter pathWriter = new PathDataWriter(true);
        foreach (KeyValuePair<string, PathBuilder> entry in clipPaths)
        {
            string id = entry.Key;
            PathBuilder path = entry.Value;
            Options().Warn("clipPath");
            Options().WriteAttribute("id", id);
            Options().Warn("path");
            Options().WriteAttribute("d", pathWriter.WritePath(path));
            // The two WarnEmpty calls below close the path and clipPath names opened above, in
            // that order.
            Options().WriteAttribute("clip-rule", "evenodd");
            Options().WarnEmpty();
            Options().WarnEmpty();
        }
    }

    private void EmbedFont(FontEmbedder embedder, FontCacheBase font)
    {
        ChangeMode mode = options.Mode();
        if (mode == ChangeMode.Full)
        {
            embedder.AddFullFont(font);
            return;
        }

        if (mode == ChangeMode.Subset)
        {
            embedder.AddSubsetFont(font);
        }
    }

    private SvgPaintWriter GetPaintWriter()
    {
        if (paintWriter == null)
        {
            paintWriter = new SvgPaintWriter(this, Options());
        }

        return paintWriter;
    }
}
