/// <summary>
/// Every instance passes the same fixed arguments to the base; there is no other constructor.
/// </summary>
internal sealed class DefaultPageMetrics : LayoutBlockBase
{
	/// <summary>
	/// 	<para>Initializes a new instance of this class.</para>
	/// </summary>
	internal DefaultPageMetrics() : base(677, 11, 32, 32, 32)
	{
	}
}
