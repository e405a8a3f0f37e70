/*
 * Carries an offset, a length and an arbitrary data object, serialized to JSON through their
 * properties, and disposes whatever the data holds.
 */
using System;
using System.Collections;
using Newtonsoft.Json;

/// <summary>
/// OptIn means only members marked JsonProperty are serialized, so the private fields themselves
/// are skipped.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class PageInfo : IDisposable
{
    private long offset;
    private long length;
    private object data;

    [JsonProperty]
    public long Offset
    {
        get
        {
            return offset;
        }
        set
        {
            offset = value;
        }
    }

    [JsonProperty]
    public long Length
    {
        get
        {
            return length;
        }
        set
        {
            length = value;
        }
    }

    [JsonProperty]
    public object Data
    {
        get
        {
            return data;
        }
        set
        {
            data = value;
        }
    }

    public void Dispose()
    {
        if (Data == null)
        {
            return;
        }

        // Disposable elements of an enumerable payload are disposed before the payload itself.
        IEnumerable items = Data as IEnumerable;
        if (items != null)
        {
            foreach (object item in items)
            {
                IDisposable disposableItem = item as IDisposable;
                if (disposableItem != null)
                {
                    disposableItem.Dispose();
                }
            }
        }

        IDisposable disposableData = Data as IDisposable;
        if (disposableData != null)
        {
            disposableData.Dispose();
        }

        // Clearing Data makes a second Dispose call return at the first check.
        Data = null;
    }
}
