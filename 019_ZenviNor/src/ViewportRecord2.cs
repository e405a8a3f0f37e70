/// <summary>
/// Viewport object writer
/// </summary>
internal class ViewportRecord2 : UcsReferenceHandler
{
    #region Base
    /// <inheritdoc />
    public override void Close()
    {
        InitializeDataList();
        base.Close();
        SyncContextState();
    }
    
    #region Dxf header processing
    /// <summary>
    /// Save lighting header variables
    /// </summary>
    protected override void WriteExtraB()
    {
        WriteFlag(blfa.UseDefaultLights);
        WriteByte(blfa.DefaultLightingType);
        WriteDouble(blfa.Brightness);
        WriteDouble(blfa.Contrast);
        WriteColor((int)blfa.AbientColor);
    }

    /// <summary>
    /// Save default visualization header variables
    /// </summary>
    protected override void WriteExtraD()
    {
        WriteFlag(blfa.CameraPlottable != 0);
    }
    #endregion
    #endregion

    #region Entity
    /// <summary>
    /// Saves an entity to the binary file
    /// </summary>
    /// <param name="layoutBlockRecordName">Layout Name</param>
    public override void WriteString(string layoutBlockRecordName)
    {
        AddStringValue(layoutBlockRecordName);
    }
    #endregion

    #region Hard owned object 
    /// <summary>
    /// Saves viewport's Hardowned object/Handle
    /// </summary>
    protected override void WriteExtraF()
    {
        int groupId = 4;

        var hardOwned = GetReactors();

        hardOwned.Add(CreateHexHandleRecord(groupId, blfa.BackgroundHandle));
        GetReactors().Add(CreateHexHandleRecord(5, blfa.VisualStyleHandle));
        GetReactors().Add(CreateHexHandleRecord(3, blfa.SunHardOwnership));
    }

    /// <summary>
    /// Saves viewport's Hardowned object/Handle
    /// </summary>
    protected override void WriteExtraG()
    {
        int groupId = 4;

        var hardOwned = GetReactors();

        hardOwned.Add(CreateHexHandleRecord(groupId, blfa.LiveSectionHandle));
    }
    #endregion
    #region Writing
    /// <summary>
    /// Write object data to the file
    /// </summary>
    protected override void OnInitialize()
    {
        OnUpdate();
        base.OnInitialize();
    }
    #endregion
}
