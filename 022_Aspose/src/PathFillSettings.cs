/*
 * Fill settings made of a fill mode, a point array and a tension, with equality requiring the same
 * runtime type and hashing built from the base hash and all three fields.
 */
using Aspose.PSD;
internal sealed partial class PathFillSettings: BoundsFilterBase
{
    private FillMode fillMode;
    private PointF[] points;
    private float tension;
    public PathFillSettings()
    {
    }
    public override bool Equals(object a)
    {
        if (a == null)
        {
            return false;
        }
        if ((object)this == a)
        {
            return true;
        }
        if (a.GetType() != this.GetType())
        {
            return false;
        }
        return this.wph((PathFillSettings)a);
    }
    public override int GetHashCode()
    {
        // Each step multiplies the running hash by 397 and XORs in the next field, folding the
        // mode, points and tension into the base hash in turn.
        return (((base.GetHashCode() * 397 ^ (int)this.fillMode) * 397 ^ ArrayHelper.GetArrayHashCode(this.points)) * 397 ^ this.tension.GetHashCode());
    }
}
