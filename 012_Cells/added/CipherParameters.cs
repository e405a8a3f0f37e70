// The common type of the parameters a cipher, signer or key generator is initialised with (keys, IVs, salts); it has
// no members of its own.
internal interface CipherParameters
{
}
