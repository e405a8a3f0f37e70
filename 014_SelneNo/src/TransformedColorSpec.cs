/*
 * Holds four three-component vectors and a weight loaded from fixed positions in a float list, and
 * turns them into a transform: an optional linear part with the first three vectors as columns,
 * composed as a translation by the fourth vector times that part.
 */
using System.Collections.Generic;

[Label]
internal class TransformedColorSpec : CadValueBase
{
    private Vector4 primaryColor;
    private Vector4 secondaryColor;
    private Vector4 tertiaryColor;
    private Vector4 referenceColor;
    private double weight;

    public TransformedColorSpec()
    {
    }

    public Vector4 GetPrimaryColor()
    {
        return this.primaryColor;
    }

    public Vector4 GetSecondaryColor()
    {
        return this.secondaryColor;
    }

    public Vector4 GetTertiaryColor()
    {
        return this.tertiaryColor;
    }

    public Vector4 GetReferenceColor()
    {
        return this.referenceColor;
    }

    public double GetWeight()
    {
        return this.weight;
    }

    public override string GetTypeKey()
    {
        return StringTable.GetString(1522931532);
    }

    public override void Load(string name, List<int> intValues, List<float> floatValues, List<string> stringValues)
    {
        // Base loading runs first; this override then needs at least 14 floats and reads indices 1
        // to 13, and the W of each vector is not set here.
        base.Load(name, intValues, floatValues, stringValues);
        this.primaryColor = new Vector4();
        this.primaryColor.SetX(floatValues[1]);
        this.primaryColor.SetY(floatValues[2]);
        this.primaryColor.SetZ(floatValues[3]);
        this.secondaryColor = new Vector4();
        this.secondaryColor.SetX(floatValues[4]);
        this.secondaryColor.SetY(floatValues[5]);
        this.secondaryColor.SetZ(floatValues[6]);
        this.tertiaryColor = new Vector4();
        this.tertiaryColor.SetX(floatValues[7]);
        this.tertiaryColor.SetY(floatValues[8]);
        this.tertiaryColor.SetZ(floatValues[9]);
        this.referenceColor = new Vector4();
        this.referenceColor.SetX(floatValues[10]);
        this.referenceColor.SetY(floatValues[11]);
        this.referenceColor.SetZ(floatValues[12]);
        this.weight = floatValues[13];
    }

    public TransformMatrix ComputeTransform()
    {
        TransformMatrix result = new TransformMatrix();
        // The diagonal sum is tested against 3. For (1,0,0), (0,1,0), (0,0,1) it totals 3 and the
        // linear part is skipped, as it is for any other vectors whose diagonal totals 3.
        if (this.primaryColor.GetX() + this.secondaryColor.GetY() + this.tertiaryColor.GetZ() != 3d)
        {
            result *= TransformMatrix.FromColumns(this.GetPrimaryColor(), this.GetSecondaryColor(), this.GetTertiaryColor());
        }
        // The translation is multiplied on the left of the linear part, using the reference vector
        // narrowed to float.
        return TransformMatrix.CreateTranslation((float)this.GetReferenceColor().GetX(), (float)this.GetReferenceColor().GetY(), (float)this.GetReferenceColor().GetZ()) * result;
    }

    protected override string FormatValue(object entry)
    {
        // A Direction2 entry formats to one of two fixed strings, chosen only by whether it equals
        // its default value.
        if (entry is Direction2)
        {
            if ((Direction2)entry != default(Direction2))
            {
                return StringTable.GetString(1523047406);
            }
            return StringTable.GetString(1522678906);
        }
        return base.FormatValue(entry);
    }

    public override bool Equals(object value)
    {
        if (!base.Equals(value))
        {
            return false;
        }
        TransformedColorSpec other = value as TransformedColorSpec;
        return other != null && (this.primaryColor == other.primaryColor && this.secondaryColor == other.secondaryColor && this.tertiaryColor == other.tertiaryColor && this.referenceColor == other.referenceColor && this.weight == other.weight);
    }

    public override int GetHashCode()
    {
        // Hashing on the base alone stays consistent with Equals, because equal instances must
        // already be equal in the base.
        return base.GetHashCode();
    }
}
