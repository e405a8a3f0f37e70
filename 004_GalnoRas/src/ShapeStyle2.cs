/// <summary>
/// Shape style with settable group info, fill, line, names, transform, one-dimensional transform,
/// type and aligner bounds; TwoD can be set, but OneD is read-only.
/// </summary>
internal interface ShapeStyle2 : ComparisonStyle2
{
	ShapeGroupInfo GroupInfo { get; set; }

	IShapeFillFormat BackgroundStyle { get; set; }

	ComparisonLineBase Line { get; set; }

	INamed3 Names { get; set; }

	IShapeCoordinates XForm { get; set; }

	bool TwoD { get; set; }

	bool OneD { get; }

	IBorderMetrics XForm1D { get; set; }

	ShapeTypeInfo Type { get; set; }

	IBounds AlignerParagraph { get; set; }
}
