/*
 * Abstract base that fixes MGa's other constructor arguments, taking only a name.
 */
namespace ZenbeMex
{
    internal abstract class PGa : MGa
    {
        protected PGa(string name)
            : base(name, false, null, mMa.byt)
        {
        }
    }
}
