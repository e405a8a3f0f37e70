// An enum of the library; its members are the ones its files use.
internal enum Digest
{
    SHA1,
    SHA256,
    SHA512,
    MD5
}
