/// <summary>
/// Computes an Adler-32 checksum incrementally: Update folds buffer bytes into a previous value
/// whose low 16 bits hold the byte sum and whose high 16 bits hold the running sum of those sums.
/// </summary>
internal sealed class Adler32Calculator
{
    public Adler32Calculator()
    {
    }

    internal long Update(long adler, byte[] buffer, int offset, int length)
    {
        if (buffer == null)
        {
            // A null buffer yields 1, the Adler-32 starting value, whatever adler was passed in.
            return 1L;
        }
        long low = adler & 65535L;
        long high = adler >> 16 & 65535L;

        while (length > 0)
        {
            const int adler32NMAX = 5552;

            // 5552 is the most bytes that can be summed before the sums could exceed 32 bits, so
            // both sums are reduced modulo 65521 after each chunk rather than after every byte.
            int chunk = length < adler32NMAX ? length : adler32NMAX;
            length -= chunk;
            while (chunk > 0)
            {
                low += buffer[offset++] & 255;
                high += low;
                chunk--;
            }
            low %= 65521L;
            high %= 65521L;
        }
        return high << 16 | low;
    }
}
