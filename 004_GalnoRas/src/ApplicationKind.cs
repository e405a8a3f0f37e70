/// <summary>
/// Distinguishes console from Windows Forms applications, with console as the zero default.
/// </summary>
internal enum ApplicationKind
{
    ConsoleApplication,
    WinFormsApplication
}
