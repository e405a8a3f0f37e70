/*
 * Acts as a value key for a named set of shapes: two keys are equal when their names match and
 * their shape arrays hold the same object references in the same order. The hash mixes the name
 * hash with each non-null shape's hash, and scale is carried but takes no part in equality or
 * hashing.
 */
using ZenbeMex.Drawing;

internal sealed class ShapeKey
{
    private readonly string name;
    private readonly ShapeBase[] shapes;
    private readonly double scale;

    internal ShapeKey(string name, ShapeBase[] shapes, double scale)
    {
        this.name = name;
        this.shapes = shapes;
        this.scale = scale;
    }

    private ShapeKey()
    {
    }

    /// <summary>
    /// Shared sentinel from the private constructor, so its name and shapes are null and its scale
    /// is 0.
    /// </summary>
    private static ShapeKey empty = new ShapeKey();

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
        if (obj.GetType() != typeof (ShapeKey))
        {
            return false;
        }
        ShapeKey other = (ShapeKey)obj;
        if (other.Name() != Name())
        {
            return false;
        }
        // The same array reference, or both null, counts as equal before elements are compared.
        if (other.Shapes() == Shapes())
        {
            return true;
        }
        if (other.Shapes() == null || Shapes() == null)
        {
            return false;
        }
        if (other.Shapes().Length != Shapes().Length)
        {
            return false;
        }
        for (int i = 0; i < Shapes().Length; i++)
        {
            if (!ReferenceEquals(other.Shapes()[i], Shapes()[i]))
            {
                return false;
            }
        }
        return true;
    }

    public override int GetHashCode()
    {
        int hash = Name() != null ? Name().GetHashCode() : 0;
        if (Shapes() == null)
        {
            return hash;
        }
        foreach (ShapeBase shape in Shapes())
        {
            if (shape != null)
            {
                // Multiplying by 397 before xor makes order matter; null elements are skipped,
                // which agrees with Equals, where null only matches null.
                hash = hash*397 ^ shape.GetHashCode();
            }
        }
        return hash;
    }

    internal string Name()
    {
        return name;
    }

    internal ShapeBase[] Shapes()
    {
        return shapes;
    }

    internal double Scale()
    {
        return scale;
    }

    internal static ShapeKey GetEmpty()
    {
        return empty;
    }
}
