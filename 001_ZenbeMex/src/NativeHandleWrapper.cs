/*
 * Wraps a native handle and reads from it through NativeMethods5.fcdu. One call fills a
 * 255-capacity StringBuilder for a named property, and the other yields a second handle that is
 * wrapped in a new NativeHandleWrapper.
 */
using System;
using System.Text;

internal sealed class NativeHandleWrapper
{
    private IntPtr _splitter;
    internal NativeHandleWrapper(IntPtr splitter)
    {
        _splitter = splitter;
    }

    internal string GetStringProperty(string text)
    {
        // len starts equal to the builder's capacity and is passed by ref beside it.
        int len = 255;
        StringBuilder result = new StringBuilder(len);
        int num;
        NativeMethods5.fcdu(_splitter, text, string.Empty, ushort.MaxValue, out num, result, ref len);
        return result.ToString();
    }

    internal NativeHandleWrapper GetChildHandle(string language)
    {
        IntPtr newSplitter;
        NativeMethods5.fcdu(_splitter, language, 0, 1u, out newSplitter);
        return new NativeHandleWrapper(newSplitter);
    }
}
