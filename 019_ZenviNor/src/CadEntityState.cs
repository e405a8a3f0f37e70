/*
 * Holds a scene node's name, two flag words, an optional extrusion and an optional bounding box,
 * and moves them to and from encoded U3D blocks. Bits 0 and 1 of the secondary flags record
 * whether the extrusion and the box are present. Setting either value updates its bit. WriteCore
 * reads the node fields, then a count of child records, and hands each record to
 * U3dReader.ReadObject with this node as parent. Build writes the same node fields, then each
 * child's blocks inline. It moves the extra blocks of line-set continuation children out so they
 * follow this node's own block.
 */
using System.Collections.Generic;

internal sealed class CadEntityState : TreeNode9
{
    private uint primaryFlags;
    /// <summary>
    /// Bit 0 marks an extrusion and bit 1 marks a bounding box. Both reading and writing use these
    /// bits to decide which optional floats are present.
    /// </summary>
    private uint secondaryFlags;
    private Vertex2 extrusion;
    private BoundingBox boundingBox;

    public CadEntityState(U3dScene scene) : base(scene)
    {
        // The block type is fixed at construction, and Build tags this node's output block with
        // it.
        SetInfo(U3dBlockType.FileModifierChainU3D);
    }

    public uint GetPrimaryFlags()
    {
        return primaryFlags;
    }

    public void SetPrimaryFlags(uint value)
    {
        primaryFlags = value;
    }

    public uint GetSecondaryFlags()
    {
        return secondaryFlags;
    }

    public void SetSecondaryFlags(uint value)
    {
        secondaryFlags = value;
    }

    public bool HasExtrusion()
    {
        return (secondaryFlags & 1u) != 0u;
    }

    public void SetHasExtrusion(bool value)
    {
        if (value)
        {
            secondaryFlags |= 1u;
            return;
        }
        secondaryFlags &= ~1u;
    }

    public Vertex2 GetExtrusion()
    {
        return extrusion;
    }

    public void SetExtrusion(Vertex2 value)
    {
        extrusion = value;
        // The extrusion counts as present only when its radius is strictly positive. A radius of
        // zero, a negative radius or NaN clears bit 0, so Build then skips the four floats.
        SetHasExtrusion(extrusion.Radius > 0f);
    }

    public bool HasBoundingBox()
    {
        return (secondaryFlags & 2u) != 0u;
    }

    public void SetHasBoundingBox(bool value)
    {
        if (value)
        {
            secondaryFlags |= 2u;
            return;
        }
        secondaryFlags &= ~2u;
    }

    public BoundingBox GetBoundingBox()
    {
        return boundingBox;
    }

    public void SetBoundingBox(BoundingBox value)
    {
        boundingBox = value;
        // Presence depends on the length of Max minus Min. For example, Min = Max = (1,2,3) gives
        // length 0 and clears bit 1. Any nonzero diagonal sets the bit, even Min (1,1,1) with Max
        // (0,0,0), because a length is never negative.
        ZenviNor.Vector3F size = boundingBox.Max - boundingBox.Min;
        SetHasBoundingBox(size.Length > 0f);
    }

