using System.Collections.Generic;
using System.IO;

/// <summary>
/// Contains group of fragments where each next fragment contains continuous data
/// </summary>
internal sealed class FragmentGroup
{
    /// <summary>
    /// Contains group element(GDICOMMENT.GROUPELEMENT)
    /// </summary>
    private readonly int groupElement;

    /// <summary>
    /// Contains continuous index
    /// </summary>
    private System.Collections.Generic.List<uint> offsets;

    /// <summary>
    /// Contains fragments lists
    /// </summary>
    private readonly List<StreamSegment2> fragments = new List<StreamSegment2>();
    
    public FragmentGroup(int groupElement)
    {
        this.groupElement = groupElement;
    }

    /// <summary>
    /// Gets group element id(GDICOMMENT.GROUPELEMENT)
    /// </summary>
    public int GroupElement => this.groupElement;

    /// <summary>
    /// Gets or sets continuous index
    /// </summary>
    public System.Collections.Generic.List<uint> Offsets
    {
        get => this.offsets;
        private set => this.offsets = value;
    }

    /// <summary>
    /// Gets fragments lists
    /// </summary>
    public System.Collections.Generic.List<StreamSegment2> Fragments => this.fragments;

    /// <summary>
    /// The first fragment is read as the offsets table and is not added to Fragments. Every later
    /// fragment is appended in arrival order. Offsets stays null until the first call.
    /// </summary>
    public void AddFragment(StreamSegment2 part)
    {
        System.Collections.Generic.List<uint> list = this.Offsets;
        if (list == null)
        {
            list = new List<uint>();

            part.GetStream().Position = part.GetOffset(); // possibly was changed, so restore position every time
            BinaryReader dr = part.GetReader();

            // Reads only whole 4-byte words and ignores 1 to 3 trailing bytes. For example, a
            // length of 10 gives 2 offsets.
            for (int i = part.GetLength() - part.GetLength() % 4, k = 0; k < i; k += 4)
            {
                list.Add(dr.ReadUInt32());
            }

            this.Offsets = list;
        }
        else
        {
            this.Fragments.Add(part);
        }
    }

    public override string ToString() =>
        $"{this.GetType().Name}: {this.Fragments.Count}";
}
