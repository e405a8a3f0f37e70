/*
 * Event argument carrying a name, a double value and a DataNode, each read and written through a
 * pair of same-named getter and setter methods.
 */
using System;

internal sealed class NamedValueArgs : EventArgs
{
	private string name;
	private double value;
	private DataNode node;

	public NamedValueArgs()
	{
	}

	public string Name()
	{
		return name;
	}

	public void Name(string name)
	{
		this.name = name;
	}

	public double Value()
	{
		return this.value;
	}

	public void Value(double value)
	{
		this.value = value;
	}

	public DataNode Node()
	{
		return this.node;
	}

	public void Node(DataNode node)
	{
		this.node = node;
	}
}
