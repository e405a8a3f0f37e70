/*
 * A plain mutable holder for a property's name, value type, index and flags, plus an object Tag
 * fixed at initialization.
 */
using System;
using System.ComponentModel;

[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class PropertyBag5
{
	private string name;

	private Type valueType;

	private int index;

	private bool required;

	private readonly object tag;

	private bool readOnly;

	private bool hidden;

	public PropertyBag5()
	{
	}

	public string GetName()
	{
		return name;
	}

	public void SetName(string d)
	{
		name = d;
	}

	public Type GetValueType()
	{
		return valueType;
	}

	public void SetValueType(Type d)
	{
		valueType = d;
	}

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int d)
	{
		index = d;
	}

	public bool IsRequired()
	{
		return required;
	}

	public void SetRequired(bool d)
	{
		required = d;
	}

	/// <summary>
	/// Tag has only an init accessor over a readonly field, so it can be set in an object
	/// initializer but not afterward.
	/// </summary>
	public object Tag
	{
		get
		{
			return tag;
		}
		init
		{
			tag = value;
		}
	}

	public bool IsReadOnly()
	{
		return readOnly;
	}

	public void SetReadOnly(bool d)
	{
		readOnly = d;
	}

	public bool IsHidden()
	{
		return hidden;
	}

	public void SetHidden(bool d)
	{
		hidden = d;
	}
}
