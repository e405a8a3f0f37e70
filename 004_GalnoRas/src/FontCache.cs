/*
 * Keeps per-document resource registries: image renderers cached by shape data and style and also
 * listed by name, plus naming of new resources as a prefix followed by a running count.
 * ResolveFont looks a font up through the coordinator's renderer and falls back to the host
 * default and then Arial.
 */
using System;

internal sealed class FontCache
{
	[Index]
	private readonly Coordinator coordinator;

	private readonly FieldDictionary<NamedItem3> fonts = new FieldDictionary<NamedItem3>();

	private readonly FieldDictionary<ImageFrameRenderer> images = new FieldDictionary<ImageFrameRenderer>();

	private readonly HashedCache<ImageFrameRenderer> imageCache = new HashedCache<ImageFrameRenderer>();

	private static readonly StringPair[] resourcePrefixes;

	internal FontCache(Coordinator coordinator)
	{
		this.coordinator = coordinator;
	}

	static FontCache()
	{
		// Only slots 1 and 2 are filled, each with a long and a short prefix; GetPrefix uses the
		// short one.
		resourcePrefixes = new StringPair[EnumHelper2.GetEffectiveArrayLength(typeof(ResourceKind), 3)];
		resourcePrefixes[1] = new StringPair("Font", "F");
		resourcePrefixes[2] = new StringPair("Image", "I");
	}

	internal ImageFrameRenderer GetOrCreateElement(DrawingShape shape)
	{
		ImageFrameRenderer renderer = imageCache.Get(shape.Data, shape.Style);

		// On a miss the new renderer is stored in both the data/style cache and the by-name
		// dictionary, so later shapes with the same data and style reuse it and ApplyToAll writes
		// it.
		if (renderer == null)
		{
			renderer = new ImageFrameRenderer(coordinator, shape);
			imageCache.Set(shape.Data, shape.Style, renderer);
			images[renderer.GetName()] = renderer;
		}

		return renderer;
	}

	internal string BuildResourceName(ResourceKind type)
	{
		string format = "{0}{1}";
		string text = GetPrefix(type);
		// Example: with two images registered, a new Image name is "I3".
		string result = string.Format(format, text, GetResourceCount(type) + 1);

		return result;
	}

	internal void ApplyToAll(BinaryRecordWriter output)
	{
		WriteResources(images, output);
	}

	private NamedItem3 ResolveFont(SizedFont font)
	{
		NamedItem3 fontResource = coordinator.GetRenderer().FindFont(font.GetFontFile().GetName());

		if (fontResource != null)
		{
			return fontResource;
		}

		fontResource = coordinator.GetRenderer().FindFont(coordinator.GetHost().GetDefaultFontName());

		if (fontResource == null)
		{
			fontResource = coordinator.GetRenderer().FindFont("Arial");
		}

		if (fontResource == null)
		{
			throw new InvalidOperationException("Arial font is not found");
		}

		// Reached only after a fallback, so the warning names the requested family and the
		// substitute's path.
		coordinator.Notify(LogLevel3.Warning, string.Format("Font {0} is substituted with {1}", font.GetFamilyName(), fontResource.Path()));

		return fontResource;
	}

	private static string GetFontKey(SizedFont font)
	{
		string result = font.GetFontFile().GetId();

		return result;
	}

	private int GetResourceCount(ResourceKind type)
	{
		if (type == ResourceKind.Font)
		{
			int count = fonts.Count;

			return count;
		}

		if (type == ResourceKind.Image)
		{
			return images.Count;
		}

		throw new ArgumentOutOfRangeException("type");
	}

	private static string GetPrefix(ResourceKind type)
	{
		string prefix = resourcePrefixes[(int)type].Right;

		return prefix;
	}

	private static void WriteResources(FieldDictionary<ImageFrameRenderer> resources, BinaryRecordWriter output)
	{
		if (resources.Count == 0)
		{
			return;
		}

		foreach (ImageFrameRenderer resource in resources.Values)
		{
			resource.WriteTo(output);
		}
	}
}
