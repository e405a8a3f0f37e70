/// <summary>
/// Provides necessary functionality for Fft transform.
/// </summary>
internal sealed class PolynomialTransform
{
    /// <summary>
    /// Layer and transform methods treat a range of 2^logval entries as pairs: entry i of the lower
    /// half and entry i + 2^logval / 2 of the upper half go to the pair helpers as first and second
    /// components. The log arguments must stay below 31, because 1 &lt;&lt; 31 is negative and C#
    /// uses only the low five bits of a shift count.
    /// </summary>
    private readonly FieldMath fieldMath;

    /// <summary>
    /// Initializes a new instance of the <see cref="PolynomialTransform"/> class.
    /// </summary>
    internal PolynomialTransform()
    {
        fieldMath = new FieldMath();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PolynomialTransform"/> class.
    /// </summary>
    /// <param name="baseField">The base field.</param>
    internal PolynomialTransform(FieldMath baseField)
    {
        // The given FieldMath is stored as is, without a null check. A null fails only at the
        // first arithmetic call, with NullReferenceException.
        fieldMath = baseField;
    }

    /// <summary>
    /// Adds two complex values component by component.
    /// </summary>
    /// <param name="a1">The real part of the first value.</param>
    /// <param name="b1">The imaginary part of the first value.</param>
    /// <param name="a2">The real part of the second value.</param>
    /// <param name="b2">The imaginary part of the second value.</param>
    /// <returns>Result value.</returns>
    internal Element2[] AddPair(Element2 a1, Element2 b1, Element2 a2, Element2 b2)
    {
        var a3 = fieldMath.dhpq(a1, a2);
        var b3 = fieldMath.dhpq(b1, b2);
        return new[] { a3, b3 };
    }

    /// <summary>
    /// Subtracts two complex values component by component.
    /// </summary>
    /// <param name="a1">The real part of the first value.</param>
    /// <param name="b1">The imaginary part of the first value.</param>
    /// <param name="a2">The real part of the second value.</param>
    /// <param name="b2">The imaginary part of the second value.</param>
    /// <returns>Result value.</returns>
    internal Element2[] SubtractPair(Element2 a1, Element2 b1, Element2 a2, Element2 b2)
    {
        var a3 = fieldMath.dhpr(a1, a2);
        var b3 = fieldMath.dhpr(b1, b2);
        return new[] { a3, b3 };
    }

    /// <summary>
    /// Complex multiplication of two values.
    /// </summary>
    /// <param name="realA">The real a.</param>
    /// <param name="imagA">The imag a.</param>
    /// <param name="realX">The real x.</param>
    /// <param name="imagX">The imag x.</param>
    /// <returns>Result value.</returns>
    internal Element2[] ButterflyPair(Element2 realA, Element2 imagA, Element2 realX, Element2 imagX)
    {
        var a = realA;
        var b = imagA;
        var c = realX;
        var d = imagX;

        // Pairs the parts as dhpr(ac, bd) and dhpq(ad, bc), the layout of a complex product.
        // Swapping arguments changes which part comes first, and every transform and layer method
        // relies on this order.
        var a1 = fieldMath.dhpr(fieldMath.dhps(a, c), fieldMath.dhps(b, d));
        var b1 = fieldMath.dhpq(fieldMath.dhps(a, d), fieldMath.dhps(b, c));
        return new[] {a1 , b1};
    }

    /// <summary>
    /// Derives a pair from the second complex value only; the first value is not used.
    /// </summary>
    /// <param name="realW">The real w.</param>
    /// <param name="imagW">The imag w.</param>
    /// <param name="realX">The real x.</param>
    /// <param name="imagX">The imag x.</param>
    /// <returns>Result value.</returns>
    internal Element2[] ReduceAndMultiply(Element2 realW, Element2 imagW, Element2 realX, Element2 imagX)
    {
        var realY = realX;
        var imagY = imagX;

        var realZ = fieldMath.dhpr(fieldMath.dhpw(realY), fieldMath.dhpw(imagY));
        var imagZ = fieldMath.dhpv(fieldMath.dhps(realY, imagY));
        return new[] {realZ, imagZ};
    }

    /// <summary>
    /// Scales the conjugate of a complex value by its combined squared parts.
    /// </summary>
    /// <param name="re">The real.</param>
    /// <param name="im">The imag.</param>
    /// <returns>Array with the real and imaginary parts of the result.</returns>
    internal Element2[] NormalizePair(Element2 re, Element2 im)
    {
        var re1 = re;
        var im1 = im;
        // The inputs affect the factor only through their dhpw values. The second part goes
        // through dhpt before scaling, and both outputs share the one factor.
        var bittemp = fieldMath.dhpq(fieldMath.dhpw(re1), fieldMath.dhpw(im1));
        bittemp = fieldMath.dhpx(bittemp);
        var rebuff = fieldMath.dhps(re1, bittemp);
        var imbuff = fieldMath.dhps(fieldMath.dhpt(im1), bittemp);
        return new[] {rebuff, imbuff};
    }

    /// <summary>
    /// Multiplies the first complex value by the normalized second one.
    /// </summary>
    /// <param name="w1re">The w1re.</param>
    /// <param name="w1im">The w1im.</param>
    /// <param name="w2re">The w2re.</param>
    /// <param name="w2im">The w2im.</param>
    /// <returns>Result value.</returns>
    internal Element2[] ButterflyNormalized(Element2 w1re, Element2 w1im, Element2 w2re, Element2 w2im)
    {
        var re1 = w1re;
        var im1 = w1im;
        var re2 = w2re;
        var im2 = w2im;
        // These two steps repeat NormalizePair inline on the second value. Keep them in step with
        // NormalizePair if either changes.
        var bittemp = fieldMath.dhpq(fieldMath.dhpw(re2), fieldMath.dhpw(im2));
        bittemp = fieldMath.dhpx(bittemp);
        re2 = fieldMath.dhps(re2, bittemp);
        im2 = fieldMath.dhps(fieldMath.dhpt(im2), bittemp);
        // This is the ButterflyPair formula, applied with the normalised second value.
        var wre = fieldMath.dhpr(fieldMath.dhps(re1, re2), fieldMath.dhps(im1, im2));
        var wim = fieldMath.dhpq(fieldMath.dhps(re1, im2), fieldMath.dhps(im1, re2));
        return new[] { wre, wim };
    }

    /// <summary>
    /// This function performs the forward butterfly passes in place.
    /// </summary>
    /// <param name="carr">The array is put directly because it is target of the transform.</param>
    /// <param name="off">The off.</param>
    /// <param name="logn">The logn.</param>
    internal void ForwardTransform(Element2[] carr, int off, uint logn)
    {
        // For logn = 3 there are 8 entries and nhalf = 4 pairs. Passes it = 1 and 2 run with (m,
        // t, k) = (4, 2, 2), then (2, 1, 4). A logn of 0 or 1 runs no pass and leaves carr
        // unchanged.
        var nhalf = (1 << (int) logn) >> 1;
        var m = nhalf;
        var k = 2;
        for (uint it = 1; it < logn; it++)
        {
            var t = m >> 1;
            var lim = k >> 1;
            for (int l = 0, istart = 0; l < lim; l++, istart += m)
            {
                var jstop = istart + t;
                // dhou stores its pairs interleaved: the first component is at 2(k + l) and the
                // second follows it. In the logn = 3 example, pass one reads 4 and 5, and pass two
                // reads 8, 9 and then 10, 11.
                var wre = fieldMath.dhou[(k + l) << 1];
                var wim = fieldMath.dhou[((k + l) << 1) + 1];
                for (var jf = istart; jf < jstop; jf++)
                {
                    // All four entries are read before any write, because the sum and the
                    // difference overwrite the same slots.
                    var tmpre = carr[off + jf];
                    var tmpim = carr[off + jf + nhalf];
                    var bufnre = carr[off + jf + t];
                    var bufnim = carr[off + jf + t + nhalf];
                    // The upper element is multiplied by the twiddle before the sum and
                    // difference. InverseTransform does these steps in the opposite order.
                    var buf = ButterflyPair(bufnre, bufnim, wre, wim);
                    bufnre = buf[0];
                    bufnim = buf[1];
                    buf = AddPair(tmpre, tmpim, bufnre, bufnim);
                    carr[off + jf] = buf[0];
                    carr[off + jf + nhalf] = buf[1];
                    buf = SubtractPair(tmpre, tmpim, bufnre, bufnim);
                    carr[off + jf + t] = buf[0];
                    carr[off + jf + t + nhalf] = buf[1];
                }
            }
            m = t;
            k <<= 1;
        }
    }

    /// <summary>
    /// This function performs the inverse butterfly passes in place and scales the result.
    /// </summary>
    /// <param name="carr">The array is put directly because it is target of the transform.</param>
    /// <param name="off">The off.</param>
    /// <param name="logn">The logn.</param>
    internal void InverseTransform(Element2[] carr, int off, uint logn)
    {
        // Runs logn - 1 passes. The span f doubles from 1 where ForwardTransform halves it, so the
        // passes run in reverse order.
        var n = 1 << (int) logn;
        var f = 1;
        var m = n;
        var nhalf = n >> 1;
        for (var it = (int) logn; it > 1; it--)
        {
            var ik = m >> 1;
            var f2 = f << 1;
            var l = 0;
            for (var jf = 0; jf < nhalf; jf += f2)
            {
                var jstop = jf + f;
                // Uses the same dhou entries as the forward pass, with the second component passed
                // through dhpt.
                var wre = fieldMath.dhou[(ik + l) << 1];
                var wim = fieldMath.dhpt(fieldMath.dhou[((ik + l) << 1) + 1]);
                for (var k = jf; k < jstop; k++)
                {
                    var tre = carr[off + k];
                    var tim = carr[off + k + nhalf];
                    var bufnre = carr[off + k + f];
                    var bufnim = carr[off + k + f + nhalf];
                    // The sum and difference come first, and then the difference is multiplied by
                    // the twiddle. This mirrors the forward step.
                    var buf = AddPair(tre, tim, bufnre, bufnim);
                    carr[off + k] = buf[0];
                    carr[off + k + nhalf] = buf[1];
                    buf = SubtractPair(tre, tim, bufnre, bufnim);
                    tre = buf[0];
                    tim = buf[1];
                    buf = ButterflyPair(tre, tim, wre, wim);
                    carr[off + k + f] = buf[0];
                    carr[off + k + f + nhalf] = buf[1];
                }
                l++;
            }
            f = f2;
            m = ik;
        }
        // Scales all n entries, both halves, by the table value for this logn. When logn is 0 the
        // single entry stays as it is and dhov is not read.
        if (logn > 0)
        {
            var mulEntity = fieldMath.dhov[(int) logn];
            for (var k = 0; k < n; k++)
            {
                carr[off + k] = fieldMath.dhps(carr[off + k], mulEntity);
            }
        }
    }

    /// <summary>
    /// Adds the parameter values to the target values element by element.
    /// </summary>
    /// <param name="conv">The conv.</param>
    /// <param name="offconv">The offconv.</param>
    /// <param name="param">The param.</param>
    /// <param name="offparam">The offparam.</param>
    /// <param name="logval">The logval.</param>
    internal void AddPointwise(Element2[] conv, int offconv, Element2[] param, int offparam, uint logval)
    {
        // count covers the whole range, both halves, so both arrays need count entries from their
        // offsets. Each index is read before it is written, so conv and param may be the same
        // range.
        var count = 1 << (int) logval;
        for (var i = 0; i < count; i++)
        {
            conv[i + offconv] = fieldMath.dhpq(conv[offconv + i], param[i + offparam]);
        }
    }

    /// <summary>
    /// Subtracts the parameter values from the target values element by element.
    /// </summary>
    /// <param name="conv">The conv.</param>
    /// <param name="offconv">The offconv.</param>
    /// <param name="param">The param.</param>
    /// <param name="offparam">The offparam.</param>
    /// <param name="logval">The logval.</param>
    internal void SubtractPointwise(Element2[] conv, int offconv, Element2[] param, int offparam, uint logval)
    {
        var count = 1 << (int) logval;
        for (var i = 0; i < count; i++)
        {
            conv[i + offconv] = fieldMath.dhpr(conv[offconv + i], param[i + offparam]);
        }
    }

    /// <summary>
    /// Element conjugation operation.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="offparam">The offparam.</param>
    /// <param name="logval">The logval.</param>
    internal void InvertRange(Element2[] data, int offparam, uint logval)
    {
        var count = 1 << (int) logval;
        for (var i = 0; i < count; i++)
        {
            data[i + offparam] = fieldMath.dhpt(data[i + offparam]);
        }
    }

    /// <summary>
    /// Element conjugation in the second part of array operation.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="offparam">The offparam.</param>
    /// <param name="logval">The logval.</param>
    internal void InvertUpperHalf(Element2[] data, int offparam, uint logval)
    {
        // Only entries from count / 2 on are changed, for example offsets 4 to 7 when logval = 3.
        // When logval = 0, middle is 0 and the single entry is changed.
        var count = 1 << (int) logval;
        var middle = count >> 1;
        for (var i = middle; i < count; i++)
        {
            data[i + offparam] = fieldMath.dhpt(data[i + offparam]);
        }
    }

    /// <summary>
    /// Multiplies the complex values of the first array by those of the second array.
    /// </summary>
    /// <param name="param1">The param1.</param>
    /// <param name="offparam">The offparam.</param>
    /// <param name="param2">The param2.</param>
    /// <param name="offparam2">The offparam2.</param>
    /// <param name="logval">The logval.</param>
    internal void ForwardLayer(Element2[] param1, int offparam, Element2[] param2, int offparam2, uint logval)
    {
        // Loops over the nhalf pairs only. param1 receives the product in place and param2 is only
        // read. When logval = 0, nhalf is 0 and nothing changes.
        var nhalf = (1 << (int) logval) >> 1;
        for (var i = 0; i < nhalf; i++)
        {
            var re = param1[offparam + i];
            var im = param1[offparam + i + nhalf];
            var re2 = param2[offparam2 + i];
            var im2 = param2[offparam2 + i + nhalf];

            var result = ButterflyPair(re, im, re2, im2);

            param1[offparam + i] = result[0];
            param1[offparam + i + nhalf] = result[1];
        }
    }

    /// <summary>
    /// Multiplies the complex values of the first array by the conjugated values of the second array.
    /// </summary>
    /// <param name="param1">The param1.</param>
    /// <param name="offparam">The offparam.</param>
    /// <param name="param2">The param2.</param>
    /// <param name="offparam2">The offparam2.</param>
    /// <param name="logval">The logval.</param>
    internal void InverseLayer(Element2[] param1, int offparam, Element2[] param2, int offparam2, uint logval)
    {
        var nhalf = (1 << (int) logval) >> 1;
        for (var i = 0; i < nhalf; i++)
        {
            var re = param1[offparam + i];
            var im = param1[offparam + i + nhalf];
            var re2 = param2[offparam2 + i];
            // Only the second component of param2 goes through dhpt. Otherwise this matches
            // ForwardLayer.
            var im2 = fieldMath.dhpt(param2[offparam2 + i + nhalf]);

            var result = ButterflyPair(re, im, re2, im2);

            param1[offparam +i] = result[0];
            param1[offparam + i + nhalf] = result[1];
        }
    }

    /// <summary>
    /// Realpart only operation.
    /// </summary>
    /// <param name="doc">The doc.</param>
    /// <param name="offparam">The offparam.</param>
    /// <param name="logval">The logval.</param>
    internal void ReduceHalves(Element2[] doc, int offparam, uint logval)
    {
        var nhalf = (1 << (int) logval) >> 1;
        for (var i = 0; i < nhalf; i++)
        {
            var re = doc[offparam+i];
            var im = doc[offparam+i+nhalf];

            // re and im are both read before either write. The upper half is then overwritten with
            // dhoz, so afterwards only the lower half carries data.
            doc[offparam+i] = fieldMath.dhpq(fieldMath.dhpw(re), fieldMath.dhpw(im));
            doc[offparam+i+nhalf] = fieldMath.dhoz;
        }
    }

    /// <summary>
    /// Multiply by number operation.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="offparam">The offparam.</param>
    /// <param name="val">The val.</param>
    /// <param name="logval">The logval.</param>
    internal void ScaleRange(Element2[] data, int offparam, Element2 val, uint logval)
    {
        // Every entry in both halves is scaled by the same value, not pairwise.
        var count = 1 << (int) logval;
        for (var i = 0; i < count; i++)
        {
            data[i + offparam] = fieldMath.dhps(data[i + offparam], val);
        }
    }

    /// <summary>
    /// Multiplies the complex values of the first array by the normalized values of the second array.
    /// </summary>
    /// <param name="param1">The param1.</param>
    /// <param name="offparam">The offparam.</param>
    /// <param name="param2">The param2.</param>
    /// <param name="offparam2">The offparam2.</param>
    /// <param name="logval">The logval.</param>
    internal void InverseLayerBlock(Element2[] param1, int offparam, Element2[] param2, int offparam2, uint logval)
    {
        var nhalf = (1 << (int) logval) >> 1;
        for (var i = 0; i < nhalf; i++)
        {
            var re = param1[offparam + i];
            var im = param1[offparam + i + nhalf];
            var re2 = param2[offparam2 + i];
            var im2 = param2[offparam2 + i + nhalf];

            // Same loop as ForwardLayer, but it goes through ButterflyNormalized, so param2's pair
            // is normalised before the product.
            var result = ButterflyNormalized(re, im, re2, im2);

            param1[offparam + i] = result[0];
            param1[offparam + i + nhalf] = result[1];
        }
    }

    /// <summary>
    /// Combines the squared parts of two complex arrays into the target.
    /// </summary>
    /// <param name="rbuf">The rbuf.</param>
    /// <param name="boff">The boff.</param>
    /// <param name="first">The first source.</param>
    /// <param name="firstOff">The first source offset.</param>
    /// <param name="second">The second source.</param>
    /// <param name="secondOff">The second source offset.</param>
    /// <param name="logval">The logval.</param>
    internal void CombineCoefficients(Element2[] rbuf, int boff, Element2[] first, int firstOff, Element2[] second, int secondOff, uint logval)
    {
        // Writes only the lower half of rbuf, and the upper half keeps its old contents. Each
        // entry is dhpx of the summed dhpw values of all four parts of the two pairs.
        var i = (1 << (int) logval) >> 1;
        for (var j = 0; j < i; j++)
        {
            var x1 = first[firstOff + j];
            var fp1 = first[firstOff + j + i];
            var x2 = second[secondOff + j];
            var fp2 = second[secondOff + j + i];
            rbuf[boff + j] = fieldMath.dhpx(fieldMath.dhpq(fieldMath.dhpq(fieldMath.dhpw(x1), fieldMath.dhpw(fp1)), fieldMath.dhpq(fieldMath.dhpw(x2), fieldMath.dhpw(fp2))));
        }
    }

    /// <summary>
    /// Sums two products of complex values with conjugated factors into the target.
    /// </summary>
    /// <param name="rbuf">The rbuf.</param>
    /// <param name="boff">The boff.</param>
    /// <param name="first">The first source.</param>
    /// <param name="firstOff">The first source offset.</param>
    /// <param name="second">The second source.</param>
    /// <param name="secondOff">The second source offset.</param>
    /// <param name="firstFactor">The factors for the first source.</param>
    /// <param name="firstFactorOff">The offset of the factors for the first source.</param>
    /// <param name="secondFactor">The factors for the second source.</param>
    /// <param name="secondFactorOff">The offset of the factors for the second source.</param>
    /// <param name="logval">The logval.</param>
    internal void CombineLayerPair(Element2[] rbuf, int boff, Element2[] first, int firstOff, Element2[] second, int secondOff, Element2[] firstFactor, int firstFactorOff, Element2[] secondFactor, int secondFactorOff, uint logval)
    {
        // Each pass reads indices j and j + i of every array before writing those two of rbuf. So
        // rbuf may share storage with an input at the same offset.
        var i = (1 << (int) logval) >> 1;
        for (var j = 0; j < i; j++)
        {
            var anum = first[firstOff + j];
            var anum2 = first[firstOff + j + i];
            var bx1 = second[secondOff + j];
            var bx2 = second[secondOff + j + i];
            var cx1 = firstFactor[firstFactorOff + j];
            var cx2 = firstFactor[firstFactorOff + j + i];
            var dx1 = secondFactor[secondFactorOff + j];
            var dx2 = secondFactor[secondFactorOff + j + i];

            // The second component of both factor pairs goes through dhpt before the product. The
            // two products are then added part by part.
            var xres = ButterflyPair(anum, anum2, cx1, fieldMath.dhpt(cx2));
            var ax = xres[0];
            var bx = xres[1];
            xres = ButterflyPair(bx1, bx2, dx1, fieldMath.dhpt(dx2));
            var cx = xres[0];
            var dx = xres[1];
            rbuf[boff + j] = fieldMath.dhpq(ax, cx);
            rbuf[boff + j + i] = fieldMath.dhpq(bx, dx);
        }
    }

    /// <summary>
    /// Multiplies both halves of the target by the source values.
    /// </summary>
    /// <param name="rbuf">The rbuf.</param>
    /// <param name="boff">The boff.</param>
    /// <param name="x">The x.</param>
    /// <param name="offparam2">The offparam2.</param>
    /// <param name="logval">The logval.</param>
    internal void MultiplyAccumulate(Element2[] rbuf, int boff, Element2[] x, int offparam2, uint logval)
    {
        // Both halves of rbuf at j are multiplied by the same x[j], so only the lower half of x is
        // read.
        var i = (1 << (int) logval) >> 1;
        for (var j = 0; j < i; j++)
        {
            rbuf[boff + j] = fieldMath.dhps(rbuf[boff + j], x[offparam2 + j]);
            rbuf[boff + j + i] = fieldMath.dhps(rbuf[boff + j + i], x[offparam2 + j]);
        }
    }

    /// <summary>
    /// Multiplies both halves of the target by the transformed source values.
    /// </summary>
    /// <param name="rbuf">The rbuf.</param>
    /// <param name="boff">The boff.</param>
    /// <param name="x">The x.</param>
    /// <param name="offparam2">The offparam2.</param>
    /// <param name="logval">The logval.</param>
    internal void MultiplyAccumulateScaled(Element2[] rbuf, int boff, Element2[] x, int offparam2, uint logval)
    {
        var i = (1 << (int) logval) >> 1;
        for (var j = 0; j < i; j++)
        {
            // dhpx is computed once per index and reused for both halves.
            var tx = fieldMath.dhpx(x[offparam2 + j]);
            rbuf[boff + j] = fieldMath.dhps(rbuf[boff + j], tx);
            rbuf[boff + j + i] = fieldMath.dhps(rbuf[boff + j + i], tx);
        }
    }

    /// <summary>
    /// Step of inverse fast polynom evaluation.
    /// </summary>
    /// <param name="bits">The divisor values.</param>
    /// <param name="fp">The divisor offset.</param>
    /// <param name="offparamf">The coefficients, replaced by the quotients.</param>
    /// <param name="offparam2">The coefficient offset.</param>
    /// <param name="target">The values the products are subtracted from.</param>
    /// <param name="targetOff">The target offset.</param>
    /// <param name="logval">The logval.</param>
    internal void ReverseCombine(Element2[] bits, int fp, Element2[] offparamf, int offparam2, Element2[] target, int targetOff, uint logval)
    {
        var i = (1 << (int) logval) >> 1;
        for (var j = 0; j < i; j++)
        {
            var tr1 = bits[fp + j];
            var tr2 = bits[fp + j + i];
            var oth1 = offparamf[offparam2 + j];
            var oth2 = offparamf[offparam2 + j + i];
            var acc1 = target[targetOff + j];
            var acc2 = target[targetOff + j + i];
            // The coefficient pair is first combined with the normalised divisor pair. That result
            // is multiplied back by the coefficient, with dhpt on its second part, and subtracted
            // from target.
            var buf = ButterflyNormalized(oth1, oth2, tr1, tr2);
            var res1 = buf[0];
            var res2 = buf[1];
            buf = ButterflyPair(res1, res2, oth1, fieldMath.dhpt(oth2));
            oth1 = buf[0];
            oth2 = buf[1];
            buf = SubtractPair(acc1, acc2, oth1, oth2);
            target[targetOff + j] = buf[0];
            target[targetOff + j + i] = buf[1];
            // offparamf is written last, after its old values were used for target. The second
            // result is stored through dhpt.
            offparamf[offparam2 + j] = res1;
            offparamf[offparam2 + j + i] = fieldMath.dhpt(res2);
        }
    }

    /// <summary>
    /// Step of inverse fast polynom evaluation.
    /// </summary>
    /// <param name="buff">The result.</param>
    /// <param name="offparam">The result offset.</param>
    /// <param name="bits">The quotients.</param>
    /// <param name="fp">The quotient offset.</param>
    /// <param name="pp">The divisor values.</param>
    /// <param name="oxx">The divisor offset.</param>
    /// <param name="other">The coefficients.</param>
    /// <param name="otherOff">The coefficient offset.</param>
    /// <param name="offparamf">The values the products are subtracted from.</param>
    /// <param name="offparam2">The offset of those values.</param>
    /// <param name="logval">The logval.</param>
    internal void ReverseCombineLayer(Element2[] buff, int offparam, Element2[] bits, int fp, Element2[] pp, int oxx, Element2[] other, int otherOff, Element2[] offparamf, int offparam2, uint logval)
    {
        var i = (1 << (int) logval) >> 1;
        for (var j = 0; j < i; j++)
        {
            var tr1 = pp[oxx + j];
            var tr2 = pp[oxx + j + i];
            var oth1 = other[otherOff + j];
            var oth2 = other[otherOff + j + i];
            var btr1 = offparamf[offparam2 + j];
            var btr2 = offparamf[offparam2 + j + i];
            // Same steps as ReverseCombine, but the difference goes to buff and the first result
            // goes to bits. pp, other and offparamf are only read.
            var buf = ButterflyNormalized(oth1, oth2, tr1, tr2);
            var ap1 = buf[0];
            var ap2 = buf[1];
            buf = ButterflyPair(ap1, ap2, oth1, fieldMath.dhpt(oth2));
            oth1 = buf[0];
            oth2 = buf[1];
            buf = SubtractPair(btr1, btr2, oth1, oth2);
            buff[offparam + j] = buf[0];
            buff[offparam + j + i] = buf[1];
            bits[fp + j] = ap1;
            bits[fp + j + i] = fieldMath.dhpt(ap2);
        }
    }

    /// <summary>
    /// Step of divide and conquer polynom evaluation.
    /// </summary>
    /// <param name="re">The lower result.</param>
    /// <param name="imeofparammf">The lower result offset.</param>
    /// <param name="im">The upper result.</param>
    /// <param name="offparam2">The upper result offset.</param>
    /// <param name="sbuf">The source.</param>
    /// <param name="fp">The source offset.</param>
    /// <param name="logval">The logval.</param>
    internal void BuildForwardLayer(Element2[] re, int imeofparammf, Element2[] im, int offparam2, Element2[] sbuf, int fp, uint logval)
    {
        var nhalf = (1 << (int) logval) >> 1;
        var hquator = nhalf >> 1;
        // These two copies survive only when hquator is 0, that is logval 0 or 1. Otherwise the
        // first loop pass overwrites both.
        re[imeofparammf] = sbuf[fp];
        im[offparam2] = sbuf[fp + nhalf];
        for (var i = 0; i < hquator; ++i)
        {
            // Adjacent entries 2i and 2i + 1 are paired. Sums go to re and twiddled differences go
            // to im, each stored as two quarters. For logval = 3: nhalf is 4, hquator is 2, the
            // pairs are (0, 1) and (2, 3), and the twiddles come from dhou[8..11].
            var rem1 = sbuf[fp + (i << 1)];
            var imm1 = sbuf[fp + (i << 1) + nhalf];
            var rem = sbuf[fp + (i << 1) + 1];
            var imm = sbuf[fp + (i << 1) + 1 + nhalf];
            var buf = AddPair(rem1, imm1, rem, imm);
            var rembuf1 = buf[0];
            var imembuf1 = buf[1];
            re[imeofparammf + i] = fieldMath.dhpu(rembuf1);
            re[imeofparammf + i + hquator] = fieldMath.dhpu(imembuf1);
            buf = SubtractPair(rem1, imm1, rem, imm);
            rembuf1 = buf[0];
            imembuf1 = buf[1];
            // Here the twiddle's second component goes through dhpt. BuildInverseLayer uses the
            // same entries without it.
            buf = ButterflyPair(rembuf1, imembuf1, fieldMath.dhou[(i + nhalf) << 1], fieldMath.dhpt(fieldMath.dhou[((i + nhalf) << 1) + 1]));
            rembuf1 = buf[0];
            imembuf1 = buf[1];
            im[offparam2 + i] = fieldMath.dhpu(rembuf1);
            im[offparam2 + i + hquator] = fieldMath.dhpu(imembuf1);
        }
    }

    /// <summary>
    /// Step of divide and conquer polynom evaluation.
    /// </summary>
    /// <param name="repeofparammf">The target.</param>
    /// <param name="sbuf">The target offset.</param>
    /// <param name="bits">The lower source.</param>
    /// <param name="fp">The lower source offset.</param>
    /// <param name="other">The upper source.</param>
    /// <param name="oxx">The upper source offset.</param>
    /// <param name="logval">The logval.</param>
    internal void BuildInverseLayer(Element2[] repeofparammf, int sbuf, Element2[] bits, int fp, Element2[] other, int oxx, uint logval)
    {
        var nhalf = (1 << (int) logval) >> 1;
        var hquator = nhalf >> 1;
        // The first loop pass overwrites these when hquator is above 0, so they are kept only for
        // logval 0 or 1.
        repeofparammf[sbuf] = bits[fp];
        repeofparammf[sbuf + nhalf] = other[oxx];
        for (var i = 0; i < hquator; ++i)
        {
            // Interleaves back: lower source i and upper source i combine into target slots 2i and
            // 2i + 1. This reverses BuildForwardLayer's split.
            var rebuf = bits[fp + i]; var imbuf = bits[fp + i + hquator];
            var bux = ButterflyPair(other[oxx + i], other[oxx + i + hquator], fieldMath.dhou[(i + nhalf) << 1], fieldMath.dhou[((i + nhalf) << 1) + 1]);
            var impure = bux[0];
            var expure = bux[1];
            var rebuf1 = AddPair(rebuf, imbuf, impure, expure);
            var rebuf0 = rebuf1[0];
            var imbuf0 = rebuf1[1];
            repeofparammf[sbuf + (i << 1)] = rebuf0;
            repeofparammf[sbuf + (i << 1) + nhalf] = imbuf0;
            var bxp = SubtractPair(rebuf, imbuf, impure, expure);
            impure = bxp[0];
            expure = bxp[1];
            repeofparammf[sbuf + (i << 1) + 1] = impure;
            repeofparammf[sbuf + (i << 1) + 1 + nhalf] = expure;
        }
    }
}
