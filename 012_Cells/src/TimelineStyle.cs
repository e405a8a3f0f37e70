/// <summary>
/// Timeline styles: Light1–6 are values 0–5, Dark1–6 are 6–11, and Custom is 12.
/// </summary>
internal enum TimelineStyle
{
	TimelineStyleLight1,
	TimelineStyleLight2,
	TimelineStyleLight3,
	TimelineStyleLight4,
	TimelineStyleLight5,
	TimelineStyleLight6,
	TimelineStyleDark1,
	TimelineStyleDark2,
	TimelineStyleDark3,
	TimelineStyleDark4,
	TimelineStyleDark5,
	TimelineStyleDark6,
	Custom
}
