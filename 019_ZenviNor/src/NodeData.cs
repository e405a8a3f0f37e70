/*
 * Holds a scene node's resource name, offsets, lengths and direction, and packs its mode and
 * visibility into one flags word. The mode lives in the bits with values 2 and 4, and visibility
 * in the bit with value 1. The flags chosen in that word decide which extra fields WriteCore reads
 * and BuildCore writes, so the two methods must keep the same field order.
 */
using System;
using ZenviNor;

internal sealed class NodeData : TreeNode9
{
    private string resourceName;

    private uint flags;

    private float offsetX;

    private float offsetY;

    private float lengthA;

    private float lengthB;

    private Vector3F direction;
    public NodeData(U3dScene scene) : base(scene)
    {
        // The block type is fixed at construction so that this node is recognised as a node view
        // block.
        SetInfo(U3dBlockType.NodeViewU3D);
    }

    public string GetName2()
    {
        return this.resourceName;
    }

    public void SetName3(string value)
    {
        this.resourceName = value;
    }

    public uint GetFlags()
    {
        return this.flags;
    }

    public void SetFlags(uint value)
    {
        this.flags = value;
    }

    public float GetOffsetX()
    {
        return this.offsetX;
    }

    public void SetOffsetX(float value)
    {
        this.offsetX = value;
    }

    public float GetOffsetY()
    {
        return this.offsetY;
    }

    public void SetOffsetY(float value)
    {
        this.offsetY = value;
    }

    public U3dFilterMode GetMode()
    {
        // With neither mode bit set, 0 is returned. For example, flags 7 gives 7 & 6 = 6, which is
        // OnePointPerspective, and flags 5 gives 4, which is TwoPointPerspective.
        U3dFilterMode mode = 0;
        // Only both mode bits together satisfy this test; a single bit falls through to the later
        // branches.
        if ((this.flags & 6) == 6)
        {
            mode = U3dFilterMode.OnePointPerspective;
        }
        else if ((this.flags & 4) != 0)
        {
            mode = U3dFilterMode.TwoPointPerspective;
        }
        else if ((this.flags & 2) != 0)
        {
            mode = U3dFilterMode.Orthographic;
        }

        return mode;
    }

    public void SetMode(U3dFilterMode value)
    {
        // Each listed mode ORs its bits into the flags and leaves any bit already set in place;
        // any other value clears both mode bits.
        switch (value)
        {
            case U3dFilterMode.Orthographic:
                this.flags |= 2;
                break;
            case U3dFilterMode.TwoPointPerspective:
                this.flags |= 4;
                break;
            case U3dFilterMode.OnePointPerspective:
                this.flags |= 6;
                break;
            default:
                this.flags &= ~6u;
                break;
        }
    }

    public U3dRadians GetVisibility()
    {
        U3dRadians visibility = 0;
        // Only the lowest bit is checked, and every other bit is ignored.
        if ((this.flags & 1) != 0)
        {
            visibility = U3dRadians.Relative;
        }

        return visibility;
    }

    public void SetVisibility(U3dRadians value)
    {
        if (value == U3dRadians.Relative)
        {
            this.flags |= 1;
        }
        else
        {
            this.flags &= ~1u;
        }
    }

    public float GetLengthA()
    {
        return this.lengthA;
    }

    public void SetLengthA(float value)
    {
        this.lengthA = value;
    }

    public float GetLengthB()
    {
        return this.lengthB;
    }

    public void SetLengthB(float value)
    {
        this.lengthB = value;
    }

    public Vector3F GetDirection()
    {
        return this.direction;
    }

    public void SetDirection(Vector3F value)
    {
        this.direction = value;
    }

    /// <inheritdoc/>
    protected override void WriteCore(ArithmeticBitReader reader)
    {
        // The name and the attribute entries come first, in the same order BuildCore writes them.
        reader.ReadString(out this.nodeName);
        uint count;
        reader.ReadUInt32(out count);
        // The count is unsigned and counts down to zero, so a count of zero reads no entries.
        for (; count > 0; count--)
        {
            NamedMatrixEntry entry = new NamedMatrixEntry();
            entry.Read(reader);
            this.GetAttributes().Add(entry);
        }

        reader.ReadString(out this.resourceName);
        // The flags must be read before the switch below, because GetMode reads them to choose the
        // mode-dependent tail.
        reader.ReadUInt32(out this.flags);
        reader.ReadSingle(out this.offsetX);
        reader.ReadSingle(out this.offsetY);
        switch (this.GetMode())
        {
            case U3dFilterMode.ThreePointPerspective:
                reader.ReadSingle(out this.lengthA);
                break;
            // Orthographic mode reads one float into lengthB, OnePointPerspective reads three
            // floats as the direction, and other modes read nothing more.
            case U3dFilterMode.Orthographic:
                reader.ReadSingle(out this.lengthB);
                break;
            case U3dFilterMode.OnePointPerspective:
                reader.ReadSingle(out float x);
                reader.ReadSingle(out float y);
                reader.ReadSingle(out float z);
                this.SetDirection(new Vector3F(x, y, z));
                break;
        }
    }

    /// <inheritdoc/>
    protected override void BuildCore(RangeEncoder encoder)
    {
        encoder.WriteString(this.nodeName);
        // The attribute count is written before the entries so that WriteCore knows how many to
        // read back.
        encoder.WriteUInt32((uint)this.GetAttributes().Count);
        foreach (NamedMatrixEntry entry in this.GetAttributes())
        {
            entry.Write(encoder);
        }

        encoder.WriteString(this.resourceName);
        encoder.WriteUInt32(this.flags);
        encoder.WriteSingle(this.offsetX);
        encoder.WriteSingle(this.offsetY);
        // The tail written here must match the fields WriteCore reads for the same mode, or the
        // fields that follow will be read out of place.
        switch (this.GetMode())
        {
            case U3dFilterMode.ThreePointPerspective:
                encoder.WriteSingle(this.lengthA);
                break;
            case U3dFilterMode.Orthographic:
                encoder.WriteSingle(this.lengthB);
                break;
            case U3dFilterMode.OnePointPerspective:
                encoder.WriteSingle(this.GetDirection().X);
                encoder.WriteSingle(this.GetDirection().Y);
                encoder.WriteSingle(this.GetDirection().Z);
                break;
        }
    }
}
