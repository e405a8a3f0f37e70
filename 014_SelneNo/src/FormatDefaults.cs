/// <summary>
/// Holds shared constants for the Photoshop media type: one full MIME string, two suffix forms and
/// two integer values.
/// </summary>
[TagAttribute]
internal sealed class FormatDefaults
{
    public static readonly string primaryLabel = @"application/vnd.adobe.photoshop";
    public static readonly string secondaryLabel = @"/vnd.adobe.photoshop";
    public static readonly string tertiaryLabel = @"/vnd.adobe.photoshop";
    
    public static readonly int primaryValue = 26;
    public static readonly int secondaryValue = 11;
}
