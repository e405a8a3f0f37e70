/*
 * Holds three CadHandle values that are given once to the constructor and can afterwards only be
 * read. The setters are private and are called only from the constructor, so outside code cannot
 * replace a handle after construction.
 */
using System.Collections.Concurrent;



using System.Diagnostics.CodeAnalysis;



using System.Runtime.CompilerServices;



using System.Runtime.Versioning;



#pragma warning disable SA1121 // Use built-in type alias
#pragma warning disable SA1312 // Variable names should begin with lower-case letter
#pragma warning disable TORMENEX0022
internal sealed class TripleHolder
{
    private CadHandle first;
    private CadHandle second;
    private CadHandle third;
    /// <summary>
    /// The arguments are stored in order as first, second and third, and none of them is checked.
    /// </summary>
    internal TripleHolder(CadHandle _mem, CadHandle _dum1, CadHandle _dum2)
    {
        SetFirst(_mem);
        SetSecond(_dum1);
        SetThird(_dum2);
    }

    internal CadHandle GetFirst()
    {
        // The local copy refers to the same instance, so this returns the first field directly, as
        // the other getters do for theirs.
        var inst = this;
        return inst.first;
    }

    private void SetFirst(CadHandle value)
    {
        first = value;
    }

    internal CadHandle GetSecond()
    {
        var inst = this;
        return inst.second;
    }

    private void SetSecond(CadHandle value)
    {
        second = value;
    }

    internal CadHandle GetThird()
    {
        var inst = this;
        return inst.third;
    }

    private void SetThird(CadHandle value)
    {
        third = value;
    }
}
#pragma warning restore TORMENEX0022
#pragma warning restore SA1312 // Variable names should begin with lower-case letter
#pragma warning restore SA1121 // Use built-in type alias
