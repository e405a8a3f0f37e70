/*
 * Equality key for a bounds filter that also carries a graphics path. Equals hands off to
 * IsEqualTo only when the runtime types match exactly.
 */
using Aspose.PSD;

internal sealed partial class GraphicsPathKey : BoundsFilterBase
{
    private GraphicsPath path;

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return this.IsEqualTo((GraphicsPathKey)obj);
    }

    public override int GetHashCode()
    {
        // The base hash is multiplied by 397 before the XOR, and a null path contributes 0.
        return base.GetHashCode() * 397 ^ (this.path != null ? this.path.GetHashCode() : 0);
    }
}
