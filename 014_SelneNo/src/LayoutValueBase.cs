/*
 * Base for geometry calculators that keep position, size, shape, matrix and flags, plus two
 * lookups keyed by value objects. Entries holds a scale and box per object hash code. Cells holds
 * pairwise values keyed by the subclass's GetIndex. Several accessors alias each other: Y reads X,
 * height reads width, and scale reads angle, which is 0 unless overridden. The five ratio methods
 * divide one of these values by the flags and multiply by the argument.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal abstract class LayoutValueBase : IGeometryCalculator
{
    private bool collapsed;

    private BoundsBox shape;

    private uint flags;

    private double x;

    private double width;

    private AffineMatrix3 matrix;

    internal Dictionary<int, ScaledEntry> Entries;

    internal NestedMap cells;

    [SpecialName]
    public virtual double GetX() => this.x;

    [SpecialName]
    public virtual void SetX(double a) => this.x = a;

    [SpecialName]
    public virtual double GetWidth() => this.width;

    [SpecialName]
    public virtual void SetWidth(double a) => this.width = a;

    /// <summary>
    /// Width and height share one field, so setting either changes both unless a subclass overrides
    /// them.
    /// </summary>
    [SpecialName]
    public virtual double GetHeight() => this.GetWidth();

    [SpecialName]
    public virtual void SetHeight(double a) => this.SetWidth(a);

    /// <summary>
    /// Y and X share one field in the same way.
    /// </summary>
    [SpecialName]
    public virtual double GetY() => this.GetX();

    [SpecialName]
    public virtual void SetY(double a) => this.SetX(a);

    [SpecialName]
    public virtual double GetAngle() => 0.0;

    [SpecialName]
    public virtual double GetScale() => this.GetAngle();

    [SpecialName]
    public bool IsEmpty() => this.collapsed;

    internal void SetCollapsed(bool a) => this.collapsed = a;

    [SpecialName]
    public virtual BoundsBox GetShape() => this.shape;

    internal virtual void SetDefaultFormat(BoundsBox a) => this.shape = a;

    [SpecialName]
    public virtual AffineMatrix3 GetPoint() => this.matrix;

    internal virtual void SetFallbackStyle(AffineMatrix3 a) => this.matrix = a;

    [SpecialName]
    public virtual uint GetFlags() => this.flags;

    [SpecialName]
    public virtual void SetFlags(uint a) => this.flags = a;

    /// <summary>
    /// For example, x 10 and flags 4 give Sin(2) = 5. With flags 0, the double division yields
    /// infinity or NaN instead of throwing.
    /// </summary>
    public virtual double Sin(double a) => (double)this.GetX() / (double)this.GetFlags() * a;

    public virtual double Cos(double a) => (double)this.GetWidth() / (double)this.GetFlags() * a;

    public virtual double Tan(double a) => (double)this.GetHeight() / (double)this.GetFlags() * a;

    public virtual double Sqrt(double a) => (double)this.GetY() / (double)this.GetFlags() * a;

    public virtual double Abs(double a) => (double)this.GetScale() / (double)this.GetFlags() * a;

    internal virtual void StoreEntry(ValueObjectBase a, double b, BoundsBox c)
    {
        ScaledEntry k = new ScaledEntry();
        k.Scale = b;
        k.Box = c;
        // Keyed by hash code, so a later object with the same hash replaces the entry.
        this.Entries[a.GetHashCode()] = k;
    }

    public virtual double GetOffset(ValueObjectBase a)
    {
        ScaledEntry obj;
        // An object with no entry gives 0.
        return this.Entries.TryGetValue(a.GetHashCode(), out obj) ? obj.Scale : 0.0;
    }

    public virtual BoundsBox Transform(ValueObjectBase a)
    {
        BoundsBox box = null;
        int hashCode = a.GetHashCode();
        if (this.Entries.ContainsKey(hashCode))
            box = this.Entries[hashCode].Box;
        // Falls back to the shared shape when there is no entry or its box is null.
        if (box == null)
            box = this.GetShape();
        return box;
    }

    internal virtual void Reset()
    {
    }

    public virtual double Distance(ValueObjectBase a, ValueObjectBase b)
    {
        // A null row for a gives 0, as does a row with no entry for b.
        Dictionary<int, MapEntry> dictionary = this.cells[this.GetIndex(a)];
        if (dictionary != null)
        {
            int index = this.GetIndex(b);
            if (dictionary.ContainsKey(index))
                return dictionary[index].Value;
        }
        return 0.0;
    }

    internal virtual void SetCellValue(ValueObjectBase a, ValueObjectBase b, double c)
    {
        MapEntry entry = new MapEntry();
        entry.Key = this.GetIndex(b);
        entry.Value = c;
        // The row key is GetIndex(a), and the entry carries GetIndex(b) as its key, which is what
        // Distance looks up.
        this.cells.Add(this.GetIndex(a), entry);
    }

    internal abstract int GetIndex(ValueObjectBase value);

    internal LayoutValueBase()
    {
        this.Entries = new Dictionary<int, ScaledEntry>();
        this.cells = new NestedMap();
    }

    public abstract double Interpolate(string name, double value);
}
