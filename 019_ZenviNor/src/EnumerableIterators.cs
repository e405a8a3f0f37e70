internal static partial class EnumerableIterators
{
	private static class IdentityCache<T0>
	{
		/// <summary>
		/// Built once per T0 type and shared, returning its argument unchanged.
		/// </summary>
		internal static readonly Converter2<T0, T0> Identity = delegate(T0 a)
		{
			return a;
		};
	}
}
