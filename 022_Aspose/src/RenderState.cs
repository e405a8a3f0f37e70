/*
 * Mutable set of rendering parameters whose internal fields are read and written directly. The
 * constructor fills defaults: four zero channel biases, three VectorF values set with (1, 0),
 * default blend operations for both curves, enabled, scale factor and sample count 1, and ToGrid
 * rounding. The five target fields stay null until BindTargets runs.
 */
using System.Collections.Generic;

internal sealed class RenderState
{
    internal TrueTypeProgram.RoundState colorMode;

    internal int bitDepth;

    internal int sampleCount;

    internal bool hasAlpha;

    internal double gamma;

    internal double[] channelBias;

    internal VectorF transformMatrix;

    internal VectorF inverseMatrix;

    internal BlendOperation curveX;

    internal BlendOperation curveY;

    internal VectorF baseMatrix;

    internal double offsetX;

    internal double offsetY;

    internal bool isEnabled;

    internal int scaleFactor;

    internal int rowIndex;

    internal int columnIndex;

    internal int layerIndex;

    internal OriginalWithCopy renderTarget;

    internal OriginalWithCopy activeTarget;

    internal OriginalWithCopy sourceTarget;

    internal OriginalWithCopy destTarget;

    internal OriginalWithCopy maskTarget;

    internal ValueStack paramSet = new ValueStack();

    internal Dictionary<int, int> indexMap = new Dictionary<int, int>();

    public RenderState()
    {
        this.channelBias = new double[4];
        for (int i = 0; i < 4; i++)
        {
            this.channelBias[i] = 0;
        }

        this.transformMatrix = new VectorF();
        this.transformMatrix.Set(1, 0);
        this.inverseMatrix = new VectorF();
        this.inverseMatrix.Set(1, 0);
        this.baseMatrix = new VectorF();
        this.baseMatrix.Set(1, 0);
        this.curveX = new DefaultBlendOperation();
        this.curveY = new DefaultBlendOperation();
        this.offsetX = 0;
        this.offsetY = 0;
        this.isEnabled = true;
        this.scaleFactor = 1;
        this.sampleCount = 1;
        this.colorMode = TrueTypeProgram.RoundState.ToGrid;
    }

    /// <summary>
    /// Creates one OriginalWithCopy around the canvas path data and points all five targets at that
    /// same object, so a change made through one is seen through all.
    /// </summary>
    public void BindTargets(Canvas canvas)
    {
        activeTarget = new OriginalWithCopy((PathData)canvas.GetPathData());
        renderTarget = activeTarget;
        sourceTarget = activeTarget;
        destTarget = activeTarget;
        maskTarget = activeTarget;
    }
}
