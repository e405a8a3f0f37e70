/*
 * Reads one mesh element field by field from the render state's header. When the element is
 * processed, it is attached to the element on top of the state's stack. The read order is
 * coordinates, an optional sample mode, a length-prefixed label, and then optional appearance
 * values and a counted list of items. Which optional parts are read depends on the state's index
 * and on the transform flags. Any failure yields false instead of an exception.
 */
using System;

internal abstract class TrackedElementBase : CodecBase4 {
    protected abstract bool HasSampleMode();

    internal int FixedPrefixSize() {
        return 3;
    }

    internal int SampleCount() {
        return 12;
    }

    internal override bool ReadEntity(IRenderState2 a, StyledElement b) {
        MeshBase lwPolylines;
        int num1;
        if (a == null)
            return false;
        lwPolylines = b as MeshBase;
        if (lwPolylines == null)
            return false;
        if (a.GetHeader() == null)
            return false;
        try {
            lwPolylines.SetCoordinates(a.GetHeader().ReadSingles(FixedPrefixSize()));
            if (HasSampleMode()) {
                // This byte is present only when the subclass reports a sample mode. It must be a
                // defined SampleMode value, or the read fails.
                int num2 = a.GetHeader().ReadBytes(1)[0];
                if (!Enum.IsDefined(typeof(SampleMode), num2))
                    throw new Exception(ResourceStrings2.GetString(-923392516));
                lwPolylines.SetOwner((SampleMode)num2);
            }
            lwPolylines.SetFlags(a.GetHeader().ReadBytes(1)[0]);
            // When the index is above 600, the length byte can be an escape: 255 means a 32-bit
            // length follows and 254 means a 16-bit one. Any other value is the length itself.
            if (a.GetIndex() > 600) {
                if (lwPolylines.GetFlags() == byte.MaxValue)
                    lwPolylines.SetFlags(a.GetHeader().ReadInt32());
                else if (lwPolylines.GetFlags() == 254)
                    lwPolylines.SetFlags(a.GetHeader().ReadUInt16());
            }
            // The length counts bytes, so it is divided by the character width. For example, 20
            // bytes give 5 UTF-32 characters, 10 UTF-16 characters or 20 ASCII characters.
            if (lwPolylines.GetOwner() == SampleMode.Utf32)
                lwPolylines.SetLabel(a.GetHeader().ReadUtf32String(lwPolylines.GetFlags() / 4));
            else if (lwPolylines.GetOwner() == SampleMode.Utf16)
                lwPolylines.SetLabel(a.GetHeader().ReadUtf16String(lwPolylines.GetFlags() / 2));
            else
                lwPolylines.SetLabel(a.GetHeader().ReadAsciiString(lwPolylines.GetFlags()));
            // Below index 1002 no transform byte is stored, so none of the optional sections that
            // follow are read.
            if (a.GetIndex() >= 1002) {
                byte num2 = a.GetHeader().ReadBytes(1)[0];
                try {
                    lwPolylines.SetTransform((LayerDataFlags)num2);
                }
                catch {
                    throw new Exception(ResourceStrings2.GetString(-923392601));
                }
            }
            else
                lwPolylines.SetTransform(LayerDataFlags.None);
            if ((lwPolylines.GetTransform() & LayerDataFlags.Appearance) != 0)
                lwPolylines.SetAlpha(a.GetHeader().ReadBytes(1)[0]);
            if ((lwPolylines.GetTransform() & LayerDataFlags.Appearance) != 0)
                lwPolylines.SetMode(a.GetHeader().ReadBytes(1)[0]);
            if ((lwPolylines.GetTransform() & LayerDataFlags.Appearance) != 0) {
                // The weights array always has SampleCount() slots, and the mode byte read just
                // above sets how many triples of singles are filled.
                lwPolylines.SetWeights(new float[SampleCount()]);
                for (int index = 0; index < 3 * lwPolylines.GetMode(); ++index)
                    lwPolylines.GetWeights()[index] = a.GetHeader().ReadSingle();
            }
            if ((lwPolylines.GetTransform() & LayerDataFlags.Items) != 0) {
                lwPolylines.SetColor((uint)a.GetHeader().ReadInt32());
                // The count is stored as unsigned, but a value with the top bit set is rejected;
                // the catch below turns that into false.
                if ((int)lwPolylines.GetColor() < 0)
                    throw new OverflowException();
                lwPolylines.SetBrushes(new LayerItem[0]);
            }
            if ((lwPolylines.GetTransform() & LayerDataFlags.Items) != 0) {
                for (int index = 0; index < (long)lwPolylines.GetColor(); ++index) {
                    if (index >= lwPolylines.GetBrushes().Length) {
                        // The array grows by doubling from at least 4 slots but never past the
                        // count. For 10 items it goes to 4, then 8, then 10 slots.
                        long capacity = Math.Max(4L, 2L * lwPolylines.GetBrushes().Length);
                        lwPolylines.SetBrushes(ArrayUtil.ResizeArray(lwPolylines.GetBrushes(), (int)Math.Min((long)lwPolylines.GetColor(), capacity)));
                    }
                    LayerItem item = new LayerItem();
                    item.SetId(a.GetHeader().ReadUInt16());
                    // The id is a bit mask of the fields that follow. Bit 1 is a length-prefixed
                    // ASCII name, bit 2 is X plus a flags byte, and bit 4 is Y plus a visibility
                    // byte. Then come 32 for width, 128 for height and 64 for angle, read in
                    // exactly that order.
                    if ((item.GetId() & 1) != 0) {
                        num1 = a.GetHeader().ReadInt32();
                        item.SetName(a.GetHeader().ReadAsciiString(num1));
                    }
                    if ((item.GetId() & 2) != 0)
                        item.SetX(a.GetHeader().ReadSingle());
                    if ((item.GetId() & 2) != 0)
                        item.SetFlags(a.GetHeader().ReadBytes(1)[0]);
                    if ((item.GetId() & 4) != 0)
                        item.SetY(a.GetHeader().ReadSingle());
                    if ((item.GetId() & 4) != 0)
                        item.SetVisibility(a.GetHeader().ReadBytes(1)[0]);
                    if ((item.GetId() & 32) != 0)
                        item.SetWidth(a.GetHeader().ReadSingle());
                    if ((item.GetId() & 128) != 0)
                        item.SetHeight(a.GetHeader().ReadSingle());
                    if ((item.GetId() & 64) != 0)
                        item.SetAngle(a.GetHeader().ReadSingle());
                    lwPolylines.GetBrushes()[index] = item;
                }
            }
        }
        catch (Exception) {
            // Any fields set before the failure stay on the mesh.
            return false;
        }
        return true;
    }

    internal override bool ProcessEntity(IRenderState2 a, StyledElement b) {
        MeshBase mesh;
        if (a == null)
            return false;
        mesh = b as MeshBase;
        if (mesh == null)
            return false;
        // With an empty stack the mesh gets no parent, but it still goes to the base handler.
        if (a.GetStack().Count > 0)
            a.GetStack().Peek().GetEntities().Add(mesh);
        return base.ProcessEntity(a, mesh);
    }
}
