/// <summary>
/// Holds a single static byte array shared by all callers, marked with a StringValue attribute that
/// carries a text note.
/// </summary>
[StringValue("This class not in use. Remove this attribute when this class in use.")]
internal static class UnusedBufferHolder
{
	public static byte[] Data;
}
