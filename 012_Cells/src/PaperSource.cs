/// <summary>
/// Eight paper sources numbered 0–7, with DefaultSource as 0.
/// </summary>
internal enum PaperSource
{
	DefaultSource,
	AutoSelect,
	ManualFeed,
	MultiPurposeTray,
	UpperCassette,
	LowerCassette,
	EnvelopeTray,
	ThirdCassette
}
