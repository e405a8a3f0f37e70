/*
 * Wraps one TextStyle2 built from the constructor's flag and exposes it through a parameter bag
 * under a single key. It forwards the style's changes to OnSourceChanged.
 */
using System.Collections.Generic;

[Tag]
internal sealed partial class SerializableOptions : ParameterBag
{
	private TextStyle2 textStyle;

	public SerializableOptions(bool enabled)
	{
		SetTextStyle(new TextStyle2(enabled));
		SubscribeToChanges();
	}

	public TextStyle2 GetOptions()
	{
		return textStyle;
	}

	private void SetTextStyle(TextStyle2 style)
	{
		textStyle = style;
		// The values are stored once when the style is set, while GetValues rebuilds them from the
		// current style on every call.
		SetValue(StringDecoder.DecodeString(312896703), style.GetValues());
	}

	internal override Dictionary<string, object> GetValues()
	{
		return new Dictionary<string, object> { 
		{
			StringDecoder.DecodeString(312896703),
			GetOptions().GetValues()
		} };
	}

	private void SubscribeToChanges()
	{
		GetOptions().AddHandler(OnSourceChanged);
	}
}
