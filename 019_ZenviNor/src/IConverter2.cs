/// <summary>
/// Creates a resampler for a given resampling filter.
/// </summary>
internal interface IConverter2 {

	ResamplerBase3 CreateResampler(ResamplingFilter2 filter);
}
