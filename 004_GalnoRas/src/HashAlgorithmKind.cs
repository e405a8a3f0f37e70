/// <summary>
/// Three ranked hash algorithm choices, with Primary as the zero default.
/// </summary>
internal enum HashAlgorithmKind
{
    Primary,
    Secondary,
    Tertiary
}
