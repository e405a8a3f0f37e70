using System;

/// <summary>
/// Attribute binding a target type and its constructor arguments.
/// </summary>
[AttributeUsageAttribute(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Parameter, AllowMultiple = false)]
internal sealed class TypeBindingAttribute : System.Attribute
{
    #region Fields

    private readonly Type targetType;
    private readonly object[] arguments;
    #endregion

    #region .ctor

    /// <summary>
    /// Initializes a new instance of the <see cref="TypeBindingAttribute"/> class.
    /// </summary>
    /// <param name="type">The node type.</param>
    /// <exception cref="ArgumentNullException">Exception thrown when <paramref name="type"/> is null.</exception>
    public TypeBindingAttribute(Type type)
    {
        if (type == null)
        {
            // Checked here so the params overload, which chains to this constructor, also rejects
            // a null type before storing arguments.
            throw new ArgumentNullException(StringTable.DecodeString(2109230174));
        }
        this.targetType = type;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TypeBindingAttribute"/> class.
    /// </summary>
    /// <param name="type">The node type.</param>
    /// <param name="parameters">The constructor parameters.</param>
    /// <exception cref="ArgumentNullException">Thrown when <paramref name="type"/> is null.</exception>
    public TypeBindingAttribute(Type type, params object[] parameters)
      : this(type)
    {
        // The array is stored by reference, so changing it later changes what Arguments returns.
        this.arguments = parameters;
    }
    #endregion

    #region Properties

    /// <summary>
    /// Gets node type.
    /// </summary>
    public Type GetTargetType() => this.targetType;

    /// <summary>
    /// Gets constructor parameters.
    /// </summary>
    public object[] Arguments => this.arguments;
    #endregion
}
