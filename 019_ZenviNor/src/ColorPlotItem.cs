internal sealed partial class ColorPlotItem : TypeDescriptor3
{
	internal ColorPlotItem(int pageNumber) : base(pageNumber)
	{
		// New items start with components 0, 0 and 255, whatever the page number.
		this.SetComponents(0, 0, 255);
	}

	internal override int GetKind()
	{
		return 5;
	}

	protected override bool IsCurrentType(int typeNum, int pageNumber, out TypeDescriptor3 baseObject)
	{
		baseObject = null;

		// Only kind 5 matches; on any other number the out object stays null.
		if (typeNum != GetKind())
			return false;
		
		baseObject = new ColorPlotItem(pageNumber);
		return true;
	}

	internal override TypeDescriptor3 Clone()
	{
		// The copy keeps the three components and the weight, not the page number.
		return new ColorPlotItem(componentOne, componentTwo, componentThree, weight);
	}
}
