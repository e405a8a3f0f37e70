/*
 * Reads one associative 2D constraint group from the DWG stream into the group object given to the
 * constructor. ReadBody consumes its fields in a fixed order: own handle, extended data, reactors,
 * action fields, dependencies, owned parameters, group fields, three workplane points and action
 * handles. Any added or removed read shifts every later field. Each object reference is resolved
 * relative to this object and stored as a string in one shared format. ReadCommonData then
 * registers the filled group in the document's object table, and ReadExtraData does nothing.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Assoc;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class Assoc2dConstraintGroupLoader : DwgObjectReader
{
    private readonly CadAcDbAssoc2dConstraintGroup _Group;

    public Assoc2dConstraintGroupLoader(CadAcDbAssoc2dConstraintGroup group, AcDbObjectType objectType, DimensionData data)
        : base(group, objectType, data)
    {
        _Group = group;
    }

    public override void ReadBody()
    {
        _Group.ObjectHandle = GetHandle2().ToString(ResourceStrings2.GetString(-923316904));

        ReadExtendedData(_Group.XdataContainer);

        GetHelpReader().__na8c07b4a13cb67cb80e58eac();
        // The reactor count must be read before the soft owner and reactor loop; a zero or
        // negative count reads no reactors.
        _Group.Numreactors = ReadInt();
        GetHelpReader().__nafba8b74e603200b51aadd67();
        _Group.StorageFlag = GetHelpReader().__n6a004f1fbd2ff00de0e6d861();

        _Group.SoftOwner = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));

        for (int i = 0; i < _Group.Numreactors; i++)
        {
            _Group.Reactors.Add(ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904)));
        }

        _Group.ClassVersion = ReadShort();
        _Group.GeometryStatus = ReadInt();
        _Group.OwningNetwork = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
        _Group.ActionBody = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
        _Group.ActionIndex = ReadInt();
        _Group.MaxAssocDependencyIndex = ReadInt();

        int dependencyCount = ReadInt();

        for (int i = 0; i < dependencyCount; i++)
        {
            // Each dependency is stored as an ownership bit followed by a handle reference, in
            // that order.
            var dependency = new AssocActionDependency { IsOwned = ReadBit() };
            dependency.Dependency = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
            _Group.Dependencies.Add(dependency);
        }

        int ownedParamCount = ReadInt();

        for (int i = 0; i < ownedParamCount; i++)
        {
            _Group.OwnedParams.Add(ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904)));
        }

        _Group.SetOwnerVersion(ReadInt());
        _Group.SetParentIndex(ReadInt());
        _Group.SetStateCode(ReadInt());
        _Group.ConstraintGroupVersion = ReadInt();

        // This bit is read only to advance the stream; its value is discarded.
        ReadBit();

        // Exactly three points are read, each appended to Workplanes.
        for (int i = 0; i < 3; i++)
        {
            var point = new Cad3DPoint();
            Read3DPointInto(point);
            _Group.Workplanes.Add(point);
        }

        // This reference is consumed so the action count that follows is read from the right
        // position, but it is not stored.
        ComputeRelativeHandle(ReadObjectRef());

        int actionCount = ReadInt();

        for (int i = 0; i < actionCount; i++)
        {
            _Group.ConstraintGroupActions.Add(ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904)));
        }
    }

    public override void ReadExtraData(EntityCollection entities)
    {
    }

    public override void ReadCommonData(CadDocument2 document)
    {
        document.GetObjectTable().Add(_Group);
    }
}
