/*
 * Keeps a list that starts empty at construction, plus a readiness flag that stays false until it
 * is set.
 */
using System.Collections.Generic;

internal sealed class ItemList<T0> : BooleanValueBase
{
	private List<T0> items;

	private bool isReady;

	public ItemList()
	{
		items = new List<T0>();
	}

	public bool GetIsReady()
	{
		return isReady;
	}

	public void SetIsReady(bool value)
	{
		isReady = value;
	}
}
