/*
 * Carries a label, a numeric value and a layer category as event data, each in a plain read-write
 * property.
 */
using System;

internal sealed class PropertyValueEventArgs : EventArgs
{
	private string label;

	private double value;

	private LayerCategory category;

	public string Label
	{
		get
		{
			return this.label;
		}
		set
		{
			this.label = value;
		}
	}

	public double Value
	{
		get
		{
			return this.value;
		}
		set
		{
			this.value = value;
		}
	}

	public LayerCategory Category
	{
		get
		{
			return this.category;
		}
		set
		{
			this.category = value;
		}
	}
}
