/*
 * Holds a single NativeState field that the constructor sets up through native context calls. It
 * gets a context from ContextAllocator.cotr, reads a start and end from it, and requests a buffer
 * for end - start + 1 items, which writes mLength by reference. The HandleScope is disposed in the
 * finally block even if a call throws.
 */
using System;

internal sealed partial class NativeKeyHolder : IFieldCatalog
{
    public NativeKeyHolder()
    {
        mBuffer = new byte[32];
        Logger.emqj(StringTable.cgza(1246010453));
        mState.dtva(true);
        IntPtr context = ContextAllocator.cotr();
        int start;
        int end;
        IntPtr buffer;
        HandleScope scope = new HandleScope(context);
        try
        {
            start = 0;
            end = 0;
            ContextAllocator.cotr(context, ref start, ref end);
            buffer = ContextAllocator.cotr(context, (byte)start, end - start + 1, ref mLength);
            NativeBuffer2.ests(buffer);
            // mNativeBuffer is created only when NativeFlags3.crfw returns true, after crfv is
            // called with true; otherwise the field stays null.
            if (NativeFlags3.crfw(context))
            {
                bool enabled;
                NativeFlags3.crfv(context, true, out enabled);
                mNativeBuffer = new NativeBuffer(context);
            }
        }
        finally
        {
            scope.Dispose();
        }
    }

    public NativeState Fields()
    {
        asgj();
        return mState;
    }

    /// <summary>
    /// Only index 0 has a field. Other indices give the default NativeState here, and FieldName
    /// gives an empty string for them.
    /// </summary>
    public NativeState FieldAt(int index)
    {
        asgj();
        if (index == 0)
            return mState;

        return default(NativeState);
    }

    public string FieldName(int index)
    {
        if (index == 0)
            return FieldNameValue;

        return string.Empty;
    }

    private static readonly string FieldNameValue = StringTable.cgza(1246010428);

    private readonly byte[] mBuffer;
    private readonly int mLength;
    private readonly NativeBuffer mNativeBuffer;
    private NativeState mState;
}
