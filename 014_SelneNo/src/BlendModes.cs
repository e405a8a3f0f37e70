/// <summary>
/// Composites one layer of 8-bit pixels onto another with per-channel and whole-colour blend modes,
/// using integer arithmetic on a 0..255 scale. BlendRegion clips the source to the target's
/// rectangle and walks it row by row, handing each row to one of four row blenders: masked or
/// unmasked, and separable or non-separable (mode 14 and above with four channels). The row
/// blenders un-premultiply colour by alpha, apply a mode formula such as Screen or one of the
/// SetLuminosity/SetSaturation colour transfers, and write the composited pixel back into the
/// target bytes in place. Multiply is the rounded a*b/255 primitive that the other formulas build
/// on.
/// </summary>
internal sealed class BlendModes {
    /// <summary>
    /// Sixteen names filled from StringDecoder at construction; IndexOfName and GetName map between
    /// a name and its position in this list.
    /// </summary>
    internal System.Collections.Generic.List<string> modeNames = new System.Collections.Generic.List<string>((System.Collections.Generic.IEnumerable<string>)new string[]{StringDecoder.DecodeString(312476988), StringDecoder.DecodeString(313134416), StringDecoder.DecodeString(313134435), StringDecoder.DecodeString(313134452), StringDecoder.DecodeString(313134342), StringDecoder.DecodeString(313134363), StringDecoder.DecodeString(313134381), StringDecoder.DecodeString(313134394), StringDecoder.DecodeString(313134282), StringDecoder.DecodeString(313134298), StringDecoder.DecodeString(313134314), StringDecoder.DecodeString(313134331), StringDecoder.DecodeString(313134219), StringDecoder.DecodeString(313134209), StringDecoder.DecodeString(312890004), StringDecoder.DecodeString(313134254)});
    internal static int Lighten(int backdrop, int source) {
        return System.Math.Max(backdrop, source);
    }
    /// <summary>
    /// Inverts the source, then brightens the backdrop by dividing by that inverse. The result is
    /// 255 once the backdrop reaches the inverse, and a zero backdrop stays 0 even against a white
    /// source. These early returns keep the divisor below nonzero.
    /// </summary>
    internal static int ColorDodge(int backdrop, int source) {
        source = 255 - source;
        if (backdrop == 0) {
            return 0;
        }
        if (backdrop >= source) {
            return 255;
        }
        // (510*b + s)/(2s) is b*255/s rounded to nearest. Example: backdrop 50 and source 155 give
        // inverse 100 and 25600/200 = 128.
        return (510 * backdrop + source) / (source << 1);
    }
    /// <summary>
    /// Blends source into target over their overlapping rectangle and writes only target.Data.
    /// flags equal to 0 selects the masked path, where mask supplies one byte per pixel at its own
    /// Left/Top with stride mask.Width; any other value blends without a mask. Target offsets and
    /// strides are computed with source.Channels, so the target is assumed to have the same channel
    /// count.
    /// </summary>
    internal static void BlendRegion(ref BlendModes.Layer2 target, ref BlendModes.Layer2 source, int opacity, int mode, int flags, ref BlendModes.Layer2 mask) {
        // When flags & opacity is below 255, which with flags 0 always holds, every byte of
        // source.Data, alpha included, is scaled by opacity/255 in place, so the caller's source
        // layer is altered by this call.
        if ((flags & opacity) < 255) {
            byte[] sourceData = source.Data;
            int count = source.Width * source.Height * source.Channels;
            int index = 0;
            while (count > 0) {
                sourceData[index] = System.Convert.ToByte(Multiply(sourceData[index], opacity));
                index++;
                count--;
            }
        }
        BlendModes.Bounds2 bounds = GetBounds(ref target);
        BlendModes.Bounds2 sourceBounds = GetBounds(ref source);
        // Intersect the two rectangles, with Right and Bottom exclusive. Example: a target at 0,0
        // sized 100x100 and a source at 50,80 sized 100x50 give left 50, top 80, width 50 and
        // height 20.
        int left = System.Math.Max(bounds.Left, sourceBounds.Left);
        int top = System.Math.Max(bounds.Top, sourceBounds.Top);
        int width = System.Math.Min(bounds.Right, sourceBounds.Right) - left;
        int height = System.Math.Min(bounds.Bottom, sourceBounds.Bottom) - top;
        // Disjoint or merely touching layers give a width or height of zero or less and leave the
        // target untouched.
        if (width <= 0 || height <= 0) {
            return;
        }
        int channels = source.Channels;
        // This is the byte offset of the clipped top-left pixel inside the row-major source. The
        // copy runs to the end of the buffer, so later rows stay reachable by stepping a full
        // source stride.
        int sourceOffset = ((top - source.Top) * source.Width + (left - source.Left)) * channels;
        byte[] sourceRow = new byte[source.Data.Length - sourceOffset];
        System.Buffer.BlockCopy(source.Data, sourceOffset, sourceRow, 0, sourceRow.Length);
        // The target uses its own Width as stride, so the two layers may differ in width and
        // position.
        int targetOffset = ((top - target.Top) * target.Width + (left - target.Left)) * channels;
        byte[] targetRow = new byte[target.Data.Length - targetOffset];
        System.Buffer.BlockCopy(target.Data, targetOffset, targetRow, 0, targetRow.Length);
        if (flags == 0) {
            // The mask holds one byte per pixel, so its offset and stride carry no channel factor.
            int maskOffset = (top - mask.Top) * mask.Width + (left - mask.Left);
            byte[] maskRow = new byte[mask.Data.Length - maskOffset];
            System.Buffer.BlockCopy(mask.Data, maskOffset, maskRow, 0, mask.Data.Length - maskOffset);
            int sourceStart = 0;
            int targetStart = 0;
            int maskStart = 0;
            // Per-row scratch buffers hold only the clipped width. Each row is copied in, blended,
            // and the target line copied straight back into target.Data at its own offset.
            byte[] sourceLine = new byte[width * channels];
            byte[] targetLine = new byte[width * channels];
            byte[] maskLine = new byte[width];
            while (height-- > 0) {
                System.Buffer.BlockCopy(sourceRow, sourceStart, sourceLine, 0, sourceLine.Length);
                System.Buffer.BlockCopy(targetRow, targetStart, targetLine, 0, targetLine.Length);
                System.Buffer.BlockCopy(maskRow, maskStart, maskLine, 0, maskLine.Length);
                // Non-separable modes need all three colour channels at once, so they run only on
                // four-channel data; every other case goes to the per-channel blender.
                if (channels == 4 && mode >= 14) {
                    BlendMaskedRowNonSeparable(ref targetLine, ref sourceLine, width, mode, ref maskLine, opacity);
                } else {
                    BlendMaskedRow(ref targetLine, ref sourceLine, channels, width, mode, ref maskLine, opacity);
                }
                System.Buffer.BlockCopy(targetLine, 0, target.Data, targetOffset + targetStart, targetLine.Length);
                // Advance by full layer strides rather than the clipped width, so that the next
                // row starts at the same columns.
                sourceStart += source.Width * channels;
                targetStart += target.Width * channels;
                maskStart += mask.Width;
            }
            return;
        }
        // The unmasked path blends directly inside the targetRow copy using running offsets, then
        // writes that copy back once after all rows.
        int sourcePosition = 0;
        int targetPosition = 0;
        while (height-- > 0) {
            if (channels == 4 && mode >= 14) {
                BlendRowNonSeparable(ref targetRow, ref sourceRow, width, mode, sourcePosition, targetPosition);
            } else {
                BlendRowSeparable(ref targetRow, ref sourceRow, channels, width, mode, sourcePosition, targetPosition);
            }
            sourcePosition += source.Width * channels;
            targetPosition += target.Width * channels;
        }
        // targetRow spans from targetOffset to the end of target.Data. This copy therefore
        // restores every byte after the offset, including the columns outside the clip, which were
        // copied unchanged.
        System.Buffer.BlockCopy(targetRow, 0, target.Data, targetOffset, targetRow.Length);
    }
    /// <summary>
    /// Inverts the backdrop and returns 255 for a white backdrop, or 0 once the inverted backdrop
    /// reaches the source. Otherwise it returns 255 minus inverted*255/source, rounded; the source
    /// then exceeds the inverted value of at least 1, so the divisor is nonzero. Example: backdrop
    /// 205 and source 100 give inverted 50 and 255 - 25600/200 = 127.
    /// </summary>
    internal static int ColorBurn(int backdrop, int source) {
        backdrop = 255 - backdrop;
        if (backdrop == 0) {
            return 255;
        }
        if (backdrop >= source) {
            return 0;
        }
        return 255 - (510 * backdrop + source) / (source << 1);
    }
    internal static int SoftLight(int backdrop, int source) {
        // A dark source darkens the backdrop by b*(255-2s)*(255-b)/255². Example: backdrop 128
        // with source 0 loses 64 and becomes 64.
        if (source < 128) {
            return backdrop - Multiply(Multiply(255 - (source << 1), backdrop), 255 - backdrop);
        }
        // A light source moves the backdrop toward curve. Below 64, curve is ((16x-12)x+4)x on the
        // 0..255 scale, with x = b/255; from 64 up it is sqrt(255*b). Example: backdrop 32 gives
        // curve 88, and backdrop 100 gives 159.
        int curve;
        if (backdrop < 64) {
            curve = Multiply(Multiply((backdrop << 4) - 3060, backdrop) + 1020, backdrop);
        } else {
            curve = (int)System.Math.Sqrt((double)(255f * backdrop));
        }
        // Source 255 moves the backdrop fully onto curve, while source 128 moves it by about 1/255
        // of the gap.
        return backdrop + Multiply((source << 1) - 255, curve - backdrop);
    }
    internal static int Difference(int backdrop, int source) {
        return System.Math.Abs(backdrop - source);
    }
    /// <summary>
    /// b + s - 2bs/255, so two equal extremes cancel: 255 against 255 and 0 against 0 both give 0.
    /// </summary>
    internal static int Exclusion(int backdrop, int source) {
        return backdrop + source - (Multiply(backdrop, source) << 1);
    }
    /// <summary>
    /// Weights 77, 151 and 28 sum to 256, so +128 and &gt;&gt;8 give a rounded weighted luma. The
    /// colour is shifted by the luma difference and then rescaled about the new luma in 16.16 fixed
    /// point. After an upward shift a largest channel above 255 is pulled to 255; otherwise a
    /// smallest channel below 0 is pulled to 0. A colour already within 0..255 keeps scale 65536,
    /// and since the luma lies in 0..255 no division by zero occurs.
    /// </summary>
    internal static void SetLuminosity(ref int red, ref int green, ref int blue, int colorRed, int colorGreen, int colorBlue, int lumRed, int lumGreen, int lumBlue) {
        int luminosity, newRed, newGreen, newBlue;
        // colorRed..Blue supply the chroma that is kept, and lumRed..Blue the luma to impose;
        // delta is the difference between their lumas. Example: colour 255,0,0 with a luma source
        // of 255,255,255 gives delta 178, a shifted colour of 433,178,178 and luma 255. The scale
        // is then 0, which collapses the result to 255,255,255.
        int delta = (lumRed - colorRed) * 77 + (lumGreen - colorGreen) * 151 + (lumBlue - colorBlue) * 28 + 128 >> 8;
        newRed = colorRed + delta;
        newGreen = colorGreen + delta;
        newBlue = colorBlue + delta;
        luminosity = lumRed * 77 + lumGreen * 151 + lumBlue * 28 + 128 >> 8;
        int scale;
        if (delta > 0) {
            int max = System.Math.Max(newRed, System.Math.Max(newGreen, newBlue));
            scale = max > 255 ? (255 - luminosity << 16) / (max - luminosity) : 65536;
        } else {
            int min = System.Math.Min(newRed, System.Math.Min(newGreen, newBlue));
            scale = min < 0 ? (luminosity << 16) / (luminosity - min) : 65536;
        }
        newRed = luminosity + ((newRed - luminosity) * scale + 32768 >> 16);
        newGreen = luminosity + ((newGreen - luminosity) * scale + 32768 >> 16);
        newBlue = luminosity + ((newBlue - luminosity) * scale + 32768 >> 16);
        red = newRed;
        green = newGreen;
        blue = newBlue;
    }
    /// <summary>
    /// Keeps the luma of colorRed..Blue and stretches its channels about that luma until their
    /// max-min spread matches the spread of satRed..Blue.
    /// </summary>
    internal static void SetSaturation(ref int red, ref int green, ref int blue, int colorRed, int colorGreen, int colorBlue, int satRed, int satGreen, int satBlue) {
        int luminosity, scale, newRed, newGreen, newBlue;
        int max = System.Math.Max(colorRed, System.Math.Max(colorGreen, colorBlue));
        int min = System.Math.Min(colorRed, System.Math.Min(colorGreen, colorBlue));
        // Equal channels make max-min zero, which would divide by zero below; all three outputs
        // then take colorGreen, which equals the other two.
        if (min == max) {
            red = colorGreen;
            green = colorGreen;
            blue = colorGreen;
            return;
        }
        int newMin, newMax, lowScale, highScale;
        int satMin = System.Math.Min(satRed, System.Math.Min(satGreen, satBlue));
        // Example: colour 100,50,50 with a saturation source of 200,0,0 gives scale 262144 (4.0)
        // and luma 65. The result is 205,5,5, with spread 200, and needs no clamping.
        scale = (System.Math.Max(satRed, System.Math.Max(satGreen, satBlue)) - satMin << 16) / (max - min);
        luminosity = colorRed * 77 + colorGreen * 151 + colorBlue * 28 + 128 >> 8;
        newRed = luminosity + ((colorRed - luminosity) * scale + 32768 >> 16);
        newGreen = luminosity + ((colorGreen - luminosity) * scale + 32768 >> 16);
        newBlue = luminosity + ((colorBlue - luminosity) * scale + 32768 >> 16);
        newMin = System.Math.Min(newRed, System.Math.Min(newGreen, newBlue));
        newMax = System.Math.Max(newRed, System.Math.Max(newGreen, newBlue));
        // If stretching pushed a channel out of 0..255, the smaller of the two shrink factors is
        // applied, so both ends fit while the luma stays fixed.
        if (newMin < 0) {
            lowScale = (luminosity << 16) / (luminosity - newMin);
        } else {
            lowScale = 65536;
        }
        if (newMax > 255) {
            highScale = (255 - luminosity << 16) / (newMax - luminosity);
        } else {
            highScale = 65536;
        }
        scale = System.Math.Min(lowScale, highScale);
        newRed = luminosity + ((newRed - luminosity) * scale + 32768 >> 16);
        newGreen = luminosity + ((newGreen - luminosity) * scale + 32768 >> 16);
        newBlue = luminosity + ((newBlue - luminosity) * scale + 32768 >> 16);
        red = newRed;
        green = newGreen;
        blue = newBlue;
    }
    /// <summary>
    /// Delegates with the arguments swapped: the other colour's channels are shifted to the luma of
    /// colorRed..Blue. Mode 16 in the row blenders therefore keeps the source's hue and spread and
    /// takes the target's luma.
    /// </summary>
    internal static void SetHue(ref int red, ref int green, ref int blue, int colorRed, int colorGreen, int colorBlue, int otherRed, int otherGreen, int otherBlue) {
        SetLuminosity(ref red, ref green, ref blue, otherRed, otherGreen, otherBlue, colorRed, colorGreen, colorBlue);
    }
    /// <summary>
    /// First moves the other colour to the luma of colorRed..Blue, then stretches that intermediate
    /// to the max-min spread of colorRed..Blue about its own luma. Mode 14 therefore keeps the
    /// source's hue and takes spread and luma from the target.
    /// </summary>
    internal static void SetColor(ref int red, ref int green, ref int blue, int colorRed, int colorGreen, int colorBlue, int otherRed, int otherGreen, int otherBlue) {
        int tempRed = 0;
        int tempGreen = 0;
        int tempBlue = 0;
        SetLuminosity(ref tempRed, ref tempGreen, ref tempBlue, otherRed, otherGreen, otherBlue, colorRed, colorGreen, colorBlue);
        SetSaturation(ref red, ref green, ref blue, tempRed, tempGreen, tempBlue, colorRed, colorGreen, colorBlue);
    }
    /// <summary>
    /// Linear search using string equality. An unknown name returns 0, which cannot be told apart
    /// from a match on the first entry.
    /// </summary>
    internal int IndexOfName(string name) {
        for (int index = 0; index < modeNames.Count; index++) {
            if (name == modeNames[index]) {
                return index;
            }
        }
        return 0;
    }
    /// <summary>
    /// Out-of-range indices, negatives included, fall back to decoding the same id as the list's
    /// first entry.
    /// </summary>
    internal string GetName(int index) {
        if (index >= 0 && index < modeNames.Count) {
            return modeNames[index];
        }
        return StringDecoder.DecodeString(312476988);
    }
    /// <summary>
    /// Computes a rounded a*b/255 without division by adding 128, folding the high byte back in,
    /// and shifting by 8. Example: 255*255 becomes 65153, then 65153 + 254 = 65407, and 65407
    /// &gt;&gt; 8 = 255; 128*128 gives 64. SoftLight passes negative and above-255 arguments, and
    /// for those the arithmetic shifts round toward negative infinity.
    /// </summary>
    internal static int Multiply(int first, int second) {
        int product = first * second + 128;
        return product + (product >> 8) >> 8;
    }
    internal static int Screen(int backdrop, int source) {
        return backdrop + source - Multiply(backdrop, source);
    }
    internal static int HardLight(int backdrop, int source) {
        int doubled = source << 1;
        // A source at or below 127 multiplies the backdrop by twice the source; above that it
        // screens with 2s-255, so a source of 200 screens with 145.
        if (source <= 127) {
            return Multiply(backdrop, doubled);
        }
        return Screen(backdrop, doubled - 255);
    }
    internal static int Overlay(int backdrop, int source) {
        // HardLight with backdrop and source exchanged, so the backdrop picks the branch.
        return HardLight(source, backdrop);
    }
    internal static BlendModes.Bounds2 GetBounds(ref BlendModes.Layer2 layer) {
        BlendModes.Bounds2 bounds;
        bounds.Left = layer.Left;
        bounds.Top = layer.Top;
        // Right and Bottom are one past the last pixel, so the width is Right - Left.
        bounds.Right = layer.Left + layer.Width;
        bounds.Bottom = layer.Top + layer.Height;
        return bounds;
    }
    internal static int Darken(int backdrop, int source) {
        return System.Math.Min(backdrop, source);
    }
    /// <summary>
    /// Blends width pixels of premultiplied data in place, starting at sourceOffset and
    /// targetOffset, with the last channel as alpha. Each colour channel is un-premultiplied,
    /// blended by mode, and recomposited as (1-As)*T + (1-At)*S + As*At*B, where T and S are the
    /// stored premultiplied bytes.
    /// </summary>
    internal static void BlendRowSeparable(ref byte[] target, ref byte[] source, int channels, int width, int mode, int sourceOffset, int targetOffset) {
        int result, sourceValue, targetValue, channel, sourceAlpha, targetAlpha;
        int alphaIndex = channels - 1;
        while (width-- > 0) {
            sourceAlpha = source[alphaIndex + sourceOffset];
            targetAlpha = target[alphaIndex + targetOffset];
            int sharedAlpha = Multiply(sourceAlpha, targetAlpha);
            // 65280/alpha >> 8 turns a premultiplied byte back into value*255/alpha. Example:
            // alpha 128 gives scale 510, so a stored 64 reads back as 127. A zero alpha gives
            // scale 0, which avoids division by zero and reads the pixel as black.
            int sourceScale = sourceAlpha > 0 ? 65280 / sourceAlpha : 0;
            int targetScale = targetAlpha > 0 ? 65280 / targetAlpha : 0;
            channel = 0;
            for (; channel < alphaIndex; channel++) {
                sourceValue = source[channel + sourceOffset] * sourceScale >> 8;
                targetValue = target[channel + targetOffset] * targetScale >> 8;
                // Any mode without a case below leaves result at 255.
                result = 255;
                switch (mode) {
                case 0:
                    result = sourceValue;
                    break;
                case 1:
                    result = Multiply(targetValue, sourceValue);
                    break;
                case 2:
                    result = Screen(targetValue, sourceValue);
                    break;
                case 3:
                    result = Overlay(targetValue, sourceValue);
                    break;
                case 4:
                    result = Darken(targetValue, sourceValue);
                    break;
                case 5:
                    result = Lighten(targetValue, sourceValue);
                    break;
                case 7:
                    result = ColorDodge(targetValue, sourceValue);
                    break;
                case 8:
                    result = ColorBurn(targetValue, sourceValue);
                    break;
                case 10:
                    result = HardLight(targetValue, sourceValue);
                    break;
                case 11:
                    result = SoftLight(targetValue, sourceValue);
                    break;
                case 12:
                    result = Difference(targetValue, sourceValue);
                    break;
                case 13:
                    result = Exclusion(targetValue, sourceValue);
                    break;
                }
                target[channel + targetOffset] = (byte)(Multiply(255 - sourceAlpha, target[channel + targetOffset]) + Multiply(255 - targetAlpha, source[channel + sourceOffset]) + Multiply(sharedAlpha, result));
            }
            // The new alpha is the union As + At - As*At; for example, 128 over 128 gives 192.
            target[channel + targetOffset] = (byte)(targetAlpha + sourceAlpha - sharedAlpha);
            sourceOffset += channels;
            targetOffset += channels;
        }
    }
    /// <summary>
    /// Four-channel counterpart of the separable blender for modes 14..17. All three colour
    /// channels are un-premultiplied together because the colour transfers mix them. The same
    /// compositing formula and alpha union as BlendRowSeparable then follow.
    /// </summary>
    internal static void BlendRowNonSeparable(ref byte[] target, ref byte[] source, int width, int mode, int sourceOffset, int targetOffset) {
        while (width-- > 0) {
            int sourceAlpha, targetAlpha, sharedAlpha, sourceRed, sourceGreen, sourceBlue, targetRed, targetGreen, targetBlue, sourceScale, targetScale;
            int red = 0;
            int green = 0;
            int blue = 0;
            sourceAlpha = source[3 + sourceOffset];
            targetAlpha = target[3 + targetOffset];
            sharedAlpha = Multiply(sourceAlpha, targetAlpha);
            sourceScale = sourceAlpha > 0 ? 65280 / sourceAlpha : 0;
            targetScale = targetAlpha > 0 ? 65280 / targetAlpha : 0;
            sourceRed = source[sourceOffset] * sourceScale >> 8;
            sourceGreen = source[1 + sourceOffset] * sourceScale >> 8;
            sourceBlue = source[2 + sourceOffset] * sourceScale >> 8;
            targetRed = target[targetOffset] * targetScale >> 8;
            targetGreen = target[1 + targetOffset] * targetScale >> 8;
            targetBlue = target[2 + targetOffset] * targetScale >> 8;
            // Mode 14 takes hue from the source and spread and luma from the target, and 15 keeps
            // the target's hue and luma with the source's spread. Mode 16 takes the source's hue
            // and spread with the target's luma, and 17 keeps the target's chroma with the
            // source's luma. Any other mode leaves red, green and blue at 0.
            switch (mode) {
            case 14:
                SetColor(ref red, ref green, ref blue, targetRed, targetGreen, targetBlue, sourceRed, sourceGreen, sourceBlue);
                break;
            case 15:
                SetSaturation(ref red, ref green, ref blue, targetRed, targetGreen, targetBlue, sourceRed, sourceGreen, sourceBlue);
                break;
            case 16:
                SetHue(ref red, ref green, ref blue, targetRed, targetGreen, targetBlue, sourceRed, sourceGreen, sourceBlue);
                break;
            case 17:
                SetLuminosity(ref red, ref green, ref blue, targetRed, targetGreen, targetBlue, sourceRed, sourceGreen, sourceBlue);
                break;
            }
            target[targetOffset] = (byte)(Multiply(255 - sourceAlpha, target[targetOffset]) + Multiply(255 - targetAlpha, source[sourceOffset]) + Multiply(sharedAlpha, red));
            target[1 + targetOffset] = (byte)(Multiply(255 - sourceAlpha, target[1 + targetOffset]) + Multiply(255 - targetAlpha, source[1 + sourceOffset]) + Multiply(sharedAlpha, green));
            target[2 + targetOffset] = (byte)(Multiply(255 - sourceAlpha, target[2 + targetOffset]) + Multiply(255 - targetAlpha, source[2 + sourceOffset]) + Multiply(sharedAlpha, blue));
            target[3 + targetOffset] = (byte)(targetAlpha + sourceAlpha - sharedAlpha);
            sourceOffset += 4;
            targetOffset += 4;
        }
    }
    /// <summary>
    /// Masked variant of the separable blender. Coverage per pixel is maskAlpha = mask*opacity/255,
    /// which replaces the source alpha in the new target alpha and in the mix weights; source alpha
    /// only un-premultiplies the source colour. Pixels whose maskAlpha is 0 are left untouched.
    /// </summary>
    internal static void BlendMaskedRow(ref byte[] target, ref byte[] source, int channels, int width, int mode, ref byte[] mask, int opacity) {
        int sourceValue, result, position, targetValue, channel, maskAlpha, targetAlpha;
        int alphaIndex = channels - 1;
        position = 0;
        int maskIndex = 0;
        // Fast path for opaque normal mode: any nonzero mask byte copies the whole source pixel,
        // alpha included, because Multiply(m, 255) returns m. Partial mask values therefore are
        // not blended here.
        if (opacity == 255 && mode == 0) {
            while (width-- > 0) {
                int maskValue = Multiply(mask[maskIndex], opacity);
                maskIndex++;
                if (maskValue != 0) {
                    for (channel = 0; channel < channels; channel++) {
                        target[channel + position] = source[channel + position];
                    }
                }
                position += channels;
            }
            return;
        }
        while (width-- > 0) {
            int maskByte = mask[maskIndex];
            maskIndex++;
            maskAlpha = Multiply(maskByte, opacity);
            if (maskAlpha != 0) {
                int sourceAlpha = source[alphaIndex + position];
                targetAlpha = target[alphaIndex + position];
                int sharedAlpha = Multiply(targetAlpha, maskAlpha);
                int newAlpha;
                int sourceScale = sourceAlpha > 0 ? 65280 / sourceAlpha : 0;
                int targetScale = targetAlpha > 0 ? 65280 / targetAlpha : 0;
                // The new alpha At + Am - At*Am is stored before the colour loop. The loop still
                // uses the old alpha held in targetAlpha and reads only colour bytes.
                newAlpha = target[alphaIndex + position] = System.Convert.ToByte(targetAlpha - sharedAlpha + maskAlpha);
                // maskScale is 255*256/mask and pushes the un-premultiplied source away from the
                // target by 255/mask. Example: mask 128 gives 510, so a source of 200 over a
                // target of 100 becomes 100 + 199 = 299, which is then clamped to 255.
                int maskScale = maskByte > 0 ? 65280 / maskByte : 0;
                if (newAlpha != 0) {
                    for (channel = 0; channel < alphaIndex; channel++) {
                        sourceValue = source[channel + position] * sourceScale >> 8;
                        targetValue = target[channel + position] * targetScale >> 8;
                        result = 255;
                        sourceValue = ((sourceValue - targetValue) * maskScale >> 8) + targetValue;
                        if (sourceValue < 0) {
                            sourceValue = 0;
                        }
                        if (sourceValue > 255) {
                            sourceValue = 255;
                        }
                        switch (mode) {
                        case 0:
                            result = sourceValue;
                            break;
                        case 1:
                            result = Multiply(targetValue, sourceValue);
                            break;
                        case 2:
                            result = Screen(targetValue, sourceValue);
                            break;
                        case 3:
                            result = Overlay(targetValue, sourceValue);
                            break;
                        case 4:
                            result = Darken(targetValue, sourceValue);
                            break;
                        case 5:
                            result = Lighten(targetValue, sourceValue);
                            break;
                        case 7:
                            result = ColorDodge(targetValue, sourceValue);
                            break;
                        case 8:
                            result = ColorBurn(targetValue, sourceValue);
                            break;
                        case 10:
                            result = HardLight(targetValue, sourceValue);
                            break;
                        case 11:
                            result = SoftLight(targetValue, sourceValue);
                            break;
                        case 12:
                            result = Difference(targetValue, sourceValue);
                            break;
                        case 13:
                            result = Exclusion(targetValue, sourceValue);
                            break;
                        }
                        // The mix here uses un-premultiplied values, (1-Am)*T + Am*(1-At)*S +
                        // At*Am*B, and is clamped because Convert.ToByte rejects anything outside
                        // a byte.
                        result = Multiply(255 - maskAlpha, targetValue) + Multiply(Multiply(255 - targetAlpha, sourceValue), maskAlpha) + Multiply(sharedAlpha, result);
                        if (result < 0) {
                            result = 0;
                        }
                        if (result > 255) {
                            result = 255;
                        }
                        // The colour is stored premultiplied by the new alpha, matching how the
                        // row reads colour back.
                        target[channel + position] = System.Convert.ToByte(Multiply(result, newAlpha));
                    }
                }
            }
            position += channels;
        }
    }
    /// <summary>
    /// Masked counterpart of BlendRowNonSeparable that uses the same coverage and alpha rule as
    /// BlendMaskedRow. The source colour is pushed away from the target by 255/mask without
    /// clamping before the mode runs.
    /// </summary>
    internal static void BlendMaskedRowNonSeparable(ref byte[] target, ref byte[] source, int width, int mode, ref byte[] mask, int opacity) {
        int position = 0;
        int maskIndex = 0;
        while (width-- > 0) {
            int sourceRed, sourceGreen, sourceBlue, targetRed, targetGreen, targetBlue;
            int maskByte = System.Convert.ToInt32(mask[maskIndex]);
            maskIndex++;
            int maskAlpha = Multiply(maskByte, opacity);
            if (maskAlpha != 0) {
                int sourceAlpha = source[3 + position];
                int targetAlpha = target[3 + position];
                int sharedAlpha = Multiply(targetAlpha, maskAlpha);
                byte newAlpha = System.Convert.ToByte(targetAlpha - sharedAlpha + maskAlpha);
                target[3 + position] = newAlpha;
                if (newAlpha != 0) {
                    int maskScale = maskByte > 0 ? 65280 / maskByte : 0;
                    int red = 0;
                    int green = 0;
                    int blue = 0;
                    int sourceScale = sourceAlpha > 0 ? 65280 / sourceAlpha : 0;
                    int targetScale = targetAlpha > 0 ? 65280 / targetAlpha : 0;
                    sourceRed = source[position] * sourceScale >> 8;
                    sourceGreen = source[1 + position] * sourceScale >> 8;
                    sourceBlue = source[2 + position] * sourceScale >> 8;
                    targetRed = target[position] * targetScale >> 8;
                    targetGreen = target[1 + position] * targetScale >> 8;
                    targetBlue = target[2 + position] * targetScale >> 8;
                    sourceRed = ((sourceRed - targetRed) * maskScale >> 8) + targetRed;
                    sourceGreen = ((sourceGreen - targetGreen) * maskScale >> 8) + targetGreen;
                    sourceBlue = ((sourceBlue - targetBlue) * maskScale >> 8) + targetBlue;
                    switch (mode) {
                    case 14:
                        SetColor(ref red, ref green, ref blue, targetRed, targetGreen, targetBlue, sourceRed, sourceGreen, sourceBlue);
                        break;
                    case 15:
                        SetSaturation(ref red, ref green, ref blue, targetRed, targetGreen, targetBlue, sourceRed, sourceGreen, sourceBlue);
                        break;
                    case 16:
                        SetHue(ref red, ref green, ref blue, targetRed, targetGreen, targetBlue, sourceRed, sourceGreen, sourceBlue);
                        break;
                    case 17:
                        SetLuminosity(ref red, ref green, ref blue, targetRed, targetGreen, targetBlue, sourceRed, sourceGreen, sourceBlue);
                        break;
                    }
                    // The (1-Am) term takes the stored premultiplied target byte, while the other
                    // two terms use un-premultiplied values.
                    red = Multiply(255 - maskAlpha, target[position]) + Multiply(Multiply(255 - targetAlpha, sourceRed), maskAlpha) + Multiply(sharedAlpha, red);
                    green = Multiply(255 - maskAlpha, target[1 + position]) + Multiply(Multiply(255 - targetAlpha, sourceGreen), maskAlpha) + Multiply(sharedAlpha, green);
                    blue = Multiply(255 - maskAlpha, target[2 + position]) + Multiply(Multiply(255 - targetAlpha, sourceBlue), maskAlpha) + Multiply(sharedAlpha, blue);
                    // Sums are clamped to 0..255 before Convert.ToByte, which throws outside
                    // 0..255.
                    target[position] = System.Convert.ToByte(Multiply(newAlpha, System.Math.Min(255, System.Math.Max(0, red))));
                    target[1 + position] = System.Convert.ToByte(Multiply(newAlpha, System.Math.Min(255, System.Math.Max(0, green))));
                    target[2 + position] = System.Convert.ToByte(Multiply(newAlpha, System.Math.Min(255, System.Math.Max(0, blue))));
                }
            }
            position += 4;
        }
    }
    /// <summary>
    /// A positioned pixel rectangle whose Data is row-major from Left/Top, with Channels bytes per
    /// pixel and alpha last. Only members marked JsonProperty are serialized, because of the OptIn
    /// setting.
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
    internal sealed class Layer2 {
        [Newtonsoft.Json.JsonPropertyAttribute]
        internal int Left;
        [Newtonsoft.Json.JsonPropertyAttribute]
        internal int Top;
        [Newtonsoft.Json.JsonPropertyAttribute]
        internal int Width;
        [Newtonsoft.Json.JsonPropertyAttribute]
        internal int Height;
        [Newtonsoft.Json.JsonPropertyAttribute]
        internal int Channels;
        [Newtonsoft.Json.JsonPropertyAttribute]
        internal BlendModes.Layer2 Mask;
        [Newtonsoft.Json.JsonPropertyAttribute]
        internal int Value1;
        [Newtonsoft.Json.JsonPropertyAttribute]
        internal int Value2;
        [Newtonsoft.Json.JsonPropertyAttribute]
        internal int Value3;
        [Newtonsoft.Json.JsonPropertyAttribute]
        internal int Value4;
        /// <summary>
        /// Starts empty. BlendRegion reads Width*Height*Channels bytes from it and slices it by
        /// Top/Left offsets, so it must hold at least that many.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        internal byte[] Data = new byte[0];
    }
    /// <summary>
    /// Edge form of a rectangle built by GetBounds, with Right and Bottom exclusive.
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
    internal struct Bounds2 {
        [Newtonsoft.Json.JsonPropertyAttribute]
        internal int Left;
        [Newtonsoft.Json.JsonPropertyAttribute]
        internal int Top;
        [Newtonsoft.Json.JsonPropertyAttribute]
        internal int Right;
        [Newtonsoft.Json.JsonPropertyAttribute]
        internal int Bottom;
    }
}
