/*
 * Null-object text buffer: appends and prepends are discarded, length is zero and Contains is
 * false, and GetBuilder hands out a new empty StringBuilder on each call, so text written to it is
 * lost.
 */
using System.Text;

using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class EmptyTextWriter : ITextBuffer
{
public EmptyTextWriter()
{
}
public void Append(string text)
{
}

public bool Contains(string text)
{
return false;
}

public void Prepend(string text)
{
}

[System.Runtime.CompilerServices.SpecialName]
public int GetLength()
{
return 0;
}

[System.Runtime.CompilerServices.SpecialName]
public string GetText()
{
return StringTable2.Lookup(-2077843443);
}

[System.Runtime.CompilerServices.SpecialName]
public StringBuilder GetBuilder()
{
return new StringBuilder();
}
}
