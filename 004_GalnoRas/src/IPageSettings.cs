/*
 * Page settings built on Aspose.Diagram types. Every member is read-write: drawing resize type,
 * drawing scale and scale type, page scale, a back page and its HaveBackPage flag, shadow angle,
 * offsets, scale factor and type, UI visibility, and a background flag. Equals is redeclared.
 */
using Aspose.Diagram;

internal interface IPageSettings : ComparisonStyle2
{
	IDrawingResizeType DrawingResizeTypeValue
	{
		get;
		set;
	}

	double DrawingScaleValue
	{
		get;
		set;
	}

	IDrawingScaleType DrawingScaleTypeValue
	{
		get;
		set;
	}

	double PageScaleValue
	{
		get;
		set;
	}

	bool HaveBackPage
	{
		get;
		set;
	}

	ComparisonNodeBase BackPage
	{
		get;
		set;
	}

	double ShadowObliqueAngleValue
	{
		get;
		set;
	}

	double ShadowOffsetXValue
	{
		get;
		set;
	}

	double ShadowOffsetYValue
	{
		get;
		set;
	}

	double ShadowScaleFactorValue
	{
		get;
		set;
	}

	IShadowType ShadowTypeValue
	{
		get;
		set;
	}

	IUIVisibility UIVisibilityValue
	{
		get;
		set;
	}

	IFlag Background
	{
		get;
		set;
	}

	new bool Equals(object obj);
}
