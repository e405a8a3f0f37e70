/*
 * Delimiter math object whose five properties read and write base storage under keys 15180 to
 * 15220.
 */
using ZenbeMex.Math;

namespace ZenbeMex.utils;

internal sealed class Uta : Nta
{
    public Uta() { }

    internal override MathObjectType Nta1RId => MathObjectType.Delimiter;

    internal char a()
    {
        return (char)base.f(15180);
    }

    internal void d(char value)
    {
        base.o(15180, value, value != '(');
    }


    internal char b()
    {
        return (char)base.f(15190);
    }

    internal void e(char value)
    {
        base.o(15190, value, value != ')');
    }


    internal char c()
    {
        return (char)base.f(15200);
    }

    internal void f(char value)
    {
        base.o(15200, value, value != '\u2502');
    }


    internal bool g()
    {
        // A missing entry reads as true.
        return base.e(15210) == null || (bool)base.f(15210);
    }

    internal void h(bool value)
    {
        base.o(15210, value, !value);
    }


    internal Hta i()
    {
        return (Hta)base.f(15220);
    }

    internal void j(Hta value)
    {
        base.o(15220, value, (int)value != 0);
    }
}
