/// <summary>
/// Classifies a stream as one of three EWa results by reading storage and a header from it.
/// Exceptions while building either are swallowed and give HNo1Rs, as does storage that fails its
/// i() check.
/// </summary>
internal static class DWa
{
    /// <summary>
    /// Returns file format of the specified file.
    /// </summary>
    internal static EWa a(System.IO.Stream stream)
    {
        zWa reader = new zWa(stream);

        KWa storage = TryCreateStorage(reader);
        if (storage == null || !storage.i())
        {
            return EWa.HNo1Rs;
        }
        FWa header = TryReadHeader(reader, storage);
        if (header == null)
        {
            return EWa.HNo1Rs;
        }

        if (header.w() == 8)
        {
            return EWa.PfB1Rs;
        }
        // PfB1Rs is chosen when the header value equals 8, when the t() entry passes both storage
        // checks, or when h() gives something other than -1. Only after all of these fail does a
        // value below 8 give KhB1Rs.
        int entry = header.t();
        if (storage.f(entry)
            && storage.g(reader, entry))
        {
            return EWa.PfB1Rs;
        }
        if (storage.h(reader) != -1)
        {
            return EWa.PfB1Rs;
        }
        if (header.w() < 8)
        {
            return EWa.KhB1Rs;
        }

        return EWa.HNo1Rs;
    }

    private static KWa TryCreateStorage(zWa reader)
    {
        try
        {
            return new KWa(reader);
        }
        catch (System.Exception)
        {
            return null;
        }
    }

    private static FWa TryReadHeader(zWa reader, KWa storage)
    {
        try
        {
            storage.e(reader, 0);
            return new FWa(reader, 0);
        }
        catch (System.Exception)
        {
            return null;
        }
    }
}
