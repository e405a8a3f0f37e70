/*
 * Holds a block's motion and prediction vectors with its decoder configuration, and checks whether
 * the prediction vectors can be used. IsMotionValid first bounds the vector magnitudes. When the
 * configuration has alpha, it also requires whole-step vectors and checks that the displaced block
 * lies inside the header's area and inside limits computed from strides.
 */
using System;

// ReSharper disable once CheckNamespace
internal sealed class MacroblockState
{
    #region Fields

    public TargetEntry context;

    private DecoderContext config;

    private int[][] motionVectors;

    private int[][] predictionVectors;

    #endregion

    #region Methods

    public int[][] GetMotionVectors()
    {
        return motionVectors;
    }

    public void SetMotionVectors(int[][] value)
    {
        motionVectors = value;
    }

    public int[][] GetPredictionVectors()
    {
        return predictionVectors;
    }

    public void SetPredictionVectors(int[][] value)
    {
        predictionVectors = value;
    }

    public DecoderContext GetConfig()
    {
        return config;
    }

    public void SetConfig(DecoderContext value)
    {
        config = value;
    }

    /// <summary>
    /// Needs config set and at least 1 + level prediction rows with two entries each; any component
    /// with magnitude 16384 (1 &lt;&lt; 14) or more fails. The alpha path uses only row 0: its low
    /// three bits must be zero, and &gt;&gt; 3 turns it into whole steps. For example, (16, -8)
    /// gives dx 2 and dy -1, so with Count 3, x0 is 12 + 2 = 14.
    /// </summary>
    public bool IsMotionValid(uint level, DecoderState4 parameters, BlockFrame seq)
    {
        int tx, ty;

        for (tx = 0; tx < 1 + level; tx++)
        {
            for (ty = 0; ty < 2; ty++)
            {
                if (Math.Abs(GetPredictionVectors()[tx][ty]) >= 1 << 14)
                    return false;
            }
        }

        if (!config.HasAlpha)
            return true;

        var vert = apw.zrw()[parameters.Limit];
        var hor = apw.zry()[parameters.Limit];

        if ((GetPredictionVectors()[0][0] & 7) > 0 || (GetPredictionVectors()[0][1] & 7) > 0)
            return false;

        var dx = GetPredictionVectors()[0][0] >> 3;
        var dy = GetPredictionVectors()[0][1] >> 3;
        int x0 = (int)(parameters.Count*4 + dx);
        int y0 = (int)(parameters.Checksum*4 + dy);
        int x1 = x0 + hor;
        int y1 = y0 + vert;
        if (parameters.Flags > 0)
        {
            if (vert < 8 && seq.cmiz.addz > 0)
                y0 -= 4;
            if (hor < 8 && seq.cmiz.adea > 0)
                x0 -= 4;
        }

        if (x0 < parameters.Header.dhfa.cawb()*4 || y0 < parameters.Header.dhfa.cawf()*4 || x1 > parameters.Header.dhfa.cawd()*4 || y1 > parameters.Header.dhfa.cawh()*4)
            return false;

        var codingV = seq.cmkq ? 15 : 12;
        int uvStride = apw.zry()[codingV];
        int drStride = (int)(parameters.Count*4/uvStride);
        int drShift = (int)(parameters.Checksum*4 >> 6);

        int uvX = (x1 - 1)/uvStride;
        int drX = (y1 - 1) >> 6;
        // The shift binds after the subtractions, giving ((cawh - cawf - 1) >> 4) + 1.
        int drWid = (parameters.Header.dhfa.cawh() - parameters.Header.dhfa.cawf() - 1 >> 4) + 1;
        int drLen = drStride*drWid + drShift;
        if (uvX*drWid + drX >= drLen - 4)
            return false;

        int drRoom = (5 + (seq.cmkq ? 1 : 0))*(drStride - uvX);
        if (uvX > drStride || drX >= drShift - 4 + drRoom)
            return false;

        return true;
    }

    #endregion
}
