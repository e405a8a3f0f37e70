/*
 * Writes and reads a LinearGradientBrush2 on a binary stream as a fixed sequence of fields. Each
 * non-primitive field goes to the serializer that SerializerRegistry2 returns for its type.
 * Serialize and Deserialize must keep the same order: a presence flag, transform, wrap mode,
 * colour stops, two float arrays, rectangle, start and end colours, the angle-scalable flag, the
 * angle, then start and end points. Deserialize builds the brush from the points and colours first
 * and then applies the other fields through setters.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

internal sealed class BrushSerializer : ISerializer
{
	public void Serialize(object value, BinaryWriter writer)
	{
		// A false flag alone encodes null, and Deserialize returns null when it reads one. Any
		// other value must be a LinearGradientBrush2, or the cast below throws.
		writer.Write(value != null);
		if (value == null)
		{
			return;
		}
		LinearGradientBrush2 brush = (LinearGradientBrush2)value;
		ISerializer transformSerializer = SerializerRegistry2.ResolveSerializer(typeof(Transform2D));
		ISerializer wrapModeSerializer = SerializerRegistry2.ResolveSerializer(typeof(WrapMode));
		ISerializer stopsSerializer = SerializerRegistry2.ResolveSerializer(typeof(ColorStop[]));
		ISerializer floatsSerializer = SerializerRegistry2.ResolveSerializer(typeof(float[]));
		ISerializer rectangleSerializer = SerializerRegistry2.ResolveSerializer(typeof(RectangleF));
		ISerializer pointSerializer = SerializerRegistry2.ResolveSerializer(typeof(PointF));
		ISerializer colorSerializer = SerializerRegistry2.ResolveSerializer(typeof(ArgbColor));
		transformSerializer.Serialize(brush.aqxq(), writer);
		wrapModeSerializer.Serialize(brush.aqxs(), writer);
		stopsSerializer.Serialize(brush.bewn(), writer);
		// One float[] serializer handles both arrays, so only their order tells them apart.
		// Deserialize gives the first array read to bewq and the second to bews, so swapping these
		// two lines changes which setter receives which array.
		floatsSerializer.Serialize(brush.bewp(), writer);
		floatsSerializer.Serialize(brush.bewr(), writer);
		rectangleSerializer.Serialize(brush.GetRectangle(), writer);
		colorSerializer.Serialize(brush.GetStartColor(), writer);
		colorSerializer.Serialize(brush.GetEndColor(), writer);
		// These two fields are written directly by BinaryWriter, so Deserialize reads them with
		// ReadBoolean and ReadDouble at exactly this position in the sequence.
		writer.Write(brush.IsAngleScalable());
		writer.Write(brush.GetAngle());
		pointSerializer.Serialize(brush.GetStartPoint(), writer);
		pointSerializer.Serialize(brush.GetEndPoint(), writer);
	}

	public object Deserialize(BinaryReader reader)
	{
		if (!reader.ReadBoolean())
		{
			return null;
		}
		ISerializer transformSerializer = SerializerRegistry2.ResolveSerializer(typeof(Transform2D));
		ISerializer wrapModeSerializer = SerializerRegistry2.ResolveSerializer(typeof(WrapMode));
		ISerializer stopsSerializer = SerializerRegistry2.ResolveSerializer(typeof(ColorStop[]));
		ISerializer floatsSerializer = SerializerRegistry2.ResolveSerializer(typeof(float[]));
		ISerializer rectangleSerializer = SerializerRegistry2.ResolveSerializer(typeof(RectangleF));
		ISerializer pointSerializer = SerializerRegistry2.ResolveSerializer(typeof(PointF));
		ISerializer colorSerializer = SerializerRegistry2.ResolveSerializer(typeof(ArgbColor));
		Transform2D transform = (Transform2D)transformSerializer.Deserialize(reader);
		WrapMode wrapMode = (WrapMode)wrapModeSerializer.Deserialize(reader);
		ColorStop[] stops = (ColorStop[])stopsSerializer.Deserialize(reader);
		float[] firstValues = (float[])floatsSerializer.Deserialize(reader);
		float[] secondValues = (float[])floatsSerializer.Deserialize(reader);
		RectangleF rectangle = (RectangleF)rectangleSerializer.Deserialize(reader);
		ArgbColor startColor = (ArgbColor)colorSerializer.Deserialize(reader);
		ArgbColor endColor = (ArgbColor)colorSerializer.Deserialize(reader);
		bool angleScalable = reader.ReadBoolean();
		double angle = reader.ReadDouble();
		PointF startPoint = (PointF)pointSerializer.Deserialize(reader);
		PointF endPoint = (PointF)pointSerializer.Deserialize(reader);
		LinearGradientBrush2 brush = new LinearGradientBrush2(startPoint, endPoint, startColor, endColor);
		brush.SetAngle(angle);
		brush.SetAngleScalable(angleScalable);
		brush.SetRectangle(rectangle);
		brush.bewo(stops);
		brush.bewq(firstValues);
		brush.bews(secondValues);
		brush.aqxr(transform);
		brush.aqxt(wrapMode);
		return brush;
	}
}
