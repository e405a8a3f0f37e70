/// <summary>
/// Casts the given state to ExtendedState, writes its extra value through BoundsWriter, then
/// returns true.
/// </summary>
internal sealed class ObjectSerializer2 : BinarySerializer {
    public ObjectSerializer2() {
    }
    internal override bool Serialize(ParentState state, System.IO.Stream stream) {
        ExtendedState extended = (ExtendedState)(object)state;
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
        new BoundsWriter().WriteValue(writer, extended.GetExtra());
        return true;
    }
}
