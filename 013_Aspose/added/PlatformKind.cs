/// <summary>
/// The platform the library runs on.
/// </summary>
internal enum PlatformKind
{
    OsIndependent,
    OsDependent,
    Linux,
    MacOS,
}
