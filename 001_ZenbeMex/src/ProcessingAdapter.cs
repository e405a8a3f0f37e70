/// <summary>
/// Forwards block transforms to a cipher engine.
/// </summary>
internal sealed class ProcessingAdapter : IBlockTransform2
{
    private readonly CipherEngine engine;
    internal ProcessingAdapter(CipherEngine cipherEngine)
    {
        engine = cipherEngine;
    }

    public BigNumber2 Process(BigNumber2 input)
    {
        BigNumber2 result;
        try
        {
            result = engine.Process(input);
        }
        catch (ReaderException exception)
        {
            // Only this single-argument path turns ReaderException into ErrorCodeException with
            // code 47; ProcessData passes engine exceptions through unchanged.
            throw new ErrorCodeException((short)47, exception);
        }
        return result;
    }

    public BigNumber2 ProcessData(byte[] first, byte[] second, byte[] third)
    {
        return engine.Process(first, second, third);
    }
}
