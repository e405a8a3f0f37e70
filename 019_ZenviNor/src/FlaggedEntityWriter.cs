/*
 * Serializes a style record to a binary stream and includes only the parts selected by a bit mask
 * given at construction. Each set bit writes one field, either as an int, as a raw value or
 * through a nested serializer, in a fixed order from bit 0x1 to bit 0x1000. A reader must check
 * the same bits in the same order.
 */
using System.IO;

internal sealed class FlaggedEntityWriter : BinaryWritableBase
	{
		/// <summary>
		/// Bit mask that picks which style parts are written; bits above 0x1000 have no effect.
		/// </summary>
		private readonly PenDataFlags flags;

		internal FlaggedEntityWriter(PenDataFlags flags)
		{
			this.flags = flags;
		}

		internal override void WriteTo(KindedBase entity, BinaryWriter writer)
		{
			StyleRecord2 style = (StyleRecord2)(object)entity;
			// The order of these checks sets the byte layout. For flags 0x3, the fill is written
			// first and the stroke int follows.
			if (((uint)flags & 1) > 0)
			{
				new TransformBinaryWriter().WriteTo(style.GetFill(), writer);
			}
			if (((uint)flags & 2) > 0)
			{
				writer.Write((int)style.GetStroke());
			}
			if (((uint)flags & 4) > 0)
			{
				writer.Write((int)style.GetShadow());
			}
			if (((uint)flags & 8) > 0)
			{
				writer.Write((int)style.GetFont());
			}
			if (((uint)flags & 0x10) > 0)
			{
				writer.Write(style.GetOpacity());
			}
			if (((uint)flags & 0x20) > 0)
			{
				writer.Write((int)style.GetAlignment());
			}
			if (((uint)flags & 0x40) > 0)
			{
				writer.Write((int)style.GetLayout());
			}
			if (((uint)flags & 0x80) > 0)
			{
				writer.Write(style.GetSpacing());
			}
			if (((uint)flags & 0x100) > 0)
			{
				new BinaryValueSerializer().WriteTo(style.GetClip(), writer);
			}
			if (((uint)flags & 0x200) > 0)
			{
				writer.Write((int)style.GetTransform());
			}
			if (((uint)flags & 0x400) > 0)
			{
				new RecordWriter20().WriteTo(style.GetEffect(), writer);
			}
			if (((uint)flags & 0x800) > 0)
			{
				new ElementSerializer().WriteTo(style.GetBorder(), writer);
			}
			if (((uint)flags & 0x1000) > 0)
			{
				new LengthPrefixedWriter().WriteTo(style.GetMargin(), writer);
			}
		}
	}
