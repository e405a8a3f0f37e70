/// <summary>
/// Builds GDI+ outlines for shapes and converts a few supporting values. ArcShapeGeometry turns its
/// first adjustment into a signed shift and asks GetArrowGaps how much room the head and tail
/// arrows need. It then picks one pair of AddArc calls from the shape's orientation, the booleans
/// rmt() and rmu(), and the range the shift falls in. PathSegmentData replays a command list
/// against a flat operand array, scaling each resolved value into a target rectangle. The remaining
/// classes wrap objects as DER-encodable references, fix a record's body bytes, and percent-escape,
/// unescape, prefix or strip path strings.
/// </summary>
internal sealed class ArcShapeGeometry : ShapeBase2 {
    internal override System.Drawing.Drawing2D.GraphicsPath GetGeometryPath(System.Drawing.RectangleF a) {
        float shift = 0f;
        if (birh.rkv != null) {
            // The adjustment is offset by 10800 and scaled by the longer side over 21600. For
            // example, width 200, height 100 and an adjustment of 16200 give 200 * 5400 / 21600 =
            // 50, while an adjustment of 10800 gives 0.
            shift = (a.Width > a.Height ? a.Width : a.Height) * (System.Convert.ToSingle(((ShapeAdjustment)birh.rkv.amgj[0]).aygm()) - 10800f) / 21600f;
        } else {
            // With no adjustment data the shift is half the longer side, the same result an
            // adjustment of 21600 would give above.
            shift = (a.Width > a.Height ? a.Width : a.Height) * 10800f / 21600f;
        }
        // && binds tighter than ||, so the sign flips when rmt() holds on a shape no wider than
        // tall, or when rmu() holds on a wider shape.
        if (birh.rmt() && a.Width <= a.Height || birh.rmu() && a.Width > a.Height) {
            shift = -shift;
        }
        // birj and birk become BuildArcPath's left and top, and rlw().nzt() supplies the line
        // width used to inset the arcs by half a stroke.
        return this.BuildArcPath(birj, birk, shift, a.Width, a.Height, birh.rlw().nzt());
    }
    /// <summary>
    /// Emits two elliptical arcs per shape. The branch is chosen first by orientation, then by the
    /// rmu()/rmt() pair, then by where shift lies against half the relevant side, so that every
    /// rectangle dimension handed to AddArc comes out non-negative.
    /// </summary>
    private System.Drawing.Drawing2D.GraphicsPath BuildArcPath(float left, float top, float shift, float width, float height, float lineWidth) {
        System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
        float headGap = 0f;
        float tailGap = 0f;
        float inset;
        float arrowWidth = 0f;
        // Head and tail both write their width gap into the same arrowWidth variable, so a
        // matching tail call replaces the head's value. headGap and tailGap stay 0 when their
        // arrow kind is None.
        if (birh.rlw().nzu() != ArrowKind.None) {
            GetArrowGaps(birh.rlw().nzu(), birh.rlw().nzv(), birh.rlw().nzw(), birh.rlw(), ref arrowWidth, ref headGap);
        }
        if (birh.rlw().nzx() != ArrowKind.None) {
            GetArrowGaps(birh.rlw().nzx(), birh.rlw().nzy(), birh.rlw().nzz(), birh.rlw(), ref arrowWidth, ref tailGap);
        }
        // For wider shapes the arc rectangles slide horizontally by shift and are pushed down by a
        // gap plus half the line width. For taller shapes they slide vertically and are pushed
        // right instead.
        if (width > height) {
            // inset is 0 on this path, so every angle expression below reduces to a plain multiple
            // of 90 degrees.
            inset = 0f;
            // In the wide case, headGap is used whenever rmt() is false and tailGap whenever rmt()
            // is true.
            if (!birh.rmu() && !birh.rmt()) {
                // Below -width/2, width + 2*shift is negative, so it is negated to keep the first
                // rectangle's width positive. Both arcs then share the same left edge.
                if (shift < -width / 2f) {
                    path.AddArc(left + lineWidth / 2f, top + headGap + lineWidth / 2f, -(width + 2f * shift), height, -(90f + inset), -(90f - inset));
                    path.AddArc(left + lineWidth / 2f, top + headGap + lineWidth / 2f, width - 2f * shift, height, -180f, -(90f - inset));
                } else if (shift >= -width / 2f && shift <= width / 2f) {
                    // The two ellipses touch at x = left + width/2 + shift. With left 0, width 200
                    // and shift 50, the first rectangle spans -150 to 150 and the second starts at
                    // 150 with width 100.
                    path.AddArc(left - width / 2f - shift, top + headGap + lineWidth / 2f, width + 2f * shift, height, -(90f - inset), -(-90f + inset));
                    path.AddArc(left + width / 2f + shift, top + headGap + lineWidth / 2f, width - 2f * shift, height, -180f, -(90f - inset));
                } else {
                    // Above width/2 the second ellipse uses 2*shift - width, which is positive
                    // here. Its right edge lands at left + width/2 + shift, the same as the first
                    // ellipse's right edge.
                    path.AddArc(left - width / 2f - shift, top + headGap + lineWidth / 2f, width + 2f * shift, height, -(90f - inset), -(-90f + inset));
                    path.AddArc(left + 3f * width / 2f - shift, top + headGap + lineWidth / 2f, 2f * shift - width, height, 0f, -(-90f + inset));
                }
            } else if (!birh.rmu() && birh.rmt()) {
                if (shift < -width / 2f) {
                    path.AddArc(left + lineWidth / 2f, top + tailGap + lineWidth / 2f, -(width + 2f * shift), height, -270f, 90f);
                    path.AddArc(left + lineWidth / 2f, top + tailGap + lineWidth / 2f, width - 2f * shift, height, -180f, 90f);
                } else if (shift >= -width / 2f && shift <= width / 2f) {
                    path.AddArc(left - width / 2f - shift, top + tailGap + lineWidth / 2f, width + 2f * shift, height, -270f, -90f);
                    path.AddArc(left + width / 2f + shift, top + tailGap + lineWidth / 2f, width - 2f * shift, height, -180f, 90f);
                } else {
                    path.AddArc(left - width / 2f - shift, top + tailGap + lineWidth / 2f, width + 2f * shift, height, -270f, -90f);
                    path.AddArc(left + 3f * width / 2f - shift, top + tailGap + lineWidth / 2f, 2f * shift - width, height, 0f, -90f);
                }
            } else if (birh.rmu() && !birh.rmt()) {
                if (shift < -width / 2f) {
                    path.AddArc(left + lineWidth / 2f, top + headGap + lineWidth / 2f, width - 2f * shift, height, -90f, -90f);
                    path.AddArc(left + lineWidth / 2f, top + headGap + lineWidth / 2f, -(width + 2f * shift), height, -180f, -90f);
                } else if (shift >= -width / 2f && shift <= width / 2f) {
                    path.AddArc(left + width / 2f + shift, top + headGap + lineWidth / 2f, width - 2f * shift, height, -90f, -90f);
                    path.AddArc(left - width / 2f - shift, top + headGap + lineWidth / 2f, width + 2f * shift, height, 0f, 90f);
                } else {
                    path.AddArc(left + 3f * width / 2f - shift, top + headGap + lineWidth / 2f, 2f * shift - width, height, -90f, 90f);
                    path.AddArc(left - width / 2f - shift, top + headGap + lineWidth / 2f, width + 2f * shift, height, 0f, 90f);
                }
            } else if (shift < -width / 2f) {
                path.AddArc(left + lineWidth / 2f, top + tailGap + lineWidth / 2f, width - 2f * shift, height, -270f, 90f);
                path.AddArc(left + lineWidth / 2f, top + tailGap + lineWidth / 2f, -(width + 2f * shift), height, -180f, 90f);
            } else if (shift >= -width / 2f && shift <= width / 2f) {
                path.AddArc(left + width / 2f + shift, top + tailGap + lineWidth / 2f, width - 2f * shift, height, -270f, 90f);
                path.AddArc(left - width / 2f - shift, top + tailGap + lineWidth / 2f, width + 2f * shift, height, 0f, -90f);
            } else {
                path.AddArc(left + 3f * width / 2f - shift, top + tailGap + lineWidth / 2f, 2f * shift - width, height, -270f, -90f);
                path.AddArc(left - width / 2f - shift, top + tailGap + lineWidth / 2f, width + 2f * shift, height, 0f, -90f);
            }
        } else if (!birh.rmu() && !birh.rmt()) {
            if (shift < -height / 2f) {
                path.AddArc(left + headGap + lineWidth / 2f, top + lineWidth / 2f, width, -2f * shift - height, -180f, 90f);
                path.AddArc(left + headGap + lineWidth / 2f, top + lineWidth / 2f, width, height - 2f * shift, -90f, 90f);
            } else if (shift >= -height / 2f && shift <= height / 2f) {
                path.AddArc(left + headGap + lineWidth / 2f, top - height / 2f - shift, width, height + 2f * shift, -180f, -90f);
                path.AddArc(left + headGap + lineWidth / 2f, top + height / 2f + shift, width, height - 2f * shift, -90f, 90f);
            } else {
                path.AddArc(left + headGap + lineWidth / 2f, top - height / 2f - shift, width, height + 2f * shift, -180f, -90f);
                path.AddArc(left + headGap + lineWidth / 2f, top + 3f * height / 2f - shift, width, 2f * shift - height, -270f, -90f);
            }
        } else if (!birh.rmu() && birh.rmt()) {
            if (shift < -height / 2f) {
                path.AddArc(left + headGap + lineWidth / 2f, top + lineWidth / 2f, width, -2f * shift + height, -180f, 90f);
                path.AddArc(left + headGap + lineWidth / 2f, top + lineWidth / 2f, width, -height - 2f * shift, -90f, 90f);
            } else if (shift >= -height / 2f && shift <= height / 2f) {
                path.AddArc(left + headGap + lineWidth / 2f, top + height / 2f + shift, width, height - 2f * shift, -180f, 90f);
                path.AddArc(left + headGap + lineWidth / 2f, top - height / 2f - shift, width, height + 2f * shift, -270f, -90f);
            } else {
                path.AddArc(left + headGap + lineWidth / 2f, top + 3f * height / 2f - shift, width, -height + 2f * shift, -180f, -90f);
                path.AddArc(left + headGap + lineWidth / 2f, top - height / 2f - shift, width, 2f * shift + height, -270f, -90f);
            }
        } else if (birh.rmu() && !birh.rmt()) {
            if (shift < -height / 2f) {
                path.AddArc(left + tailGap + lineWidth / 2f, top + lineWidth / 2f, width, -2f * shift - height, 0f, -90f);
                path.AddArc(left + tailGap + lineWidth / 2f, top + lineWidth / 2f, width, height - 2f * shift, -90f, -90f);
            } else if (shift >= -height / 2f && shift <= height / 2f) {
                path.AddArc(left + tailGap + lineWidth / 2f, top - height / 2f - shift, width, height + 2f * shift, 0f, 90f);
                path.AddArc(left + tailGap + lineWidth / 2f, top + height / 2f + shift, width, height - 2f * shift, -90f, -90f);
            } else {
                path.AddArc(left + tailGap + lineWidth / 2f, top - height / 2f - shift, width, height + 2f * shift, 0f, 90f);
                path.AddArc(left + tailGap + lineWidth / 2f, top + 3f * height / 2f - shift, width, 2f * shift - height, -270f, 90f);
            }
        } else if (shift < -height / 2f) {
            path.AddArc(left + tailGap + lineWidth / 2f, top + lineWidth / 2f, width, -2f * shift + height, 0f, -90f);
            path.AddArc(left + tailGap + lineWidth / 2f, top + lineWidth / 2f, width, -height - 2f * shift, -90f, -90f);
        } else if (shift >= -height / 2f && shift <= height / 2f) {
            path.AddArc(left + tailGap + lineWidth / 2f, top + height / 2f + shift, width, height - 2f * shift, 0f, -90f);
            path.AddArc(left + tailGap + lineWidth / 2f, top - height / 2f - shift, width, height + 2f * shift, -270f, 90f);
        } else {
            path.AddArc(left + tailGap + lineWidth / 2f, top + 3f * height / 2f - shift, width, -height + 2f * shift, 0f, 90f);
            path.AddArc(left + tailGap + lineWidth / 2f, top - height / 2f - shift, width, 2f * shift + height, -270f, 90f);
        }
        return path;
    }
    /// <summary>
    /// Writes the gap sizes through the ref parameters only for matching cases, so an unmatched
    /// arrow kind leaves the caller's value untouched. Strokes up to 1 use kind-specific tables;
    /// thicker strokes ignore the kind entirely.
    /// </summary>
    private static void GetArrowGaps(ArrowKind kind, CapStyle2 capWidth, CapSize capLength, LineStyleInfo line, ref float widthGap, ref float lengthGap) {
        if (line.nzt() <= 1f) {
            // A wide cap leaves widthGap unchanged on thin lines. Only Narrow and Medium set it,
            // to 4 for the closed kinds or 8 for Open.
            if (capWidth == CapStyle2.Narrow || capWidth == CapStyle2.Medium) {
                switch (kind) {
                case ArrowKind.Triangle:
                case ArrowKind.Stealth:
                case ArrowKind.Diamond:
                case ArrowKind.Oval:
                    widthGap = 4f;
                    break;
                case ArrowKind.Open:
                    widthGap = 8f;
                    break;
                }
            }
            if (capLength == CapSize.Short) {
                switch (kind) {
                case ArrowKind.Triangle:
                case ArrowKind.Stealth:
                case ArrowKind.Diamond:
                case ArrowKind.Oval:
                    lengthGap = 4f;
                    break;
                case ArrowKind.Open:
                    lengthGap = 8f;
                    break;
                }
                return;
            }
            // A Medium length gives Triangle a gap of 6 but keeps Stealth, Diamond and Oval at 4.
            // For example, a 0.75 stroke with a Medium Triangle yields lengthGap 6.
            if (capLength == CapSize.Medium) {
                switch (kind) {
                case ArrowKind.Triangle:
                    lengthGap = 6f;
                    break;
                case ArrowKind.Stealth:
                case ArrowKind.Diamond:
                case ArrowKind.Oval:
                    lengthGap = 4f;
                    break;
                case ArrowKind.Open:
                    lengthGap = 10f;
                    break;
                }
                return;
            }
            // Any other length uses 6 for the closed kinds and 10 for Open.
            switch (kind) {
            case ArrowKind.Triangle:
            case ArrowKind.Stealth:
            case ArrowKind.Diamond:
            case ArrowKind.Oval:
                lengthGap = 6f;
                break;
            case ArrowKind.Open:
                lengthGap = 10f;
                break;
            }
            return;
        }
        // For strokes thicker than 1, Narrow and Medium both give 3 and every other width gives 5.
        // A stroke of 2 with any non-Narrow, non-Medium width therefore gets widthGap 5.
        if (capWidth == CapStyle2.Narrow) {
            widthGap = 3f;
        } else if (capWidth == CapStyle2.Medium) {
            widthGap = 3f;
        } else {
            widthGap = 5f;
        }
        // Lengths follow the same pattern: Short and Medium give 3 and anything else gives 5.
        if (capLength == CapSize.Short) {
            lengthGap = 3f;
            return;
        }
        if (capLength == CapSize.Medium) {
            lengthGap = 3f;
            return;
        }
        lengthGap = 5f;
    }
    /// <summary>
    /// Refreshes the bounds through kdu only while rlw().nzn() is false, passing bird, birf, birg
    /// and the size from birh.rlu().
    /// </summary>
    internal override void UpdateBounds() {
        if (!birh.rlw().nzn()) {
            this.kdu(bird, birf, birg, birh.rlu().Width, birh.rlu().Height);
        }
    }
}
internal sealed class JarReference : SerializableBase {
    /// <summary>
    /// The wrapped reference is set once in a constructor, and GetJar and GetIdentity both return
    /// it or derive from it.
    /// </summary>
    private readonly WorkbookReference reference;
    private JarReference(WorkbookReference a) {
        reference = a;
    }
    public JarReference(string a) {
        reference = new WorkbookReference(a);
    }
    /// <summary>
    /// An existing JarReference is returned as is, and an INamedValue is converted through
    /// WorkbookReference.bvao. The `is` test is false for null, so a null argument also reaches the
    /// throw.
    /// </summary>
    public static JarReference FromObject(object a) {
        if (a is JarReference) {
            return (JarReference)a;
        }
        if (a is INamedValue) {
            return new JarReference(WorkbookReference.bvao(a));
        }
        // The message joins a pooled text with the argument's type name, and the second pooled
        // string is passed as the parameter name.
        throw new System.ArgumentException(StringPool.Lookup(-188222704) + StreamUtil.GetTypeName(a), StringPool.Lookup(-188347885));
    }
    public WorkbookReference GetJar() {
        return reference;
    }
    /// <summary>
    /// The identity is entirely that of the wrapped WorkbookReference, so two wrappers of equal
    /// references encode the same.
    /// </summary>
    public override Asn1Object GetIdentity() {
        return reference.GetIdentity();
    }
}
internal sealed class ChunkHeader : RecordBase3 {
    internal ChunkHeader() {
        typeCode = 35;
        // The body is four bytes long. Bytes 2 and 3 stay zero from array initialization, since
        // only bytes 0 and 1 are set.
        bodyBytes = new byte[4];
        bodyBytes[0] = 3;
        bodyBytes[1] = 15;
    }
}
internal sealed class UriPathEncoder {
    /// <summary>
    /// Returns true when the string starts with any of four pooled prefixes. A null argument
    /// throws, because StartsWith is called on it.
    /// </summary>
    internal static bool HasKnownScheme(string a) {
        return a.StartsWith(StringPool.Lookup(-187848253))
            || a.StartsWith(StringPool.Lookup(-187848239))
            || a.StartsWith(StringPool.Lookup(-187856026))
            || a.StartsWith(StringPool.Lookup(-187856012));
    }
    /// <summary>
    /// Escapes first, then prepends the pooled prefix only when the second character is a colon.
    /// For example, C:\x qualifies while http:... does not, since index 1 there is 't'. The length
    /// check avoids indexing past a one-character string.
    /// </summary>
    internal static string AddFileScheme(string a) {
        a = EscapeBracketChars(a);
        if (a.Length > 1) {
            if (a[1] == ':') {
                a = StringPool.Lookup(-187804509) + a;
            }
        }
        return a;
    }
    /// <summary>
    /// Decoding runs before the prefix test, so an escaped prefix is also recognised. A null input
    /// returns null because UnescapePercent passes it through.
    /// </summary>
    internal static string DecodeAndStripScheme(string a) {
        a = UnescapePercent(a);
        if (a != null) {
            if (a.StartsWith(StringPool.Lookup(-187804509))) {
                // Exactly 8 characters are removed once the pooled prefix is found.
                a = a.Substring(8);
            }
        }
        return a;
    }
    internal static string StripFileScheme(string a) {
        if (a != null && a.StartsWith(StringPool.Lookup(-187804509))) {
            a = a.Substring(8);
        }
        return a;
    }
    /// <summary>
    /// Replaces space, double quote, square brackets and braces with '%' plus the code from
    /// StringConverter.FormatIntSpecC. Some occurrences are kept literally, as described below.
    /// Other characters pass through unchanged.
    /// </summary>
    internal static string EscapeBracketChars(string a) {
        System.Text.StringBuilder b = new System.Text.StringBuilder(a.Length);
        char[] c = a.ToCharArray();
        for (int d = 0; d < c.Length; d++) {
            switch (c[d]) {
            case ' ':
            case '"':
            case '[':
            case ']':
            case '{':
            case '}':
                // A ']' immediately followed by '.' is kept, at any index.
                if (c[d] == ']' && d + 1 < c.Length && c[d + 1] == '.') {
                    b.Append(c[d]);
                    continue;
                }
                // The exemptions for a preceding '.' or a preceding double backslash apply only
                // from index 2 on. A character at index 1 right after a '.' is therefore still
                // escaped.
                if (d >= 2 && (c[d - 1] == '.' || c[d - 1] == '\\' && c[d - 2] == '\\')) {
                    b.Append(c[d]);
                    continue;
                }
                b.Append('%');
                b.Append(StringConverter.FormatIntSpecC((int)c[d]));
                continue;
            }
            b.Append(c[d]);
        }
        return b.ToString();
    }
    /// <summary>
    /// Also escapes '#', but has no ']' or '.' exemptions. Only a preceding double backslash, from
    /// index 2 on, keeps a character literal.
    /// </summary>
    internal static string EscapeHashAndSpaces(string a) {
        System.Text.StringBuilder b = new System.Text.StringBuilder(a.Length);
        char[] c = a.ToCharArray();
        for (int d = 0; d < c.Length; d++) {
            switch (c[d]) {
            case ' ':
            case '"':
            case '#':
            case '[':
            case ']':
            case '{':
            case '}':
                if (d >= 2 && c[d - 1] == '\\' && c[d - 2] == '\\') {
                    b.Append(c[d]);
                    continue;
                }
                b.Append('%');
                b.Append(StringConverter.FormatIntSpecC((int)c[d]));
                continue;
            }
            b.Append(c[d]);
        }
        return b.ToString();
    }
    /// <summary>
    /// Decodes %XX sequences with two hex digits into single characters. Anything malformed or
    /// truncated is copied unchanged.
    /// </summary>
    internal static string UnescapePercent(string a) {
        if (a == null) {
            return null;
        }
        System.Text.StringBuilder b = new System.Text.StringBuilder(a.Length);
        char[] c = a.ToCharArray();
        for (int d = 0; d < c.Length; d++) {
            // The sequence needs both digits inside the string, so a '%' in either of the last two
            // positions is copied as is.
            if (c[d] == '%' && d + 2 < c.Length) {
                if (NumericText.IsHexDigit(c[d + 1]) && NumericText.IsHexDigit(c[d + 2])) {
                    int e = (NumericText.HexDigitValue(c[d + 1]) << 4) + NumericText.HexDigitValue(c[d + 2]);
                    // Only values up to 127 are decoded. "%41" becomes 'A', while "%C3" keeps its
                    // '%' and the loop then copies 'C' and '3' as ordinary characters. d is
                    // advanced past the digits only after a successful decode.
                    if (e > 127) {
                        b.Append(c[d]);
                    } else {
                        b.Append((char)e);
                        d += 2;
                    }
                } else {
                    b.Append(c[d]);
                }
            } else {
                b.Append(c[d]);
            }
        }
        return b.ToString();
    }
}
internal sealed class PathSegmentData {
    /// <summary>
    /// A flat operand list consumed in order by BuildPath. Its length must match the counts the
    /// commands require, or indexing runs past the end.
    /// </summary>
    internal long[] operands;
    internal PathPointType2[] commands;
    internal long pathWidth;
    internal long pathHeight;
    internal Alignment7 fillMode = Alignment7.Normal;
    internal bool stroke = true;
    internal bool extrusionOk = true;
    /// <summary>
    /// Every field, including those with initializers, is overwritten here from the arguments. Note
    /// that the parameter order is commands first, then operands.
    /// </summary>
    internal PathSegmentData(PathPointType2[] a, long[] b, long c, long d, Alignment7 e, bool f, bool g) {
        pathWidth = c;
        pathHeight = d;
        commands = a;
        operands = b;
        fillMode = e;
        stroke = f;
        extrusionOk = g;
    }
    /// <summary>
    /// Walks the commands once, keeping the current point in currentX/currentY and reading operands
    /// through a shared index. MoveTo and LineTo take 2 operands, ArcTo and QuadBezierTo take 4,
    /// CubicBezierTo takes 6, and Close and unknown commands take none. closed reports whether any
    /// Close was seen.
    /// </summary>
    public System.Drawing.Drawing2D.GraphicsPath BuildPath(ShapeGeometry geometry, double[] guideValues, GuideFlag[] guideFlags, float offsetX, float offsetY, float width, float height, out bool closed) {
        int index;
        float scaleX, scaleY, currentX, currentY;
        System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
        index = 0;
        currentX = 0f;
        currentY = 0f;
        float x1, y1, radiusY, sweepAngle;
        double startRad;
        float x2, y2, radiusX, startAngle, adjustedSweep;
        double projected, cos, sin, radius;
        float x3, y3;
        // Falls back to 1 for a non-positive extent, so the scale factors are only computed from a
        // positive divisor.
        long widthUnits = GetWidthOrOne();
        long heightUnits = GetHeightOrOne();
        scaleX = 1f;
        scaleY = 1f;
        // Each scale maps path units to the target size. For example, width 100 over pathWidth 50
        // gives 2, so a resolved x of 10 lands at 20 + offsetX.
        if (pathWidth > 0L) {
            scaleX = width / widthUnits;
        }
        if (pathHeight > 0L) {
            scaleY = height / heightUnits;
        }
        closed = false;
        foreach (PathPointType2 command in commands) {
            switch (command) {
            case PathPointType2.Close:
                path.CloseFigure();
                closed = true;
                continue;
            case PathPointType2.MoveTo:
                path.StartFigure();
                // MoveTo starts a new figure but adds no point. The next segment begins from the
                // stored current point.
                currentX = geometry.ResolveValue(guideValues, guideFlags, operands[index++]) * scaleX + offsetX;
                currentY = geometry.ResolveValue(guideValues, guideFlags, operands[index++]) * scaleY + offsetY;
                continue;
            case PathPointType2.LineTo:
                x1 = geometry.ResolveValue(guideValues, guideFlags, operands[index++]) * scaleX + offsetX;
                y1 = geometry.ResolveValue(guideValues, guideFlags, operands[index++]) * scaleY + offsetY;
                path.AddLine(currentX, currentY, x1, y1);
                currentX = x1;
                currentY = y1;
                continue;
            case PathPointType2.ArcTo:
                // Radii are lengths, so they are scaled but not offset. The angles come from
                // ResolveScaled rather than ResolveValue.
                radiusX = geometry.ResolveValue(guideValues, guideFlags, operands[index++]) * scaleX;
                radiusY = geometry.ResolveValue(guideValues, guideFlags, operands[index++]) * scaleY;
                startAngle = geometry.ResolveScaled(guideValues, guideFlags, operands[index++]);
                sweepAngle = geometry.ResolveScaled(guideValues, guideFlags, operands[index++]);
                // A zero vertical radius is replaced by 0.5, which keeps the radius formula below
                // from dividing by zero.
                if (0f == radiusY) {
                    radiusY = 0.5f;
                }
                // Near-zero arcs are skipped after their four operands were consumed, so later
                // commands still read the right operands.
                if (System.Math.Abs(radiusX) + System.Math.Abs(radiusY) < 0.005) {
                    continue;
                }
                startRad = startAngle / 180f * 3.141592653589793;
                // Under unequal scaling, the start and end angles are projected through the scaled
                // ellipse with Atan2. For example, with scaleX 2 and scaleY 1, a 45 degree start
                // becomes about 26.57 degrees.
                if (scaleX / scaleY < 0.9999 || scaleX / scaleY > 1.0001) {
                    double endRad = (startAngle + sweepAngle) / 180f * 3.141592653589793;
                    projected = System.Math.Cos(startRad) * scaleX;
                    startRad = System.Math.Atan2(System.Math.Sin(startRad) * scaleY, projected);
                    startAngle = (float)(startRad * 180d / 3.141592653589793);
                    projected = System.Math.Cos(endRad) * scaleX;
                    adjustedSweep = (float)(System.Math.Atan2(System.Math.Sin(endRad) * scaleY, projected) * 180d / 3.141592653589793) - startAngle;
                    // Atan2 can wrap the projected sweep to the opposite sign, so 360 is added or
                    // removed to restore the requested direction.
                    if (sweepAngle < 0f && adjustedSweep > 0f) {
                        sweepAngle = adjustedSweep - 360f;
                    } else if (sweepAngle > 0f && adjustedSweep < 0f) {
                        sweepAngle = adjustedSweep + 360f;
                    } else {
                        sweepAngle = adjustedSweep;
                    }
                }
                cos = System.Math.Cos(startRad);
                sin = System.Math.Sin(startRad);
                // This is the ellipse's centre-to-edge distance along the start angle,
                // 1/sqrt(cos²/rx² + sin²/ry²). Stepping back from the current point by it places
                // the centre so the arc begins at the current point. For a circle with both radii
                // 10 it is 10.
                radius = System.Math.Sqrt(1d / (cos * cos / radiusX / radiusX + sin * sin / radiusY / radiusY));
                x1 = (float)(currentX - cos * radius);
                y1 = (float)(currentY - sin * radius);
                path.AddArc(x1 - radiusX, y1 - radiusY, radiusX * 2f, radiusY * 2f, startAngle, sweepAngle);
                // This guards the last-point lookup. With fewer than two path points, the current
                // point resets to the origin without offsets.
                if (path.PointCount < 2) {
                    currentX = currentY = 0f;
                    continue;
                }
                System.Drawing.PointF[] points = path.PathPoints;
                int pointCount = path.PointCount;
                // The arc's end is taken from the path itself rather than computed, so the next
                // segment starts exactly where GDI+ ended the arc.
                System.Drawing.PointF lastPoint = points[pointCount - 1];
                currentX = lastPoint.X;
                currentY = lastPoint.Y;
                continue;
            case PathPointType2.QuadBezierTo:
                x1 = geometry.ResolveValue(guideValues, guideFlags, operands[index++]) * scaleX + offsetX;
                y1 = geometry.ResolveValue(guideValues, guideFlags, operands[index++]) * scaleY + offsetY;
                x2 = geometry.ResolveValue(guideValues, guideFlags, operands[index++]) * scaleX + offsetX;
                y2 = geometry.ResolveValue(guideValues, guideFlags, operands[index++]) * scaleY + offsetY;
                // The quadratic is raised to a cubic by placing each control point two thirds of
                // the way toward the quadratic control. For example, from (0,0) with control (3,3)
                // to (6,0), the cubic controls are (2,2) and (4,2).
                path.AddBezier(currentX, currentY, currentX + (x1 - currentX) * 2f / 3f, currentY + (y1 - currentY) * 2f / 3f, x2 + (x1 - x2) * 2f / 3f, y2 + (y1 - y2) * 2f / 3f, x2, y2);
                currentX = x2;
                currentY = y2;
                continue;
            // Breaking out of the switch lets the cubic case run the code after it. Every other
            // case continues the loop instead.
            case PathPointType2.CubicBezierTo:
                break;
            default:
                continue;
            }
            x1 = geometry.ResolveValue(guideValues, guideFlags, operands[index++]) * scaleX + offsetX;
            y1 = geometry.ResolveValue(guideValues, guideFlags, operands[index++]) * scaleY + offsetY;
            x2 = geometry.ResolveValue(guideValues, guideFlags, operands[index++]) * scaleX + offsetX;
            y2 = geometry.ResolveValue(guideValues, guideFlags, operands[index++]) * scaleY + offsetY;
            x3 = geometry.ResolveValue(guideValues, guideFlags, operands[index++]) * scaleX + offsetX;
            y3 = geometry.ResolveValue(guideValues, guideFlags, operands[index++]) * scaleY + offsetY;
            path.AddBezier(currentX, currentY, x1, y1, x2, y2, x3, y3);
            currentX = x3;
            currentY = y3;
        }
        return path;
    }
    /// <summary>
    /// Returns 1 when pathWidth is zero or negative, so callers always get a usable divisor.
    /// </summary>
    internal long GetWidthOrOne() {
        if (pathWidth > 0L) {
            return pathWidth;
        }
        return 1L;
    }
    internal long GetHeightOrOne() {
        if (pathHeight > 0L) {
            return pathHeight;
        }
        return 1L;
    }
}
internal sealed class PairReference : SerializableBase {
    private readonly Header header;
    private readonly AreaReference area;
    /// <summary>
    /// Element 0 is read as the header. The area is read only when the set has exactly two
    /// elements, and otherwise stays null.
    /// </summary>
    private PairReference(ElementSet a) {
        header = Header.abwv((object)a[0]);
        if (a.Count() == 2) {
            area = AreaReference.aajr((object)a[1]);
        }
    }
    /// <summary>
    /// Mirrors JarReference.FromObject: an existing instance is returned, an ElementSet is parsed,
    /// and anything else, including null, throws ArgumentException.
    /// </summary>
    public static PairReference FromObject(object a) {
        if (a is PairReference) {
            return (PairReference)a;
        }
        if (a is ElementSet) {
            return new PairReference((ElementSet)a);
        }
        throw new System.ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(a), StringPool.Lookup(-188234777));
    }
    public AreaReference GetSecondary() {
        return area;
    }
    /// <summary>
    /// Encodes the pair as a DER sequence that starts with the header, with the area added through
    /// xha.
    /// </summary>
    public override Asn1Object GetIdentity() {
        ElementCollection a = new ElementCollection(new SerializableBase[]{header});
        a.xha(new SerializableBase[]{area});
        return new DerSequence(a);
    }
}
