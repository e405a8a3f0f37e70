/// <summary>
/// Typed getters over the inherited property store, built from a pCY source handed to the base
/// class. Each getter passes one fixed numeric key, cast to gCY, to the inherited v method, and
/// casts the result to that getter's type: eCY, double, bool, int, UCY or fCY. No getter checks the
/// value first, so each one relies on the value stored under its key already having the getter's
/// type. Keys are not contiguous, and only the keys listed here have getters.
/// </summary>
internal sealed class OleProperties : NCY {
    public OleProperties(pCY source) : base(source) { }
    internal eCY GetProperty3() {
        return (eCY)v((gCY)3);
    }
    internal double GetProperty4() {
        return (double)v((gCY)4);
    }
    internal bool GetProperty11() {
        return (bool)v((gCY)11);
    }
    internal int GetProperty21() {
        return (int)v((gCY)21);
    }
    internal double GetProperty26() {
        return (double)v((gCY)26);
    }
    internal int GetProperty27() {
        return (int)v((gCY)27);
    }
    internal UCY GetProperty29() {
        return (UCY)v((gCY)29);
    }
    internal double GetProperty33() {
        return (double)v((gCY)33);
    }
    internal double GetProperty34() {
        return (double)v((gCY)34);
    }
    internal double GetProperty35() {
        return (double)v((gCY)35);
    }
    internal double GetProperty37() {
        return (double)v((gCY)37);
    }
    internal double GetProperty38() {
        return (double)v((gCY)38);
    }
    internal int GetProperty39() {
        return (int)v((gCY)39);
    }
    internal bool GetProperty43() {
        return (bool)v((gCY)43);
    }
    internal bool GetProperty56() {
        return (bool)v((gCY)56);
    }
    internal bool GetProperty58() {
        return (bool)v((gCY)58);
    }
    internal bool GetProperty59() {
        return (bool)v((gCY)59);
    }
    internal bool GetProperty60() {
        return (bool)v((gCY)60);
    }
    internal bool GetProperty61() {
        return (bool)v((gCY)61);
    }
    internal fCY GetProperty62() {
        return (fCY)v((gCY)62);
    }
    internal bool GetProperty65() {
        return (bool)v((gCY)65);
    }
    internal double GetProperty66() {
        return (double)v((gCY)66);
    }
}
