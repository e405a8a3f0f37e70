internal static partial class ObjectHelper
{
	public static object GetInnerValue(DocumentBase obj)
	{
		object res = null;
		if (obj != null)
		{
			// A null argument yields null. A non-null argument must implement IGeometryHolder, or
			// the cast throws InvalidCastException.
			res = ((IGeometryHolder)obj).GetGeometry();
		}

		return res;
	}

	public static ConvertedObject ConvertToLjr(DocumentBase obj)
	{
		object signedObj = GetInnerValue(obj);
		return ConvertToLjr(signedObj);
	}
}
