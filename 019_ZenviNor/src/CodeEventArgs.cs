/*
 * Event data that carries one short code, set by the constructor and read back through GetCode.
 */
using System;

[StringValue]
internal sealed class CodeEventArgs : EventArgs
{
    private short code;
    
    public CodeEventArgs(short a)
    {
        SetCode(a);
    }
    
    public short GetCode()
    {
        return code;
    }
    
    private void SetCode(short a)
    {
        code = a;
    }
}
