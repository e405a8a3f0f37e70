/// <summary>
/// Zero means no error; 1286 and 32817 each carry several names, so Enum.ToString may return any of
/// those aliases.
/// </summary>
internal enum ErrorCode5
{
    ErrorNone = 0,
    ErrorCode1280 = 1280,
    ErrorCode1281 = 1281,
    ErrorCode1282 = 1282,
    ErrorCode1285 = 1285,
    ErrorCode1286 = 1286,
    ErrorCode1286Alt = 1286,
    ErrorCode1286Alt2 = 1286,
    ErrorCode1287 = 1287,
    ErrorCode32817 = 32817,
    ErrorCode32817Alt = 32817,
    ErrorCode32869 = 32869,
}
