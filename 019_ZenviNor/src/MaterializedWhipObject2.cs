/// <summary>
/// Runs base materialization, then reader.WriteTo(data), and only after both sets IsMaterialized.
/// </summary>
internal sealed class MaterializedWhipObject2 : ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipObject {
    internal override void Materialize(WhipReader reader, IWhipDataReader data) {
        base.Materialize(reader, data);
        reader.WriteTo(data);
        IsMaterialized = true;
    }
}
