/// <summary>
/// Subclass of KUY passing 9245 to its base; qUkiFdK falls back to 0 when mUciFg() returns null.
/// </summary>
internal sealed class IUY : KUY
{
    internal IUY() : base(9245)
    {
    }

    internal override int qUkiFdK
    {
        get
        {
            if (mUciFg() == null)
                return 0;
            return mUciFg().mUciFz();
        }
    }

    internal override qUk qUkiFA3()
    {
        qUk br = new IUY();
        qUkiFyK(br);
        return br;
    }
}
