/*
 * Sizes and writes TrueType-style glyph records for every glyph in a model. GetByteCount has to
 * run first. For each simple glyph it run-length encodes the point flags and coordinate deltas
 * into an EncoderState2, records the unpadded size as Width and the size rounded up to 4 bytes as
 * Height, and stores the state array and the total in Values. Write then fetches that state array
 * from model.hyg() under this table's key. For each glyph it writes a header and either composite
 * components or contour data, then pads the record to a 4-byte boundary using the stored Width.
 */
using System;
using System.Collections.Generic;

internal sealed class GlyphTableWriter : Field2 {
    public GlyphTableWriter(uint checksum, uint offset, uint length) : base(ResourceStrings.GetString(-1405731807), checksum, offset, length) {
    }

    /// <summary>
    /// A null dictionary is replaced with an empty one so GetByteCount can always add its entries.
    /// </summary>
    public GlyphTableWriter(Dictionary<string, object> values) : base(ResourceStrings.GetString(-1405731807)) {
        this.Values = values;
        if (this.Values == null) {
            this.Values = new Dictionary<string, object>();
        }
    }

    public override void Write(ByteBufferWriter writer, FileModel model) {
        for (int glyphIndex = 0; glyphIndex < model.hyh().Length; glyphIndex++) {
            FieldEntry glyph = model.hyh()[glyphIndex];
            // Simple glyphs with no contours produce no bytes here; GetSimpleSize gives them size
            // 0, so the computed sizes and the written data stay in step.
            if (glyph.knw() == false && glyph.d().Count == 0) {
                continue;
            }

            // The contour count field holds -1 for a composite glyph and the number of contours
            // otherwise; four further shorts taken from the glyph follow it.
            writer.d(glyph.knw() == true ? (short)-1 : (short)glyph.d().Count);
            writer.d((short)glyph.knu());
            writer.d((short)glyph.c());
            writer.d((short)glyph.v());
            writer.d((short)glyph.t());
            // The state array is indexed by glyph position, so it must hold one entry per glyph in
            // the order GetByteCount walked them.
            EncoderState2[] states = (EncoderState2[])model.hyg()[ResourceStrings.GetString(-1405731807)][ResourceStrings.GetString(-1405747052)];
            if (glyph.knw()) {
                for (int i = 0; i < glyph.kns().Count; i++) {
                    CompositeComponent component = glyph.kns()[i];
                    GlyphFlags flags = GlyphFlags.ArgsAreXyValues | GlyphFlags.RoundXyToGrid;
                    // Every component but the last carries MoreComponents, which tells a reader
                    // that another component follows.
                    if (i < glyph.kns().Count - 1) {
                        flags |= GlyphFlags.MoreComponents;
                    }

                    GlyphBox box = component.jah();
                    byte scaleX = box.d();
                    byte argument1 = box.n();
                    byte scale01 = box.v();
                    byte argument2 = box.B();
                    byte scale10 = box.c();
                    byte scaleY = box.t();
                    // The arguments are bytes, so in practice only a value above 127 switches both
                    // of them to 16-bit words; for example, arguments 10 and 200 are written as
                    // two shorts, four bytes in all.
                    if (argument1 < 0 || argument1 > 127 || argument2 < 0 || argument2 > 127) {
                        flags |= GlyphFlags.ArgsAreWords;
                    }

                    // Any cross term forces the full 2x2 matrix. Otherwise a uniform scale writes
                    // one value and unequal scales write two, and a scale of exactly 1 on both
                    // axes writes none.
                    if (scale01 != 0 || scale10 != 0) {
                        flags |= GlyphFlags.WeHaveATwoByTwo;
                    } else if (scaleX != 1 || scaleY != 1) {
                        flags |= scaleX == scaleY ? GlyphFlags.WeHaveAScale : GlyphFlags.WeHaveAnXAndYScale;
                    }

                    writer.d((ushort)flags);
                    writer.d((ushort)component.d());
                    if ((flags & GlyphFlags.ArgsAreWords) != 0) {
                        writer.d((short)argument1);
                        writer.d((short)argument2);
                    } else {
                        writer.d((byte)argument1);
                        writer.d((byte)argument2);
                    }

                    if ((flags & GlyphFlags.WeHaveAScale) != 0) {
                        // Scale values are written as 2.14 fixed point, so a factor of 1 becomes
                        // 16384.
                        writer.d((short)Math.Round(scaleX * 16384m));
                    } else if ((flags & GlyphFlags.WeHaveAnXAndYScale) != 0) {
                        writer.d((short)Math.Round(scaleX * 16384m));
                        writer.d((short)Math.Round(scaleY * 16384m));
                    } else if ((flags & GlyphFlags.WeHaveATwoByTwo) != 0) {
                        writer.d((short)Math.Round(scaleX * 16384m));
                        writer.d((short)Math.Round(scale01 * 16384m));
                        writer.d((short)Math.Round(scale10 * 16384m));
                        writer.d((short)Math.Round(scaleY * 16384m));
                    }
                }
            } else {
                // Contour end points are cumulative last-point indices: starting at -1, contours
                // of 4 and 3 points give 3 and 6.
                int endPoint = -1;
                foreach (Contour contour in glyph.d()) {
                    endPoint += contour.d();
                    writer.d((ushort)endPoint);
                }

                // A zero-length instruction block follows the end points; GetSimpleSize counts
                // these two bytes in its fixed 12.
                writer.d((ushort)0);
                PointFlags[] pointFlags = states[glyphIndex].GetBlocks();
                for (int i = 0; i < pointFlags.Length; i++) {
                    writer.d((byte)pointFlags[i]);
                }

                double[] xValues = states[glyphIndex].GetCoefficients();
                for (int i = 0; i < xValues.Length; i++) {
                    // The byte-or-short choice matches GetSimpleSize. Short-vector deltas were
                    // stored by EncodeOutline as absolute values from 0 to 255 and take one byte;
                    // any other value keeps its sign and takes two bytes.
                    if (0 <= xValues[i] && xValues[i] <= 255) {
                        writer.d((byte)xValues[i]);
                    } else {
                        writer.d((short)xValues[i]);
                    }
                }

                double[] yValues = states[glyphIndex].GetQuantTable();
                for (int i = 0; i < yValues.Length; i++) {
                    if (0 <= yValues[i] && yValues[i] <= 255) {
                        writer.d((byte)yValues[i]);
                    } else {
                        writer.d((short)yValues[i]);
                    }
                }
            }

            // Width holds the unpadded record size, so a 13-byte glyph gets 3 padding bytes to
            // reach 16, matching the Height added to the total.
            int glyphSize = states[glyphIndex].Width();
            if (glyphSize % 4 != 0) {
                writer.WritePadding((uint)(4 - glyphSize % 4));
            }
        }
    }

