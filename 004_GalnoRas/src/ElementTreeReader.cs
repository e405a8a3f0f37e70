/*
 * Builds a tree of elements from a stream after checking its leading signature. Parse first runs
 * HasSignature, which leaves the stream at the first element. ReadMaster then collects the
 * top-level elements that come before the segment, and ReadChildren nests everything after it by
 * level, using a stack of open master elements. The single ReferenceIdFilter is both the block
 * reader's read callback and the target of UpdateState and CollectIds, so tree building and
 * filtering share its state.
 */
using System.Collections.Generic;
using System.IO;
using GalnoRas.Metadata.Exceptions;

/// <summary>
/// Reads the element tree of an mkv or webm stream.
/// </summary>
internal sealed class ElementTreeReader
{
    static readonly byte[] EbmlMagisBytes = new byte[] { 0x1A, 0x45, 0xDF, 0xA3 };
    /// <summary>
    /// Level-0 elements read before the segment element; ReadMaster fills it and GetElements
    /// returns it.
    /// </summary>
    private readonly List<ResourceItem> bodyElements = new List<ResourceItem>();
    private readonly ReferenceIdFilter idFilter = new ReferenceIdFilter();
    /// <summary>Stream</summary>
    private readonly Stream stream;
    private readonly ElementBlockReader blockReader;


    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="stream">stream</param>
    public ElementTreeReader(Stream stream)
    {
        this.stream = stream;
        this.blockReader = new ElementBlockReader(stream, new ElementBlockReader.Callback(this.idFilter.ReadFiltered));
    }

    /// <summary>
    /// Gets the header elements.
    /// </summary>
    /// <returns></returns>
    public List<ResourceItem> GetElements()
    {
        return this.bodyElements;
    }

    /// <summary>
    /// Determines whether [is mkv or webm file].
    /// </summary>
    /// <returns></returns>
    public bool HasSignature()
    {
        // Compares the four leading bytes with the stored signature; on a match one byte is
        // skipped and the next byte decides where parsing resumes, with 0xBF causing five more
        // bytes to be skipped.
        this.stream.Seek(0, SeekOrigin.Begin);

        var buff = new byte[EbmlMagisBytes.Length];
        this.stream.Read(buff, 0, buff.Length);

        if (!ByteArrayUtilities.AreEqual(buff, EbmlMagisBytes))
            return false;//not mkv or webm fies

        this.stream.Seek(1, SeekOrigin.Current);

        int headerId = this.stream.ReadByte();
        if (headerId == 0xBF)
        {
            this.stream.Seek(5, SeekOrigin.Current);
            return true;
        }

        // Returns false if the stream ends during the scan; the step back afterwards makes the
        // matching byte the next one read.
        while (headerId != 0x42 && headerId != 0x18)
        {
            if (headerId == -1)
                return false;
            headerId = this.stream.ReadByte();
        }

        this.stream.Seek(-1, SeekOrigin.Current);
        
        return true;
    }

    public ChildContainer Parse()
    {
        if (!this.HasSignature())
            return null;

        // Must follow HasSignature, since the block reader continues from wherever that check left
        // the stream.
        var masterElement = this.ReadMaster();
        this.ReadChildren(masterElement);

        return masterElement;
    }

    private void ReadChildren(ChildContainer masterElement)
    {
        var stack = new Stack<ChildContainer>();
        stack.Push(masterElement);

        do
        {
            var childElement = this.blockReader.ReadNextChildElement();
            if (childElement != null)
            {
                var parentElement = stack.Peek();

                if (childElement.Kind() == ElementDataType.MasterElement)
                {
                    var newParentElement = (ChildContainer)childElement;
                    // Depth of the current parent, where a stack holding only the segment gives 0;
                    // a master whose level exceeds it becomes a child of the top and is pushed.
                    var prevLevelsCounts = stack.Count - 1;
                    var newLevelCounts = this.blockReader.GetCurrentElementType().GetLevelCount();
                    if (newLevelCounts > prevLevelsCounts)
                    {
                        stack.Push(newParentElement);
                        parentElement.Children().Add(newParentElement);
                        continue;
                    }

                    // Otherwise open elements are popped, each passed to CollectIds, until the
                    // depth falls below the new level. For example, with stack [segment, A] and a
                    // new level-1 master, A is popped and the new master is added to segment and
                    // pushed.
                    this.idFilter.UpdateState(newParentElement, newLevelCounts);
                    do
                    {
                        var elementFromStack = stack.Pop();
                        this.idFilter.CollectIds(elementFromStack);
                        prevLevelsCounts--;
                    }
                    while (newLevelCounts <= prevLevelsCounts);
                    parentElement = stack.Peek();
                    parentElement.Children().Add(newParentElement);
                    stack.Push(newParentElement);
                    continue;
                }

                parentElement.Children().Add(childElement);
            }
        }
        while (this.stream.Position < this.stream.Length);
    }

    private ChildContainer ReadMaster()
    {
        //find headers
        this.blockReader.SetFilter(MatroskaSchema.RootElement);
        
        var masterElement = this.blockReader.ReadNextChildElement();

        while (this.blockReader.GetCurrentElementType().GetTypeID() != MatroskaSchema.SegmentElement.GetTypeID())
        {
            // Every element before the segment must be non-null and at level 0; anything else
            // throws GalnoRasMetadataException.
            if (masterElement == null || this.blockReader.GetCurrentElementType().GetLevelCount() != 0)
                throw new GalnoRasMetadataException("Corrupted data");

            this.bodyElements.Add(masterElement);

            //read next element from header
            masterElement = this.blockReader.ReadNextChildElement();
        }

        // Narrows the filter to the segment's children before ReadChildren continues.
        this.blockReader.SetFilter(MatroskaSchema.SegmentElement);

        return (ChildContainer)masterElement;
    }
}
