/*
 * Holds a float array that IndexOf fills from text, Accept copies into a document body, and
 * ToString writes back as the name, comma-separated values and a semicolon.
 */
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using System.Text;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class FloatArrayParameter : NumericFormatBase
{
	private float[] values;

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return ResourceStrings2.GetString(-922801007);
	}

	public float[] GetValues()
	{
		return values;
	}

	public void SetValues(float[] a)
	{
		values = a;
	}

	public override int IndexOf(string a)
	{
		// Text of two characters or fewer leaves values as they were; longer text skips its first
		// two characters, and each token is parsed with the default format.
		if (a.Length > 2)
		{
			StringTokenizer tokenizer = new StringTokenizer(a.Substring(2), ResourceStrings2.GetString(-922801540));
			values = new float[tokenizer.CountRemainingTokens()];
			int num = 0;
			while (tokenizer.HasMoreTokens())
			{
				values[num++] = float.Parse(tokenizer.NextToken(), NumericFormatBase.DefaultFormat);
			}
		}
		return 0;
	}

	public override void Accept(IDocumentState a)
	{
		// The body is marked changed even when no values are set.
		a.GetBody().SetChanged(true);
		if (values != null)
		{
			a.GetBody().SetFloatValues(values);
		}
	}

	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder(ResourceStrings2.GetString(-922801007));
		if (GetValues() != null)
		{
			float[] array = GetValues();
			foreach (float value in array)
			{
				stringBuilder.Append(FormatSingle(value, null));
				stringBuilder.Append(',');
			}
			if (array.Length > 0)
			{
				stringBuilder.Remove(stringBuilder.Length - 1, 1);
			}
		}
		stringBuilder.Append(';');
		return stringBuilder.ToString();
	}
}
