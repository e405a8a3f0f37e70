/// <seealso cref="EntityRecord5" />
internal sealed class EntityRecord5
{
    #region Fields

    /// <summary>
    /// Layer and color indexes are plain stored values with public get and set, and both start at
    /// zero.
    /// </summary>
    private short layerIndex;

    private int colorIndex;

    private DimensionData owner;

    private CadEntityList extendedData;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Owner and extended data are assigned only here, since their setters are private; the
    /// extended data starts as a new CadEntityList.
    /// </summary>
    public EntityRecord5(DimensionData owner)
    {
        this.SetOwner(owner);
        this.SetExtendedData(new CadEntityList());
    }

    #endregion Constructors

    #region Methods

    #region Public Methods

    public short GetLayerIndex()
    {
        return this.layerIndex;
    }

    public void SetLayerIndex(short value)
    {
        this.layerIndex = value;
    }

    public int GetColorIndex()
    {
        return this.colorIndex;
    }

    public void SetColorIndex(int value)
    {
        this.colorIndex = value;
    }

    public DimensionData GetOwner()
    {
        return this.owner;
    }

    private void SetOwner(DimensionData value)
    {
        this.owner = value;
    }

    /// <summary>
    /// Returns the same list instance each time, so entries added by callers stay on this record.
    /// </summary>
    public CadEntityList GetExtendedData()
    {
        return this.extendedData;
    }

    private void SetExtendedData(CadEntityList value)
    {
        this.extendedData = value;
    }

    #endregion Public Methods

    #endregion Methods
}
