/*
 * Attaches mapping metadata to constructors, fields and methods; it may be applied several times
 * to one member and is not inherited. Each constructor sets either a name or a ReferenceHandle
 * owner, optionally paired with a member type or with a lookup key and tag. Fields a constructor
 * does not set keep their defaults, so callers of the getters must handle null strings and types.
 */
using System;

[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Field | AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
internal sealed class MappingAttribute : Attribute
{
    private readonly string name;
    private readonly ReferenceHandle ownerRef;
    private readonly Type memberType;
    private readonly string lookupKey;
    private readonly string lookupTag;

    public MappingAttribute(string name)
    {
        this.name = name;
    }

    public MappingAttribute(string name, Type memberType)
    {
        this.name = name;
        this.memberType = memberType;
    }

    public MappingAttribute(string name, string lookupKey, string lookupTag)
    {
        this.name = name;
        this.lookupKey = lookupKey;
        this.lookupTag = lookupTag;
    }

    /// <summary>
    /// Identifies the owner by handle instead of by name, so GetName returns null for attributes
    /// built this way.
    /// </summary>
    public MappingAttribute(ReferenceHandle ownerRef, Type memberType)
    {
        this.ownerRef = ownerRef;
        this.memberType = memberType;
    }

    public MappingAttribute(ReferenceHandle ownerRef, string lookupKey, string lookupTag)
    {
        this.ownerRef = ownerRef;
        this.lookupKey = lookupKey;
        this.lookupTag = lookupTag;
    }

    public string GetName()
    {
        return name;
    }

    public ReferenceHandle GetOwnerRef()
    {
        return ownerRef;
    }

    public Type GetMemberType()
    {
        return memberType;
    }

    public string GetLookupKey()
    {
        return lookupKey;
    }

    public string GetLookupTag()
    {
        return lookupTag;
    }

    /// <summary>
    /// No constructor sets this; it can only be set with named-argument syntax where the attribute
    /// is applied.
    /// </summary>
    public string Annotation { get; set; }
}
