using ZenbeMex;

/// <summary>
/// Hands the base a name, a flag, MIa.q and a list holding MIa.q and MIa.v.
/// </summary>
internal sealed class ShapeDescriptor : MGa
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ShapeDescriptor" /> class.
    /// </summary>
    internal ShapeDescriptor()
        : base(iEb.i(-612475858), true, MIa.q, mMa.o(new MIa[]{MIa.q, MIa.v}))
    {
    }
}
