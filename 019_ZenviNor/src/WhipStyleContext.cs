/*
 * Holds the style state for a drawing stream as fields with internal get/set pairs. The
 * constructor creates new objects for the first four fields and passes its integer to the palette
 * attribute. Line weight and line style stay null until they are set. Only the first object's
 * setter is private, so it stays the instance the constructor created.
 */
using ZenviNor.FileFormats.Dwf.Whip.Objects.Service;

internal sealed class WhipStyleContext {
	private VersionNumber firstObject;
	private PaletteAttribute pageSetup;
	private MaterializationMarkerAttribute drawState;
	private BooleanRecord renderFlags;
	private DwfWhipLineWeight lineWeight;
	private DwfWhipLineStyle lineStyle;
	/// <summary>
	/// Every field set here gets a newly created object, so two contexts never share these
	/// instances at construction.
	/// </summary>
	public WhipStyleContext(int a)
	{
		SetFirstObject(new VersionNumber());
		SetPageSetup(new PaletteAttribute(a));
		SetDrawState(new MaterializationMarkerAttribute());
		SetRenderFlags(new BooleanRecord(false));
	}

	internal VersionNumber GetFirstObject()
	{
		return firstObject;
	}

	private void SetFirstObject(VersionNumber two)
	{
		firstObject = two;
	}

	internal PaletteAttribute GetPageSetup()
	{
		return pageSetup;
	}

	internal void SetPageSetup(PaletteAttribute aapo)
	{
		pageSetup = aapo;
	}

	internal MaterializationMarkerAttribute GetDrawState()
	{
		return drawState;
	}

	internal void SetDrawState(MaterializationMarkerAttribute zdv)
	{
		drawState = zdv;
	}

	internal BooleanRecord GetRenderFlags()
	{
		return renderFlags;
	}

	internal void SetRenderFlags(BooleanRecord khn)
	{
		renderFlags = khn;
	}

	internal DwfWhipLineWeight GetLineWeight()
	{
		return lineWeight;
	}

	internal void SetLineWeight(DwfWhipLineWeight dwfWhipLineWeight)
	{
		lineWeight = dwfWhipLineWeight;
	}

	internal DwfWhipLineStyle GetLineStyle()
	{
		return lineStyle;
	}

	internal void SetLineStyle(DwfWhipLineStyle dwfWhipLineStyle)
	{
		lineStyle = dwfWhipLineStyle;
	}
}
