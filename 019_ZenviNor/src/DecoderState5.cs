/// <summary>
/// Holds fifteen private fields, each read and written through its own get and set method pair; the
/// tag is read through GetTag2 and written through SetTag. Index, layout and value have public
/// accessors, and the rest are internal. The setters store the value as given, with no range check,
/// null check or side effect. No member reads another field, so the calls can come in any order.
/// GetBuffer returns the stored char array itself rather than a copy, so changes a caller makes
/// through it show up in this object. None of the fields has a starting value set here.
/// </summary>
internal class DecoderState5 : LabeledItem, IIndexedLayout, ICounter
{
    private int mIndex;
    private PageSetupState mLayout;
    private int mValue;
    private Brush4 mBrush;
    private int mWidth;
    private int mHeight;
    private int mPosition;
    private float mScale;
    private Element2 mMatrix;
    private char[] mBuffer;
    private FloatPoint mPen;
    private float mTolerance;
    private object mTag;
    private bool mIsDirty;
    private CompactMeshData mStyle;

    public int GetIndex() => mIndex;

    public void SetIndex(int value)
    {
        mIndex = value;
    }

    public PageSetupState GetLayout() => mLayout;

    public void SetLayout(PageSetupState value)
    {
        mLayout = value;
    }

    public int GetValue() => mValue;

    public void SetValue(int value)
    {
        mValue = value;
    }

    internal Brush4 GetBrush() => mBrush;

    internal void SetBrush(Brush4 value)
    {
        mBrush = value;
    }

    internal int GetWidth() => mWidth;

    internal void SetWidth(int value)
    {
        mWidth = value;
    }

    internal int GetHeight() => mHeight;

    internal void SetHeight(int value)
    {
        mHeight = value;
    }

    internal int GetPosition() => mPosition;

    internal void SetPosition(int value)
    {
        mPosition = value;
    }

    internal float GetScale() => mScale;

    internal void SetScale(float value)
    {
        mScale = value;
    }

    internal Element2 GetMatrix() => mMatrix;

    internal void SetMatrix(Element2 value)
    {
        mMatrix = value;
    }

    internal char[] GetBuffer() => mBuffer;

    internal void SetBuffer(char[] value)
    {
        mBuffer = value;
    }

    internal FloatPoint GetPen() => mPen;

    internal void SetPen(FloatPoint value)
    {
        mPen = value;
    }

    internal float GetTolerance() => mTolerance;

    internal void SetTolerance(float value)
    {
        mTolerance = value;
    }

    internal object GetTag2() => mTag;

    internal void SetTag(object value)
    {
        mTag = value;
    }

    internal bool GetIsDirty() => mIsDirty;

    internal void SetIsDirty(bool value)
    {
        mIsDirty = value;
    }

    internal CompactMeshData GetStyle() => mStyle;

    internal void SetStyle(CompactMeshData value)
    {
        mStyle = value;
    }
}
