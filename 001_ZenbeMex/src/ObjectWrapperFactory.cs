/*
 * Builds an lwx for an image index from a source: null gives an AlgorithmPair with no xkn, and an
 * hsq is wrapped as a BinaryValue of its bure() result. Any other type throws bkp, as does a
 * failure while wrapping, which becomes the inner exception.
 */
using System;

internal sealed class ObjectWrapperFactory
{
    public lwx CreateWrapper(int imageIndex, object fileName)
    {
        if (fileName == null)
        {
            return new lwx(new AlgorithmPair(new mpi(imageIndex), (xkn)null));
        }

        if (fileName is hsq fb)
        {
            Asn1Factory imagePath;
            try
            {
                imagePath = new BinaryValue(fb.bure());
            }
            catch (Exception ex)
            {
                throw new bkp(StringTable.cgza(1246132252), ex);
            }

            xkn imageFont = new xkn(cdr.aots, imagePath);
            return new lwx(new AlgorithmPair(new mpi(imageIndex), imageFont));
        }

        throw new bkp(StringTable.cgza(1246134265));
    }
}
