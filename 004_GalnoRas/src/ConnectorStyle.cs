/// <summary>
/// Style holding settable coordinates, page settings, print style, reviewer id and names.
/// </summary>
internal interface ConnectorStyle : ComparisonStyle2
{
	ICoordinates Coordinates { get; set; }

	IPageSettings PageProperties { get; set; }

	IPrintStyle PagePrintStyle { get; set; }

	int ReviewerID { get; set; }

	INamed3 Names { get; set; }
}
