/// <summary>
/// Derives both ToString and the hash code from the subclass's GetValue string.
/// </summary>
internal abstract class NamedItem2 : Asn1Object, INamedValue
{
    public abstract string GetValue();

    public override string ToString()
    {
        return this.GetValue();
    }

    protected override int ComputeHashCode()
    {
        return this.GetValue().GetHashCode();
    }
}
