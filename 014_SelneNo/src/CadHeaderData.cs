/// <summary>
/// Holds a flat set of drawing-object header values, each marked for binary serialization: handles,
/// names, version numbers, color and line settings, a bounding box, an insertion point, scale,
/// rotation, parent, block and group references, visibility and thickness. Every field is reached
/// only through a plain getter and setter pair that stores or returns the value as is, with no
/// validation, conversion or cross-checking. A new instance has every number at 0 and every string
/// null until its setter runs.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class CadHeaderData
{
    /// <summary>
    /// Handles are unsigned 64-bit values; before a setter runs a handle is 0.
    /// </summary>
    [Serialized]
    private ulong objectHandle;
    /// <summary>
    /// Null until set; GetObjectName returns that null rather than an empty string.
    /// </summary>
    [Serialized]
    private string objectName;
    /// <summary>
    /// The version is split into two independent 16-bit parts; nothing combines or orders them.
    /// </summary>
    [Serialized]
    private ushort versionMajor;
    [Serialized]
    private ushort versionMinor;
    [Serialized]
    private ulong ownerHandle;
    /// <summary>
    /// Unsigned, so a negative color index cannot be stored here, whereas lineTypeIndex below is
    /// signed.
    /// </summary>
    [Serialized]
    private ushort colorIndex;
    [Serialized]
    private ushort lineWeight;
    [Serialized]
    private string layerName;
    /// <summary>
    /// Signed 16-bit, so negative indexes are representable.
    /// </summary>
    [Serialized]
    private short lineTypeIndex;
    [Serialized]
    private string lineTypeName;
    [Serialized]
    private string textStyleName;
    /// <summary>
    /// The six bounding-box floats are set one by one, and nothing checks that a minimum stays
    /// below its maximum. An unset box reads as the single point 0, 0, 0.
    /// </summary>
    [Serialized]
    private float minimumX;
    [Serialized]
    private float minimumY;
    [Serialized]
    private float minimumZ;
    [Serialized]
    private float maximumX;
    [Serialized]
    private float maximumY;
    [Serialized]
    private float maximumZ;
    /// <summary>
    /// The insertion point coordinates are stored independently of the bounding box.
    /// </summary>
    [Serialized]
    private float insertX;
    [Serialized]
    private float insertY;
    [Serialized]
    private float insertZ;
    /// <summary>
    /// Scale factors default to 0, not 1, so a reader that multiplies by an unset scale collapses
    /// that axis to zero.
    /// </summary>
    [Serialized]
    private float scaleX;
    [Serialized]
    private float scaleY;
    [Serialized]
    private float scaleZ;
    /// <summary>
    /// Stored exactly as given, with no normalization to any range.
    /// </summary>
    [Serialized]
    private float rotation;
    /// <summary>
    /// Each handle and name pair below is set separately; nothing keeps a name in step with its
    /// handle.
    /// </summary>
    [Serialized]
    private ulong parentHandle;
    [Serialized]
    private string parentName;
    [Serialized]
    private ulong ownerBlockHandle;
    [Serialized]
    private string ownerBlockName;
    [Serialized]
    private ulong groupHandle;
    [Serialized]
    private string groupName;
    /// <summary>
    /// A plain 16-bit value; no bit meanings are defined in this class.
    /// </summary>
    [Serialized]
    private short visibilityFlag;
    [Serialized]
    private float thickness;

    /// <summary>
    /// Leaves every field at its default value.
    /// </summary>
    [DefaultConstructor]
    public CadHeaderData()
    {
    }

    /// <summary>
    /// Each getter and setter touches only its own field, so setting one value never changes
    /// another.
    /// </summary>
    public ulong GetObjectHandle()
    {
        return objectHandle;
    }

    public void SetObjectHandle(ulong value)
    {
        objectHandle = value;
    }

    public string GetObjectName()
    {
        return objectName;
    }

    public void SetObjectName(string value)
    {
        objectName = value;
    }

    public ushort GetVersionMajor()
    {
        return versionMajor;
    }

    public void SetVersionMajor(ushort value)
    {
        versionMajor = value;
    }

    public ushort GetVersionMinor()
    {
        return versionMinor;
    }

    public void SetVersionMinor(ushort value)
    {
        versionMinor = value;
    }

    public ulong GetOwnerHandle()
    {
        return ownerHandle;
    }

    public void SetOwnerHandle(ulong value)
    {
        ownerHandle = value;
    }

    public ushort GetColorIndex()
    {
        return colorIndex;
    }

    public void SetColorIndex(ushort value)
    {
        colorIndex = value;
    }

    public ushort GetLineWeight()
    {
        return lineWeight;
    }

    public void SetLineWeight(ushort value)
    {
        lineWeight = value;
    }

    public string GetLayerName()
    {
        return layerName;
    }

    public void SetLayerName(string value)
    {
        layerName = value;
    }

    public short GetLineTypeIndex()
    {
        return lineTypeIndex;
    }

    public void SetLineTypeIndex(short value)
    {
        lineTypeIndex = value;
    }

    public string GetLineTypeName()
    {
        return lineTypeName;
    }

    public void SetLineTypeName(string value)
    {
        lineTypeName = value;
    }

    public string GetTextStyleName()
    {
        return textStyleName;
    }

    public void SetTextStyleName(string value)
    {
        textStyleName = value;
    }

    public float GetMinimumX()
    {
        return minimumX;
    }

    public void SetMinimumX(float value)
    {
        minimumX = value;
    }

    public float GetMinimumY()
    {
        return minimumY;
    }

    public void SetMinimumY(float value)
    {
        minimumY = value;
    }

    public float GetMinimumZ()
    {
        return minimumZ;
    }

    public void SetMinimumZ(float value)
    {
        minimumZ = value;
    }

    public float GetMaximumX()
    {
        return maximumX;
    }

    public void SetMaximumX(float value)
    {
        maximumX = value;
    }

    public float GetMaximumY()
    {
        return maximumY;
    }

    public void SetMaximumY(float value)
    {
        maximumY = value;
    }

    public float GetMaximumZ()
    {
        return maximumZ;
    }

    public void SetMaximumZ(float value)
    {
        maximumZ = value;
    }

    public float GetInsertX()
    {
        return insertX;
    }

    public void SetInsertX(float value)
    {
        insertX = value;
    }

    public float GetInsertY()
    {
        return insertY;
    }

    public void SetInsertY(float value)
    {
        insertY = value;
    }

    public float GetInsertZ()
    {
        return insertZ;
    }

    public void SetInsertZ(float value)
    {
        insertZ = value;
    }

    public float GetScaleX()
    {
        return scaleX;
    }

    public void SetScaleX(float value)
    {
        scaleX = value;
    }

    public float GetScaleY()
    {
        return scaleY;
    }

    public void SetScaleY(float value)
    {
        scaleY = value;
    }

    public float GetScaleZ()
    {
        return scaleZ;
    }

    public void SetScaleZ(float value)
    {
        scaleZ = value;
    }

    public float GetRotation()
    {
        return rotation;
    }

    public void SetRotation(float value)
    {
        rotation = value;
    }

    public ulong GetParentHandle()
    {
        return parentHandle;
    }

    public void SetParentHandle(ulong value)
    {
        parentHandle = value;
    }

    public string GetParentName()
    {
        return parentName;
    }

    public void SetParentName(string value)
    {
        parentName = value;
    }

    public ulong GetOwnerBlockHandle()
    {
        return ownerBlockHandle;
    }

    public void SetOwnerBlockHandle(ulong value)
    {
        ownerBlockHandle = value;
    }

    public string GetOwnerBlockName()
    {
        return ownerBlockName;
    }

    public void SetOwnerBlockName(string value)
    {
        ownerBlockName = value;
    }

    public ulong GetGroupHandle()
    {
        return groupHandle;
    }

    public void SetGroupHandle(ulong value)
    {
        groupHandle = value;
    }

    public string GetGroupName()
    {
        return groupName;
    }

    public void SetGroupName(string value)
    {
        groupName = value;
    }

    public short GetVisibilityFlag()
    {
        return visibilityFlag;
    }

    public void SetVisibilityFlag(short value)
    {
        visibilityFlag = value;
    }

    public float GetThickness()
    {
        return thickness;
    }

    public void SetThickness(float value)
    {
        thickness = value;
    }
}
