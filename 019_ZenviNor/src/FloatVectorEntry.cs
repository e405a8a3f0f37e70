/*
 * Parses, stores and writes a float list used as a dash pattern. IndexOf fills the values from
 * text, Accept passes them to the graphics context, and ToString writes them back after the
 * entry's name.
 */
using System.Collections.Generic;
using System.Text;
using ZenviNor.System;
using ZenviNor.System.Collections.Generic;
using ZenviNor.System.IO;
using ZenviNor.System.Reflection;
using ZenviNor.System.Drawing;
using ZenviNor.Extensions;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class FloatVectorEntry : NumericFormatBase
{
	private float[] values;

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return ResourceStrings2.GetString(-922801362);
	}

	public float[] Values()
	{
		FloatVectorEntry entry;
		float[] result;
		entry = this;
		result = entry.values;
		return result;
	}

	public void SetValues(float[] newValues)
	{
		values = newValues;
	}

	/// <summary>
	/// Drops the first two characters, splits the rest into tokens and parses each one with the
	/// default number format. Text of two characters or fewer leaves values as they were. IsEnabled
	/// is set only when exactly four numbers are read, and the method returns 0 whenever it
	/// completes.
	/// </summary>
	public override int IndexOf(string text)
	{
		if (text.Length > 2)
		{
			StringTokenizer tokenizer = new StringTokenizer(text.Substring(2), ResourceStrings2.GetString(-922801540));
			values = new float[tokenizer.CountRemainingTokens()];
			int index = 0;
			while (tokenizer.HasMoreTokens())
			{
				values[index++] = float.Parse(tokenizer.NextToken(), NumericFormatBase.DefaultFormat);
			}
			if (values.Length == 4)
				IsEnabled = true;
		}
		return 0;
	}

	public override void Accept(IDocumentState state)
	{
		IDocumentState documentState = state;
		IGraphicsContext context = documentState.GetBody();
		FloatVectorEntry entry = this;
		context.SetDashArray(entry.values);
	}

	/// <summary>
	/// When the entry is disabled or values is null, the output is the name followed by ';'.
	/// Otherwise the values are joined with commas and the trailing comma is removed first, so 1, 2
	/// yield name plus "1,2;" in the helper's number format.
	/// </summary>
	public override string ToString()
	{
		StringBuilder builder = new StringBuilder(ResourceStrings2.GetString(-922801362));
		if (IsEnabled)
		{
			if (values != null)
			{
				FloatVectorEntry entry = this;
				float[] items = entry.Values();
				for (int i = 0; i < items.Length; i++)
				{
					float item = items[i];
					builder.Append(FormatSingle(item, null));
					builder.Append(',');
				}
				if (builder[builder.Length - 1] == ',')
					builder.Remove(builder.Length - 1, 1);
			}
		}
		builder.Append(';');
		return builder.ToString();
	}
}
