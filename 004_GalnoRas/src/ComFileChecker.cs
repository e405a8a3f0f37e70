/*
 * COM clients reach this class by late-bound dispatch, and each of its methods forwards to the
 * DocumentSource method of the same purpose. GetVersion turns the version into a string before
 * returning it.
 */
using System.Runtime.InteropServices;

/// <summary>
/// The fixed Guid is the class identity COM clients use to create this object, so changing it
/// breaks existing registrations.
/// </summary>
[Guid("ebc25cf6-9120-4283-b972-0e5520d0000F")]
[ComVisible(true)]
[ClassInterface(ClassInterfaceType.AutoDispatch)]
internal sealed class ComFileChecker
{
    public bool IsFileSupported(string path)
    {
        return DocumentSource.IsSupported(path);
    }

    public bool IsPathValid(string path)
    {
        return DocumentSource.IsValidPath(path, true);
    }

    public bool CanOpen(string path)
    {
        return DocumentSource.CanOpen(path);
    }

    public bool AreSameFormat(string first, string second)
    {
        return DocumentSource.IsSameFormat(first, second);
    }

    public void Register(string path)
    {
        DocumentSource.Register(path);
    }

    public string GetVersion()
    {
        return DocumentSource.GetVersion().ToString();
    }
}
