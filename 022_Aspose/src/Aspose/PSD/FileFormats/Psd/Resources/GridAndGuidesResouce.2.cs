using System.Collections.Generic;

namespace Aspose.PSD.FileFormats.Psd.Resources;

/// <summary>
/// Represents grid and guides resource.
/// </summary>
public sealed class GridAndGuidesResouce : ResourceBlock
{
    private readonly List<GuideResource> _guides = new List<GuideResource>();
    private int _headerVersion = 1;
    /// <summary>
    /// The default cycle is 576 (24 × 24) in both directions.
    /// </summary>
    private int _gridCycleX = 24 * 24;
    private int _gridCycleY = 24 * 24;

    /// <summary>
    /// Initializes a new instance of the <see cref="GridAndGuidesResouce"/> class.
    /// </summary>
    public GridAndGuidesResouce()
    {
        this.ID = 1032;
    }

    /// <summary>
    /// Gets or sets the guides.
    /// </summary>
    public GuideResource[] Guides
    {
        // Returns a new array, so editing it does not change the stored guides.
        get { return this._guides.ToArray(); }
        set
        {
            // Setting null clears all guides rather than keeping the previous ones.
            this._guides.Clear();
            if (value != null)
            {
                this._guides.AddRange(value);
            }
        }
    }

    /// <summary>
    /// Gets the count of guides.
    /// </summary>
    public int GuideCount => this._guides.Count;

    /// <summary>
    /// Gets or sets the header version.
    /// </summary>
    public int HeaderVersion
    {
        get { return this._headerVersion; }
        set { this._headerVersion = value; }
    }

    /// <summary>
    /// Gets or sets the grid cycle x.
    /// </summary>
    public int GridCycleX
    {
        get { return this._gridCycleX; }
        set { this._gridCycleX = value; }
    }

    /// <summary>
    /// Gets or sets the grid cycle y.
    /// </summary>
    public int GridCycleY
    {
        get { return this._gridCycleY; }
        set { this._gridCycleY = value; }
    }

    /// <inheritdoc />
    public override int DataSize => 4 * 4 + (this._guides.Count * 5);

    /// <inheritdoc />
    public override int MinimalVersion => 4;

    /// <inheritdoc />
    protected override void SaveData(StreamContainer streamContainer)
    {
        streamContainer.Write(BigEndianConverter.ToBytes(this._headerVersion));
        streamContainer.Write(BigEndianConverter.ToBytes(this._gridCycleX));
        streamContainer.Write(BigEndianConverter.ToBytes(this._gridCycleY));
        // The count written here must match the number of guide records that follow, and both come
        // from the same list.
        streamContainer.Write(BigEndianConverter.ToBytes(this._guides.Count));
        foreach (GuideResource guide in this._guides)
        {
            // Each guide is written as a 4-byte location scaled by 32 followed by a 1-byte
            // direction, so a location of 10 is written as 320.
            streamContainer.Write(BigEndianConverter.ToBytes(guide.Location * 32));
            streamContainer.WriteByte((byte)guide.Direction);
        }
    }
}
