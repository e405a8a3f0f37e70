/// <summary>
/// Describes an array value built from a list of element binding sources. Create checks every
/// source against the array's element type up front, and CreateInstance later makes a new array of
/// that element type and fills each slot from its source in order.
/// </summary>
internal sealed class ArrayTypeDescriptor : BindingSource3
{
    private readonly BindingSource3[] values;
    private readonly ArgumentSpec elementSpec;

    private ArrayTypeDescriptor(global::System.Type type, ArgumentSpec eType, BindingSource3[] objs) : base(type)
    {
        this.values = objs;
        this.elementSpec = eType;
    }
    internal static ArrayTypeDescriptor Create(global::System.Type type, BindingSource3[] objs)
    {
        // GetElementType returns null when type is not an array, pointer or by-ref type, so
        // callers are expected to pass an array type.
        global::System.Type eType = type.GetElementType();
        ArgumentSpec t = new ArgumentSpec(eType);
        foreach (BindingSource3 val in objs)
        {
            if (!TypeCompatibility.etdb(val, t))
            {
                // A single incompatible source stops creation with BindingException, naming the
                // element type and that source's bcwo value.
                throw new BindingException(global::System.String.Format(StringTable.cgza(1247196658), eType, val.bcwo()));
            }
        }
        return new ArrayTypeDescriptor(type, t, objs);
    }
    public override object CreateInstance()
    {
        // Validated on construction
        object evu = ReflectionTypeHelper.CreateArray(this.elementSpec.bcwo(), this.values.Length);
        for (int i = 0; i < this.values.Length; ++i)
        {
            // Each source is converted through evud with the element spec, so the array length
            // equals the source count, and an empty source list gives an empty array.
            ReflectionTypeHelper.SetArrayItem(evu, i, this.values[i].evud(this.elementSpec));
        }
        return evu;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    internal override ArrayTypeKind GetKind() => ArrayTypeKind.Array;
}
