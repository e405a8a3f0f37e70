/// <summary>
/// An abstract base that declares a large set of operations for subclasses to implement. Only
/// UnsetBytes and SetWriter have bodies, and both are written in terms of the abstract members.
/// </summary>
internal abstract class ResourceFactoryBase : BodyProvider
{
    /// <summary>
    /// These members have no behaviour here; what the bool results mean and which objects are
    /// returned is decided entirely by each subclass.
    /// </summary>
    public abstract bool SetAll(System.Collections.Generic.IList<BlockHeader> d);
    public abstract bool SetShorts(short[] d);
    public abstract bool Set(int d);
    public abstract bool Unset(int d);
    public abstract bool SetAllBits();
    public abstract bool UnsetAll();
    public abstract bool Get(int d);
    public abstract bool Toggle(int d);
    public abstract bool GetAll();
    public abstract bool Test(int d);
    public abstract bool Has(int d);
    public abstract bool Invert();
    public abstract bool SetShort(short d);
    public abstract bool SetItem(BlockHeader d);
    public abstract bool Clear(int d);
    public abstract bool IsEmpty();
    public abstract ByteCursor SetBytes(byte[] d);
    public abstract ByteCursor SetFlags(CharacterClass d);
    [System.Runtime.CompilerServices.SpecialName]
    public abstract RandomSource GetBits();
    public abstract IFontInfo SetShortBytes(short d, byte[] e);
    public abstract CipherState SetRange(EncryptedInput d, int e, int x);
    public abstract IStreamProvider2 SetMask(SeriesRef d);
    public abstract IBoundsProvider SetOption(Identifier d);
    public abstract IBufferSource SetValue(NumberedFlag d);
    public abstract IByteBuffer GetItem(int d);
    public abstract IByteCursor GetFlag(int d);
    public abstract IByteCursor GetState(int d);
    public abstract IByteSource2 GetBytes(byte[] d);
    public abstract IBlockTransform2 SetEntry(LookupKey2 d);
    public abstract IValueHolder2 SetEntryWithMode(LookupKey2 d, BigNumber2 e);
    public abstract IBlockDigest RemoveEntry(LookupKey2 d);
    public abstract ByteCursor Shift(int d);
    protected ResourceFactoryBase()
    {
    }
    /// <summary>
    /// Delegates to SetShortBytes with a short of zero, so subclasses only need to implement that
    /// overload.
    /// </summary>
    public virtual IFontInfo UnsetBytes(byte[] d)
    {
        return this.SetShortBytes((short)0, d);
    }
    /// <summary>
    /// Only a WrapperBase2 is accepted; its bytes from ejfs are passed to SetBytes. Any other
    /// ByteCursor throws ArgumentException with the actual type's full name added to the message. A
    /// null d reaches d.GetType() and throws NullReferenceException instead.
    /// </summary>
    public virtual ByteCursor SetWriter(ByteCursor d)
    {
        WrapperBase2 e = d as WrapperBase2;
        if (e != null)
            return this.SetBytes(e.ejfs());
        throw new System.ArgumentException(StringTable.cgza(1246218953) + d.GetType().FullName);
    }
}
