using System;
using System.Collections.Generic;
using ZenviNor;

[StringValue]
internal abstract class ContainerSegment
{
    /// <summary>
    /// Header of the segment.
    /// </summary>
    private CadName header;

    /// <summary>
    /// When overridden in derived class returns size of the payload.
    /// </summary>
    /// <returns>Size of the payload.</returns>
    public abstract int GetPayloadSize();

    /// <summary>
    /// When overridden in derived class returns the record count.
    /// </summary>
    /// <returns>Record count.</returns>
    public abstract int GetRecordCount();

    /// <summary>
    /// When overridden in derived class processes the body with the stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    protected abstract void ProcessBody(StreamContainer stream);

    /// <summary>
    /// Initializes a new instance of the <see cref="ContainerSegment"/> class.
    /// </summary>
    /// <param name="type">Header of the segment.</param>
    public ContainerSegment(CadName type)
    {
        // The header is never null: both the constructor and SetHeader reject null.
        if (type == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923787965));
        }

        this.header = type;
    }

    /// <summary>
    /// Gets the header.
    /// </summary>
    /// <returns>The header.</returns>
    public CadName GetHeader()
    {
        return this.header;
    }

    /// <summary>
    /// Sets the header.
    /// </summary>
    /// <param name="value">The header.</param>
    public void SetHeader(CadName value)
    {
        if (value == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923787960));
        }

        this.header = value;
    }

    /// <summary>
    /// Writes the header to the stream and processes the body.
    /// </summary>
    /// <param name="stream">The stream</param>
    public void Load(StreamContainer stream)
    {
        // Load writes the header before the body, while Parse only handles the body, so the header
        // must already have been consumed.
        this.header.WriteTo(stream);
        this.ProcessBody(stream);
    }

    /// <summary>
    /// Processes the body with the stream.
    /// </summary>
    /// <param name="stream">The stream</param>
    public void Parse(StreamContainer stream)
    {
        this.ProcessBody(stream);
    }

    /// <summary>
    /// Gets size of object.
    /// </summary>
    /// <returns>Size of object.</returns>
    public virtual int GetSize()
    {
        // The fixed 4 bytes come on top of the header size; derived classes may add their own part
        // on top.
        int size = 4;
        if (header != null)
        {
            size += header.GetSize();
        }

        return size;
    }

    /// <summary>
    /// Finds a segment by its header name.
    /// </summary>
    /// <typeparam name="T">Segment type.</typeparam>
    /// <param name="type">Header name.</param>
    /// <param name="array">Segments.</param>
    /// <returns>The first matching segment, or the default value.</returns>
    internal static T FindByName<T>(string type, IList<ContainerSegment> array) where T : ContainerSegment
    {
        foreach (ContainerSegment item in array)
        {
            // Names are compared with ordinal, case-sensitive string inequality.
            if (item.GetHeader().GetString2() != type)
            {
                continue;
            }

            // The first segment with a matching name is cast to T and throws InvalidCastException
            // when it is of another type; with no match the result is null.
            var container = (T)item;
            return container;
        }

        return default(T);
    }

    /// <summary>
    /// Replaces the segment with the same header name, or adds it.
    /// </summary>
    /// <param name="container">Target segment.</param>
    /// <param name="array">Segments.</param>
    internal static void AddOrReplace(ContainerSegment container, List<ContainerSegment> array)
    {
        // Only the first segment with the same name is replaced, and its position is kept;
        // otherwise the new one is appended at the end.
        for (int i = 0; i < array.Count; i++)
        {
            var containerInArray = array[i];
            if (containerInArray.GetHeader().GetString2() != container.GetHeader().GetString2())
            {
                continue;
            }

            array[i] = container;
            return;
        }

        array.Add(container);
    }
}