    public override uint GetByteCount(FileModel model) {
        List<EncoderState2> states = new List<EncoderState2>();
        uint total = 0;
        int paddedSize;
        foreach (FieldEntry glyph in model.hyh()) {
            EncoderState2 state = new EncoderState2();
            if (glyph.knw() == false) {
                state = this.EncodeOutline(glyph, state);
            }

            int size = glyph.knw() == true ? this.GetCompositeSize(glyph) : this.GetSimpleSize(glyph, state);
            paddedSize = size;
            if (paddedSize % 4 != 0) {
                paddedSize = paddedSize + (4 - paddedSize % 4);
            }

            state.Width(size);
            state.Height(paddedSize);
            states.Add(state);
            total += (uint)paddedSize;
        }

        // Dictionary.Add throws on a key that already exists, so a second call on the same
        // instance fails here.
        this.Values.Add(ResourceStrings.GetString(-1405747052), states.ToArray());
        this.Values.Add(ResourceStrings.GetString(-1405747048), total);
        // Writes 1 into another table's entry in the model when the padded total exceeds 65536
        // bytes, and 0 otherwise.
        model.hyg()[ResourceStrings.GetString(-1405738164)][ResourceStrings.GetString(-1405747032)] = (short)(total > 65536 ? 1 : 0);
        return total;
    }

