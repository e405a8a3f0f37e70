using System.Linq;

/// <summary>
/// Inverts the color channels.
/// </summary>
internal sealed class InvertColorFilter : KeyedOperand {
  public InvertColorFilter() : base() { }

  /// <summary>
  /// Inverts the original color.
  /// </summary>
  public override ColorValue2 Transform(ColorValue2 color) {
    // Invert R G B, preserve A.
    return new ColorValue2(color.dicf(), 0xFF - color.GetRed(), 0xFF - color.GetGreen(), 0xFF - color.GetBlue());
  }

  /// <summary> Factory method for pattern. </summary>
  public override IParagraphLayout Clone() {
    return new InvertColorFilter();
  }

  public override void ApplyStyle(string name, IDocumentContext2 context)
  {
    // Applying a style only reports the name to the loader and changes no state.
    context.GetLoader().efsk(string.Format(StringTable2.Lookup(-2076800101), name));
  }

  [System.Runtime.CompilerServices.SpecialName]
  public override BlendMode GetLayout()
  {
    return BlendMode.adkd;
  }
}
