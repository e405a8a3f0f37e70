/// <summary>
/// DirectoryBase subtype with no members; both constructors just forward to the base.
/// </summary>
internal sealed class DefaultOptions : DirectoryBase
{
	public DefaultOptions(BindingSource source) : base(source) { }
	public DefaultOptions() : base() { }
}
