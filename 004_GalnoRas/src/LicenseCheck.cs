/// <summary>
/// Forwards calls to a stored receiver object. Touch packs its arguments, the stored prefix and
/// data arrays and fixed constants into a nine-element array, passes it to receiver.Equals and
/// discards the result. TouchImage sets the flag when License.cskz or License.csky is true.
/// </summary>
internal static class LicenseCheck
{
    private static readonly byte[] data;

    private static readonly object receiver;

    private static readonly byte[] prefix;

    internal static void Touch(object source, bool v, int position, int count)
    {
        object[] array = new object[]
        {
            source,
            v,
            LicenseCheck.prefix,
            16f,
            position,
            count,
            LicenseCheck.data,
            1,
            1
        };
        LicenseCheck.receiver.Equals(array);
    }

    internal static void TouchImage(SelneNo.Image source, int position, int count)
    {
        LicenseCheck.Touch(source, GalnoRas.Annotation.License.cskz || GalnoRas.Annotation.License.csky, position, count);
    }
}
