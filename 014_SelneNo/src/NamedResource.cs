/*
 * Holds an ordinal, a description and a byte payload, all set only in the constructor. The
 * constructor checks the ordinal range and that a payload is present before storing them.
 */
using System;

internal sealed class NamedResource
{
	private short m_order;

	private string m_description;

	private byte[] m_data;

	internal NamedResource(short order, string description, byte[] data)
	{
		// The ordinal must lie in 1000 to 10000 inclusive, so 999 or 10001 throws while 1000 is
		// accepted.
		if (order < 1000 || order > 10000)
		{
			throw new ArgumentException("order - не является значимым: " + order.ToString());
		}
		if (data == null)
		{
			throw new ArgumentNullException("data");
		}
		SetId(order);
		SetData(data);
		SetName(description);
	}

	/// <summary>
	/// Stores an empty description.
	/// </summary>
	internal NamedResource(short order, byte[] data)
		: this(order, string.Empty, data)
	{
	}

	internal short GetId()
	{
		return m_order;
	}

	private void SetId(short value)
	{
		m_order = value;
	}

	internal string GetName()
	{
		return m_description;
	}

	private void SetName(string value)
	{
		m_description = value;
	}

	/// <summary>
	/// Returns the stored array itself, so changes made by the caller show in this resource.
	/// </summary>
	internal byte[] GetData()
	{
		return m_data;
	}

	private void SetData(byte[] value)
	{
		m_data = value;
	}
}
