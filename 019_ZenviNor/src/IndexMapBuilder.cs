using System.Collections.Generic;

internal sealed class IndexMapBuilder
{
    /// <summary>
    /// The reader
    /// </summary>
    private EndianBinaryReader reader;
    /// <summary>
    /// The position to return to after reading
    /// </summary>
    private long returnPosition;
    /// <summary>
    /// The position of the map
    /// </summary>
    private long mapPosition;
    /// <summary>
    /// The page map
    /// </summary>
    private Dictionary<uint, List<uint>> pageMap = new Dictionary<uint, List<uint>>();

    /// <summary>
    /// Initializes a new instance of the <see cref="IndexMapBuilder" /> class.
    /// </summary>
    /// <param name="sectionPageInfo">The section page information.</param>
    /// <param name="position">The position.</param>
    public IndexMapBuilder(EndianBinaryReader sectionPageInfo, long position)
    {
        this.reader = sectionPageInfo;
        // The current stream position is saved so Build can restore it after reading the map.
        this.returnPosition = this.reader.GetBaseStream().Position;
        this.mapPosition = position;
    }

    /// <summary>
    /// Gets the page map.
    /// </summary>
    /// <returns>Dictionary<System.UInt32, List<System.UInt32>>.</returns>
    public Dictionary<uint, List<uint>> Map()
    {
        return this.pageMap;
    }

    /// <summary>
    /// Reads this instance.
    /// </summary>
    public void Build()
    {
        this.reader.GetBaseStream().Position = this.mapPosition;
        // Page 0 always gets an empty list, even when the map names no index for it.
        pageMap.Add(0, new List<uint>());

        // Type 1 holds a start index and one page id per consecutive index; for example start 5
        // with ids 2,2,3 maps page 2 to 5,6 and page 3 to 7.
        if (this.reader.ReadUInt16() == 1)
        {
            uint firstIndex = this.reader.ReadUInt16();
            uint count = this.reader.ReadUInt16();
            for (uint i = 0; i < count; i++)
            {
                uint pageID = this.reader.ReadUInt16();
                if (this.pageMap.ContainsKey(pageID))
                {
                    this.pageMap[pageID].Add(firstIndex + i);
                }
                else
                {
                    var list = new List<uint>();
                    list.Add(firstIndex + i);
                    pageMap.Add(pageID, list);
                }
            }
        }
        else
        {
            uint count = this.reader.ReadUInt16();
            for (var i = 0; i < (long)count; i++)
            {
                uint firstIndex = this.reader.ReadUInt16();
                uint lastIndex = this.reader.ReadUInt16();
                uint pageID = this.reader.ReadUInt16();

                // Each range is inclusive: first 3 and last 5 add 3, 4 and 5. If first is greater
                // than last, nothing is added.
                for (uint j = 0; firstIndex + j <= lastIndex; j++)
                {
                    if (this.pageMap.ContainsKey(pageID))
                    {
                        this.pageMap[pageID].Add(firstIndex + j);
                    }
                    else
                    {
                        var list = new List<uint>();
                        list.Add(firstIndex + j);
                        pageMap.Add(pageID, list);
                    }
                }
            }
        }

        // Restoring the position lets the caller keep reading from where it was before building.
        this.reader.GetBaseStream().Position = this.returnPosition;
    }
}
