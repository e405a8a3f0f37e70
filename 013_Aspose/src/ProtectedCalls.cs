/// <summary>
/// Each method packs its arguments into an object array and passes them to jpl on the handle from
/// EmbeddedResources, along with a resource stream and a fixed string key. The result is cast to
/// bool or byte[], and the array is not read back afterwards.
/// </summary>
internal static class ProtectedCalls
{
	internal static bool Check(byte[] first, byte[] second, byte[] third, byte[] fourth)
	{
	    object[] ar = new object[4];
	    ar[0] = first;
	    ar[1] = second;
	    ar[2] = third;
	    ar[3] = fourth;
	    return (bool)EmbeddedResources.GetHandle().jpl(EmbeddedResources.GetResourceStream(), "mp'4+=]el7", ar);
	}
	internal static bool CheckAlternate(byte[] first, byte[] second, byte[] third, byte[] fourth)
	{
	    object[] ar = new object[4];
	    ar[0] = first;
	    ar[1] = second;
	    ar[2] = third;
	    ar[3] = fourth;
	    return (bool)EmbeddedResources.GetHandle().jpl(EmbeddedResources.GetResourceStream(), "oitj1=]el.", ar);
	}
	internal static byte[] Transform(byte[] data, int value)
	{
	    object[] ar = new object[2];
	    ar[0] = data;
	    ar[1] = value;
	    return (byte[])EmbeddedResources.GetHandle().jpl(EmbeddedResources.GetResourceStream(), "X'B\"<=]elh", ar);
	}
}
