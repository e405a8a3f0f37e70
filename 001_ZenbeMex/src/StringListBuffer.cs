using System.Collections.Generic;

/// <summary>
/// Allows to work with a list of string elements.
/// </summary>
internal sealed class StringListBuffer
{
	/// <summary>
	/// Creates an empty instance.
	/// </summary>
	public StringListBuffer()
	{
		items = new List<string>();
	}

	/// <summary>
	/// Writes the elements to the specified writer.
	/// </summary>
	internal void WriteTo(ElementWriter2 data)
	{
		// The opening and closing calls are always written, even for an empty list.
		data.ayfu();

		for (int i = 0; i < items.Count; i++)
		{
			data.aygc(items[i]);
			// The separator call comes only between elements, never after the last.
			if (i < items.Count - 1)
				data.ayfz();
		}

		data.ayfv();
	}

	/// <summary>
	/// Adds next element.
	/// </summary>
	internal void Add(string element)
	{
		items.Add(element);
	}

	/// <summary>
	/// Gets count of elements.
	/// </summary>
	internal int GetCount()
	{
		return items.Count;
	}

	/// <summary>
	/// Gets an element.
	/// </summary>
	internal string this[int index] => items[index];

	readonly List<string> items;
}
