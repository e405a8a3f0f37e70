/*
 * Holds a named group made of one key column and an array of columns, and rejects a null name, key
 * column or array with a pooled message.
 */
using System;

internal sealed class ColumnGroup
{
	private readonly string name;

	private readonly BigNumber2 keyColumn;

	private readonly BigNumber2[] columns;

	public ColumnGroup(string name, BigNumber2 keyColumn, BigNumber2[] columns)
	{
		ExchangeHelpers.RequireNotNull((object)name, StringPool.Lookup(-188409244));
		ExchangeHelpers.RequireNotNull((object)keyColumn, StringPool.Lookup(-187829861));
		ExchangeHelpers.RequireNotNull((object)columns, StringPool.Lookup(-188388732));
		this.name = name;
		this.keyColumn = keyColumn;
		// The array is copied so later changes to the caller's array do not reach the stored
		// columns.
		this.columns = new BigNumber2[columns.Length];
		columns.CopyTo((System.Array)this.columns, 0);
	}

	public string GetName()
	{
		return name;
	}

	public BigNumber2 GetKeyColumn()
	{
		return keyColumn;
	}

	public BigNumber2[] GetColumns()
	{
		// Each call returns a fresh copy, so callers can change the result without affecting this
		// group.
		BigNumber2[] copy = new BigNumber2[columns.Length];
		System.Array.Copy((System.Array)columns, (System.Array)copy, columns.Length);
		return copy;
	}
}
