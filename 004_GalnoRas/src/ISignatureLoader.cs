/*
 * Loads an untyped object from a path using signature settings.
 */
using GalnoRas.Signature;

internal interface ISignatureLoader
{
    object Load(SignatureSettings settings, string path);
}
