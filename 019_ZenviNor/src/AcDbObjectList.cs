/*
 * Keeps drawing object entries in insertion order. AddObject builds an entry from a record and
 * appends it. CreateObject builds the same entry, names it and returns it without adding it to the
 * list. FindByHandle searches the entries one by one.
 */
using System.Collections.Generic;

/// <summary>
/// List of drawing database object entries.
/// </summary>
internal sealed class AcDbObjectList : List<ObjectEntry>
{
    /// <summary>
    /// Returns the first entry whose Type() equals the argument, or null when nothing matches or
    /// the list is empty; a later entry with the same value is never reached.
    /// </summary>
    public ObjectEntry FindByHandle(int handle)
    {
        ObjectEntry result = null;
        foreach (ObjectEntry entry in this)
        {
            if (entry.Type() != handle)
            {
                continue;
            }

            result = entry;
            break;
        }

        return result;
    }

    public void AddObject(CadObjectRecord3 record)
    {
        ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objectType = record.GetObjectType();
        BitBuffer buffer = record.GetBuffer().bdkt();
        // Only the type, the buffer from bdkt() and the start and end positions come from the
        // record; the third and sixth arguments are always 0L.
        ObjectEntry entry = new ObjectEntry((int)objectType, buffer, 0L, record.GetStartPosition(), record.GetEndPosition(), 0L);
        Add(entry);
    }

    public ObjectEntry CreateObject(CadObjectRecord3 record)
    {
        ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objectType = record.GetObjectType();
        BitBuffer buffer = record.GetBuffer().bdkt();
        ObjectEntry entry = new ObjectEntry((int)objectType, buffer, 0L, record.GetStartPosition(), record.GetEndPosition(), 0L);
        entry.SetName(record.GetName());
        return entry;
    }
}
