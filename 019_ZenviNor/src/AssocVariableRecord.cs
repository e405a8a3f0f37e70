/*
 * Reads an associative-variable object from a DWG stream into a CadAcDbAssocVariable, field by
 * field in a fixed order that must match the file layout. The order is: handle and extended data,
 * the common owner and reactor fields, the action fields, dependencies and owned parameters, then
 * the variable's name, value, evaluator and description. A typed dependent value comes next, and
 * some trailing data is consumed but discarded. Every object reference is turned into text with
 * the same resource format. ReadCommonData then adds the filled object to the document's object
 * table, and ReadExtraData does nothing.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects.Assoc;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class AssocVariableRecord : DwgObjectReader
{
    private readonly CadAcDbAssocVariable _variable;

    public AssocVariableRecord(CadAcDbAssocVariable variable, AcDbObjectType objectType, DimensionData dimensionData)
        : base(variable, objectType, dimensionData)
    {
        _variable = variable;
    }

    public override void ReadBody()
    {
        _variable.ObjectHandle = GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
        ReadExtendedData(_variable.XdataContainer);
        GetHelpReader().ReadLeadingFields();
        _variable.Numreactors = ReadInt();
        GetHelpReader().ReadFlagBit();
        _variable.StorageFlag = GetHelpReader().ReadBoolean();
        // The soft owner reference comes before the reactor references, whose count was read
        // earlier as Numreactors.
        _variable.SoftOwner = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));

        // Numreactors drives the loop, so zero or a negative count reads no reactor references.
        for (int i = 0; i < _variable.Numreactors; i++)
        {
            _variable.Reactors.Add(ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904)));
        }

        _variable.ClassVersion = ReadShort();
        _variable.GeometryStatus = ReadInt();
        _variable.OwningNetwork = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
        _variable.ActionBody = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
        _variable.ActionIndex = ReadInt();
        _variable.MaxAssocDependencyIndex = ReadInt();

        int dependencyCount = ReadInt();
        for (int i = 0; i < dependencyCount; i++)
        {
            // Each dependency is one ownership bit followed by one object reference.
            AssocActionDependency dependency = new AssocActionDependency { IsOwned = ReadBit() };
            dependency.Dependency = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
            _variable.Dependencies.Add(dependency);
        }

        int ownedParamCount = ReadInt();
        for (int i = 0; i < ownedParamCount; i++)
        {
            _variable.OwnedParams.Add(ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904)));
        }

        _variable.SetOwnerVersion(ReadInt());
        _variable.SetParentIndex(ReadInt());
        _variable.SetStateCode(ReadInt());
        _variable.VariableClassVersion = ReadShort();
        _variable.VariableName = ReadText();
        _variable.VariableValue = ReadText();
        _variable.EvaluatorId = ReadText();
        _variable.Description = ReadText();

        _variable.DependentOnObjectValue.DxfCode = (CadEntityAttribute)ReadInt();
        // The stored code chooses the payload: text, double or long. Any other code reads nothing
        // more, and the next read continues directly after the code.
        switch (_variable.DependentOnObjectValue.DxfCode)
        {
            case CadEntityAttribute.Cad001:
                _variable.DependentOnObjectValue.TextValue = ReadText();
                break;
            case CadEntityAttribute.Cad040:
                _variable.DependentOnObjectValue.BitDoubleValue = ReadDoubleField();
                break;
            case CadEntityAttribute.Cad090:
                _variable.DependentOnObjectValue.BitLongValue = ReadInt();
                break;
        }

        // An optional string, flagged by one bit, is read only to advance the stream; it is not
        // kept.
        if (ReadBit())
        {
            ReadText();
        }

        // This bit is consumed only to keep the stream aligned.
        ReadBit();

        // Each trailing entry is an integer plus a reference. Both are read and dropped, so the
        // record's bit position ends past them.
        int trailingCount = ReadInt();
        for (int i = 0; i < trailingCount; i++)
        {
            ReadInt();
            ReadObjectRef();
        }
    }

    public override void ReadExtraData(EntityCollection entities)
    {
    }

    public override void ReadCommonData(CadDocument2 document)
    {
        document.GetObjectTable().Add(_variable);
    }
}
