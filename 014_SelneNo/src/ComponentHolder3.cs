/*
 * Holds a list of floats and, when linking children, sets the start and sweep angles of each child
 * VectorShape it finds. LinkChildren walks the child ids from cqzs() in order and collects
 * PositionOffset entries reached through FormatNameHandler children. For each VectorShape it then
 * either parses the angles from the cqzu() text or derives them from the collected offsets.
 * Equality adds the first float to the base comparison.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

[TagAttribute]
internal class ComponentHolder3 : ColorEntry
{
	private float firstValue;

	private List<float> values = new List<float>();

	public ComponentHolder3()
	{
	}

	public float GetFirstValue()
	{
		return firstValue;
	}

	public override string __nd0c16804cceaaf90fd091a74()
	{
		return StringDecoder.DecodeString(312958451);
	}

	public override void __nc1631c0bbf2beef213199b80(string name, List<int> intValues, List<float> floatValues, List<string> stringValues)
	{
		base.__nc1631c0bbf2beef213199b80(name, intValues, floatValues, stringValues);
		if (floatValues.Count > 0)
		{
			firstValue = floatValues[0];
		}
		// The caller's list is kept by reference, not copied, and firstValue stays 0 when the list
		// is empty.
		values = floatValues;
	}

	public override void LinkChildren(Dictionary<int, ColorEntry> linesDictionary)
	{
		int key = 0;
		FormatNameHandler formatHandler = null;
		int childCount = 0;
		PositionOffset startOffset = null;
		PositionOffset endOffset = null;
		foreach (int item in cqzs())
		{
			key = item;
			if (!linesDictionary.ContainsKey(key))
			{
				continue;
			}
			if (linesDictionary[key] is FormatNameHandler)
			{
				formatHandler = (FormatNameHandler)linesDictionary[key];
				childCount = formatHandler.cqzs().Count;
				// Only the handler's last child is checked. The first offset found becomes the
				// start and each later one overwrites the end, so offsets must come before a shape
				// in the child order to affect it.
				if (linesDictionary.ContainsKey(formatHandler.cqzs()[childCount - 1]) && linesDictionary[formatHandler.cqzs()[childCount - 1]] is PositionOffset)
				{
					if (startOffset == null)
					{
						startOffset = (PositionOffset)linesDictionary[formatHandler.cqzs()[childCount - 1]];
					}
					else
					{
						endOffset = (PositionOffset)linesDictionary[formatHandler.cqzs()[childCount - 1]];
					}
				}
			}
			if (!(linesDictionary[key] is VectorShape))
			{
				continue;
			}
			VectorShape shape = (VectorShape)linesDictionary[key];
			string[] parts = cqzu().Split(new string[1] { StringDecoder.DecodeString(312691584) }, StringSplitOptions.RemoveEmptyEntries);
			NumberFormatInfo numberFormatInfo = new NumberFormatInfo();
			numberFormatInfo.NumberDecimalSeparator = StringDecoder.DecodeString(312690100);
			// With more than 12 parts, fields 5 and 7 are the start and sweep angles. If either
			// fails to parse, the shape is left unchanged.
			if (parts.Length > 12)
			{
				if (float.TryParse(parts[5], NumberStyles.Float, numberFormatInfo, out var startAngle) && float.TryParse(parts[7], NumberStyles.Float, numberFormatInfo, out var sweepAngle))
				{
					shape.SetStartAngle(startAngle);
					shape.SetSweepAngle(sweepAngle);
				}
			}
			else if (startOffset != null && endOffset != null)
			{
				double arcAngle = GeometryMath.ComputeAngle(new Vector4D(startOffset.GetOffsetX(), startOffset.GetOffsetY(), startOffset.GetOffsetZ()), new Vector4D(shape.GetCenter().GetX(), shape.GetCenter().GetY(), shape.GetCenter().GetZ()), new Vector4D(endOffset.GetOffsetX(), endOffset.GetOffsetY(), endOffset.GetOffsetZ()));
				// baseAngle uses a point one unit along +X from the centre as its third point, so
				// it measures the start offset against the X direction. The sweep is then set to
				// baseAngle plus arcAngle.
				double baseAngle = GeometryMath.ComputeAngle(new Vector4D(startOffset.GetOffsetX(), startOffset.GetOffsetY(), startOffset.GetOffsetZ()), new Vector4D(shape.GetCenter().GetX(), shape.GetCenter().GetY(), shape.GetCenter().GetZ()), new Vector4D(shape.GetCenter().GetX() + 1.0, shape.GetCenter().GetY(), shape.GetCenter().GetZ()));
				shape.SetStartAngle((float)baseAngle);
				shape.SetSweepAngle((float)(baseAngle + arcAngle));
				// A start offset below the centre mirrors the angles by negating baseAngle.
				if (startOffset.GetOffsetY() < shape.GetCenter().GetY())
				{
					shape.SetStartAngle((float)(0.0 - baseAngle));
					shape.SetSweepAngle((float)((0.0 - baseAngle) + arcAngle));
				}
				if (endOffset.GetOffsetY() < shape.GetCenter().GetY() && Math.Abs(startOffset.GetOffsetY() - shape.GetCenter().GetY()) < 0.0001 && shape.GetEnd().GetX() > 0.0)
				{
					shape.SetStartAngle(-(float)Math.PI);
					shape.SetSweepAngle((float)(shape.GetStartAngle() + arcAngle));
				}
			}
		}
	}

	public override bool Equals(object obj)
	{
		if (!base.Equals(obj))
		{
			return false;
		}
		ComponentHolder3 other;
		if ((other = obj as ComponentHolder3) != null)
		{
			return firstValue == other.firstValue;
		}
		return false;
	}

	/// <summary>
	/// The hash ignores firstValue, so objects that differ only in it share a hash.
	/// </summary>
	public override int GetHashCode()
	{
		return base.GetHashCode();
	}
}
