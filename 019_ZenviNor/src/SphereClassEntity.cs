/*
 * Decodes a sphere history object from a DWG bit stream into a CadAcshSphereClass and later
 * resolves the object references it collected. ReadBody reads the fixed fields in stream order and
 * ends by gathering trailing references into the history list. ReadExtraData then looks those
 * references up in the loaded collection, and ReadCommonData adds the object to the document's
 * object table.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

#pragma warning disable CS0659, CS0661, CS0660, CS0649, CS1591, CS0169

internal class SphereClassEntity : DwgObjectReader
{
    private readonly CadAcshSphereClass cadAcshSphereClass;
    private List<HandleEntry> historyNodes;

    public SphereClassEntity(CadAcshSphereClass cadAcshSphereClass, AcDbObjectType acDbObjectType, DimensionData streamReader)
        : base(cadAcshSphereClass, acDbObjectType, streamReader)
    {
        this.cadAcshSphereClass = cadAcshSphereClass;
        this.SetHistoryNodes(new List<HandleEntry>());
    }

    public override void ReadBody()
    {
        long startPosition = GetHandle2();
        // The handle is formatted with a resource format string, and the material and soft-owner
        // handles below use the same format.
        this.cadAcshSphereClass.ObjectHandle = startPosition.ToString(ResourceStrings2.GetString(-923316904));
        this.ReadExtendedData(this.cadAcshSphereClass.XdataContainer);
        // Each read advances the bit position, so reordering or dropping any call here shifts
        // every later field.
        this.GetHelpReader().SkipReactorsPrefix();
        this.cadAcshSphereClass.Numreactors = this.ReadInt();
        this.GetHelpReader().SkipXDictionaryPrefix();
        this.cadAcshSphereClass.StorageFlag = this.GetHelpReader().ReadBit();
        this.cadAcshSphereClass.EvalExprParentId = this.ReadInt();
        this.cadAcshSphereClass.EvalExprMajor = this.ReadInt();
        this.cadAcshSphereClass.EvalExprMinor = this.ReadInt();
        this.cadAcshSphereClass.EvalExprValueCode = this.ReadShort();
        this.cadAcshSphereClass.EvalExprNodeId = this.ReadInt();

        this.cadAcshSphereClass.HistoryNode.Major = this.ReadInt();
        this.cadAcshSphereClass.HistoryNode.Minor = this.ReadInt();
        // Appends 16 doubles to TransformMatrix, which is not cleared beforehand.
        for (int i = 0; i < 16; i++)
        {
            this.cadAcshSphereClass.HistoryNode.TransformMatrix.Add(this.ReadDoubleField());
        }

        this.cadAcshSphereClass.HistoryNode.ColorId = this.ReadColorIndex();
        this.cadAcshSphereClass.HistoryNode.StepId = this.ReadInt();

        this.cadAcshSphereClass.Major = this.ReadInt();
        this.cadAcshSphereClass.Minor = this.ReadInt();
        this.cadAcshSphereClass.Radius = this.ReadDoubleField();
        this.ReadTail();
    }

    public override void ReadExtraData(EntityCollection reader)
    {
        long handle;
        foreach (var unhandledRerefence in this.GetHistoryNodes())
        {
            // Each collected reference is turned into a handle by ComputeRelativeHandle and then
            // looked up; references that resolve to nothing are skipped.
            handle = this.ComputeRelativeHandle(unhandledRerefence);
            var obj = reader.FindByHandle(handle);
            if (obj == null)
            {
                continue;
            }

            // A material reference sets the history node's material handle; when there are
            // several, the last one found wins.
            if (obj is MaterialWriter)
            {
                this.cadAcshSphereClass.HistoryNode.MaterialHandle = obj.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
                continue;
            }

            // Any other resolved reference becomes the soft owner, but only while IsSoftOwnerSet
            // is false.
            if (!this.cadAcshSphereClass.IsSoftOwnerSet)
            {
                this.cadAcshSphereClass.SoftOwner = obj.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
            }
        }
    }

    public override void ReadCommonData(CadDocument2 resolver)
    {
        resolver.GetObjectTable().Add(cadAcshSphereClass);
    }

    protected List<HandleEntry> GetHistoryNodes()
    {
        return historyNodes;
    }

    protected void SetHistoryNodes(List<HandleEntry> historyNodes)
    {
        this.historyNodes = historyNodes;
    }

    protected override void ReadTail()
    {
        // Reads references until fewer than 24 bits remain; for example, with a bit length of 1000
        // the loop stops once the position reaches 976.
        while (this.GetPosition() < this.GetStream().GetBitLength() - 24L)
        {
            this.GetHistoryNodes().Add(this.ReadObjectRef());
        }
    }
}
