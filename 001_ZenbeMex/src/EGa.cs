/*
 * Keeps a stack of DMa contexts: c pushes one derived from an rNa and the current top, b pops, and
 * e returns the top, or DMa.r() when the stack is empty or the top reports q().
 */
using System.Collections.Generic;

internal sealed class EGa
{
    private readonly Stack<DMa> a;

    internal EGa()
    {
        this.a = new Stack<DMa>();
    }

    internal void c(rNa a)
    {
        if (a == null)
        {
            return;
        }

        VIa vIa = a.k()[iEb.i(-612903456)] as VIa;
        if (vIa != null && vIa.f().h(MIa.c))
        {
            vIa = null;
        }

        bool flag = a.a.xOa1RIj() == iEb.i(-612972112) || a.a.xOa1RIj() == iEb.i(-612898689);
        VIa vIa2 = e().k();
        VIa vIa3 = e().l();
        // A value from rNa replaces the inherited k() and clears l() when a.c is set; otherwise it
        // replaces only l().
        if (!flag && vIa != null)
        {
            if (a.c)
            {
                vIa2 = vIa;
                vIa3 = null;
            }
            else
            {
                vIa3 = vIa;
            }
        }

        DMa item = new DMa(vIa2, vIa3, flag, e(), d(a));
        this.a.Push(item);
    }

    internal void b()
    {
        // A pop on an empty stack is ignored.
        if (this.a.Count == 0)
        {
            return;
        }

        this.a.Pop();
    }

    private static bool d(rNa a)
    {
        if (!(a.a.xOa1RIj() == iEb.i(-612898689)) && (int)a.g != 5)
        {
            return (int)a.g == 13;
        }

        return true;
    }

    internal DMa e()
    {
        if (this.a.Count == 0 || this.a.Peek().q())
        {
            return DMa.r();
        }

        return this.a.Peek();
    }
}
