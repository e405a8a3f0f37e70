/*
 * Base holder for two parallel lists, an active flag and a clip mode. Each is exposed both as a
 * protected internal field and through a getter and setter, and subclasses supply the payload.
 */
using System.Collections.Generic;

internal abstract class PairedListBase<TFirst, TSecond> : IHolder
{
    protected internal IList<TFirst> FirstList;

    protected internal IList<TSecond> SecondList;

    protected internal bool Active;

    protected internal ClipFlag CurrentMode;

    public abstract object GetPayload();

    /// <summary>
    /// Both constructors start with two empty lists, inactive, in Float mode; the second one also
    /// adds the given item to the first list.
    /// </summary>
    public PairedListBase()
    {
        FirstList = new List<TFirst>();
        SecondList = new List<TSecond>();
        Active = false;
        CurrentMode = ClipFlag.Float;
    }

    public PairedListBase(TFirst item)
    {
        FirstList = new List<TFirst>();
        SecondList = new List<TSecond>();
        Active = false;
        CurrentMode = ClipFlag.Float;
        FirstList.Add(item);
    }

    public IList<TFirst> GetFirstList()
    {
        return FirstList;
    }

    /// <summary>
    /// The setters replace the list reference without a null check, so the caller's list object is
    /// the one held.
    /// </summary>
    public void SetFirstList(IList<TFirst> value)
    {
        FirstList = value;
    }

    public IList<TSecond> GetSecondList()
    {
        return SecondList;
    }

    public void SetSecondList(IList<TSecond> value)
    {
        SecondList = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsActive()
    {
        return Active;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetActive(bool value)
    {
        Active = value;
    }

    /// <summary>
    /// GetHandler and SetHandler read and write CurrentMode.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public ClipFlag GetHandler()
    {
        return CurrentMode;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetHandler(ClipFlag value)
    {
        CurrentMode = value;
    }
}
