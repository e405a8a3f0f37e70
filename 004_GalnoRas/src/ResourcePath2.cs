/*
 * Models a slash-separated resource path as a list of folder parts plus an optional leaf name. A
 * null leaf marks a folder, and a null leaf with null parts marks the root. Both constructors
 * build that shape, and Level, the Chunk indexer and GetAncestor address parts by position:
 * positive counts from the end, negative counts from the top. Equality and hashing ignore letter
 * case, while Compare ranks null and the root first and then applies NaturalComparer to parts from
 * the top. The text form is built on first request and cached.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed partial class ResourcePath2 : IEquatable<ResourcePath2>, IComparable<ResourcePath2>, IComparable
{
    /// <summary>
    /// Folder parts, from the top of the path. This is null for the root and for a file directly
    /// under the root, which is why the methods below test it before indexing.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly PointList<string> parts;

    /// <summary>
    /// Null for every folder and for the root. A non-null value is the only thing IsFolder and
    /// IsFile look at.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string leafName;

    /// <summary>
    /// Cache for PathText, filled on the first call and returned unchanged after that.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string pathText;

    /// <summary>
    /// Builds a path from slash-separated text. With isFolder false, the last chunk becomes the
    /// leaf name and the rest become folder parts.
    /// </summary>
    internal ResourcePath2(string path, bool isFolder)
    {
        if (string.IsNullOrWhiteSpace(path))
        {
            throw new ArgumentException("Specified path cannot be NULL, empty or whitespace only", "path");
        }

        // Text that passes the whitespace check can still be rejected by PathValidator.aswa, which
        // throws before any field is set.
        if (!PathValidator.aswa(path))
        {
            throw new ArgumentException("Specified path is invalid", "path");
        }

        // Trimming the outer slashes first makes "/a/b/" and "a/b" both split into ["a", "b"], so
        // leading and trailing separators never produce empty end chunks.
        string[] chunks = path.Trim('/').Split(new char[] { '/' });
        if (isFolder)
        {
            // Every chunk becomes a folder part and leafName stays null, which is what marks the
            // result as a folder.
            parts = new PointList<string>((IEnumerable<string>)chunks);
        }
        else
        {
            if (chunks.Length == 1)
            {
                // A single chunk such as "x.txt" gives a file directly under the root: parts stays
                // null, so Level returns 1 and GetParentName returns "/".
                this.leafName = chunks[0];
                return;
            }

            this.leafName = chunks[chunks.Length - 1];

            // The first chunk seeds the list, and the loop hands each middle chunk (index 1 up to
            // Length - 2) to zzp. The last chunk is left out because it was already taken as the
            // leaf.
            this.parts = new PointList<string>(chunks[0]);
            for (int i = 1; i < chunks.Length - 1; i++)
            {
                this.parts.zzp(chunks[i]);
            }
        }
    }

    /// <summary>
    /// Builds a path from chunks that are already split; GetAncestor and CommonAncestor call it
    /// with isFolder true.
    /// </summary>
    internal ResourcePath2(string[] chunks, bool isFolder)
    {
        if (CollectionExtensions.IsNullOrEmpty<string>(chunks))
        {
            throw new ArgumentException("Array with chunks cannot be null or empty", "chunks");
        }

        var list = new PointList<string>((IEnumerable<string>)chunks);
        if (!isFolder)
        {
            // A one-chunk file keeps parts null, matching what the text constructor gives for
            // "x.txt", so IsRoot, Level and GetParentName treat both alike.
            if (list.Count == 1)
            {
                this.leafName = list.zzj();
                this.parts = null;
                return;
            }

            this.leafName = list.zzt(list.Count - 1);
            this.parts = list;
        }
        else
        {
            // Folders keep every chunk as a part, and the null leaf is what IsFolder checks.
            this.leafName = null;
            this.parts = list;
        }
    }

    /// <summary>
    /// Shared root instance. CommonAncestor returns it, and Compare ranks any root ahead of every
    /// non-null path.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ResourcePath2 Root = new ResourcePath2();

    /// <summary>
    /// Only a path with no parts and no leaf is the root; a file under the root also has null parts
    /// but a non-null leaf.
    /// </summary>
    public bool IsRoot()
    {
        if (this.parts == null)
        {
            return this.leafName == null;
        }
        return false;
    }

    public bool IsFolder()
    {
        return this.leafName == null;
    }

    public bool IsFile()
    {
        return !this.IsFolder();
    }

    /// <summary>
    /// Returns the name of the containing folder: null for the root, and "/" for anything whose
    /// parent is the root.
    /// </summary>
    public string GetParentName()
    {
        if (this.IsRoot())
        {
            return null;
        }
        else if (this.IsFolder())
        {
            // One part means the folder sits directly under the root. Otherwise the second-to-last
            // part names its parent, so parts [a, b, c] give "b".
            if (this.parts.Count == 1)
            {
                return "/";
            }
            return this.parts[this.parts.Count - 2];
        }
        else if (this.parts == null)
        {
            // A file with no folder parts lies directly under the root.
            return "/";
        }
        else
        {
            return this.parts.zzl();
        }
    }

    /// <summary>
    /// Gets the singular path part.
    /// If <see cref="IsFile"/>, this will be the file name and extension.
    /// </summary>
    public string GetName()
    {
        if (this.IsRoot())
        {
            return "/";
        }
        else if (this.IsFolder())
        {
            return this.parts.zzl();
        }
        else
        {
            return this.leafName;
        }
    }

    /// <summary>
    /// Gets the file name with extension entry part of this path.
    /// If <see cref="IsFile"/> is false, this entry is NULL.
    /// </summary>
    /// <returns>The file name with extension entry.</returns>
    public string LeafName()
    {
        return this.leafName;
    }

    /// <summary>
    /// Returns the number of path parts within this path.
    /// </summary>
    /// <returns>Number of path parts.</returns>
    public byte Level()
    {
        // Files count one extra level for the leaf, so a file with two folder parts and a folder
        // with three parts are both level 3.
        if (this.IsRoot())
        {
            return 0;
        }
        else if (this.IsFolder())
        {
            return (byte)this.parts.Count;
        }
        else if (this.parts == null)
        {
            return 1;
        }
        else
        {
            return (byte)(this.parts.Count + 1);
        }
    }

    /// <summary>
    /// Builds the text with BuildPathText only when the cache is empty, so later calls and ToString
    /// reuse the same string.
    /// </summary>
    public string PathText()
    {
        if (this.pathText == null)
        {
            this.pathText = ResourcePath2.BuildPathText(this);
        }
        return this.pathText;
    }

    /// <summary>
    /// Gets the path part at the specified position.
    /// Positive numbers count from the end of this path, beginning with the last part.
    /// Negative numbers count from the beginning of this path.
    /// </summary>
    /// <param name="position">Position of the path part to retrieve.</param>
    /// <value>Path part at the specified position of this path.</value>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="position"/> is 0, or the position
    /// is larger than the entire path level.</exception>
    /// <exception cref="InvalidOperationException">This path is the Root folder.</exception>
    [IndexerName("Chunk")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string this[int position]
    {
        get
        {
            if (position == 0)
            {
                throw new ArgumentOutOfRangeException("position", position, "Position cannot be 0");
            }
            if (this.IsRoot())
            {
                throw new InvalidOperationException("This is a Root folder");
            }

            // Retrieving with a positive number - path is given in reverse, beggining with parent
            if (position > 0)
            {
                // For a folder with three parts, position 1 returns parts[2] and position 3
                // returns parts[0].
                if (position > this.Level())
                {
                    throw new ArgumentOutOfRangeException("position", position, string.Format("Specified positive position '{0}' exceeds the level of this path, which is '{1}'", position, this.Level()));
                }

                if (this.IsFolder())
                {
                    return this.parts[this.parts.Count - position];
                }
                else
                {
                    // For a file, position 1 is the leaf, so folder parts shift by one. With two
                    // parts (level 3), position 2 returns parts[1] and position 3 returns
                    // parts[0].
                    if (position == 1)
                    {
                        return this.leafName;
                    }
                    return this.parts[this.parts.Count - position + 1];
                }
            }
            else
            {
                // Negative positions count from the top: -1 maps to parts[0], -2 to parts[1], and
                // so on.
                int argumentPosition = Math.Abs(position);
                if (argumentPosition > this.Level())
                {
                    throw new ArgumentOutOfRangeException("position", position, string.Format("Specified negative position '{0}' exceeds the level of this path, which is '{1}'", position, this.Level()));
                }

                if (this.IsFolder())
                {
                    return this.parts[argumentPosition - 1];
                }
                else
                {
                    // For a file, the deepest negative position (equal to the level) is the leaf.
                    // At level 3, -3 returns leafName, while -1 and -2 read parts[0] and parts[1].
                    if (argumentPosition == this.Level())
                    {
                        return this.leafName;
                    }
                    return this.parts[argumentPosition - 1];
                }
            }
        }
    }

    /// <summary>
    /// Gets an ancestor folder of this path by specifying a level at which the ancestor should be located.
    /// Positive numbers count upwards from the end of this path.
    /// Negative numbers count from the beginning of this path.
    /// </summary>
    /// <param name="position">A non-zero distance from the given path level of this path.</param>
    /// <returns>An ancestor of the level specified by <paramref name="position"/>.</returns>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="position"/> is out of range of this path level.</exception>
    /// <exception cref="InvalidOperationException">This path is the Root folder or lies directly in it.</exception>
    public ResourcePath2 GetAncestor(int position)
    {
        if (position == 0)
        {
            throw new ArgumentOutOfRangeException("position", position, "Position cannot be 0");
        }

        if (this.IsRoot())
        {
            throw new InvalidOperationException("This is a Root folder");
        }

        // Together with the position checks below, this means GetAncestor never returns the root,
        // so callers that may need the root must test Level first.
        if (Level() == 1)
        {
            throw new InvalidOperationException(string.Format("Cannot obtain an ancestor for this {0} path, because its parent is a Root (Level = 1)", this.IsFile() ? "file" : "folder"));
        }

        if (position > 0)
        {
            if (position > this.Level())
            {
                throw new ArgumentOutOfRangeException("position", position, string.Format("Specified positive position '{0}' exceeds the level of this {1} path, which is '{2}'", position, this.IsFile() ? "file" : "folder", this.Level()));
            }

            // A position equal to the level would keep zero chunks, which would mean the root, so
            // it is refused like the level-1 case.
            if (position == this.Level())
            {
                throw new ArgumentOutOfRangeException("position", position, string.Format("Specified positive position '{0}' is equal to the level of this {1} path, so it points to the Root folder", position, this.IsFile() ? "file" : "folder"));
            }

            // Number of top parts to keep. For a folder with four parts, position 1 keeps three
            // (its parent) and position 3 keeps one. For a file with two parts (level 3), position
            // 1 keeps both, giving the folder the file sits in.
            int chunksLength;
            if (this.IsFolder())
            {
                chunksLength = this.parts.Count - position;
            }
            else
            {
                chunksLength = this.parts.Count - position + 1;
            }

            // The kept parts are copied from the top into a new folder path, so the result never
            // carries the leaf.
            var ascendantChunks = new string[chunksLength];
            for (int i = 0; i < chunksLength; i++)
            {
                ascendantChunks[i] = this.parts[i];
            }
            var resultWhatever = new ResourcePath2(ascendantChunks, true);
            return resultWhatever;
        }
        else
        {
            int argNegatedAbsoluteValue = Math.Abs(position);
            if (argNegatedAbsoluteValue > this.Level())
            {
                throw new ArgumentOutOfRangeException("position", position, string.Format("Specified negative position '{0}' exceeds the level of this {1} path, which is '{2}'", position, this.IsFile() ? "file" : "folder", this.Level()));
            }

            // An absolute value equal to the level would name this path itself rather than an
            // ancestor, so it is refused.
            if (argNegatedAbsoluteValue == this.Level())
            {
                throw new ArgumentOutOfRangeException("position", position, string.Format("Specified negative position '{0}' is equal to the level ({1}) of this {2} path, so it points to the same relative {2} path", position, this.Level(), this.IsFile() ? "file" : "folder"));
            }

            // A negative position yields the ancestor whose level equals its absolute value: -1
            // builds a folder from parts[0] alone, and -2 from parts[0] and parts[1].
            var result = new string[argNegatedAbsoluteValue];
            for (int i = 0; i < argNegatedAbsoluteValue; i++)
            {
                result[i] = this.parts[i];
            }

            return new ResourcePath2(result, true);
        }
    }

    /// <summary>
    /// Two paths are equal when both are folders or both are files, have the same level, and match
    /// at every position under OrdinalIgnoreCase, so "/A/b.TXT" equals "/a/B.txt". Two null
    /// references are equal; null and non-null are not.
    /// </summary>
    public static bool AreEqual(ResourcePath2 first, ResourcePath2 second)
    {
        if ((object)first == (object)second)
        {
            return true;
        }
        if ((object)first == null || (object)second == null)
        {
            return false;
        }
        if (first.IsFolder() != second.IsFolder())
        {
            return false;
        }

        if (first.Level() != second.Level())
        {
            return false;
        }

        // Walking from -1 down to -level visits every part from the top and, for files, ends on
        // the leaf.
        byte count = first.Level();
        for (int i = -1; i >= -count; i--)
        {
            string firstPart = first[i];
            string secondPart = second[i];
            if (!string.Equals(firstPart, secondPart, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
        }

        return true;
    }

    public bool Equals(ResourcePath2 other)
    {
        return ResourcePath2.AreEqual(this, other);
    }


    /// <summary>
    /// An object that is not a path becomes null through the as cast, so it is never equal to this
    /// non-null instance.
    /// </summary>
    public override bool Equals(object obj)
    {
        return ResourcePath2.AreEqual(this, obj as ResourcePath2);
    }


    /// <summary>
    /// An argument that is not a path becomes null and sorts before this instance, giving 1.
    /// </summary>
    int IComparable.CompareTo(object obj)
    {
        return ResourcePath2.Compare(this, obj as ResourcePath2);
    }


    public int CompareTo(ResourcePath2 other)
    {
        return ResourcePath2.Compare(this, other);
    }


    /// <summary>
    /// Sorts paths with null first, then the root, then by NaturalComparer on parts from the top.
    /// Every branch returns only -1, 0 or 1, which the &gt; and &lt; operators rely on.
    /// </summary>
    public static int Compare(ResourcePath2 first, ResourcePath2 second)
    {
        // Two distinct root instances compare as equal, since the root has no parts to compare.
        if (object.ReferenceEquals(first, second) || (!object.ReferenceEquals(first, null) && !object.ReferenceEquals(second, null) && first.IsRoot() && second.IsRoot()))
        {
            return 0;
        }

        if ((object)first == null)
        {
            return -1;
        }

        if ((object)second == null)
        {
            return 1;
        }

        if (first.IsRoot())
        {
            return -1;
        }

        if (second.IsRoot())
        {
            return 1;
        }

        // Between two folders, the first differing part from the top decides. If one folder's
        // parts are a prefix of the other's, the shorter sorts first, so "/a/" comes before
        // "/a/b/".
        if (first.IsFolder() && second.IsFolder())
        {
            var minimumElements = Math.Min(first.Level(), second.Level());
            for (int i = 1; i <= minimumElements; i++)
            {
                int currentIndex = i * (-1);
                string firstPart = first[currentIndex];
                string secondPart = second[currentIndex];
                int comparisonResult = NaturalComparer.CompareNatural(firstPart, secondPart);
                if (comparisonResult < 0)
                {
                    return -1;
                }
                else if (comparisonResult > 0)
                {
                    return 1;
                }
            }
            if (first.Level() < second.Level()) return -1;
            else if (first.Level() > second.Level()) return 1;
            return 0;
        }
        else if (first.IsFile() && second.IsFile())
        {
            // Only positions 1 to minimum - 1 are compared, because position -minimum is the leaf
            // of the shorter file. For "/a/x.txt" against "/a/b/y.txt", only "a" is compared; it
            // matches, so the deeper "/a/b/y.txt" sorts first.
            var minimumElements = Math.Min(first.Level(), second.Level());
            for (int i = 1; i <= minimumElements - 1; i++)
            {
                int currentIndex = i * (-1);
                string firstPart = first[currentIndex];
                string secondPart = second[currentIndex];
                int comparisonResult = NaturalComparer.CompareNatural(firstPart, secondPart);
                if (comparisonResult < 0)
                {
                    return -1;
                }
                else if (comparisonResult > 0)
                {
                    return 1;
                }
            }

            // delve into folders first, files last
            if (first.Level() > second.Level()) return -1;
            else if (first.Level() < second.Level()) return 1;

            // Once the folders and the level are equal, the leaf names decide through
            // NaturalComparer.
            int fileNameComparison = NaturalComparer.CompareNatural(first.LeafName(), second.LeafName());
            if (fileNameComparison < 0)
            {
                return -1;
            }
            else if (fileNameComparison > 0)
            {
                return 1;
            }
            else return 0;
        }
        else if (first.Level() == second.Level())
        {
            // For a folder and a file of the same level, every position except the last is
            // compared. If those all match, the folder sorts first, so "/a/b/" comes before
            // "/a/b.txt".
            var minimumElements = first.Level();
            for (int i = 1; i <= minimumElements - 1; i++)
            {
                int currentIndex = i * (-1);
                string firstPart = first[currentIndex];
                string secondPart = second[currentIndex];
                int comparisonResult = NaturalComparer.CompareNatural(firstPart, secondPart);
                if (comparisonResult < 0)
                {
                    return -1;
                }
                else if (comparisonResult > 0)
                {
                    return 1;
                }
            }
            if (first.IsFolder())
            {
                return -1;
            }
            else return 1;
        }
        else
        {
            // For a folder and a file of different levels, shared positions up to minimum - 1 are
            // compared first. After that, the part each path holds at position -minimum settles
            // the order.
            var minimumElements = Math.Min(first.Level(), second.Level());
            for (int i = 1; i <= minimumElements - 1; i++)
            {
                int currentIndex = i * (-1);
                string firstPart = first[currentIndex];
                string secondPart = second[currentIndex];
                int comparisonResult = NaturalComparer.CompareNatural(firstPart, secondPart);
                if (comparisonResult < 0)
                {
                    return -1;
                }
                else if (comparisonResult > 0)
                {
                    return 1;
                }
            }

            string ascendantFirst = first[-minimumElements];
            string ascendantSecond = second[-minimumElements];
            // When the file is deeper, its folder part at that position is compared with the
            // folder's part there, and a tie puts the file after the folder. When the file is
            // shallower, its part at -minimum is its leaf, so it sorts after the folder without
            // comparing names.
            if (first.IsFile())
            {
                if (first.Level() > second.Level())
                {
                    int ascendantComparison = NaturalComparer.CompareNatural(ascendantFirst, ascendantSecond);
                    if (ascendantComparison < 0) return -1;
                    else return 1;
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                // Mirrors the file branch, so Compare(b, a) returns the opposite of Compare(a, b).
                // For example, "/b/" against "/a/x.txt" compares "b" with "a" and returns 1, while
                // "/a/" against "/a/x.txt" ties and returns -1.
                if (first.Level() < second.Level())
                {
                    int ascendantComparison = NaturalComparer.CompareNatural(ascendantFirst, ascendantSecond);
                    if (ascendantComparison < 0) return -1;
                    else if (ascendantComparison > 0) return 1;
                    else return -1;
                }
                else
                {
                    return -1;
                }
            }
        }
    }


    /// <summary>
    /// Both equality operators go through AreEqual, so == on paths is case-insensitive and
    /// null-aware rather than a reference check.
    /// </summary>
    public static bool operator ==(ResourcePath2 first, ResourcePath2 second)
    {
        return ResourcePath2.AreEqual(first, second);
    }

    public static bool operator !=(ResourcePath2 first, ResourcePath2 second)
    {
        return !ResourcePath2.AreEqual(first, second);
    }

    /// <summary>
    /// Testing for exactly 1 works because Compare returns only -1, 0 or 1.
    /// </summary>
    public static bool operator >(ResourcePath2 first, ResourcePath2 second)
    {
        return ResourcePath2.Compare(first, second) == 1;
    }

    public static bool operator <(ResourcePath2 first, ResourcePath2 second)
    {
        return ResourcePath2.Compare(first, second) == -1;
    }

    public override string ToString()
    {
        return this.PathText();
    }

    /// <summary>
    /// Upper-casing every part with the invariant culture follows AreEqual in ignoring case; the
    /// root hashes to 0.
    /// </summary>
    public override int GetHashCode()
    {
        if (this.IsRoot())
        {
            return 0;
        }

        if (this.parts == null)
        {
            return this.leafName.ToUpperInvariant().GetHashCode();
        }
        else
        {
            // Parts and leaf are combined with XOR, so order does not affect the hash. "/a/b/" and
            // "/b/a/" share a hash, as do the folder "/a/b/" and the file "/a/b", and AreEqual
            // still tells each pair apart.
            int hashCode = 0;
            var items = this.parts;
            foreach (string item in items)
            {
                hashCode ^= item.ToUpperInvariant().GetHashCode();
            }

            if (this.leafName != null)
            {
                hashCode ^= this.leafName.ToUpperInvariant().GetHashCode();
            }
            return hashCode;
        }
    }

    /// <summary>
    /// Produces "/" for the root and "/" plus the leaf for a file under the root. Otherwise it
    /// writes a leading "/", the output of parts.zzv (called with "/"), and a trailing "/",
    /// followed by the leaf for files.
    /// </summary>
    private static string BuildPathText(ResourcePath2 path)
    {
        if (path.IsRoot())
        {
            return "/";
        }
        if (path.IsFolder())
        {
            var folderBuilder = StringBuilderPool2.Rent();
            // The writer is flushed and disposed before StringBuilderPool2.Return runs, so all
            // text is in the rented builder by then; the string returned is whatever Return
            // yields.
            using (var folderWriter = new System.IO.StringWriter(folderBuilder))
            {
                folderWriter.Write("/");
                path.parts.zzv((output, chunk) => output.Write(chunk), folderWriter, "/");
                folderWriter.Write("/");
                folderWriter.Flush();
            }
            return StringBuilderPool2.Return(folderBuilder);
        }
        if (path.parts == null)
        {
            return ("/" + path.leafName);
        }

        else
        {
            var sb = StringBuilderPool2.Rent();
            using (var writer = new System.IO.StringWriter(sb))
            {
                writer.Write("/");
                path.parts.zzv((output, chunk) => output.Write(chunk), writer, "/");
                writer.Write("/");
                writer.Write(path.leafName);
                writer.Flush();
            }
            return StringBuilderPool2.Return(sb);
        }
    }

    /// <summary>
    /// Calculates a common parent of the two specified paths.
    /// </summary>
    /// <remarks>Paths need not exist, because they are resolved as text only.</remarks>
    /// <param name="first">First path to compare.</param>
    /// <param name="second">Second path to compare.</param>
    /// <returns>Common (parent) path of the two paths.
    /// If one of the two paths is <see cref="Root"/>,
    /// <see cref="Root"/> is returned, because it represents the absolute root
    /// of all other paths.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="first"/> or <paramref name="second"/> are null.</exception>
    public static ResourcePath2 CommonAncestor(ResourcePath2 first, ResourcePath2 second)
    {
        // These checks use the overloaded ==, which goes through AreEqual and still detects null
        // through its reference tests.
        if (first == null) throw new ArgumentNullException("first");
        if (second == null) throw new ArgumentNullException("second");

        if (first.IsRoot() || second.IsRoot()) return Root;
        // Equal paths return first itself, so two equal files give back a file rather than their
        // folder.
        if (first == second) return first;

        // index stops at the first mismatching position from the top, or at minCount if every
        // earlier position matches. The loop skips the last shared position because, in a file,
        // that position holds the leaf.
        byte minCount = Math.Min(first.Level(), second.Level());
        byte index = 1;
        for (; index <= minCount - 1; index++)
        {
            if (!string.Equals(first[-index], second[-index], StringComparison.OrdinalIgnoreCase)) break;
        }

        // When the levels differ and at least one path is a folder, the parts at position minCount
        // are compared too, and a match adds one level. For "/a/b/" and "/a/b/c.txt", the loop
        // matches "a", this check matches "b", and index becomes 3.
        if (first.Level() != second.Level() && index == minCount)
        {
            if (first.IsFolder() || second.IsFolder())
            {
                if (string.Equals(first[-minCount], second[-minCount], StringComparison.OrdinalIgnoreCase))
                {
                    index++;
                }
            }
        }

        // index 1 means even the top parts differ, as in "/a/x/" and "/b/x/", so the root is the
        // only common ancestor.
        if (index == 1) return Root;

        // The first index - 1 parts of first, from the top, form the folder result. For example,
        // "/a/b/c/" and "/a/b/d.txt" stop with index 3 and give "/a/b/".
        string[] resultChunks = new string[index - 1];
        for (int i = 0; i < resultChunks.Length; i++)
        {
            resultChunks[i] = first[-(i + 1)];
        }
        var result = new ResourcePath2(resultChunks, true);
        return result;
    }
}
