/// <summary>
/// Reads a CounterState4 as two 32-bit integers, left then right. WriteShape writes the same two
/// values in that same order.
/// </summary>
internal static class ShapeIo
{
    public static CounterState4 ReadShape(System.IO.BinaryReader reader)
    {
        CounterState4 state = new CounterState4();
        state.SetLeft(reader.ReadInt32());
        state.SetRight(reader.ReadInt32());
        return state;
    }

    public static void WriteShape(CounterState4 state, System.IO.BinaryWriter writer)
    {
        writer.Write(state.GetLeft());
        writer.Write(state.GetRight());
    }
}
