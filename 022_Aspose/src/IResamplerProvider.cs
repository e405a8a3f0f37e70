/// <summary>
/// Creates an IPixelProcessor for a given ResamplingMode value.
/// </summary>
internal interface IResamplerProvider
{
    IPixelProcessor CreateProcessor(ResamplingMode mode);
}
