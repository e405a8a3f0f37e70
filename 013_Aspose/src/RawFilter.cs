/// <summary>
/// Passes data through unchanged.
/// </summary>
internal sealed class RawFilter : pl, Fl {
    public RawFilter(TiffDirectory rule) : base(rule) { }

    public byte[] Transform(byte[] d) => d;

    // возвращает длину одного пикселя
    public int BlockSize => 1 + this.b + 2;

    // возвращает длину всех данных для файла
    public long EncodedLength => this.c * this.t * BlockSize;
}