    protected override void WriteCore(ArithmeticBitReader reader)
    {
        // The order must mirror Build: name, primary flags, secondary flags, four extrusion
        // floats, then six box floats. The flags come first because their bits decide whether the
        // optional floats follow.
        reader.ReadString(out nodeName);
        reader.ReadUInt32(out primaryFlags);
        reader.ReadUInt32(out secondaryFlags);

        if (HasExtrusion())
        {
            reader.ReadSingle(out extrusion.Center.X);
            reader.ReadSingle(out extrusion.Center.Y);
            reader.ReadSingle(out extrusion.Center.Z);
            reader.ReadSingle(out extrusion.Radius);
        }

        if (HasBoundingBox())
        {
            reader.ReadSingle(out boundingBox.Min.X);
            reader.ReadSingle(out boundingBox.Min.Y);
            reader.ReadSingle(out boundingBox.Min.Z);
            reader.ReadSingle(out boundingBox.Max.X);
            reader.ReadSingle(out boundingBox.Max.Y);
            reader.ReadSingle(out boundingBox.Max.Z);
        }

        // This call pairs with FlushBits at the same point in Build, so both sides agree on where
        // the child count begins.
        reader.DrainBits();

        uint count;
        reader.ReadUInt32(out count);
        // Each child record starts with three numbers: a block type, then two values set on the
        // buffer as its minimum and maximum. The buffer's value and range arrays are read
        // afterwards, with the lengths the buffer reports once those two are set.
        UIntTriple header = default(UIntTriple);
        for (; count > 0u; count--)
        {
            reader.ReadUInt32(out header.X);
            reader.ReadUInt32(out header.Y);
            reader.ReadUInt32(out header.Z);

            BitBuffer2 buffer = new BitBuffer2();
            buffer.SetMinValue(header.Y);
            buffer.SetMaxValue(header.Z);

            for (int i = 0; i < buffer.GetValues().Length; i++)
            {
                reader.ReadUInt32(out buffer.GetValues()[i]);
            }

            for (int i = 0; i < buffer.GetRanges().Length; i++)
            {
                reader.ReadUInt32(out buffer.GetRanges()[i]);
            }

            U3dReader.ReadObject(scene, header, buffer, this);
        }
    }

    public override void Build(out List<IUnsignedValues> blocks)
    {
        // The output is this node's own block first, followed by any continuation blocks taken
        // from children, in the order they were met.
        blocks = new List<IUnsignedValues>();
        RangeEncoder writer = new RangeEncoder();
        List<IUnsignedValues> continuations = null;

        writer.WriteString(nodeName);
        writer.WriteUInt32(primaryFlags);
        writer.WriteUInt32(secondaryFlags);

        if (HasExtrusion())
        {
            writer.WriteSingle(extrusion.Center.X);
            writer.WriteSingle(extrusion.Center.Y);
            writer.WriteSingle(extrusion.Center.Z);
            writer.WriteSingle(extrusion.Radius);
        }

        if (HasBoundingBox())
        {
            writer.WriteSingle(boundingBox.Min.X);
            writer.WriteSingle(boundingBox.Min.Y);
            writer.WriteSingle(boundingBox.Min.Z);
            writer.WriteSingle(boundingBox.Max.X);
            writer.WriteSingle(boundingBox.Max.Y);
            writer.WriteSingle(boundingBox.Max.Z);
        }

        writer.FlushBits();
        writer.WriteUInt32((uint)GetChildren().Count);

        foreach (TreeNode9 child in GetChildren())
        {
            List<IUnsignedValues> childBlocks;
            child.Build(out childBlocks);

            // A line-set continuation child keeps only its first block inline. Blocks from index 1
            // onward move, in order, to the continuation list, each tagged with the child's type.
            // For example, a child with 3 blocks writes block 0 here and appends blocks 1 and 2
            // after this node's block.
            if (child.GetInfo() == U3dBlockType.GeneratorLineSetContinuationU3D)
            {
                while (1 < childBlocks.Count)
                {
                    if (continuations == null)
                    {
                        continuations = new List<IUnsignedValues>();
                    }

                    IUnsignedValues continuation = childBlocks[1];
                    continuation.SetStep((uint)child.GetInfo());
                    continuations.Add(continuation);
                    childBlocks.RemoveAt(1);
                }
            }

            foreach (IUnsignedValues block in childBlocks)
            {
                // Each inline block is written as the child type, the minimum, the maximum, then
                // its values, with no count in front of the values.
                writer.WriteUInt32((uint)child.GetInfo());
                writer.WriteUInt32(block.GetMinValue());
                writer.WriteUInt32(block.GetMaxValue());
                foreach (uint value in block.GetValues())
                {
                    writer.WriteUInt32(value);
                }
            }
        }

        IUnsignedValues result;
        // The encoder's accumulated output becomes this node's single block, tagged with its own
        // block type.
        writer.ReadValue(out result);
        result.SetStep((uint)GetInfo());
        blocks.Add(result);

        if (continuations != null)
        {
            foreach (IUnsignedValues continuation in continuations)
            {
                blocks.Add(continuation);
            }
        }
    }
}
