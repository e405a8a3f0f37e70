/*
 * Writes a SCALE object record. The constructor binds the bit writer and scale and starts an empty
 * handle list. CollectReferences fills that list with owner handle entries. Close then writes the
 * xdata, the hook fields, the reactor count and the scale fields, and ends with OnInitialize,
 * which emits either the scale's stored secondary link bits or each collected handle.
 * CollectReferences must therefore run before Close, or no owner handles are written.
 */
using System;
using System.Collections.Generic;

internal class ScaleObjectWriter : CadObjectRecord3 {
    protected ZenviNor.FileFormats.Cad.CadObjects.CadScale scale;
    private System.Collections.Generic.List<HandleEntry> groups;
    /// <summary>
    /// The handle list starts empty, so a Close without CollectReferences writes no handles unless
    /// a secondary link exists.
    /// </summary>
    public ScaleObjectWriter(BitWriter5 a, ZenviNor.FileFormats.Cad.CadObjects.CadScale b, DimensionData c) : base(ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.SCALE, c) {
        SetBuffer(a);
        scale = b;
        SetGroups(new System.Collections.Generic.List<HandleEntry>());
    }
    /// <summary>
    /// The order of fields here is the record layout; reordering the writes changes the bytes
    /// produced.
    /// </summary>
    public override void Close() {
        WriteXData(scale.XdataContainer);
        WriteExtraFlags();
        WriteInteger(scale.Numreactors);
        WriteSubclassHeader();
        GetObjectReader().SetFlag(false);
        WriteSmallInt(scale.UnitsCode.Value);
        WriteString(scale.ScaleName);
        WriteDouble((double)scale.PaperUnitsValue.Value);
        WriteDouble((double)scale.DrawingUnitsValue.Value);
        WriteFlag(scale.IsCurrentFlag.Value);
        OnInitialize();
    }
    /// <summary>
    /// SoftOwner is parsed as hexadecimal; a non-hex string makes Convert.ToInt64 throw
    /// FormatException. The owner is then encoded relative to this object's start position. For
    /// example, start 0x20 and owner "1F" give a difference of 1, which becomes a code-8 entry with
    /// no handle.
    /// </summary>
    public override void CollectReferences(ItemCollection12 a) {
        long b = 0L;
        if (!string.IsNullOrEmpty(scale.SoftOwner)) {
            b = System.Convert.ToInt64(scale.SoftOwner, 16);
            long c = GetStartPosition() - b;
            if (c == 1L) {
                System.Collections.Generic.List<HandleEntry> g = GetGroups();
                HandleEntry i = new HandleEntry();
                i.SetCode(8);
                g.Add(i);
            } else if (CountSignificantBytes(c) == 1) {
                System.Collections.Generic.List<HandleEntry> j = GetGroups();
                HandleEntry k = new HandleEntry();
                k.SetCode(12);
                k.SetIndex(CountSignificantBytes(c));
                k.SetHandle(c);
                j.Add(k);
            } else {
                System.Collections.Generic.List<HandleEntry> m = GetGroups();
                HandleEntry n = new HandleEntry();
                n.SetCode(4);
                n.SetIndex(CountSignificantBytes(b));
                n.SetHandle(b);
                m.Add(n);
            }
        }
        // An empty SoftOwner leaves b at zero, so no reactor entry is added even when reactors
        // exist. With reactors and a parsed owner, the absolute owner handle is appended again as
        // code 4.
        if (scale.Numreactors > 0 && b > 0L) {
            System.Collections.Generic.List<HandleEntry> p = GetGroups();
            HandleEntry q = new HandleEntry();
            q.SetCode(4);
            q.SetIndex(CountSignificantBytes(b));
            q.SetHandle(b);
            p.Add(q);
        }
    }
    protected System.Collections.Generic.List<HandleEntry> GetGroups() {
        return groups;
    }
    protected void SetGroups(System.Collections.Generic.List<HandleEntry> a) {
        groups = a;
    }
    /// <summary>
    /// Empty hooks that subclasses override to insert extra data at these points in Close's write
    /// order.
    /// </summary>
    protected virtual void WriteExtraFlags() {
    }
    protected virtual void WriteSubclassHeader() {
    }
    protected override void OnInitialize() {
        // A stored secondary link replaces the collected handles entirely; when it exists, the
        // entries gathered by CollectReferences are not written.
        if (scale.GetSecondaryLink() != null) {
            GetBuffer().AppendBits(scale.GetSecondaryLink());
            return;
        }
        foreach (HandleEntry c in GetGroups()) {
            WriteHandle(c);
        }
    }
}
