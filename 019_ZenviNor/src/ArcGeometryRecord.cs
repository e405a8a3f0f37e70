/*
 * Holds the four parameters of an arc record and replays them onto a path. WriteValue sorts each
 * incoming holder into a slot by its payload kind. Accept turns the slots into a rectangle, two
 * offsets and a direction flag and passes them to AddArcSegment. WriteMarker writes the four slots
 * followed by the marker byte. The getters and setters reach the same slots, so a record can be
 * filled either way before Accept or WriteMarker runs.
 */
using System.Runtime.CompilerServices;

internal sealed class ArcGeometryRecord : RecordBase4 {
	private ElementHolder2 boundingBox;

	private ElementHolder2 startPoint;

	private ElementHolder2 endPoint;

	private ElementHolder2 arcDirection;

	public override void Accept(IDocumentState ent)
	{
		// Box, start point and end point must all be present or nothing is added; the direction
		// slot is optional.
		if (boundingBox != null)
		{
			if (startPoint != null)
			{
				if (endPoint != null)
				{
					FloatRect val = FitRectangle(GetFloatQuad(boundingBox), ent.GetBody());
					float[] array = GetFloatPair(startPoint);
					float[] array2 = GetFloatPair(endPoint);
					// The flag stays false when the direction is absent or nonzero; only a stored
					// value of 0 makes it true.
					bool flag = false;
					if (arcDirection != null)
					{
						if (GetInt(arcDirection) == 0)
						{
							flag = true;
						}
					}
					((IPathBuilder)ent.GetBody()).AddArcSegment(val, new Offset2D(array[0], array[1]), new Offset2D(array2[0], array2[1]), flag);
				}
			}
		}
	}

	[SpecialName]
	public override string GetName()
	{
		return ToHexString(145);
	}

	public override void WriteMarker(ExtendedBinaryWriter outWriter)
	{
		// Order is fixed: box, start, end, direction, then byte 145, the same value GetName
		// formats through ToHexString.
		WriteObject(boundingBox, outWriter);
		WriteObject(startPoint, outWriter);
		WriteObject(endPoint, outWriter);
		WriteObject(arcDirection, outWriter);
		outWriter.WriteByte(145);
	}

	protected internal override void WriteValue(ElementHolder2 dxfPoint)
	{
		// A holder whose payload matches none of the four kinds is ignored, and a second holder of
		// the same kind replaces the first.
		if (dxfPoint.GetPayload() == PrintCommand.BoundingBox)
		{
			boundingBox = dxfPoint;
		}
		else if (dxfPoint.GetPayload() == PrintCommand.StartPoint)
		{
			startPoint = dxfPoint;
		}
		else if (dxfPoint.GetPayload() == PrintCommand.EndPoint)
		{
			endPoint = dxfPoint;
		}
		else if (dxfPoint.GetPayload() == PrintCommand.ArcDirection)
		{
			arcDirection = dxfPoint;
		}
	}

	public ElementHolder2 GetBoundingBox()
	{
		return boundingBox;
	}

	public void SetBoundingBox(ElementHolder2 value)
	{
		boundingBox = value;
	}

	public ElementHolder2 GetStartPoint()
	{
		return startPoint;
	}

	public void SetStartPoint(ElementHolder2 value)
	{
		startPoint = value;
	}

	public ElementHolder2 GetEndPoint()
	{
		return endPoint;
	}

	public void SetEndPoint(ElementHolder2 value)
	{
		endPoint = value;
	}

	public ElementHolder2 GetArcDirection()
	{
		return arcDirection;
	}

	public void SetArcDirection(ElementHolder2 value)
	{
		arcDirection = value;
	}
}
