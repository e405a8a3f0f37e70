/*
 * Adds char writes to a growable buffer: appending one char or an object's ToString text after
 * EnsureCapacity, copying in a StringBuilder, and testing the last written char for whitespace.
 */
using System.Text;

internal sealed class CharBuffer : BufferBase<CharBuffer, char[]>
{
    public bool EndsWithWhitespace(){return GetLength()>0&&char.IsWhiteSpace(GetArray()[GetLength()-1]);}
    /// <summary>
    /// Copies to index 0 and sets the length to the given length, which can differ from
    /// builder.Length.
    /// </summary>
    public CharBuffer Write(int length,StringBuilder builder){SetLength(length);builder.CopyTo(0,GetArray(),0,builder.Length);return this;}
    public override CharBuffer Write(object value){var text=value.ToString();int count=text.Length;EnsureCapacity(count);text.CopyTo(0,GetArray(),GetLength(),count);SetLength(GetLength()+count);return this;}
    public CharBuffer Write(char value){EnsureCapacity(1);char[] buffer=GetArray();int position=GetLength();SetLength(position+1);buffer[position]=value;return this;}
}
