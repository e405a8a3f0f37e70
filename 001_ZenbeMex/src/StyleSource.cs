/// <summary>
/// Abstract base whose static factories return hvc values: the static members hvc.bvkm and
/// hvc.bvkn, or a new hvc wrapping a CipherKey.
/// </summary>
internal abstract class StyleSource : TextEncoderBase
{
    public static StyleSource Empty()
    {
        return hvc.bvkm;
    }

    public static StyleSource Unset()
    {
        return hvc.bvkn;
    }

    public static StyleSource FromSpec(CipherKey spec)
    {
        return new hvc(spec);
    }

    public static StyleSource FromItems(KeyComponent[] items)
    {
        return new hvc(new CipherKey(items));
    }
}
