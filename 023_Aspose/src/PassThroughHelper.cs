/// <summary>
/// Returns the binding source unchanged and ignores the flag.
/// </summary>
[MarkerAttribute2]
internal static class PassThroughHelper
{
	[MarkerAttribute2]
	internal static BindingSource PassThrough(BindingSource source, bool flag) => source;
}
