/*
 * Packs interleaved pixel bytes into fixed-size blocks of ghc by ghd pixels. Each block holds the
 * first byte of each in-bounds pixel, then the block averages of bytes 1 and 2, then one plane per
 * extra channel. BlockSize and EncodedLength report the resulting sizes.
 */
using System;

internal sealed class ChromaSubsampling : pl, Fl {
    public ChromaSubsampling(TiffDirectory tif) : base(tif) { }

    public ChromaSubsampling(TiffDirectory tif, int v, int c) : base(tif, v, c) { }

    public byte[] Downsample(byte[] d) {
        int g;

        // Each input pixel spans 3 + b bytes: byte 0, the two averaged bytes, then b extra channel
        // bytes.
        int ji = 3 + this.b;
        int w = this.c * this.t;
        int h = this.c;

        int wi = ghc * ghd;                   // размер тайла

        if (d == null)
            throw new ArgumentNullException(ResourceDecoder.GetString(-1300556273));

        if (d.Length < w * ji)
            throw new TiffException(string.Format(ResourceDecoder.GetString(-1300555830), d.Length, w * ji));

        int z = 0;
        byte[] outData = new byte[BlockSize * this.n * this.B];

        for(int r = 0; r < this.B; r++){
            for (int i = 0; i < this.n; i++){
                int red = 0, green = 0, ndx = 0;

                for (int y = 0; y < ghd; y++)
                for (int x = 0; x < ghc; x++){
                    int pixX = ghc * i + x;
                    int pixY = ghd * r + y;

                    if (pixY >= this.t || pixX >= this.c)
                        continue;

                    // ndx counts in-bounds pixels downward, so -ndx is the divisor below; a 2x2
                    // block lying fully inside the image ends at -4.
                    ndx--;
                    int k = (pixY * h + pixX) * ji;
                    red += d[k + 1];
                    green += d[k + 2];
                }

                byte avRed = (byte) (red / -ndx);
                byte avGreen = (byte) (green / -ndx);

                // записываем данные
                for (int y = 0; y < ghd; y++)
                for (int x = 0; x < ghc; x++){
                    int pixX = ghc * i + x;
                    int pixY = ghd * r + y;
                    int k = (pixY * h + pixX) * ji;

                    // Positions outside the image still advance z and leave a zero byte, so every
                    // block keeps its fixed layout.
                    if (pixY >= this.t || pixX >= this.c) {
                        z++;
                        continue;
                    }

                    // индекс
                    outData[z] = d[k];

                    // Channel g is placed past the wi first bytes, the two averages and g earlier
                    // planes; with wi = 4, position 1 of channel 0 lands at block offset 1 + 4 + 2
                    // = 7.
                    for (g = 0; g < this.b; g++)
                        outData[z + (g + 1) * wi + 2] = d[k + 3 + g];

                    z++;
                }

                outData[z++] = avRed;
                outData[z++] = avGreen;
                // доп каналы для тайла
                z += this.b * wi;

            }
        }

        return outData;
    }

    /// <summary>
    /// A 2x2 block with b = 1 takes 4 * (1 + 1) + 2 = 10 bytes.
    /// </summary>
    public int BlockSize => ghc * ghd * (1 + this.b) + 2;

    // возвращает длину всех данных для файла
    public long EncodedLength => this.n * this.B * BlockSize;
}
