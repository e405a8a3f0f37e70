/// <summary>
/// A LabelValuePair that holds section properties, extents, edge distances, quad values, two
/// spacing entries, two flags and three integers behind plain getters and setters. Extents,
/// distances and quad values are created in the constructor and have no setters, so callers change
/// them through the returned objects. Section properties and spacing start as null, and the
/// integers start at 0.
/// </summary>
internal sealed class RenderContext7 : LabelValuePair
{
	private SectionProperties sectionProperties;

	private ShapeExtents extents;

	private EdgeDistances distances;

	private QuadValues quadValues;

	private SpacingInfo firstSpacing;

	private SpacingInfo secondSpacing;

	private bool firstFlag;

	private bool secondFlag;

	private int firstValue;

	private int secondValue;

	private int thirdValue;

	internal RenderContext7()
	{
		extents = new ShapeExtents();
		distances = new EdgeDistances();
		quadValues = new QuadValues();
		// firstFlag is set through its setter to false, which is the value a new bool field
		// already holds.
		SetFirstFlag(false);
	}

	internal SectionProperties GetSectionProperties()
	{
		return sectionProperties;
	}

	internal void SetSectionProperties(SectionProperties value)
	{
		sectionProperties = value;
	}

	internal ShapeExtents GetExtents()
	{
		return extents;
	}

	internal EdgeDistances GetDistances()
	{
		return distances;
	}

	internal QuadValues GetQuadValues()
	{
		return quadValues;
	}

	internal SpacingInfo GetFirstSpacing()
	{
		return firstSpacing;
	}

	internal void SetFirstSpacing(SpacingInfo value)
	{
		firstSpacing = value;
	}

	internal SpacingInfo GetSecondSpacing()
	{
		return secondSpacing;
	}

	internal void SetSecondSpacing(SpacingInfo value)
	{
		secondSpacing = value;
	}

	internal bool GetFirstFlag()
	{
		return firstFlag;
	}

	internal void SetFirstFlag(bool value)
	{
		firstFlag = value;
	}

	internal bool GetSecondFlag()
	{
		return secondFlag;
	}

	internal void SetSecondFlag(bool value)
	{
		secondFlag = value;
	}

	internal int GetFirstValue()
	{
		return firstValue;
	}

	internal void SetFirstValue(int value)
	{
		firstValue = value;
	}

	internal int GetSecondValue()
	{
		return secondValue;
	}

	internal void SetSecondValue(int value)
	{
		secondValue = value;
	}

	internal int GetThirdValue()
	{
		return thirdValue;
	}

	internal void SetThirdValue(int value)
	{
		thirdValue = value;
	}
}
