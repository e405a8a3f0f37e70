using System.IO;
using System.Collections.Generic;

/// <summary>
/// Entries are stored at their directory id, so list position and id must stay equal; ToBytes
/// writes them in that order.
/// </summary>
internal sealed class DirectoryTree
{
    private readonly List<DirectoryEntry> entries = new List<DirectoryEntry>();

    public DirectoryTree()
    {
    }

    /// <summary>
    /// Ids beyond the list throw here, unlike GetChild, which returns null.
    /// </summary>
    internal DirectoryEntry this[uint did]
    {
        get
        {
            DirectoryTree t = this;
            return t.entries[(int)did];
        }
        set
        {
            DirectoryTree t = this;
            t.entries[(int)did] = value;
        }
    }

    internal int GetCount()
    {
        DirectoryTree t = this;
        return t.entries.Count;
    }

    internal void AddEntry(DirectoryEntry dir)
    {
        DirectoryTree t = this;
        t.entries.Add(dir);
    }

    /// <summary>
    /// Returns first entry found with matching
    /// entry name.  If on returns null if there
    /// is no match.
    /// </summary>
    /// <param name="entryName"></param>
    /// <returns></returns>
    internal DirectoryEntry FindByName(string entryName)
    {
        // sweep the entire list for a match, starting with the root's child
        DirectoryEntry start = GetChild(this[0], this[0].ChildId);
        // A root without a valid child yields null; the lookup above already requires entry 0 to
        // exist.
        if (start == null)
        {
            return null;
        }
        DirectoryEntry result = Find(start, entryName, new SortedValueList<bool>());
        return result;
    }

    /// <summary>
    /// Returns first entry found with matching
    /// entry name staring at startingpoint.  If one
    /// returns null if there is no match.
    /// </summary>
    /// <param name="startingPoint"></param>
    /// <param name="entryName"></param>
    /// <param name="visited">ids of branches already followed</param>
    /// <returns></returns>
    private DirectoryEntry Find(DirectoryEntry startingPoint, string entryName, SortedValueList<bool> visited)
    {
        // Depth-first, left branch before right; the first entry whose name is string-equal wins.
        if (startingPoint.Name == entryName)
        {
            return startingPoint; // found it
        }

        // if no match, check all branches
        // check left side first

        DirectoryEntry branch;

        branch = GetChild(startingPoint, startingPoint.LeftSiblingId);

        if (branch != null)
        {
            // Each sibling id is followed at most once per search, so links that loop back in bad
            // data cannot recurse forever.
            if (!visited.HasKey((int)startingPoint.LeftSiblingId))
            {
                visited.Add((int)startingPoint.LeftSiblingId, false);

                DirectoryEntry ret = Find(branch, entryName, visited);

                if (ret != null)
                {
                    return ret;
                }
            }
        }

        // check right side
        branch = GetChild(startingPoint, startingPoint.RightSiblingId);
        if (branch != null)
        {
            if (!visited.HasKey((int)startingPoint.RightSiblingId))
            {
                visited.Add((int)startingPoint.RightSiblingId, false);

                DirectoryEntry ret = Find(branch, entryName, visited);

                if (ret != null)
                {
                    return ret;
                }
            }
        }

        return null;        // entry not found
    }

    /// <summary>
    /// Returns entry at index, or null if index outside
    /// bounds of collection
    /// </summary>
    /// <param name="root">the root entry</param>
    /// <param name="index">index into the list (which is *not* stored)</param>
    /// <returns>
    /// <para>found entry</para>
    /// <para>OR</para>
    /// <para>null, if entry id does not exist in list</para>
    /// </returns>
    internal DirectoryEntry GetChild(DirectoryEntry root, uint index)
    {
        // uint.MaxValue marks no entry. An entry pointing at itself also gives null, which stops
        // the simplest loop.
        if ((index != uint.MaxValue)
            && (index >= 0)
            && (index < entries.Count)
            && (root != this[index]))
        {   // protect against bad data causing loop
            return this[index];
        }

        return null;
    }

    /// <summary>
    /// Converts the directory to its uncooked form. NOTE: perorms no
    /// validations.
    /// </summary>
    /// <returns></returns>
    internal MemoryStream ToBytes()
    {
        // The writer is not disposed, so the stream stays open; the returned stream is positioned
        // at its end, so callers rewind before reading.
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream, System.Text.Encoding.Unicode);

        for (uint idx = 0; idx < entries.Count; idx++)
        {
            this[idx].Write(writer);
        }

        /*
         * Directory entries must be multiple of 512
         * bytes.  Fill the space up with empty dir
         * entries.  Hopefully that's okay.
         */
        DirectoryEntry emptyDir = new DirectoryEntry();
        // Pads with blank entries until the length is a multiple of 512 bytes.
        while ((stream.Length % 512) != 0)
        {
            emptyDir.Write(writer);
        }
        return stream;
    }
}
