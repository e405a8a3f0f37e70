/*
 * Holds four independent values that travel together: an owning SampleFormat2, a dmk settings
 * object, an int of flags and a byte payload. Each has a getter and a same-named setter overload.
 * Nothing is validated, the payload array is kept by reference, and everything starts as null or
 * zero.
 */
using System;

sealed class ImageContext
{
    #region ctor

    #region ctor1
    public ImageContext()
    {
    }
    #endregion

    #endregion

    #region properties

    #region ctor1

    #region owner
    private SampleFormat2 owner = default(SampleFormat2);

    public SampleFormat2 Owner()
    {
        return owner;
    }

    public void Owner(SampleFormat2 a)
    {
        owner = a;
    }
    #endregion

    #region settings
    private dmk settings = default(dmk);

    public dmk Settings()
    {
        return settings;
    }

    public void Settings(dmk a)
    {
        settings = a;
    }
    #endregion

    #region flags
    private int flags = default(int);

    public int Flags()
    {
        return flags;
    }

    public void Flags(int a)
    {
        flags = a;
    }
    #endregion

    #region payload
    private byte[] payload = default(byte[]);

    public byte[] Payload()
    {
        return payload;
    }

    public void Payload(byte[] a)
    {
        payload = a;
    }
    #endregion
    #endregion

    #endregion
}
