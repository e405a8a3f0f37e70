/// <summary>
/// Holds display labels for exposure stop-step codes 0, 1 and 2; two labels give different wording
/// depending on the camera model.
/// </summary>
internal sealed class StopLabelTable : EnumValueInterpreter3<int> {
    private static readonly System.Collections.Generic.Dictionary<int, string> labels = new System.Collections.Generic.Dictionary<int, string>() {{ 0, "1/3-stop set, 1/3-stop comp." + "(1DmkIII and 1DmkIV)" + " 1/3 Stop(other models)" }, { 1, "1-stop set, 1/3-stop comp." + "(1DmkIII and 1DmkIV)" + " 1/2 Stop(other models)" }, { 2, "1/2-stop set, 1/2-stop comp." }};
}
