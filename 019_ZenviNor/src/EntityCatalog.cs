/*
 * Groups object handles from image readers into entries that pair handles with raw byte data, and
 * picks stored readers out of the item array by the type of their next reader. BuildEntries walks
 * each reader's links in order, so entry boundaries follow link order; the generic lookups need
 * SetItems to have been called first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZenviNor.Sources;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad;

internal sealed partial class EntityCatalog
{
    private FileHeader6 root;
    private ReferenceReader2[] items;

    public void SetRoot(FileHeader6 value)
    {
        root = value;
    }

    public FileHeader6 GetRoot()
    {
        return root;
    }

    public ReferenceReader2[] GetItems()
    {
        return items;
    }

    public void SetItems(ReferenceReader2[] value)
    {
        items = value;
    }

    /// <summary>
    /// Each link that carries data starts a new entry. A link without data adds its handle to the
    /// latest entry, or, before any data link in that reader, waits to join the next one. For links
    /// [h1 no data, h2 bytes, h3 no data] the result is one entry with handles h1, h2, h3 and h2's
    /// bytes.
    /// </summary>
    public ObjectEntry[] BuildEntries()
    {
        List<ObjectEntry> entries = new List<ObjectEntry>();
        foreach (ImageDataReader2 reader in GetImageReaders())
        {
            List<ulong> handles = new List<ulong>();
            byte[] data = null;
            // Reset for each reader, so handles never carry over into an entry from a previous
            // reader.
            ObjectEntry current = null;
            foreach (ImageDataReader2.ImageLink link in reader.GetObjects())
            {
                object linkData = link.GetData();
                if (linkData is byte[])
                {
                    data = (byte[])linkData;
                }
                else if (linkData is ImageDataReader2.ImageDefinitionData)
                {
                    // Definition data is flattened by joining every entry's extra bytes in order.
                    List<byte> bytes = new List<byte>();
                    foreach (ImageDataReader2.ImageDefinitionData.ImageDefinitionEntry definitionEntry in ((ImageDataReader2.ImageDefinitionData)linkData).GetEntries())
                    {
                        bytes.AddRange((IEnumerable<byte>)definitionEntry.GetExtraData());
                    }

                    data = bytes.ToArray();
                }

                // A non-null link of any other type still makes an entry, with its data left null.
                if (linkData != null)
                {
                    handles.Add(link.GetLinkHandle());
                    ObjectEntry entry = new ObjectEntry();
                    entry.SetHandles(handles);
                    entry.SetData(data);
                    current = entry;
                    entries.Add(current);
                    // A fresh list keeps the next entry from sharing this entry's handle list.
                    handles = new List<ulong>();
                    data = null;
                }
                else if (current == null)
                {
                    // Handles queued here are dropped if the reader yields no data link
                    // afterwards.
                    handles.Add(link.GetLinkHandle());
                }
                else
                {
                    current.GetHandles().Add(link.GetLinkHandle());
                }
            }
        }

        return entries.ToArray();
    }

    private T[] GetAllOfType<T>() where T : AppInfoWriterBase
    {
        ReferenceReader2[] allItems = GetItems();
        // Matching uses the runtime type of each item's next reader and keeps item order.
        ReferenceReader2[] matches = Array.FindAll(allItems, item => item.GetNextReader() is T);
        T[] result = new T[matches.Length];
        for (int i = 0; i < matches.Length; i++)
        {
            result[i] = (T)(object)matches[i].GetNextReader();
        }

        return result;
    }

    private T GetFirstOfType<T>() where T : AppInfoWriterBase
    {
        ReferenceReader2[] allItems = GetItems();
        ReferenceReader2 match = Array.Find(allItems, item => item.GetNextReader() is T);
        if (match == null)
        {
            // No match yields null rather than an exception.
            return default(T);
        }

        return (T)(object)match.GetNextReader();
    }

    public sealed class ObjectEntry
    {
        private List<ulong> handles;
        private byte[] data;
        private CadEntityBase entity;

        public List<ulong> GetHandles()
        {
            return handles;
        }

        public void SetHandles(List<ulong> value)
        {
            handles = value;
        }

        public byte[] GetData()
        {
            return data;
        }

        public void SetData(byte[] value)
        {
            data = value;
        }

        public CadEntityBase GetEntity()
        {
            return entity;
        }

        public void SetEntity(CadEntityBase value)
        {
            entity = value;
        }
    }
}
