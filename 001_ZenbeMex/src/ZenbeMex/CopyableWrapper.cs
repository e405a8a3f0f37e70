/*
 * Builds a ContextRef2 from an int, or from another instance's cclv and cbmg values.
 */
namespace ZenbeMex
{
	internal sealed class CopyableWrapper : ContextRef2
	{
		public CopyableWrapper(int d)
			: base(d)
		{
		}

		public CopyableWrapper(ContextRef2 d)
			: base(d.cclv(), d.cbmg())
		{
		}
	}
}
