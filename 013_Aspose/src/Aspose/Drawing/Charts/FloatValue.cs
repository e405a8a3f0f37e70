using System;
using Aspose.Drawing.Sys.Xml;

namespace Aspose.Drawing.Charts;

[Codec(MarkerKind.Simple)]
internal sealed class FloatValue: ParameterBase
{
	private float value;
	[Constructor]
	public FloatValue(float value): base()
	{
		this.Value = value;
	}
	/// <summary>
	/// Parsing uses the current culture, so the same text can give different values, or throw, on
	/// different machines.
	/// </summary>
	public FloatValue(string text): base()
	{
		if(string.IsNullOrEmpty(text))
		{
			throw new ArgumentNullException(StringTable.d(2013403649));
		}
		float num = float.Parse(text);
		this.Value = num;
	}
	[Exposed]
	public float Value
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
	public override string ToText()
	{
		// Culture-dependent formatting, matching the parse in the text constructor.
		return this.Value.ToString();
	}
}
