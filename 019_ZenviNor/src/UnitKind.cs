/// <summary>
/// Seven unit kinds numbered 0 to 6, World first and Millimeter last.
/// </summary>
internal enum UnitKind:int{World,Display,Pixel,Point,Inch,Document,Millimeter}
