/*
 * Base for loaders that map record names to handler types and create handlers by name. Each
 * handler receives its text and any trailing binary payload, then is added to the export job's
 * items. Every construction builds a fresh name map and replaces the static unknown-name list
 * shared by all loaders. It then calls Register so the subclass can fill the map.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

internal abstract class PluginLoaderBase : ISectionWriter
{
    protected FileExportJob exportJob;
    protected Dictionary<string, Type> handlerTypes;
    internal IBinaryRecord pendingRecord;
    protected static object syncRoot = new object();
    protected static List<string> UnknownNames;
    public abstract bool TryWriteSection(int sectionId, Stream stream);
    internal abstract void Register();
    public PluginLoaderBase()
    {
        Initialize();
    }
    public PluginLoaderBase(FileExportJob job)
    {
        exportJob = job;
        Initialize();
    }
    private void Initialize()
    {
        handlerTypes = new Dictionary<string, Type>();
        UnknownNames = new List<string>();
        // Register runs inside the base constructor, before any derived constructor body, so it
        // cannot rely on fields the subclass sets there.
        Register();
    }
    public static void DumpUnknown()
    {
        lock (syncRoot)
        {
            Console.Out.WriteLine(ResourceStrings2.GetString(-922796251));
            foreach (string name in UnknownNames)
            {
                Console.Out.WriteLine(name);
            }
        }
    }
    internal virtual IBinaryRecord CreateHandler(string name)
    {
        // The lookup locks on the shared root because the unknown-name list is shared across
        // loaders.
        lock (syncRoot)
        {
            if (!handlerTypes.ContainsKey(name))
            {
                UnknownNames.Add(name);
                return null;
            }
            // The registered type needs a public parameterless constructor and must implement
            // IBinaryRecord, or creation or the cast throws.
            return (IBinaryRecord)Activator.CreateInstance(handlerTypes[name]);
        }
    }
    internal virtual int Execute(IBinaryRecord record, string text, Stream stream)
    {
        int num = 0;
        try
        {
            // A positive result is the byte count of the payload that follows; Store reads it into
            // the record kept in pendingRecord.
            num = record.IndexOf(text);
            if (num > 0)
            {
                pendingRecord = record;
                Store(stream, num);
            }
            exportJob.GetItems().dlqc(record);
        }
        catch (ThreadInterruptedException e)
        {
            throw new SystemException(ResourceStrings2.GetString(-922806781), e);
        }
        catch (FormatException)
        {
        }
        catch (ArgumentException)
        {
        }
        // Format and argument errors are swallowed, returning the count reached so far, or 0 if
        // IndexOf itself threw.
        return num;
    }
    internal virtual void Store(Stream stream, int size)
    {
        byte[] array = new byte[size];
        // Reads repeat until the buffer is full or the stream ends.
        int offset = 0;
        while (offset < size)
        {
            int read = stream.Read(array, offset, size - offset);
            if (read <= 0)
            {
                break;
            }
            offset += read;
        }
        // If the stream ends early, the unread tail stays zero, so the record always receives
        // exactly size bytes.
        byte[] array2 = new byte[array.Length];
        Array.Copy(array, array2, array.Length);
        pendingRecord.SetData(array2);
        pendingRecord = null;
    }
    internal virtual void Fail(Exception exception)
    {
        throw new SystemException(ResourceStrings2.GetString(-922796232), exception);
    }
}
