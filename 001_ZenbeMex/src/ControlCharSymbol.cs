/// <summary>
/// Singleton TextRunWriter2 configurer built with the control-character symbol marker.
/// </summary>
internal sealed class ControlCharSymbol : TextRunWriter2 {
    private ControlCharSymbol() : base(ZenbeMex.ControlChar.SymbolMarker) {
    }

    internal static readonly IBuilderConfigurer Instance = new ControlCharSymbol();
}
