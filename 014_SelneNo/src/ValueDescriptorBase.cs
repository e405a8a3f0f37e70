/// <summary>
/// Base for a typed CAD value holder: it keeps the value's group code and subclass name, while
/// derived classes store the value and report whether it is set, required or defaulted. The
/// two-argument SetValue overloads replace the group code before passing the value to the abstract
/// overload, so the override already sees the new Type.
/// </summary>
[Tag]
internal abstract class ValueDescriptorBase
{
    /// <summary>
    /// Changed after construction by AssignType and by the two-argument SetValue overloads.
    /// </summary>
    internal CadGroupCode dataType;

    private string subclassName;

    #region Abstract Members

    public abstract AttributeFlag Optional { get; set; }

    public abstract bool HasDefaultValue { get; }

    public abstract bool Required { get; }

    public abstract bool IsSet { get; set; }

    #endregion

    #region Constructors

    public ValueDescriptorBase(CadGroupCode propertyType)
    {
        this.dataType = propertyType;
        // Optional is abstract, so this calls the derived setter before the derived constructor
        // body runs.
        this.Optional = AttributeFlag.None;
    }

    public ValueDescriptorBase(CadGroupCode propertyType, AttributeFlag optional)
    {
        this.dataType = propertyType;
        this.Optional = optional;
    }

    /// <summary>
    /// Sets only the type; value is not stored and Optional is not assigned here.
    /// </summary>
    public ValueDescriptorBase(CadGroupCode propertyType, object value)
    {
        this.dataType = propertyType;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets the name of the subclass.
    /// </summary>
    /// <value>
    /// The name of the subclass.
    /// </value>
    public string SubClassName
    {
        get
        {
            return this.subclassName;
        }

        set
        {
            this.subclassName = value;
        }
    }

    public CadGroupCode Type
    {
        get
        {
            return this.dataType;
        }
    }

    #endregion

    public abstract void SetValue(CadAttribute attribute);

    public abstract void SetValue(object val);

    #region Internal Methods

    internal abstract object GetValue();

    public void SetValue(CadGroupCode type, CadAttribute attribute)
    {
        this.dataType = type;
        this.SetValue(attribute);
    }

    public void SetValue(CadGroupCode type, object val)
    {
        this.dataType = type;
        this.SetValue(val);
    }

    public void AssignType(CadGroupCode type)
    {
        this.dataType = type;
    }

    #endregion
}
