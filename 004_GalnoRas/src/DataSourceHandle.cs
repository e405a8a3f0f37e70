/// <summary>
/// Returns its result typed only as object.
/// </summary>
internal interface DataSourceHandle
{
	object GetResult();
}
