/*
 * Provides a hash that maps null to zero and a lock-free lazy field initializer.
 */
using System;
using System.Threading;
internal static class LazyHelper
{
	public static int HashOrZero(object value)
	{
		if (value != null)
		{
			return value.GetHashCode();
		}
		return 0;
	}
	internal static TValue GetOrCreate<TValue, TArg>(ref TValue field, TArg arg, Func<TArg, TValue> factory) where TValue : class
	{
		TValue current = Volatile.Read(ref field);
		if (current != (System.Object)null)
		{
			return current;
		}
		TValue created = factory((TArg)arg);
		// If another thread stored a value first, that value is returned and this call's result is
		// dropped, so the factory can run more than once.
		TValue existing = Interlocked.CompareExchange(ref field, created, default(TValue));
		if (existing == (System.Object)null)
		{
			existing = created;
		}
		return existing;
	}
}
