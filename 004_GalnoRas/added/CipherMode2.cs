/// <summary>
/// Public-key algorithm of an OpenPGP key or signature packet, numbered as the packets store it.
/// </summary>
internal enum CipherMode2 : byte
{
    RsaGeneral = 1,

    RsaEncrypt = 2,

    RsaSign = 3,

    ElGamalEncrypt = 16,

    Dsa = 17,

    ElGamalGeneral = 20
}
