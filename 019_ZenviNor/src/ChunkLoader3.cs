/*
 * Accepts a name only when it exactly and case-sensitively equals a FontSimulations member name,
 * then stores the parsed value for GetFormat. Null, empty or unmatched names and any exception
 * return false and leave the stored format as it was.
 */
using System;

internal sealed class ChunkLoader3 : NameValidator
{
	private FontSimulations format;

	internal FontSimulations GetFormat()
	{
		return format;
	}

	private void SetFormat(FontSimulations value)
	{
		this.format = value;
	}

	internal override bool IsValidName(string name)
	{
		bool getObjectState;
		try
		{
			if (string.IsNullOrEmpty(name))
			{
				getObjectState = false;
				return getObjectState;
			}

			string[] getNames = Enum.GetNames(typeof(FontSimulations));
			bool flag = false;
			string[] array = getNames;
			for (int i = 0; i < array.Length; i++)
			{
				string text = array[i];
				if (text == name)
				{
					flag = true;
					break;
				}
			}

			if (flag)
			{
				// Enum.Parse runs only after the exact-name match, so numeric strings such as "1"
				// are rejected.
				this.SetFormat((FontSimulations)Enum.Parse(typeof(FontSimulations), name));
			}
			else
			{
				getObjectState = false;
				return getObjectState;
			}
		}
		catch (Exception)
		{
			getObjectState = false;
			return getObjectState;
		}

		return true;
	}
}
