using System;
using SelneNo;

/// <summary>
/// Base of objects written behind a prefixed value.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal abstract class WmfObjectBase
{
    [Serialized]
    private PrefixedValue tag;

    /// <summary>
    /// Gets the payload size.
    /// </summary>
    /// <returns>Returns the size of the payload.</returns>
    public abstract int GetPayloadSize();

    /// <summary>
    /// Gets the minimal payload size.
    /// </summary>
    /// <returns>Returns the minimal size of the payload.</returns>
    public abstract int GetMinPayloadSize();

    /// <summary>
    /// The parameterless constructor leaves the tag null, which GetSize allows but WriteRecord and
    /// FindByName do not.
    /// </summary>
    [DefaultConstructor]
    private protected WmfObjectBase()
    {
    }

    public WmfObjectBase(PrefixedValue tag)
    {
        if (tag == null)
        { throw new ArgumentNullException("tag"); }
        this.tag = tag;
    }

    /// <summary>
    /// Gets the tag.
    /// </summary>
    /// <returns>Returns the Tag.</returns>
    public PrefixedValue GetHandler()
    {
        return this.tag;
    }

    /// <summary>
    /// Sets the tag.
    /// </summary>
    /// <param name="tag">Tag to set.</param>
    public void SetHandler(PrefixedValue tag)
    {
        if (tag == null)
        { throw new ArgumentNullException("tag"); }
        this.tag = tag;
    }

    /// <summary>
    /// Saves the tag and the payload to the specified container.
    /// </summary>
    /// <param name="container">Stream container to save the data.</param>
    public void WriteRecord(StreamContainer container)
    {
        this.tag.WriteTo(container);
        // The tag is written before the payload, so readers see the tag first.
        this.ReadPayload(container);
    }

    /// <summary>
    /// Saves the payload without tag.
    /// </summary>
    /// <param name="container">Stream container to save the data.</param>
    public void WritePayload(StreamContainer container)
    {
        this.ReadPayload(container);
    }

    /// <summary>
    /// Calculate length of current record in stream
    /// </summary>
    /// <returns>length of current record in stream</returns>
    public virtual int GetSize()
    {
        // There are 4 bytes plus the tag's size; a null tag adds nothing.
        int length = 4;
        if (this.tag != null)
        {
            length += this.tag.GetSize();
        }
        return length;
    }

    /// <summary>
    /// Gets the item with the same tag text.
    /// </summary>
    /// <typeparam name="T">Type of the item.</typeparam>
    /// <param name="tag">Tag value.</param>
    /// <param name="tags">Tags list.</param>
    /// <returns>Returns the found item or null.</returns>
    internal static T FindByName<T>(string tag, System.Collections.Generic.IList<WmfObjectBase> tags) where T : WmfObjectBase
    {
        for (int i=0; i < tags.Count; i++)
        {
            // Names are compared by ordinal string equality, and the first match is returned. An
            // entry of a different type throws InvalidCastException.
            if (tags[i].GetHandler().GetText() == tag)
            {
                return (T)tags[i];
            }
        }

        return null;
    }
    
    /// <summary>
    /// Sets the value with the same tag into tags if the tag is exists or add a new tag if the tag isn't found.
    /// </summary>
    /// <param name="tag">Item to set.</param>
    /// <param name="tags">Tags list.</param>
    internal static void ReplaceOrAdd(WmfObjectBase tag, System.Collections.Generic.List<WmfObjectBase> tags)
    {
        for (int i = 0; i < tags.Count; i++)
        {
            // Only the first entry with the same text is replaced; other duplicates are left in
            // place.
            if (tags[i].GetHandler().GetText() == tag.GetHandler().GetText())
            {
                tags[i] = tag;
                return;
            }
        }

        tags.Add(tag);
        return;
    }

    /// <summary>
    /// Processes the payload with the specified container.
    /// </summary>
    /// <param name="container">Container of the data.</param>
    protected abstract void ReadPayload(StreamContainer container);               
}
