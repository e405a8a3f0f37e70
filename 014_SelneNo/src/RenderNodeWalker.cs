/*
 * Lazily enumerates this walker's collections: trx mapped through apbk, and trz filtered to
 * walkers whose tsb() equals the requested number.
 */
using System;
using System.Collections.Generic;
using Aspose.Rendering;

internal sealed partial class RenderNodeWalker : IDisposable
{
	/// <summary>
	/// Перечислить.
	/// </summary>
	/// <returns>Перечислитель.</returns>
	public System.Collections.Generic.IEnumerable<GarmenixNode> EnumerateNodes()
	{
		foreach (var item in trx)
		{
			yield return item.apbk();
		}
	}
	
	/// <summary>
	/// Перечислить.
	/// </summary>
	/// <param name="i">Номер.</param>
	/// <returns>Перечислитель.</returns>
	public System.Collections.Generic.IEnumerable<RenderNodeWalker> EnumerateByNumber(int i)
	{
		foreach (var item in trz)
		{
			// Matching is by exact equality, so the sequence is empty when nothing matches.
			if (item.tsb() == i)
				yield return item;
		}
	}
}
