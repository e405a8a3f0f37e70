/// <summary>
/// Three consecutive int values from zero, so an unset value reads as task.
/// </summary>
internal enum tw : int
{
	task = 0,
	source = 1,
	state = 2,
}
