/// <summary>
/// The direction a scan runs in.
/// </summary>
internal enum ScanResult
{
    LeftToRight,
    RightToLeft,
}
