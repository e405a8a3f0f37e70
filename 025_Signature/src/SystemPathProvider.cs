/*
 * Implements the StringCodec members by handing each one straight to a System.IO.Path member, so
 * behavior, exceptions and platform rules are those of Path. The body, not the member name, tells
 * which Path call is made.
 */
using System.IO;

/// <summary>
/// Path operations backed by the file system path helpers.
/// </summary>
internal sealed class SystemPathProvider : StringCodec
{
    public override char GetFirstChar()
    {
        return Path.AltDirectorySeparatorChar;
    }

    public override char GetSecondChar()
    {
        return Path.DirectorySeparatorChar;
    }

    public override char GetThirdChar()
    {
        return Path.PathSeparator;
    }

    public override char GetFourthChar()
    {
        return Path.VolumeSeparatorChar;
    }

    /// <summary>
    /// Replaces the extension; a null extension removes it.
    /// </summary>
    public override string ConcatPair(string path, string extension)
    {
        return Path.ChangeExtension(path, extension);
    }

    /// <summary>
    /// A single element is returned as is, and an empty array throws IndexOutOfRangeException.
    /// Path.Combine drops earlier parts when a later one is rooted, so combining "a" and "/b" gives
    /// "/b".
    /// </summary>
    public override string ConcatAll(params string[] paths)
    {
        if (paths.Length < 2)
        {
            return paths[0];
        }
        string result = Path.Combine(paths[0], paths[1]);
        for (int i = 2; i < paths.Length; i++)
        {
            result = Path.Combine(result, paths[i]);
        }
        return result;
    }

    public override string Join(string first, string second)
    {
        return Path.Combine(first, second);
    }

    /// <summary>
    /// Returns the directory part of the path, or null for a root.
    /// </summary>
    public override string Encode(string path)
    {
        return Path.GetDirectoryName(path);
    }

    public override string GetExtension(string path)
    {
        return Path.GetExtension(path);
    }

    public override string Escape(string path)
    {
        return Path.GetFileName(path);
    }

    public override string Unescape(string path)
    {
        return Path.GetFileNameWithoutExtension(path);
    }

    /// <summary>
    /// Resolves relative paths against the process's current directory.
    /// </summary>
    public override string Normalize(string path)
    {
        return Path.GetFullPath(path);
    }

    public override char[] GetDelimiters()
    {
        return Path.GetInvalidFileNameChars();
    }

    public override char[] GetInvalidPathChars()
    {
        return Path.GetInvalidPathChars();
    }

    public override string Reverse(string path)
    {
        return Path.GetPathRoot(path);
    }

    public override string GetPrefix()
    {
        return Path.GetRandomFileName();
    }

    /// <summary>
    /// Path.GetTempFileName creates an empty file on disk and returns its full path.
    /// </summary>
    public override string GetSuffix()
    {
        return Path.GetTempFileName();
    }

    public override string GetTempPath()
    {
        return Path.GetTempPath();
    }

    public override bool HasExtension(string path)
    {
        return Path.HasExtension(path);
    }

    public override bool IsPathRooted(string path)
    {
        return Path.IsPathRooted(path);
    }
}
