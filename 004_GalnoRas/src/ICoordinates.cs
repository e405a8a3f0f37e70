/// <summary>
/// Style with settable transform, height, width and page orientation, and a redeclared
/// Equals(object).
/// </summary>
internal interface ICoordinates : ComparisonStyle2
{
	IXForm XForm { get; set; }

	double Height { get; set; }

	double Width { get; set; }

	IPageOrientation PageOrientation { get; set; }

	bool Equals(object obj);
}
