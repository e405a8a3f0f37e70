/// <summary>
/// Codec contract that reads metadata as PaperSettings, saves a frame from options and an int,
/// reads and writes layers under rasterization settings, creates frames, and toggles a compressed
/// flag.
/// </summary>
[TagAttribute]
internal interface IImageCodec
{
    PaperSettings GetMetadata();

    void SaveFrame(SelneNo.ImageOptionsBase p0,int p1);
        System.Collections.Generic.List<ScaleLabel> ReadLayers(VectorRasterizationSettings p0);

    void WriteLayer(VectorRasterizationSettings p0);

    PointD3 CreateFrame(int p0,SelneNo.ImageOptionsBase p1);

    bool IsCompressed();

    void SetCompressed(bool p0);
}
