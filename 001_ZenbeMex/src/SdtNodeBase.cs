using ZenbeMex.Markup;

internal abstract class SdtNodeBase
{
    /// <summary>
    /// Specifies the type of this document region.
    /// </summary>
    internal abstract SdtType GetSdtType();

    /// <summary>
    /// Shallow copy: reference-typed fields are shared between the original and the clone, so a
    /// subclass holding mutable state must override this.
    /// </summary>
    internal virtual SdtNodeBase Clone()
    {
        return MemberwiseClone() as SdtNodeBase;
    }
}
