/// <summary>
/// The values of PlatformKind that its callers name; the members are those its uses name, listed by name.
/// </summary>
internal enum PlatformKind
{
    Linux,
    Mac,
    MacOS,
    MacOSX,
    MacOs,
    Unix,
    Windows,
    headless,
    macos,
}
