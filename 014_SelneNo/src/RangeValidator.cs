/// <summary>
/// Returns true only for image content that has the required attribute value and whose named number
/// lies outside a range set by two optional bounds. A missing or unparsable lower bound becomes
/// int.MinValue, and an upper one becomes int.MaxValue, so that side never triggers. For example, 5
/// with bounds 10 and 20 gives true, and 15 gives false. A failed earlier check, including an
/// unparsable value, returns false.
/// </summary>
internal sealed class RangeValidator : MimeTypeCheckBase
{
	public override bool __n0f2baddbce88d6ea26cd440a(IDocumentStore store, string name)
	{
		if (!MimeTypeCheckBase.IsImageContent(store))
		{
			return false;
		}
		if (!MimeTypeCheckBase.HasAttributeValue(store, StringDecoder.DecodeString(312676994), StringDecoder.DecodeString(312677017)))
		{
			return false;
		}
		if (!store.__n443b35f64b765689c18fb543(StringDecoder.DecodeString(312690325)))
		{
			return false;
		}
		if (!int.TryParse(store.__n40c31deb3ebe8211a99a6e8a(StringDecoder.DecodeString(312690325)), out var result))
		{
			return false;
		}
		int result2;
		if (store.__n443b35f64b765689c18fb543(StringDecoder.DecodeString(312677034)))
		{
			if (!int.TryParse(store.__n40c31deb3ebe8211a99a6e8a(StringDecoder.DecodeString(312677034)), out result2))
			{
				result2 = int.MinValue;
			}
		}
		else
		{
			result2 = int.MinValue;
		}
		int result3;
		if (store.__n443b35f64b765689c18fb543(StringDecoder.DecodeString(312677024)))
		{
			if (!int.TryParse(store.__n40c31deb3ebe8211a99a6e8a(StringDecoder.DecodeString(312677024)), out result3))
			{
				result3 = int.MaxValue;
			}
		}
		else
		{
			result3 = int.MaxValue;
		}
		return result < result2 || result3 < result;
	}
}
