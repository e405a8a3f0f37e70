/*
 * Stores a resource-string text as a settings value, after PdfValueEncoder encodes it with a
 * preamble and escapes it.
 */
namespace ZenviNor
{
	[StringValue]
	internal sealed class ResourcePayload : SettingsBase2
	{
		public ResourcePayload()
		{
			SetPayload(ResourceStrings2.GetString(-923777855));
		}

		public void SetPayload(string text)
		{
			byte[] bytes = PdfValueEncoder.EncodeTextWithPreamble(text, null);
			bytes = PdfValueEncoder.EscapeBytes(bytes);
			SetValue(ResourceStrings2.GetString(-923399167), bytes);
		}
	}
}
