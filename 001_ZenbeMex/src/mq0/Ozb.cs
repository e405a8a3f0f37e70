/*
 * Takes equality, hashing and string form entirely from the Hzb value that Ozb1RIa returns; the
 * abstract members that return Ozb are left to subclasses.
 */
namespace mq0;


internal abstract class Ozb
{
    public abstract Hzb Ozb1RIa();

    public abstract string Ozb1RIb();

    public abstract int Ozb1RIc();

    public abstract Ozb Ozb1RId(Ozb other);

    public abstract Ozb Ozb1RIe(Ozb other);

    public abstract Ozb Ozb1RIf(Ozb other);

    public abstract Ozb Ozb1RIg(Ozb other);

    public abstract Ozb Ozb1RIh();

    public abstract Ozb Ozb1RIi();

    public abstract Ozb Ozb1RIj();

    public abstract Ozb Ozb1RIk();

    protected bool l(Ozb other)
    {
        return this.Ozb1RIa().Equals(other.Ozb1RIa());
    }

    /// <summary>
    /// Reference-equal objects are equal, and null or a non-Ozb is not. Otherwise the Ozb1RIa
    /// values are compared, so instances of different subclasses can still be equal.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == (object)this)
            return true;

        Ozb other = obj as Ozb;
        if (other == null)
            return false;

        return this.l(other);
    }

    public override int GetHashCode()
    {
        return this.Ozb1RIa().GetHashCode();
    }

    public override string ToString()
    {
        return this.Ozb1RIa().Ua(2);
    }

}
