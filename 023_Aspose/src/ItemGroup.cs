/*
 * Holds an ordered list of child images that is saved in icon format. Children come in through the
 * constructors and Add methods. They can also be decoded lazily from a table of image entries the
 * first time a child accessor runs, after which that table is dropped. Saving encodes the children
 * through the converter, then writes a six-byte header, one sixteen-byte directory record per
 * image and the image bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ItemGroup : ImageSource, IImageContainer, IVisitor
{
	private ImageEntry[] entries;

	public ItemGroup(int width, int height, ConcretePluginRequest options) : this()
	{
		// Both sizes must be positive, and options must be supplied.
		if (width <= 0 || height <= 0)
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405875759));
		}
		if (options == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405875715));
		}
		BindingSource image;
		// BMP options produce a raster image built from the requested bit depth and compression.
		// Any other format goes through the builder with the option settings.
		if (options.GetFormat() == ImageFormat2.Bmp)
		{
			image = new RasterImage(width, height, (ushort)options.GetBitsPerPixel(), options.GetCompression());
		}
		else
		{
			image = new ImageBuilder(width, height, options.GetSettings());
		}
		children.Add(image);
	}

	public ItemGroup(BindingSource image, ConcretePluginRequest options) : this()
	{
		AddWithOptions(image, options);
	}

	internal ItemGroup(ImageEntry[] entries) : this()
	{
		SetEntries(entries);
	}

	internal ItemGroup(BindingSource[] images) : this()
	{
		if (images == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405875968));
		}
		children.AddRange(images);
		children.ForEach(AttachChild);
	}

	private ItemGroup()
	{
		children = new List<BindingSource>();
		context = new ImageSourceContext(this);
	}

	private readonly List<BindingSource> children;

	public override ImageFormat2 Format
	{
		get { return ImageFormat2.Ico; }
	}

	public override int ChildCount
	{
		get
		{
			// Counting goes through Children, so it also triggers the lazy decode and builds a
			// copy of the list.
			CheckState(ErrorHelper.Describe(null));
			return Children.Length;
		}
	}

	public override BindingSource[] Children
	{
		get
		{
			CheckState(ErrorHelper.Describe(null));
			return LoadChildren();
		}
	}

	internal override BindingSource EnumerateChildren
	{
		get
		{
			CheckState(ErrorHelper.Describe(null));
			// Returns the first child, or null when the group is empty.
			if (ChildCount <= 0)
			{
				return null;
			}
			return Children[0];
		}
	}

	public override bool ApplySketchEffect
	{
		get
		{
			CheckState(ErrorHelper.Describe(null));
			// True when any child is 32-bit, reports the effect itself, or is a raster image
			// carrying extra data.
			return Array.Exists(Children, child => child.Depth == 32
				|| (child as ImageSource2).ApplySketchEffect
				|| (child is RasterImage && ((RasterImage)child).GetExtraData() != null));
		}
	}

	internal ImageEntry[] GetPalette()
	{
		return entries;
	}

	private void SetEntries(ImageEntry[] value)
	{
		entries = value;
	}

	internal override bool ContainsChild
	{
		get { return Array.Exists(Children, child => child.ContainsChild); }
	}

	public void AddFromRecord(ImageSource2 image)
	{
		AddWithOptions(image, new ConcretePluginRequest());
	}

	public void Add(BindingSource image)
	{
		AddWithOptions(image, new ConcretePluginRequest());
	}

	public void AddWithOptions(BindingSource image, ConcretePluginRequest options)
	{
		ThrowIfDisposed();
		if (image == null || options == null)
		{
			throw new ArgumentNullException(image == null ? ResourceStrings.GetString(-1405875932) : ResourceStrings.GetString(-1405875945));
		}
		lock (StateLock)
		{
			// Pending entries must be decoded first. Once the list holds the new image,
			// LoadChildren would find it non-empty and never decode them.
			LoadChildren();
			// The converted result, rather than the argument, is what gets stored and parented.
			BindingSource converted = ImageConverter.Convert(image, options);
			converted.SetParent(this);
			children.Add(converted);
		}
		CheckState(ErrorHelper.Describe(null));
	}

	public void ApplyIntAmount(int index)
	{
		ThrowIfDisposed();
		// ChildCount forces the lazy decode, so the index is checked against the full list.
		if (index < 0 || index >= ChildCount)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405875925), ResourceStrings.GetString(-1405875906));
		}
		List<BindingSource> list = children;
		BindingSource removed = list[index];
		// The removed child is detached and disposed, so a caller must not keep using it.
		removed.SetParent(null);
		removed.Dispose();
		list.RemoveAt(index);
		CheckState(ErrorHelper.Describe(null));
	}

	protected override void WriteToStream(Stream stream)
	{
		ThrowIfDisposed();
		// Encoding yields one directory entry paired with one buffered stream per image, and
		// WriteAll consumes that pairing.
		Dictionary<ImageEntry, MemoryStream> encoded = ImageConverter.EncodeAll(this);
		WriteAll(stream, encoded);
	}

	protected override void SetDimensions(int width, int height)
	{
	}

	internal static bool CanSave(ByteSource source)
	{
		// Only the first directory entry is inspected: the header must pass validation and that
		// entry's reserved field must be zero.
		IconHeader header = IconHeader.Read(source);
		ImageEntry entry = ImageEntry.Read(source);
		return IconHeader.IsValid(header, false) && entry.GetReserved() == 0;
	}

	internal static void WriteAll(Stream stream, Dictionary<ImageEntry, MemoryStream> images)
	{
		ICancelCheck cancel = CancelProvider.GetCurrent();
		if (cancel != null && cancel.IsCancellationRequested)
		{
			throw new ChainedException(ResourceStrings.GetString(-1405730447));
		}
		// An empty set is rejected before anything is written to the stream.
		if (images.Count == 0)
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405875564), ResourceStrings.GetString(-1405875512));
		}
		// Writing starts at position 0, so the stream must allow seeking. For two images, the
		// header and directory take 6 + 2 × 16 = 38 bytes before the first image's data.
		stream.Position = 0L;
		stream.Write(new IconHeader(images.Count).ToBytes(), 0, 6);
		// Offsets are updated before the entries are serialized, so the records written next carry
		// them.
		ImageConverter.UpdateOffsets(images);
		foreach (ImageEntry entry in images.Keys)
		{
			stream.Write(entry.ToBytes(), 0, 16);
		}
		// A Dictionary enumerates Keys and Values in the same order, which keeps each directory
		// record paired with its data block.
		foreach (MemoryStream data in images.Values)
		{
			// Each encoded stream is disposed once copied, so the same dictionary cannot be
			// written twice.
			using (data)
			{
				data.WriteTo(stream);
			}
		}
	}

	private BindingSource[] LoadChildren()
	{
		lock (StateLock)
		{
			List<BindingSource> list = children;
			// Decoding runs only when no children exist and the entry table is still set. Clearing
			// the table afterwards makes this a one-time step.
			if (list.Count == 0 && GetPalette() != null)
			{
				list.AddRange(ImageConverter.DecodeAll(this));
				list.ForEach(AttachLoadedChild);
				SetEntries(null);
			}
			// A copy is returned, so callers cannot change the internal list through it.
			return list.ToArray();
		}
	}

	private void AttachChild(BindingSource child)
	{
		child.SetParent(this);
	}

	private void AttachLoadedChild(BindingSource child)
	{
		child.SetParent(this);
	}
}
