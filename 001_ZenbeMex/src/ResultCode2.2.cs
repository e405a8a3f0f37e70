/// <summary>
/// Zero means success; 1286 has three names and 32817 two, aliases compare equal, and Enum.ToString
/// may return any of them.
/// </summary>
internal enum ResultCode2
{
    ResultOk = 0,
    ResultCode1280 = 1280,
    ResultCode1281 = 1281,
    ResultCode1282 = 1282,
    ResultCode1283 = 1283,
    ResultCode1284 = 1284,
    ResultCode1285 = 1285,
    ResultCode1286 = 1286,
    ResultCode1286Alt = 1286,
    ResultCode1286Alt2 = 1286,
    ResultCode1287 = 1287,
    ResultCode32817 = 32817,
    ResultCode32817Alt = 32817,
    ResultCode32869 = 32869,
}
