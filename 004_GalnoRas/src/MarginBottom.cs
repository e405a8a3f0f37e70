internal sealed partial class MarginBottom : CssDeclarationValue, System.IEquatable<MarginBottom>
{
    public const string Name = "margin-bottom";
    /// <summary>
    /// The four keyword instances differ only in the byte passed to the constructor, while Zero
    /// wraps a zero LengthOrAuto value.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly MarginBottom Initial = new MarginBottom((byte)0);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly MarginBottom Zero = new MarginBottom(LengthOrAuto.Zero);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly MarginBottom Inherit = new MarginBottom((byte)1);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly MarginBottom Unset = new MarginBottom((byte)2);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly MarginBottom Revert = new MarginBottom((byte)3);

    public override string PropertyName()
    {
      return "margin-bottom";
    }

    public bool Equals(MarginBottom other)
    {
      // Typed Equals, untyped Equals and both operators all go through CssDeclarationValue
      // helpers, so every form of comparison agrees.
      return CssDeclarationValue.AreEqual((CssDeclarationValue)this, (CssDeclarationValue)other);
    }

    public override bool Equals(object other)
    {
      return CssDeclarationValue.EqualsUntyped((CssDeclarationValue)this, other);
    }

    public override int GetHashCode()
    {
      // The base hash is scaled by 555, so values that the base hashes equally still hash equally
      // here.
      return 555 * base.GetHashCode();
    }

    public static bool operator == (MarginBottom left, MarginBottom right)
    {
      return CssDeclarationValue.AreEqual((CssDeclarationValue)left, (CssDeclarationValue)right);
    }

    public static bool operator != (MarginBottom left, MarginBottom right)
    {
      return !CssDeclarationValue.AreEqual((CssDeclarationValue)left, (CssDeclarationValue)right);
    }

    /// <summary>
    /// The length is wrapped in LengthOrAuto first, so lengths and auto share one representation
    /// inside the declaration.
    /// </summary>
    public static MarginBottom FromLength(GalnoRas.Editor.HtmlCss.Css.DataTypes.Length length)
    {
      return new MarginBottom(LengthOrAuto.FromLength(length));
    }

    /// <summary>
    /// Takes an already built LengthOrAuto and wraps it unchanged.
    /// </summary>
    public static MarginBottom FromUnit(LengthOrAuto value)
    {
      return new MarginBottom(value);
    }
}
