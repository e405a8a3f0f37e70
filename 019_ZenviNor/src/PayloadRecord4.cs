/// <summary>
/// Writes a fill specification to a binary writer: the fill style and stroke as unsigned 32-bit
/// values, then the opacity, then the transform through a FlaggedEntityWriter built from the fill
/// style.
/// </summary>
internal sealed class PayloadRecord4 : BinaryWritableBase {
    internal override void WriteTo(KindedBase item, System.IO.BinaryWriter writer) {
        FillSpec fill = (FillSpec)item;
        writer.Write(
            (uint)fill
                .GetFillStyle());
        writer.Write(
            (uint)fill
                .GetStroke());
        writer.Write(
            fill
                .GetOpacity());
        new FlaggedEntityWriter(
                fill
                    .GetFillStyle())
            .WriteTo(
                fill
                    .GetTransform(),
                writer);
    }
}
