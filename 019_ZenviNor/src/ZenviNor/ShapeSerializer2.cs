/*
 * Writes and reads a StrokeStyle3 as a presence flag followed by its fields in one fixed order.
 * Nested values go through converters from SerializerRegistry3 and through TypedValueSerializer.
 * Read consumes exactly the sequence Write produces, so adding, removing or reordering a field in
 * one method requires the same change in the other.
 */
using System.IO;

namespace ZenviNor
{
	internal sealed class ShapeSerializer2 : IBinarySerializer
	{
		/// <summary>
		/// Enum-like values are stored as Int32 casts; a null value writes only false.
		/// </summary>
		public void Write(object value, System.IO.BinaryWriter writer)
		{
			writer.Write(value != null);
			if (value != null)
			{
				StrokeStyle3 style = (StrokeStyle3)value;
				writer.Write(style.GetScale());
				writer.Write((int)style.GetFillBrush());
				writer.Write((int)style.GetStrokeBrush());
				writer.Write((int)style.GetPattern());
				writer.Write((int)style.GetCap());
				// Join and miter both use the TransformRecord converter; the path uses the
				// AffineMatrix7 converter.
				IBinarySerializer transformSerializer = SerializerRegistry3.GetConverter(typeof(TransformRecord));
				transformSerializer.Write(style.GetJoin(), writer);
				transformSerializer.Write(style.GetMiter(), writer);
				writer.Write(style.GetMiterLimit());
				writer.Write((int)style.GetAlignment());
				SerializerRegistry3.GetConverter(typeof(AffineMatrix7)).Write(style.GetPath(), writer);
				writer.Write((int)style.GetKind());
				TypedValueSerializer.WriteValue(style.GetSource(), typeof(ScalarBase), writer);
				writer.Write((int)style.GetTransform());
				writer.Write(style.GetOffset());
				IBinarySerializer arraySerializer = SerializerRegistry3.GetConverter(typeof(float[]));
				arraySerializer.Write(style.GetLengths(), writer);
				arraySerializer.Write(style.GetWeights(), writer);
			}
		}

		/// <summary>
		/// Returns null when the presence flag is false; otherwise it builds the style from source
		/// and scale, then sets the remaining fields.
		/// </summary>
		public object Read(System.IO.BinaryReader reader)
		{
			if (!reader.ReadBoolean())
			{
				return null;
			}
			float scale = reader.ReadSingle();
			ItemKind fillBrush = (ItemKind)reader.ReadInt32();
			ItemKind strokeBrush = (ItemKind)reader.ReadInt32();
			Alignment2 pattern = (Alignment2)reader.ReadInt32();
			Anchor cap = (Anchor)reader.ReadInt32();
			IBinarySerializer transformSerializer = SerializerRegistry3.GetConverter(typeof(TransformRecord));
			TransformRecord join = (TransformRecord)transformSerializer.Read(reader);
			TransformRecord miter = (TransformRecord)transformSerializer.Read(reader);
			float miterLimit = reader.ReadSingle();
			Unit2 alignment = (Unit2)reader.ReadInt32();
			AffineMatrix7 path = (AffineMatrix7)SerializerRegistry3.GetConverter(typeof(AffineMatrix7)).Read(reader);
			// The Int32 written from GetKind is consumed here to keep the stream aligned, but it
			// is not applied to the result.
			reader.ReadInt32();
			ScalarBase source = (ScalarBase)TypedValueSerializer.ReadValue(typeof(ScalarBase), reader);
			Flags2 transform = (Flags2)reader.ReadInt32();
			float offset = reader.ReadSingle();
			IBinarySerializer arraySerializer = SerializerRegistry3.GetConverter(typeof(float[]));
			float[] lengths = (float[])arraySerializer.Read(reader);
			float[] weights = (float[])arraySerializer.Read(reader);
			StrokeStyle3 style = new StrokeStyle3(source, scale);
			style.SetFillBrush(fillBrush);
			style.SetStrokeBrush(strokeBrush);
			style.SetPattern(pattern);
			style.SetCap(cap);
			style.SetJoin(join);
			style.SetMiter(miter);
			style.SetMiterLimit(miterLimit);
			style.SetAlignment(alignment);
			style.SetTransform(transform);
			style.SetOffset(offset);
			style.SetWeights(weights);
			StrokeStyle3 result = style;
			// Path and lengths are applied only when the value read is non-null, while weights are
			// set as read, null included.
			if (path != null)
			{
				result.SetPath(path);
			}
			if (lengths != null)
			{
				result.SetLengths(lengths);
			}
			return result;
		}
	}
}
