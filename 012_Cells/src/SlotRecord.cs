/*
 * Represents an ActiveX host control shape that carries a payload and two labels. It keeps a
 * one-based link index in the drawing's tag table under key 16644, where values below 1 mean no
 * link. CreateSuccessor builds an AnnotationField that shares the link index, user data and
 * anchor. CopyFrom registers the link again when copying across workbooks.
 */
using System.Linq;

internal sealed class SlotRecord : CellData {
    internal byte[] payload;

    internal string primaryLabel = StringPool.Lookup(-187710647);

    internal string secondaryLabel = StringPool.Lookup(-187710491);

    internal SlotRecord(ShapeCollection2 mapBase) : base(mapBase, ShapeKind4.ActiveXControl, mapBase) {
        this.SetShapeType(ShapeKind2.HostControl);
    }

    internal int ReadCount() {
        return this.GetDrawingContext().GetTagTable().GetInt((ushort)16644, 0);
    }

    internal void WriteCount(int index) {
        this.GetDrawingContext().GetTagTable().Set((ushort)16644, AccessMode.Default, index);
    }

    internal AnnotationField CreateSuccessor() {
        if (this.ReadCount() - 1 >= 0) {
            AnnotationField result = new AnnotationField(this.Owner);
            result.SetLinkIndex(this.ReadCount());
            result.UserData = this.UserData;
            result.GetDrawingContext().SetAnchor(this.GetDrawingContext().GetAnchor());
            return result;
        }
        return null;
    }

    internal void CopyFrom(SlotRecord lp, CopyContext ucrVersion) {
        base.CopyFrom(lp, ucrVersion);
        // The payload array reference is shared with the source, not copied.
        this.payload = lp.payload;
        this.primaryLabel = lp.primaryLabel;
        this.secondaryLabel = lp.secondaryLabel;
        // When copying across workbooks without keeping links, the name at the source's zero-based
        // index is added to this link table, and the returned index plus one is stored; if Add
        // returns 3, then 4 is stored.
        if (!ucrVersion.IsSameWorkbook() && !ucrVersion.KeepsLinks()) {
            int ind = lp.ReadCount() - 1;
            if (ind >= 0) {
                this.WriteCount(this.GetPresentation().GetLinkTable().Add(lp.GetPresentation().GetLinkTable().GetItems()[ind].GetName(), null) + 1);
            }
        }
    }
}
