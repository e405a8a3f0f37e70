/*
 * Builds ascent, descent, leading and height values for a font, choosing the source by font kind.
 * Type1 fonts take them from a PropertySink built over the font, while TTF and CFF fonts are
 * parsed from the font's table directory. Any other kind returns an object with all four values at
 * zero. Only Create makes instances and the setters are private, so the values are fixed once
 * Create returns.
 */
using System;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace Aspose.Drawing
{
    internal sealed class FontMetrics
    {
        private int ascent;
        private int descent;
        private int leading;
        private int height;

        private FontMetrics()
        {
        }

        public int GetAscent()
        {
            return ascent;
        }

        private void SetAscent(int value)
        {
            ascent = value;
        }

        public int GetDescent()
        {
            return descent;
        }

        private void SetDescent(int value)
        {
            descent = value;
        }

        public int GetLeading()
        {
            return leading;
        }

        private void SetLeading(int value)
        {
            leading = value;
        }

        public int GetHeight()
        {
            return height;
        }

        private void SetHeight(int value)
        {
            height = value;
        }

        public static FontMetrics Create(Ac font)
        {
            FontMetrics metrics = new FontMetrics();
            switch (font.iac())
            {
                case ic.Type1:
                    ReadType1(font, metrics);
                    break;
                case ic.TTF:
                case ic.CFF:
                    ReadTrueType(font, metrics);
                    break;
            }

            return metrics;
        }

        private static void ReadTrueType(Ac font, FontMetrics metrics)
        {
            using (DataReader reader = new DataReader(font.iad().kfp()))
            {
                reader.d(font.iad().kfq());
                RecordInfo2 info = RecordInfo2.lji();
                info.d(new s7(reader.ihg(), reader.ihl(), reader.ihl(), reader.ihl(), reader.ihl()));
                Yc table = null;
                short ascender = 0;
                short descender = 0;
                short lineGap = 0;
                // Each directory entry is a four-character tag followed by three uint values; the
                // second is used as the table offset and the third as its length. Each match saves
                // and restores the reader position, so the next entry is still read from the
                // directory.
                for (int tableIndex = 0; tableIndex < info.ljj().nee(); tableIndex++)
                {
                    string tag = reader.ihm(4);
                    reader.ihg();
                    uint offset = reader.ihg();
                    uint length = reader.ihg();
                    if (string.Compare(tag, FourCC.c, true) == 0)
                    {
                        long position = reader.d();
                        // The value 18 bytes into this table is stored as the ascent.
                        reader.d((long) (offset + 18));
                        metrics.SetAscent((int) reader.ihl());
                        reader.d(position);
                    }

                    if (string.Compare(tag, FourCC.t, true) == 0)
                    {
                        long position = reader.d();
                        // Skips 4 bytes into this table, then reads three consecutive shorts as
                        // ascender, descender and line gap.
                        reader.d((long) (offset + 4));
                        ascender = reader.ihd();
                        descender = reader.ihd();
                        lineGap = reader.ihd();
                        reader.d(position);
                    }

                    if (string.Compare(tag, FourCC.m, true) == 0)
                    {
                        long position = reader.d();
                        reader.d((long) offset);
                        table = new Yc(reader.d((int) length));
                        reader.d(position);
                    }
                }

                // Height is ascender plus the magnitude of descender plus line gap; for example,
                // 800, -200 and 90 give 1090. When the matching table is absent all three stay 0.
                metrics.SetHeight(ascender + Math.Abs(descender) + lineGap);
                if (table != null)
                {
                    // koz() decides whether descent and leading come from N and Y or from kpm and
                    // kpn. Leading is made non-negative with Math.Abs, but descent is not.
                    metrics.SetDescent((int) (table.koz() ? table.N() : (short) table.kpm()));
                    metrics.SetLeading((int) Math.Abs(table.koz() ? table.Y() : (short) table.kpn()));
                }
            }
        }

        private static void ReadType1(Ac font, FontMetrics metrics)
        {
            PropertySink sink = new PropertySink(new Cache2(new IDocument(font.c(), font.iac(), font.iad())));
            metrics.SetDescent((int) ((ColorTransformBase) sink).BaseScale());
            metrics.SetLeading((int) sink.MaxScale());
            metrics.SetHeight((int) sink.Offset());
            // Ascent is the sum of BaseScale and MaxScale, the same two values stored as descent
            // and leading.
            metrics.SetAscent((int) (((ColorTransformBase) sink).BaseScale() + sink.MaxScale()));
        }
    }
}
