using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Represents base class for 3D entities
/// </summary>
internal class Solid3DObjectReader : EntityHandlerBase
{
    /// <summary>
    /// Cad3DSolid
    /// </summary>
    protected readonly Cad3DSolid _solid;

    /// <summary>
    /// Ctor
    /// </summary>
    /// <param name="genContext">Context containing all related necessary information</param>
    /// <param name="cadObject">The cad object.</param>
    /// <param name="writer">Binary data writer</param>
    public Solid3DObjectReader(BitWriter5 genContext, Cad3DSolid cadObject, DimensionData writer)
        : base(genContext, cadObject, AcDbObjectType.SOLID3D, writer)
    {
        _solid = cadObject;
    }

    #region Extra data

    /// <summary>
    /// Determines whether this instance has extra data.
    /// </summary>
    /// <returns>True if this instance has extra data</returns>
    protected override bool HasExtraData()
    {
        return true;
    }
    #endregion
    #region Hard relations

    /// <summary>
    /// Saves CadObject's hard relations
    /// </summary>
    /// <param name="dataList">The data list.</param>
    public override void CollectReferences(ItemCollection12 dataList)
    {
        base.CollectReferences(dataList);
        if (!string.IsNullOrEmpty(_solid.HandleToHistoryObject))
        {
            int handleId = System.Convert.ToInt32(_solid.HandleToHistoryObject, 16);
            HandleEntry Value = new HandleEntry();
            Value.SetCode(3);
            Value.SetIndex(CountSignificantBytes(handleId));
            Value.SetHandle(handleId);
            HandleEntry record = Value;
            clix.Add(record);
        }
    }
    #endregion

    #region Writing

    /// <summary>
    /// Writes cad object data to the file
    /// </summary>
    /// <param name="layoutBlockRecordName">Layout name</param>
    public override void WriteString(string layoutBlockRecordName)
    {
        WriteStringField(layoutBlockRecordName);
    }

    #endregion
}
