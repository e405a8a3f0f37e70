/*
 * Supplies a four-entry size array to the shared XorSerializer base.
 */
using System.Collections.Generic;

internal sealed class SeedKeyProvider : XorSerializer<SeedKeyProvider>
{
	protected override long[] GetSizes()
	{
		return new List<long> { 0L, 0L, 0L, 0L }.ToArray();
	}
}
