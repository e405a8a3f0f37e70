/// <summary>
/// Supplies a measure provider, foreground and background colors, a font and an enabled flag.
/// </summary>
internal interface IHost
{
	IMeasureProvider GetMeasureProvider();

	ArgbColor3 GetForegroundColor();

	ArgbColor3 GetBackgroundColor();

	[MarkerAttribute2(true)]
	SizedFont Font { get; }

	bool IsEnabled();
}
