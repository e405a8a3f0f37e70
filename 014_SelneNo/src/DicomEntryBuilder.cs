/*
 * Produces a sorted list of attribute bindings for an image. Create checks the arguments and runs
 * Build once on a fresh builder, which fills metadata, image description and pixel-layout entries
 * and then orders them by descriptor. Because sorting comes last, the order of the AddAttribute
 * calls does not shape the result, except for equal descriptors, whose relative order List.Sort
 * does not keep.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class DicomEntryBuilder
{
	private DicomEntryBuilder(DicomOptions options, Rectangle bounds, ImageDescriptor descriptor, int frameCount)
	{
		this.options = options;
		this.bounds = bounds;
		this.descriptor = descriptor;
		this.frameCount = frameCount;
		entries = new List<ParameterBinding>();
	}

	public static List<ParameterBinding> Create(DicomOptions options, Rectangle bounds, ImageDescriptor descriptor, int frameCount)
	{
		if (options == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1523033947));
		}
		if (descriptor == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1523033932));
		}
		// Zero or negative frame counts are rejected, while bounds get no check.
		if (frameCount <= 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1523033905), StringTable.GetString(1523033914));
		}
		DicomEntryBuilder builder = new DicomEntryBuilder(options, bounds, descriptor, frameCount);
		return builder.Build();
	}

	/// <summary>
	/// Appends to the shared list, so a second call on the same instance would add a duplicate of
	/// every entry.
	/// </summary>
	public List<ParameterBinding> Build()
	{
		LoadMetaGroup();
		LoadDataGroup();
		LoadImagePixelData();
		entries.Sort((x, y) => x.Descriptor.CompareTo(y.Descriptor));
		return entries;
	}

	private void LoadMetaGroup()
	{
		AddAttribute(Registry2.Entry2x19, StringTable.GetString(1523033859));
		AddAttribute(Registry2.Entry2x18, StringTable.GetString(1523034103));
		AddAttribute(Registry2.Entry2x16, DicomCompressionNames.GetCompressionName(options));
		AddAttribute(Registry2.Entry2x1, ByteConstants.BinaryDigits);
	}

	private void LoadDataGroup()
	{
		AddAttribute(Registry2.Entry40x2, descriptor.Width());
		AddAttribute(Registry2.Entry40x4, descriptor.Name());
		AddAttribute(Registry2.Entry40x6, (ushort)descriptor.Palette());
		AddAttribute(Registry2.Entry40x256, descriptor.Height());
		AddAttribute(Registry2.Entry40x257, descriptor.Depth());
		AddAttribute(Registry2.Entry40x258, descriptor.Flags());
		AddAttribute(Registry2.Entry40x259, (ushort)descriptor.Format());
	}

	private void LoadImagePixelData()
	{
		AddAttribute(Registry2.Entry8x22, StringTable.GetString(1523034069));
		// The casts keep only the low 16 bits in an unchecked context; for example, a height of
		// 70000 is stored as 4464.
		AddAttribute(Registry2.Entry40x16, (ushort)bounds.Height);
		AddAttribute(Registry2.Entry40x17, (ushort)bounds.Width);
		// The frame count is stored as its decimal text, unlike the numeric entries above.
		AddAttribute(Registry2.Entry40x8, frameCount.ToString());
	}

	private void AddAttribute(IndexedEntry elem, object value)
	{
		entries.Add(new ParameterBinding(elem, value));
	}

	private readonly DicomOptions options;

	private readonly Rectangle bounds;

	private readonly ImageDescriptor descriptor;

	private readonly int frameCount;

	private readonly List<ParameterBinding> entries;
}