    /// <summary>
    /// Builds the encoded outline in two passes. The first turns every point into a delta from the
    /// previous point across all contours, with the first point staying absolute. The second
    /// chooses flags per point and folds runs of equal flags. The results are stored in the state's
    /// blocks, coefficients and quant table as flags, x values and y values.
    /// </summary>
    private EncoderState2 EncodeOutline(FieldEntry glyph, EncoderState2 state) {
        if (glyph.d().Count == 0) {
            return state;
        }

        List<PointFlags> pointFlags = new List<PointFlags>();
        List<double> xDeltas = new List<double>();
        List<double> yDeltas = new List<double>();
        ContourPoint previous = null;
        bool first = true;
        List<Contour> contours = glyph.d();
        for (int c = 0; c < contours.Count; c++) {
            Contour contour = contours[c];
            for (int p = 0; p < contour.lqy().Count; p++) {
                ContourPoint point = contour.lqy()[p];
                if (first) {
                    xDeltas.Add(point.lkq());
                    yDeltas.Add(point.v());
                    first = false;
                } else {
                    // Rounding to 5 places makes near-equal coordinates give a delta of exactly 0,
                    // so they can use the same-value form below.
                    xDeltas.Add(Math.Round(point.lkq() - previous.lkq(), 5));
                    yDeltas.Add(Math.Round(point.v() - previous.v(), 5));
                }

                pointFlags.Add(point.lkp() == true ? PointFlags.OnCurve : default(PointFlags));
                previous = point;
            }
        }

        List<PointFlags> encodedFlags = new List<PointFlags>();
        List<double> xValues = new List<double>();
        List<double> yValues = new List<double>();
        PointFlags lastFlags = default(PointFlags);
        int repeatIndex = -1;
        for (int i = 0; i < pointFlags.Count; i++) {
            PointFlags flags = pointFlags[i];
            double dx = xDeltas[i];
            double dy = yDeltas[i];
            if (i == 0) {
                if (-255 <= dx && dx <= 255) {
                    flags |= PointFlags.XShortVector;
                    if (dx >= 0) {
                        flags |= PointFlags.XIsSameOrPositive;
                    }

                    dx = Math.Abs(dx);
                }

                if (-255 <= dy && dy <= 255) {
                    flags |= PointFlags.YShortVector;
                    if (dy >= 0) {
                        flags |= PointFlags.YIsSameOrPositive;
                    }

                    dy = Math.Abs(dy);
                }

                lastFlags = flags;
                encodedFlags.Add(flags);
                xValues.Add(dx);
                yValues.Add(dy);
            } else {
                // A zero delta sets only the same-or-positive bit and stores no value, which is
                // why the x and y arrays can be shorter than the flag list.
                if (dx == 0) {
                    flags |= PointFlags.XIsSameOrPositive;
                } else {
                    // Deltas from -255 to 255 get the short bit, carry their sign in the positive
                    // bit, and are stored as absolute values; larger ones keep their sign for a
                    // two-byte write.
                    if (-255 <= dx && dx <= 255) {
                        flags |= PointFlags.XShortVector;
                        if (dx > 0) {
                            flags |= PointFlags.XIsSameOrPositive;
                        }

                        dx = Math.Abs(dx);
                    }

                    xValues.Add(dx);
                }

                if (dy == 0) {
                    flags |= PointFlags.YIsSameOrPositive;
                } else {
                    if (-255 <= dy && dy <= 255) {
                        flags |= PointFlags.YShortVector;
                        if (dy > 0) {
                            flags |= PointFlags.YIsSameOrPositive;
                        }

                        dy = Math.Abs(dy);
                    }

                    yValues.Add(dy);
                }

                // Runs are compared against the unmarked flags of the run's first point. For flags
                // A, A, A the list becomes A with Repeat followed by a count of 2, and each
                // further match increments that count.
                if (flags == lastFlags) {
                    if (-1 == repeatIndex) {
                        repeatIndex = encodedFlags.Count - 1;
                        encodedFlags[repeatIndex] |= PointFlags.Repeat;
                        encodedFlags.Add((PointFlags)1);
                    } else {
                        encodedFlags[repeatIndex + 1]++;
                    }
                } else {
                    repeatIndex = -1;
                    lastFlags = flags;
                    encodedFlags.Add(flags);
                }
            }
        }

        state.SetBlocks(encodedFlags.ToArray());
        state.SetCoefficients(xValues.ToArray());
        state.SetQuantTable(yValues.ToArray());
        return state;
    }

    private int GetSimpleSize(FieldEntry glyph, EncoderState2 state) {
        if (glyph.d().Count == 0) {
            return 0;
        }

        // The fixed 12 bytes cover the 10-byte header and the 2-byte instruction length. To that
        // come 2 bytes per contour end point and one byte per encoded flag entry, repeat counts
        // included.
        int size = 12 + glyph.d().Count * 2 + state.GetBlocks().Length;
        foreach (double value in state.GetCoefficients()) {
            size += 0 <= value && value <= 255 ? 1 : 2;
        }

        foreach (double value in state.GetQuantTable()) {
            size += 0 <= value && value <= 255 ? 1 : 2;
        }

        return size;
    }

    private int GetCompositeSize(FieldEntry glyph) {
        // Starts with 10 bytes of header. Each component then adds 4 bytes for its flags and
        // component.d(), 2 or 4 for the arguments, and 0, 2, 4 or 8 for the scale, using the same
        // tests as Write.
        int size = 10;
        GlyphBox box = null;
        foreach (CompositeComponent component in glyph.kns()) {
            box = component.jah();
            size += 4;
            if (box.n() < 0 || box.n() > 127 || box.B() < 0 || box.B() > 127) {
                size += 4;
            } else {
                size += 2;
            }

            if (box.v() != 0 || box.c() != 0) {
                size += 8;
            } else if (box.d() != 1 || box.t() != 1) {
                size += box.d() == box.t() ? 2 : 4;
            }
        }

        return size;
    }
}
