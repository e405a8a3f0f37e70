/// <summary>
/// Three size categories: Short 0, Medium 1, Long 2.
/// </summary>
internal enum SizeCategory
{
	Short,
	Medium,
	Long
}
