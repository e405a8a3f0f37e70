/*
 * Keeps one password record: either Password with Hash, Salt and SpinCount, all handed to
 * HashVerifier.bxfx, or only Hash, checked as a 20-byte cipher result or as a 16-bit legacy value.
 * SetLegacyHash switches to the second form by clearing Password and Salt.
 */
using System;
using System.Text;

internal sealed class PasswordVerifier2
{
    internal string Password;
    internal byte[] Hash;
    internal byte[] Salt;
    internal int SpinCount = 100000;

    public PasswordVerifier2()
    {
    }

    internal bool HasPassword()
    {
        if (!string.IsNullOrEmpty(this.Password))
            return true;
        // A Hash whose first two bytes are zero counts as no password; Hash must hold at least two
        // bytes.
        if (this.Hash == null)
            return false;
        return BitConverter.ToUInt16(this.Hash, 0) != 0;
    }

    internal int GetLegacyHash()
    {
        // Any non-null Password, even an empty one, makes the legacy value 0.
        if (this.Password != null)
            return 0;
        if (this.Hash != null)
            return BitConverter.ToUInt16(this.Hash, 0);
        return 0;
    }

    internal void SetLegacyHash(int value)
    {
        this.Hash = BitConverter.GetBytes((ushort)value);
        this.Password = null;
        this.Salt = null;
    }

    internal void CopyFrom(PasswordVerifier2 other)
    {
        this.Password = other.Password;
        // The Hash and Salt arrays are shared with other, not copied.
        this.Hash = other.Hash;
        this.Salt = other.Salt;
        this.SpinCount = other.SpinCount;
    }

    internal bool VerifyPassword(string password)
    {
        if (this.Password == null)
        {
            int legacyHash = this.GetLegacyHash();
            // Null or empty input matches only when no legacy value is set.
            if (password == null || password == string.Empty)
                return legacyHash == 0;
            if (this.Hash != null && this.Hash.Length == 20)
            {
                try
                {
                    CipherAdapter cipher = new CipherAdapter(StringPool.Lookup(-187695750));
                    byte[] computed = cipher.Transform(Encoding.Unicode.GetBytes(password));
                    if (computed == null || computed.Length != this.Hash.Length)
                        return false;
                    for (int i = 0; i < computed.Length; i++)
                    {
                        if (computed[i] != this.Hash[i])
                            return false;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
                return true;
            }
            if (legacyHash == (ushort)LegacyHasher.bqzr(password))
                return true;
            return false;
        }
        return HashVerifier.bxfx(password, this.Password, this.Hash, this.Salt, this.SpinCount);
    }
}
