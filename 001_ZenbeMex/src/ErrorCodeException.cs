/*
 * Exception that carries an integer code, -1 when none is given. The code survives serialization
 * because GetObjectData stores it and the serialization constructor reads it back under the same
 * looked-up key, so both lookups must stay identical.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
internal sealed class ErrorCodeException : dzd {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected readonly int errorCode;
    /// <summary>
    /// A message-only construction records -1 as the code.
    /// </summary>
    public ErrorCodeException(string message) : this(message, -1) {
    }
    public ErrorCodeException(string message, int code) : base(message) {
        errorCode = code;
    }
    protected ErrorCodeException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
        errorCode = info.GetInt32(StringTable2.Lookup(-2077850403));
    }
    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
        base.GetObjectData(info, context);
        info.AddValue(StringTable2.Lookup(-2077850403), errorCode);
    }
    public int GetErrorCode() {
        return errorCode;
    }
}
