/// <summary>
/// Holds four 3D points tied to fixed group codes and turns its flags value into a dimension-like
/// element. CreateChild picks one of seven element types for flags 0 to 6, copies this object's
/// state into it, then hands over the points that type uses. Any other flags value yields null. The
/// constructor saves each point to this object under the same decoded name.
/// </summary>
[TagAttribute]
internal sealed class ChildObjectFactory : ImageMetadata2
{
	private Vector3D firstPoint = new Vector3D(CadGroupCode.Cad013, CadGroupCode.Cad023, CadGroupCode.Cad033);

	private Vector3D secondPoint = new Vector3D(CadGroupCode.Cad014, CadGroupCode.Cad024, CadGroupCode.Cad034);

	private Vector3D thirdPoint = new Vector3D(CadGroupCode.Cad015, CadGroupCode.Cad025, CadGroupCode.Cad035);

	private Vector3D fourthPoint = new Vector3D(CadGroupCode.Cad016, CadGroupCode.Cad026, CadGroupCode.Cad036);

	public ChildObjectFactory()
	{
		firstPoint.SaveTo(StringDecoder.DecodeString(312963424), this);
		secondPoint.SaveTo(StringDecoder.DecodeString(312963424), this);
		thirdPoint.SaveTo(StringDecoder.DecodeString(312963424), this);
		fourthPoint.SaveTo(StringDecoder.DecodeString(312963424), this);
	}

	public StyledElement CreateChild()
	{
		StyledElement element = null;
		if (GetFlags() == 0)
		{
			element = new DimensionEntity3();
		}
		if (GetFlags() == 1)
		{
			element = new DimensionEntity2();
		}
		if (GetFlags() == 2)
		{
			element = new CoordinateBlock();
		}
		if (GetFlags() == 3)
		{
			element = new SpatialDimension();
		}
		if (GetFlags() == 4)
		{
			element = new DimensionObject2();
		}
		if (GetFlags() == 5)
		{
			element = new DimensionObject();
		}
		if (GetFlags() == 6)
		{
			element = new DimensionEntity();
		}
		// The points are set after CopyFrom, so they override any values copied into the same
		// slots.
		if (element != null)
		{
			element.CopyFrom(this);
			if (GetFlags() == 0)
			{
				// Points shift by one slot here: this object's first point becomes the element's
				// second point, and its second becomes the third.
				DimensionEntity3 dimension3 = (DimensionEntity3)element;
				dimension3.SetSecondPoint(firstPoint);
				dimension3.SetThirdPoint(secondPoint);
			}
			if (GetFlags() == 1)
			{
				DimensionEntity2 dimension2 = (DimensionEntity2)element;
				dimension2.SetSecondPoint(firstPoint);
				dimension2.SetThirdPoint(secondPoint);
			}
			if (GetFlags() == 2)
			{
				CoordinateBlock coordinateBlock = (CoordinateBlock)element;
				coordinateBlock.SetOffset2(thirdPoint);
				coordinateBlock.SetOrigin2(firstPoint);
				coordinateBlock.SetScale(secondPoint);
				coordinateBlock.SetRotation(fourthPoint);
			}
			// Flags 3 and 4 use only the third point, as position; flag 5 receives no points at
			// all.
			if (GetFlags() == 3)
			{
				((SpatialDimension)element).SetPosition(thirdPoint);
			}
			if (GetFlags() == 4)
			{
				((DimensionObject2)element).SetPosition(thirdPoint);
			}
			if (GetFlags() == 6)
			{
				DimensionEntity dimension = (DimensionEntity)element;
				dimension.SetStartPoint(firstPoint);
				dimension.SetEndPoint(secondPoint);
			}
			return element;
		}
		return null;
	}
}
