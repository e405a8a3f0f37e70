/// <summary>
/// Represents an abstract element holding a primary and a secondary point
/// </summary>
[Tag]
internal abstract class PointPairElement : StyledElement
{
    /// <summary>
    /// The primary point.
    /// </summary>
    protected Vector3D primaryVector;

    /// <summary>
    /// The secondary point.
    /// </summary>
    protected Vector3D secondaryVector;

    /// <summary>
    /// Initializes a new instance of the <see cref="PointPairElement"/> class.
    /// </summary>
    /// <param name="entityType">The entity type.</param>
    /// <param name="subclassName">The subclass name the points are saved to.</param>
    protected PointPairElement(DxfEntityType entityType, string subclassName)
    {
        // Both vectors are registered under `subclassName` at once, so they are saved with the
        // element. Codes 10/20/30 carry the primary point and 11/21/31 the secondary.
        this.SetMode(entityType);
        this.primaryVector = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
        this.secondaryVector = new Vector3D(CadGroupCode.Cad011, CadGroupCode.Cad021, CadGroupCode.Cad031);
        this.primaryVector.SaveTo(subclassName, this);
        this.secondaryVector.SaveTo(subclassName, this);
    }

    public Vector3D GetPrimaryVector()
    {
        return this.primaryVector;
    }

    public void SetPrimaryVector(Vector3D value)
    {
        // The vector is stored as given. SaveTo is called only in the constructor.
        this.primaryVector = value;
    }

    public Vector3D GetSecondaryVector()
    {
        return this.secondaryVector;
    }

    public void SetSecondaryVector(Vector3D value)
    {
        this.secondaryVector = value;
    }
}
