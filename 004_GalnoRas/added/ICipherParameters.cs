/// <summary>
/// Marks the key and parameter objects handed to cipher, signer and generator Init calls.
/// </summary>
internal interface ICipherParameters
{
}
