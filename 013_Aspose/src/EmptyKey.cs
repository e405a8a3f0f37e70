/// <summary>
/// Equals hands this struct and the other object, with a resource stream, to dr.jpl and returns its
/// boolean, then copies array slot 0 back into this; GetHashCode ORs a constant into the base hash.
/// </summary>
internal struct EmptyKey
{
    public override bool Equals(object obj)
    {
        object[] ar = new object[2];
        ar[0] = (object)this;
        ar[1] = obj;
        BindingBuilder dr = EmbeddedResources.GetHandle();
        System.IO.Stream fr = EmbeddedResources.GetResourceStream();
        try
        {
            return (bool)dr.jpl(fr, "", ar);
        }
        finally
        {
            this = (EmptyKey)ar[0];
        }
    }
    public override int GetHashCode()
    {
        return base.GetHashCode() | 310588;
    }
}
