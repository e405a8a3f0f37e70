/*
 * Reads a wipeout entity's fields from the bit stream in a fixed order: geometry vectors, image
 * size, display and clipping settings, and a closed boundary. It then resolves handle references
 * against the entity collection to record the image definition and reactor references. Reading the
 * tail first seeks to the owner handle, and writing first resets the handle base before the base
 * class does its work.
 */
using System;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Wipeout;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class WipeoutSerializer : CadEntityHandler2
{
    private readonly CadWipeout wipeout;
    public WipeoutSerializer(CadWipeout wipeout, AcDbObjectType objectType, DimensionData dimensionData) : base(wipeout, objectType, dimensionData)
    {
        this.wipeout = wipeout;
    }

    public override bool HasExtendedData()
    {
        wipeout.ClassVersion = ReadInt();
        Read3DPointInto(this.wipeout.InsertionPoint);
        Read3DPointInto(this.wipeout.VectorU);
        Read3DPointInto(this.wipeout.VectorV);
        ReadPoint2DInto(this.wipeout.ImageSizeInPixels);

        this.wipeout.ImageDisplayProp = ReadShort();
        // The clipping state comes from a single bit and is stored as 1 or 0.
        this.wipeout.ClippingState = (short)(ReadBit() ? 1 : 0);
        this.wipeout.WipeoutBrightness = ReadByteValue();
        this.wipeout.WipeoutContrast = ReadByteValue();
        this.wipeout.Fade = ReadByteValue();

        // Clipping mode comes from a virtual hook that is false here, so a subclass can change it
        // without touching the read order.
        this.wipeout.ClippingMode = ShouldClipOutside();
        this.wipeout.ClippingBoundaryType = ReadShort();
        if (this.wipeout.ClippingBoundaryType == 1)
        {
            // Boundary type 1 only prints a message, and the reading goes on as for other types.
            System.Console.WriteLine(ResourceStrings2.GetString(-923292468));
        }
        // One is added to the stored count for the closing point. For example, a read value of 4
        // stores 5, reads 4 points, and then appends the first point again, giving 5 entries.
        this.wipeout.ClipBoundariesCount = ReadInt() + 1;
        for (var index = 0; index < wipeout.ClipBoundariesCount - 1; ++index)
        {
            var point = new Cad2DPoint();
            ReadPoint2DInto(point);
            this.wipeout.ClipBoundaries.Add(point);
        }
        // The first point is appended again to close the boundary.
        this.wipeout.ClipBoundaries.Add(wipeout.ClipBoundaries[0]);
        return true;
    }

    public override void ReadExtraData(EntityCollection entities)
    {
        base.ReadExtraData(entities);

        foreach (var reference in this.GetReferences())
        {
            {
                // Every reference is looked up by handle first, and its code then decides which
                // field it sets.
                var target = entities.FindByHandle(reference.GetHandle());
                if (reference.GetCode() == 5)
                {
                    // Code 5 sets the image definition reference only when the target is not a
                    // layer record, color object or material writer; a later match overwrites an
                    // earlier one.
                    if (!(target is LayerRecord3 || target is CadColorObject || target is MaterialWriter))
                    {
                        this.wipeout.ImageDefReference = reference.GetHandle().ToString(ResourceStrings2.GetString(-923316904));
                    }
                }

                // Code 3 sets the reactor reference whatever the target is, and a later code 3
                // reference overwrites an earlier one.
                if (reference.GetCode() == 3)
                {
                    this.wipeout.ImageDefReactorReference = reference.GetHandle().ToString(ResourceStrings2.GetString(-923316904));
                }
            }
        }
    }

    internal override string ReadText()
    {
        return this.ReadLabel();
    }

    internal override void WriteText(string text)
    {
        this.WriteLabel(text);
    }

    protected override void ReadTail()
    {
        // Seeking to the owner handle must come before the base reads the tail.
        this.SeekToOwnerHandle();

        base.ReadTail();
    }

    protected override void WriteFields(BitWriter5 writer)
    {
        // The handle base is reset before the base writes, so the handles it writes start from a
        // fresh base.
        this.ResetHandleBase();
        base.WriteFields(writer);
    }

    protected override bool HasExtraData(BitWriter5 writer)
    {
        // Always reports that extra data is present for wipeouts.
        return true;
    }

    protected virtual bool ShouldClipOutside()
    {
        return false;
    }
}
