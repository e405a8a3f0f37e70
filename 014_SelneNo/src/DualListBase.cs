/*
 * Symbol table entry that owns two object lists, both created empty by the constructor. The
 * getters return the live lists, so callers edit the stored objects directly. The setters replace
 * the reference and accept null, after which the getter returns null.
 */
using System.Collections.Generic;

[LabelAttribute]
internal abstract class DualListBase : CadSymbolTableEntry
{
    private System.Collections.Generic.List<CadObjectBase> firstList;
    private System.Collections.Generic.List<CadObjectBase> secondList;

    protected DualListBase() : base()
    {
        firstList = new System.Collections.Generic.List<CadObjectBase>();
        secondList = new System.Collections.Generic.List<CadObjectBase>();
    }

    public System.Collections.Generic.List<CadObjectBase> GetFirstList()
    {
        return firstList;
    }
    public void SetFirstList(System.Collections.Generic.List<CadObjectBase> a)
    {
        firstList = a;
    }

    public System.Collections.Generic.List<CadObjectBase> GetSecondList()
    {
        return secondList;
    }
    public void SetSecondList(System.Collections.Generic.List<CadObjectBase> a)
    {
        secondList = a;
    }
}
