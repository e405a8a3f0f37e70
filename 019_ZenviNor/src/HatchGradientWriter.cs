/// <summary>
/// Writes a hatch's gradient block in a fixed order: the solid-or-gradient flag, a zero integer,
/// the gradient settings, each reserved entry, and then the hatch string.
/// </summary>
internal class HatchGradientWriter : HatchObjectWriter {
    protected override void OnBeforeWrite() {
        WriteInteger(GetHatch().SolidOrGradient);
        WriteInteger(0);
        WriteDouble(GetHatch().GradientRotationAngle);
        WriteDouble(GetHatch().GradientDefinition);
        WriteInteger(GetHatch().GradientType);
        WriteDouble(GetHatch().GradientColorTint);
        WriteInteger(GetHatch().GradientColorsType);
        // Each reserved entry is written as a double, a small integer, an integer and a zero byte.
        // GetValueOrDefault writes zero for any unset nullable field.
        foreach (ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadReservedForFutureValues b in GetHatch().ReservedForFutureValues) {
            WriteDouble(b.Attribute463.GetValueOrDefault());
            WriteSmallInt(b.Attribute63.GetValueOrDefault());
            WriteInteger(b.Attribute421.GetValueOrDefault());
            WriteByte(0);
        }
        WriteString(GetHatch().HatchString);
    }
}
