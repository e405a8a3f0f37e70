/// <summary>
/// Read-only format constants: three strings built from ASCII byte arrays and two integer lengths.
/// The private constructor prevents instances.
/// </summary>
[ConstantsMarker]
internal sealed class FormatConstants2
{
	private FormatConstants2() {}
	
    /// <summary>
    /// Encoding.ASCII keeps the trailing zero byte as a character, so the string's Length counts
    /// it.
    /// </summary>
    public static readonly string Signature = System.Text.Encoding.ASCII.GetString(new byte[] { 69, 67, 72, 32, 68, 69, 86, 0 });

    /// <summary>
    /// Built from the same bytes as Signature, so the two strings are equal.
    /// </summary>
    public static readonly string Tag = System.Text.Encoding.ASCII.GetString(new byte[] { 69, 67, 72, 32, 68, 69, 86, 0 });
	
    public static readonly string Key = System.Text.Encoding.ASCII.GetString(new byte[] { 69, 67, 72, 32, 80, 83, 68, 45, 86, 0 });
    public static readonly int HeaderLength = 26;
    public static readonly int TrailerLength = 11;
}
