/// <summary>
/// Four page orientations, with portrait 0 and reverse landscape 3.
/// </summary>
internal enum PageOrientation
{
	PortraitOrientation,
	LandscapeOrientation,
	ReversePortrait,
	ReverseLandscape
}
