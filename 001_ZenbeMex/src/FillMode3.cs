/// <summary>
/// Sixteen values, numbered in declaration order from None as zero to fifteen.
/// </summary>
internal enum FillMode3
{
	None,
	Square,
	Diamond,
	ArrowDown,
	ArrowUp,
	ArrowRight,
	ArrowLeft,
	BowTie,
	Hourglass,
	Circle,
	Star,
	X,
	Plus,
	Asterisk,
	HorizontalBar,
	VerticalBar
}
