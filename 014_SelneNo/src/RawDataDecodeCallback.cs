/// <summary>
/// Declares a callback that receives the processing state, the raw data and a DNG document by
/// reference, so it can replace any of them.
/// </summary>
internal delegate void RawDataDecodeCallback(ref ProcessingState state, ref SelneNo.FileFormats.Dng.Decoder.RawData rawData, ref DngDocument document);
