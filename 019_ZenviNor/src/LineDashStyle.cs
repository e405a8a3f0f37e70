/// <summary>
/// Represents the style of a line.
/// </summary>
public enum LineDashStyle
{
	/// <summary>
	/// The line is solid.
	/// </summary>
	Solid = 0,
	/// <summary>
	/// The line is dashed.
	/// </summary>
	Dash = 1,
	/// <summary>
	/// The line is dotted.
	/// </summary>
	Dot = 2,
	/// <summary>
	/// Line consists of alternating dashes and dots.
	/// </summary>
	DashDot = 3,
	/// <summary>
	/// Line consists of a repeating pattern of dash-dot-dot.
	/// </summary>
	DashDotDot = 4,
	/// <summary>Defines a custom line.
	/// </summary>
	Custom = 5
}
