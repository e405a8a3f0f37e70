/*
 * Reads one association dependency object from a DWG object stream into a CadAcDbAssocDependency,
 * and ReadCommonData then adds that same instance to the document's object table. ReadBody fills
 * fields strictly in stream order, reading each handle reference as a relative handle and storing
 * it as a string in one resource-defined format.
 */
using System.Text;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Assoc;

internal class AssocDependencyLoader : DwgObjectReader
{
    private readonly CadAcDbAssocDependency dependency;

    public AssocDependencyLoader(CadAcDbAssocDependency obj, AcDbObjectType type, DimensionData offsetController)
	: base(obj, type, offsetController)
    {
        this.dependency = obj;
    }

    public override void ReadBody()
    {
        dependency.ObjectHandle = GetHandle2().ToString(ResourceStrings2.GetString(-923316904));

        ReadExtendedData(dependency.XdataContainer);
        GetHelpReader().InitObjectReader();
        // Numreactors bounds the reactor loop below, so zero or a negative count leaves Reactors
        // untouched.
        dependency.Numreactors = ReadInt();

        // The helper reader switches to flag reading before StorageFlag is read as a boolean.
        GetHelpReader().InitFlagReader();
        dependency.StorageFlag = GetHelpReader().ReadBoolean();
        dependency.SoftOwner = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));

        for (int m = 0; m < dependency.Numreactors; m++)
        {
            dependency.Reactors.Add(ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904)));
        }

        // Each read consumes the stream in sequence, so reordering or dropping any of these calls
        // misaligns every field after it.
        dependency.SetDependencyVersion(ReadShort());
        dependency.Status = (AssocStatus)ReadInt();
        dependency.SetIsSuppressed(ReadBit());
        dependency.SetIsDirty(ReadBit());
        dependency.SetIsBroken(ReadBit());
        dependency.SetIsDeleted(ReadBit());
        dependency.Order = ReadInt();
        dependency.DependentOnObject = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
        // Name is read only when this bit is set, and otherwise keeps whatever value it already
        // had.
        if (ReadBit())
        {
            dependency.Name = ReadText();
        }
        dependency.DependencyBodyId = ReadInt();
        dependency.PrevDependencyOnObject = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
        dependency.NextDependencyOnObject = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
        dependency.DependencyBody = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
    }

    public override void ReadCommonData(CadDocument2 document)
    {
        CadObjectList objects = document.GetObjectTable();

        objects.Add(dependency);
    }
}
