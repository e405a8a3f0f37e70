/// <summary>
/// Exposes one shared zero-length byte array through a public static field.
/// </summary>
[Label("This class not in use. Remove this attribute when this class in use.")]
internal static class UnusedBuffers
{
    public static byte[] EmptyBytes = new byte[0];
}
