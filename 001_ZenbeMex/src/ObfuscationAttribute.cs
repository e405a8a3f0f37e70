using System;
using System.Diagnostics;

/// <summary>
/// Describes a member by name, owner, target type and member details.
/// Also possible to use usefull extra info.
/// </summary>
[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Field, AllowMultiple = true, Inherited = false)]
internal sealed class ObfuscationAttribute : System.Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string name;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Ordinal2 owner;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Type targetType;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string memberName;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string memberSignature;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    string addInfo;


    /// <summary>
    /// Initialize a new instance of the <see cref="ObfuscationAttribute"/> class.
    /// </summary>
    /// <param name="version">The name of the associated member.</param>
    public ObfuscationAttribute(string version)
    {
        this.name = version;
     }

    /// <summary>
    /// Initialize a new instance of the <see cref="ObfuscationAttribute"/> class.
    /// </summary>
    /// <param name="version">The name of the associated member.</param>
    /// <param name="attr">The target type.</param>
    public ObfuscationAttribute(string version, Type attr)
    {
        this.name = version;
        this.targetType = attr;
    }

    /// <summary>
    /// Initialize a new instance of the <see cref="ObfuscationAttribute"/> class.
    /// </summary>
    /// <param name="version">The name of the associated member.</param>
    /// <param name="param">An method name parameter.</param>
    /// <param name="arg">An method name argument.</param>
    public ObfuscationAttribute(string version, string param, string arg)
    {
        this.name = version;
        this.memberName = param;
        this.memberSignature = arg;
    }

    /// <summary>
    /// Initialize a new instance of the <see cref="ObfuscationAttribute"/> class.
    /// </summary>
    /// <param name="flags">The owner of the associated member.</param>
    /// <param name="attr">The target type.</param>
    public ObfuscationAttribute(Ordinal2 flags, Type attr)
    {
        this.owner = flags;
        this.targetType = attr;
    }

    /// <summary>
    /// Initialize a new instance of the <see cref="ObfuscationAttribute"/> class.
    /// </summary>
    /// <param name="flags">The owner of the associated member.</param>
    /// <param name="param">An method name parameter.</param>
    /// <param name="arg">An method name argument.</param>
    public ObfuscationAttribute(Ordinal2 flags, string param, string arg)
    {
        this.owner = flags;
        this.memberName = param;
        this.memberSignature = arg;
    }

    /// <summary>
    /// Gets the name of the associated member.
    /// </summary>
    public string GetName()
    {
        return name;
    }

    /// <summary>
    /// Gets the owner of the associated member.
    /// </summary>
    public Ordinal2 GetOwner()
    {
        return owner;
    }

    /// <summary>
    /// Gets the target type.
    /// </summary>
    public Type GetTargetType()
    {
        return targetType;
    }

    /// <summary>
    /// Gets the method param.
    /// </summary>
    public string GetMemberName()
    {
        return memberName;
    }

    /// <summary>
    /// Gets the method arg.
    /// </summary>
    public string GetMemberSignature()
    {
        return memberSignature;
    }

    /// <summary>
    /// Additional information.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string ExtraInfo
    {
        get { return addInfo; }
        set
        {
            addInfo = value;
        }
    }
}
