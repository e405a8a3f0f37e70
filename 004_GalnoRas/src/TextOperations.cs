/// <summary>
/// Abstract set of path and text helpers. It supplies the directory, alternate, volume and path
/// separator characters, and combines two parts, many parts, or a root with a path. It splits out
/// directory, file name and extension, and resolves full and temp paths. It returns invalid
/// character sets, strips invalid characters from a name, and gives a random name and the newline
/// string. It also checks whether a path is rooted or has an extension.
/// </summary>
internal abstract class TextOperations
{
    public abstract char GetDirectorySeparator();

    public abstract char GetAltDirectorySeparator();

    public abstract char GetVolumeSeparator();

    public abstract char GetPathSeparator();

    public abstract string Combine(string first, string second);

    public abstract string CombineAll(string[] parts);

    public abstract string CombineWithRoot(string root, string path);

    public abstract string GetDirectoryName(string path);

    public abstract string GetFileName(string path);

    public abstract string GetExtension(string path);

    public abstract string GetFileNameWithoutExtension(string path);

    public abstract string GetFullPath(string path);

    public abstract char[] GetInvalidPathChars();

    public abstract char[] GetInvalidChars();

    public abstract string RemoveInvalidChars(string name);

    public abstract string GetTempPath();

    public abstract string GetRandomName();

    public abstract string GetNewLine();

    public abstract bool IsRooted(string path);

    public abstract bool HasExtension(string path);
}
