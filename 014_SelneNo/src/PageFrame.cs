/*
 * Collects the resources one page uses: fonts, patterns, extended graphics states, and image or
 * page-stream objects, each in its own sorted list. Images and page streams are shared across
 * pages through the xObjects list of the context's primary PageFrame. Each page also records them
 * in its own list so that its resource dictionary can refer to them. WriteResourceDictionary
 * writes one named block for each non-empty list. WriteResources then writes and disposes every
 * entry, and Dispose releases any remaining ImageDataWriter2 objects and clears the object list.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;

internal sealed class PageFrame : IDisposable
{
	private readonly RenderContext3 context;

	/// <summary>
	/// Maps each resource type to a pair: the block key that WriteResourceEntries writes, and a
	/// prefix read through GetResourcePrefix.
	/// </summary>
	private static readonly Hashtable resourceNames;

	private readonly SortedList fonts = new ComparerSortedList();

	private readonly SortedList patterns = new ComparerSortedList();

	private readonly SortedList extGStates = new ComparerSortedList();

	/// <summary>
	/// Its keys are ints, either image cache keys or page-stream object IDs.
	/// </summary>
	private readonly SortedList xObjects = new SortedList();

	private readonly BrushCache brushCache = new BrushCache();

	internal PageFrame(RenderContext3 parent)
	{
		this.context = parent;
	}

	static PageFrame()
	{
		resourceNames = new Hashtable();
		resourceNames.Add(ResourceType.Font, new NamePair2(StringTable.GetString(1522740218), StringTable.GetString(1523047414)));
		resourceNames.Add(ResourceType.Pattern, new NamePair2(StringTable.GetString(1522688155), StringTable.GetString(1522989155)));
		resourceNames.Add(ResourceType.ExtGState, new NamePair2(StringTable.GetString(1522552288), StringTable.GetString(1522552272)));
		resourceNames.Add(ResourceType.XObject, new NamePair2(StringTable.GetString(1522552283), StringTable.GetString(1523047358)));
	}

	internal int GetResourceCount(ResourceType type)
	{
		return GetResourceList(type).Count;
	}

	internal FontFaceBase GetFont(string xrefKey)
	{
		return (FontFaceBase)this.fonts[xrefKey];
	}

	internal FontFaceBase GetOrCreateFont(TextFont font, bool symbolic, FontEncoding encoding)
	{
		// Only the font name, the style and this mode form the cache key. The encoding argument
		// affects only a face that is newly created.
		CompressionKind encoding2;
		if (font.GetDescriptor().IsEmbedded())
		{
			if (font.GetDescriptor().IsSubset())
			{
				encoding2 = CompressionKind.EmbeddedSubset;
			}
			else
			{
				encoding2 = CompressionKind.Embedded;
			}
		}
		else if (symbolic)
		{
			encoding2 = CompressionKind.Symbolic;
		}
		else
		{
			encoding2 = CompressionKind.Standard;
		}
		string text = GetXRefKey(font.GetName(), font.GetStyle(), encoding2);
		FontFaceBase fontFace = (FontFaceBase)this.fonts[text];
		if (fontFace == null)
		{
			fontFace = FontFaceBase.Create(this.context, font.GetStyle(), font.GetDescriptor(), encoding2, encoding);
			this.fonts[text] = fontFace;
		}
		return fontFace;
	}

	private static string GetXRefKey(string fontName, FontStyle style, CompressionKind encInfo)
	{
		return string.Format(StringTable.GetString(1522552265), fontName, (int)style, (int)encInfo);
	}

	internal BrushHandle GetOrCreatePattern(BrushBase colorSpace, Transform2D cellMap)
	{
		BrushHandle handle;
		// Texture brushes are deduplicated through brushCache. Any other brush gets a new handle
		// and a new pattern entry on every call.
		if (BrushCache.IsTextureBrush(colorSpace))
		{
			if (!this.brushCache.Contains(colorSpace))
			{
				handle = BrushHandle.Create(colorSpace, this.context, cellMap);
				// Entries are stored by handle name, so a later handle with the same name replaces
				// the earlier entry.
				this.patterns[handle.GetName()] = handle;
				this.brushCache.Add(colorSpace, handle);
			}
			else
			{
				handle = this.brushCache.Get(colorSpace);
			}
		}
		else
		{
			handle = BrushHandle.Create(colorSpace, this.context, cellMap);
			this.patterns[handle.GetName()] = handle;
		}
		return handle;
	}

	internal ExtGraphicsState CreateExtGState()
	{
		// Every call creates and registers a new state; none are reused.
		ExtGraphicsState state = new ExtGraphicsState(this.context);
		this.extGStates[state.GetName()] = state;
		return state;
	}

	internal ImageXObject GetOrCreateImage(byte[] data, CropRegion filters, ColorRange encoding, RasterImageNode image)
	{
		// The key combines the bytes with the crop and color-key settings, so the same data with
		// different settings gets a separate object. The shared list is checked first, and the
		// found or new object is also added to this page.
		int key = CropRegion.ComputeCacheKey(data, filters, encoding);
		ImageXObject imageObject = (ImageXObject)this.context.GetPrimaryResource().xObjects[key];
		if (imageObject == null)
		{
			imageObject = new ImageXObject(this.context, data, filters, encoding, image);
			this.context.GetPrimaryResource().xObjects[key] = imageObject;
		}
		this.xObjects[key] = imageObject;
		return imageObject;
	}

	internal ImageXObject GetOrCreateImage(byte[][] data, CropRegion filters, ColorRange encoding, RasterImageNode image)
	{
		// Only the first part feeds the key, so multi-part images with the same first part share
		// one object.
		int key = CropRegion.ComputeCacheKey(data[0], filters, encoding);
		ImageXObject imageObject = (ImageXObject)this.context.GetPrimaryResource().xObjects[key];
		if (imageObject == null)
		{
			imageObject = new ImageXObject(this.context, data, filters, encoding, image);
			this.context.GetPrimaryResource().xObjects[key] = imageObject;
		}
		this.xObjects[key] = imageObject;
		return imageObject;
	}

	internal ImageXObject GetOrCreateImage(IImageData image, CropRegion filters, ColorRange encoding, RasterImageNode shadingImage)
	{
		// Keyed on the image's GUID bytes rather than on its pixel content.
		Guid guid = image.GetId();
		int key = CropRegion.ComputeCacheKeyCore(guid.ToByteArray(), filters, encoding);
		ImageXObject imageObject = (ImageXObject)this.context.GetPrimaryResource().xObjects[key];
		if (imageObject == null)
		{
			imageObject = new ImageXObject(this.context, filters, encoding, image);
			this.context.GetPrimaryResource().xObjects[key] = imageObject;
		}
		this.xObjects[key] = imageObject;
		return imageObject;
	}

	internal PageStreamWriter GetOrCreatePageStream(int objectId, Size size, Action<Stream> writer1, Action<Stream> writer2)
	{
		// Cached by the caller's object ID. The size and writers matter only when the stream is
		// first created.
		PageStreamWriter pageStream = (PageStreamWriter)this.context.GetPrimaryResource().xObjects[objectId];
		if (pageStream == null)
		{
			pageStream = new PageStreamWriter(size, writer1, writer2, this.context);
			this.context.GetPrimaryResource().xObjects[objectId] = pageStream;
		}
		this.xObjects[objectId] = pageStream;
		return pageStream;
	}

	internal void WriteResourceDictionary(IndexTableWriter output)
	{
		// Blocks are written in a fixed order: fonts, patterns, graphics states, then objects. An
		// empty type writes nothing.
		this.WriteResourceEntries(ResourceType.Font, output);
		this.WriteResourceEntries(ResourceType.Pattern, output);
		this.WriteResourceEntries(ResourceType.ExtGState, output);
		this.WriteResourceEntries(ResourceType.XObject, output);
	}

	internal void WriteResources(IndexTableWriter writer)
	{
		PageFrame.WriteAndDispose(this.fonts, writer);
		PageFrame.WriteAndDispose(this.patterns, writer);
		PageFrame.WriteAndDispose(this.extGStates, writer);
		PageFrame.WriteAndDispose(this.xObjects, writer);
	}

	private void WriteResourceEntries(ResourceType type, IndexTableWriter output)
	{
		SortedList sortedList = this.GetResourceList(type);
		if (sortedList.Count == 0)
		{
			return;
		}
		output.Write(StringTable.GetString(1522540962), GetResourceName(type));
		output.WriteBeginBlock();
		// Each entry maps its name, formatted with the same pattern as the block key, to the
		// object's reference.
		foreach (ContentBlock item in sortedList.GetValueList())
		{
			output.WriteEntry(string.Format(StringTable.GetString(1522540962), item.GetName()), item.GetReference());
		}
		output.WriteEndBlock();
	}

	private static void WriteAndDispose(SortedList source, IndexTableWriter textWriter)
	{
		if (source.Count == 0)
		{
			return;
		}
		foreach (ContentBlock item in source.GetValueList())
		{
			// Content is written before disposal. Entries that are not IDisposable are only
			// written.
			item.WriteContent(textWriter);
			IDisposable disposable = item as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
	}

	internal static string GetResourceName(ResourceType type)
	{
		return ((NamePair2)resourceNames[type]).Key;
	}

	internal static string GetResourcePrefix(ResourceType type)
	{
		return ((NamePair2)resourceNames[type]).Value;
	}

	private SortedList GetResourceList(ResourceType type)
	{
		switch (type)
		{
		case ResourceType.Font:
			return this.fonts;
		case ResourceType.Pattern:
			return this.patterns;
		case ResourceType.ExtGState:
			return this.extGStates;
		case ResourceType.XObject:
			return this.xObjects;
		default:
			throw new InvalidOperationException(StringTable.GetString(1522552251));
		}
	}

	public void Dispose()
	{
		// Each ImageDataWriter2 is disposed and its slot set to null before the list is cleared.
		// Other object types are dropped without being disposed.
		for (int i = 0; i < this.xObjects.Count; i++)
		{
			object value = this.xObjects.GetByIndex(i);
			if (value is ImageDataWriter2)
			{
				((ImageDataWriter2)value).Dispose();
				this.xObjects.SetByIndex(i, null);
			}
		}
		this.xObjects.Clear();
	}
}
