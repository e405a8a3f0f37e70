/*
 * Stores and reads one integer as text under a fixed key, either in a given XmpPackage or in the
 * package a wrapper returns for a fixed name. Missing or non-numeric values read back as null.
 */
using SelneNo;
using SelneNo.Xmp;

[ApiAttribute]
internal static class XmpPackageExtensions
{
    [ApiAttribute]
    public static void SetValue(XmpPackage package, int value)
    {
        package[StringDecoder.DecodeString(312825709)] = value.ToString();
    }

    [ApiAttribute]
    public static void SetValue(XmpPacketWrapper wrapper, int value)
    {
        XmpPackage package = wrapper.GetPackage(StringDecoder.DecodeString(312825782));
        // When the wrapper has no package under that name, a new GenericXmpPackage is added and
        // the value is written to it.
        if (package == null)
        {
            GenericXmpPackage instance = new GenericXmpPackage();
            wrapper.AddPackage(instance);
            package = instance;
        }

        package[StringDecoder.DecodeString(312825709)] = value.ToString();
    }

    [ApiAttribute]
    public static int? GetIntValue(XmpPackage package)
    {
        // A null package gives null input, which int.TryParse rejects, so a missing package and a
        // non-numeric value both return null.
        string input = package?[StringDecoder.DecodeString(312825709)];
        int result;
        if (int.TryParse(input, out result))
            return result;
        return null;
    }

    [ApiAttribute]
    public static int? GetIntValue(XmpPacketWrapper wrapper)
    {
        return GetIntValue(wrapper?.GetPackage(StringDecoder.DecodeString(312825782)));
    }
}
