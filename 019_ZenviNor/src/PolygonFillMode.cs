/// <summary>
/// Two fill rules numbered in order: Alternate is 0, Winding is 1.
/// </summary>
internal enum PolygonFillMode:int{Alternate,Winding}
