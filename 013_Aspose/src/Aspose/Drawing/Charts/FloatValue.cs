using System;
using System.Globalization;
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
	/// Parsing uses the invariant culture, falling back to the current culture for text that the
	/// invariant culture cannot read.
	/// </summary>
	public FloatValue(string text): base()
	{
		if(string.IsNullOrEmpty(text))
		{
			throw new ArgumentNullException(StringTable.d(2013403649));
		}
		float num;
		if(!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out num))
		{
			num = float.Parse(text);
		}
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
		// Invariant-culture formatting, matching the parse in the text constructor.
		return this.Value.ToString(CultureInfo.InvariantCulture);
	}
}
