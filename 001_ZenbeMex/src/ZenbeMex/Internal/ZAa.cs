/*
 * Fills three fields from the reader, but only when source.g is true, and each part only when its
 * b value in source.ia is positive. Field initializers run before the constructor body.
 */
namespace ZenbeMex.Internal
{
    internal sealed class ZAa
    {
        internal ZAa(YAa source, System.IO.BinaryReader reader)
        {
            if (!source.g)
                return;

            if (source.ia.k.b > 0)
                this.a.f(reader, source.ia.k);

            if (source.ia.j.b > 0)
                this.b.b(reader, source.ia.j.a, source.ia.j.b);

            if (source.ia.Fa.b > 0)
            {
                this.c.b(reader, source.ia.Fa.a, source.ia.Fa.b);
            }
        }
        internal Bya a = new Bya(0);
        internal hDa b = new hDa();
        internal iDa c = new iDa();
    }
}
