/// <summary>
/// Shares one zero-length byte array through a public static field.
/// </summary>
[LabelAttribute3("This class not in use. Remove this attribute when this class in use.")]
internal static class EmptyBuffers2
{
    public static byte[] Empty = new byte[] { };
}
