/*
 * Collects character codes in the 0..255 range in a growable StringBuilder and uses it as a stack.
 * Append pushes a code, and PeekLast and Pop read or remove the top one, returning -1 when the
 * buffer is empty.
 */
using System;
using System.Text;

internal sealed class CharBuffer
{
    private readonly StringBuilder _chars;

    public CharBuffer(int capacity)
    {
        this._chars = new StringBuilder(capacity);
    }

    /// <summary>
    /// Returns 0 for both an empty buffer and a one-character buffer, so use Length to tell these
    /// cases apart.
    /// </summary>
    public int LastIndex()
    {
        int minimum = 0;
        var self = this;
        return Math.Max(minimum, self._chars.Length - 1);
    }

    public void SetLength(int toSet)
    {
        _chars.Length = toSet;
    }

    public int Length()
    {
        var self = this;
        return self._chars.Length;
    }

    public int this[int index]
    {
        get
        {
            var self = this;
            return self._chars[index];
        }
    }

    public void Append(int charCode)
    {
        // Codes outside 0..255 are dropped without notice; for example, 300 or -1 leave the buffer
        // unchanged.
        if ((charCode < 0) || (charCode > 0xFF)) return;
        var self = this;
        self._chars.Append((char)charCode);
    }

    public void Clear()
    {
        var self = this;
        self._chars.Length = 0;
    }

    public int PeekLast()
    {
        var self = this;
        return (self._chars.Length > 0)
            ? self._chars[Math.Max(0, self._chars.Length - 1)]
            : -1;
    }

    public int Pop()
    {
        int res = PeekLast();
        if (res == -1) return res;
        int stringBuilderLength = _chars.Length;
        _chars.Length = stringBuilderLength - 1;
        return res;
    }

    public override string ToString()
    {
        var self = this;
        // An empty buffer yields null rather than an empty string.
        return (self._chars.Length > 0)
            ? self._chars.ToString()
            : null;
    }
}
