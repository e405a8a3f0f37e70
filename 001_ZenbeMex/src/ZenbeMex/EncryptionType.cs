/*
 * Checks a container's encryption descriptor against the type fixed at construction, then returns
 * a session that pairs the supplied decryptor with the container's key block; changing the key
 * throws NotSupportedException.
 */
using System;
using System.IO;

namespace ZenbeMex
{ internal sealed class DecryptorKeyProvider : lFB
{
    private readonly int m_encryptionType;
    private readonly IFB m_decryption;

    public DecryptorKeyProvider(int encryptionType, IFB decryption)
    {
        if (!VFt.a(encryptionType))
            throw new ArgumentException(YFP.O(-744899867));
        if (decryption == null)
            throw new ArgumentNullException(YFP.O(-744900142));

        m_encryptionType = encryptionType;
        m_decryption = decryption;
    }

    public UFz lFBiFd(IFn container)
    {
        sFj encryption = container.c();
        // A missing descriptor, or one whose AFj.t value differs from the stored type, throws, and
        // the message includes that descriptor.
        if (encryption == null || AFj.t(encryption) != m_encryptionType)
            throw new InvalidOperationException(YFP.O(-744901315) + encryption);

        return new DecryptorSession(m_decryption, container.t());
    }

    public bool lFBiFv(IFn container, byte[] newKey)
    {
        throw new NotSupportedException();
    }

    private sealed class DecryptorSession : UFz
    {
        private readonly IFB m_decryptor;
        private readonly byte[] m_keyBlock;

        internal DecryptorSession(IFB decryptor, byte[] keyBlock)
        {
            this.m_decryptor = decryptor;
            this.m_keyBlock = keyBlock;
        }

        public Stream UFziFd()
        {
            return m_decryptor.IFBiFd();
        }

        /// <summary>
        /// Passes the key block captured when the session was created to the decryptor and returns
        /// its result.
        /// </summary>
        public bool UFziFv()
        {
            return m_decryptor.IFBiFv(m_keyBlock);
        }
    }
}}
