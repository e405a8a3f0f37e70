/// <summary>
/// Holds five mutable integer settings (alpha, spacing, radius, margin, padding), one shared
/// default instance, and value equality over all five settings. Each setting has a getter and a
/// setter overload with the same name. The setters change the object in place and the hash covers
/// every setting. So changing a setting after the object is stored as a dictionary key or set
/// member changes its hash, and later lookups will miss it.
/// </summary>
internal sealed class Appearance : System.IEquatable<Appearance>
{
    public Appearance()
    {
    }

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int alpha = 255;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int spacing = 12;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int radius = 96;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int margin = 10;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int padding = 4;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Appearance defaultInstance = new Appearance();

    public int Alpha()
    {
        return this.alpha;
    }

    public void Alpha(int value)
    {
        this.alpha = value;
    }

    public int Spacing()
    {
        return this.spacing;
    }

    public void Spacing(int value)
    {
        this.spacing = value;
    }

    public int Radius()
    {
        return this.radius;
    }

    public void Radius(int value)
    {
        this.radius = value;
    }

    public int Margin()
    {
        return this.margin;
    }

    public void Margin(int value)
    {
        this.margin = value;
    }

    public int Padding()
    {
        return this.padding;
    }

    public void Padding(int value)
    {
        this.padding = value;
    }

    public static Appearance GetDefault()
    {
        return Appearance.defaultInstance;
    }

    public override bool Equals(object obj)
    {
        return Appearance.AreEqual(this, obj as Appearance);
    }

    public bool Equals(Appearance other)
    {
        return Appearance.AreEqual(this, other);
    }

    public static bool AreEqual(Appearance first, Appearance second)
    {
        // The reference check runs first, so two null arguments compare equal before the null test
        // below is reached.
        if ((object)first == (object)second)
        {
            return true;
        }

        // Only one argument is null here, so the pair is unequal.
        if ((object)first == null || (object)second == null)
        {
            return false;
        }

        // Must compare exactly the fields that GetHashCode mixes, so that equal objects always
        // hash alike.
        return first.Alpha() == second.Alpha() && first.Spacing() == second.Spacing() && first.Radius() == second.Radius() && first.Margin() == second.Margin() && first.Padding() == second.Padding();
    }

    public override int GetHashCode()
    {
        // Mixes the five values in a fixed order with one multiplier. In the default unchecked
        // context the int arithmetic wraps on overflow instead of throwing.
        return ((((-8832819 + this.Alpha().GetHashCode()) * -1521134295 + this.Spacing().GetHashCode()) * -1521134295 + this.Radius().GetHashCode()) * -1521134295 + this.Margin().GetHashCode()) * -1521134295 + this.Padding().GetHashCode();
    }
}
