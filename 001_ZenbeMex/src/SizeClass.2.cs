/// <summary>
/// Three size categories with implicit values: Small 0, Medium 1, Large 2.
/// </summary>
internal enum SizeClass
{
	Small,
	Medium,
	Large
}
