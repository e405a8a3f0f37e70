/*
 * Builds a LayoutImage from a document stream. It checks the stream's type entry, configures a
 * ComponentReader from the stream's properties, reads the stream's item, merges any override
 * entries into the reader's filter, and has the resolver turn the item and reader into a bitmap.
 * If any check fails, null is returned instead of an image.
 */
using System;
using System.Drawing;

internal sealed partial class ImageFieldRenderer
{
	private readonly ITextInfo textInfo;

	private readonly IRouteResolver resolver;

	public ImageFieldRenderer(ITextInfo textInfo, IRouteResolver resolver)
	{
		this.textInfo = textInfo;
		this.resolver = resolver;
	}

	internal static byte GetImageScale(Collection2 parameters)
	{
		IntegerObject value;
		if (parameters.TryGetValue<IntegerObject>(StringTable.GetString(1246909565), out value))
		{
			// The integer is cast to byte with no range check, so 300 becomes 44 and 256 becomes
			// 0. A missing entry gives 1.
			return (byte)value.GetValue();
		}
		return 1;
	}

	internal static bool HasImageFlag(Collection2 parameters)
	{
		// Only the presence of the key counts; its value is never read.
		return parameters.GetEntries().ContainsKey(StringTable.GetString(1246909525));
	}

	internal LayoutImage RenderImage(DocumentStream stream, DocumentContext5 context)
	{
		// Bold text and streams without the matching type entry are rejected before a reader is
		// built.
		if (this.textInfo.IsBold() || !HasMatchingType(stream))
		{
			return null;
		}
		using (ComponentReader reader = CreateReader(stream, context))
		{
			if (reader.GetImageSize().Width == 0 || reader.GetImageSize().Height == 0)
			{
				return null;
			}
			// The stream is prepared before its item is read. Overrides are merged after the read
			// and before Resolve, so the resolver sees the merged filter.
			stream.Prepare(context);
			ByteItem item = TryReadItem(stream);
			ApplyOverrides(reader, stream);
			Bitmap2 bitmap = this.resolver.Resolve(item, reader).GetBitmap();
			SizeF size = new SizeF((float)reader.GetCropSize().Width, (float)reader.GetCropSize().Height);
			LayoutImage image = new LayoutImage(size, bitmap);
			// A reader flagged as scaled still yields an unscaled image when the resolver returns
			// no bitmap.
			image.SetScaled(reader.IsScaled() && bitmap != null);
			return image;
		}
	}

	private static bool HasMatchingType(DocumentNode2 node)
	{
		if (node.GetProperties().GetEntries().ContainsKey(StringTable.GetString(1246907024)))
		{
			ErrorMessage message = node.GetProperties().GetEntries()[StringTable.GetString(1246907024)] as ErrorMessage;
			if (message != null)
			{
				return message.GetName().Equals(StringTable.GetString(1247094992));
			}
		}
		return false;
	}

	private static ComponentReader CreateReader(DocumentStream stream, DocumentContext5 context)
	{
		ComponentReader reader = new ComponentReader();
		reader.SetFilter(stream.GetProperties());
		reader.SetBitDepth(GetImageScale(stream.GetProperties()));
		reader.SetScaled(stream.GetProperties().GetBool(StringTable.GetString(1246954268), false));
		reader.SetFlipped(stream.GetProperties().GetBool(StringTable.GetString(1246954252), false));
		ComponentReader result = reader;
		// The integer flag mirrors the flipped flag read from the properties.
		result.SetIntEnabled(result.IsFlipped());
		result.SetColorSpace(CreateColorSpace(result.GetFilter(), result.GetBitDepth(), context));
		result.SetImageSize(new Size(result.GetFilter().GetInt(StringTable.GetString(1247143154)), result.GetFilter().GetInt(StringTable.GetString(1247143150))));
		// The crop size starts equal to the full image size, and this class does not change it
		// afterwards.
		result.SetCropSize(result.GetImageSize());
		return result;
	}

	private static ByteItem TryReadItem(DocumentStream stream)
	{
		try
		{
			return stream.ReadItem();
		}
		catch (Exception ex) when (ex is ParseStateException || ex is InvalidOperationException || ex is NullReferenceException || ex is ArgumentException || ex is InvalidCastException || ex is FormatException || ex is OverflowException || ex is IndexOutOfRangeException)
		{
			// Only these exception types become a null item. Any other exception propagates out of
			// RenderImage.
			return null;
		}
	}

	private static void ApplyOverrides(ComponentReader reader, DocumentStream stream)
	{
		if (stream.HasOverrides())
		{
			foreach (string key in stream.GetOverrides().GetEntries().Keys)
			{
				// Overrides replace entries that share a key and add new ones. Bit depth and
				// colour space are then recomputed so they match the merged filter.
				reader.GetFilter().GetEntries()[key] = stream.GetOverrides().GetEntries()[key];
			}
			reader.SetBitDepth(GetImageScale(reader.GetFilter()));
			reader.SetColorSpace((ArrayMapper)reader.GetColorSpace().ForBitDepth(reader.GetBitDepth()));
		}
	}
}
