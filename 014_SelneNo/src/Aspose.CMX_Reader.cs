using System;

internal sealed class TypeMemberPair
{
    private readonly Type _type;
    private readonly FieldAccessor[] _members;

    /// <summary>
    /// Initializes a new instance of the <see cref="TypeMemberPair"/> class.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="members">The members.</param>
    public TypeMemberPair(Type type, FieldAccessor[] members)
    {
        this._type = type;
        this._members = members;
    }

    /// <summary>
    /// Gets the target type.
    /// </summary>
    public Type GetTargetType()
    {
        return this._type;
    }

    /// <summary>
    /// Gets the members.
    /// </summary>
    public FieldAccessor[] GetMembers()
    {
        return this._members;
    }

    /// <summary>
    /// Applies this snapshot to the specified object.
    /// </summary>
    /// <param name="_object">The target object.</param>
    public void SaveTo(object _object)
    {
        ObjectGraphSnapshot.Restore(_object, this);
    }

    /// <summary>
    /// Captures a snapshot of the specified object.
    /// </summary>
    /// <param name="obj">The source object.</param>
    public static TypeMemberPair FromObject(object obj)
    {
        object thisObj = obj;
        TypeMemberPair fpc = ObjectGraphSnapshot.Capture(thisObj);
        return fpc;
    }
}
