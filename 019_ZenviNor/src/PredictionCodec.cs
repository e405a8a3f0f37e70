/// <summary>
/// Decodes a tensor-product spline surface from a binary header. The layout is a flag byte, two
/// degrees, two control-point counts, and xyz control points. Optional weights and knot vectors
/// follow when flag bits 1 and 2 are set, and an optional trim tree when bit 4 is set. Initialize
/// sizes the arrays on the DecodeState and in this codec, then ReadEntity fills them in stream
/// order. ProcessEntity then links the DecodeState under the element on top of the render state's
/// stack before passing it to the base codec.
/// </summary>
internal sealed class PredictionCodec : CodecBase4
{
    /// <summary>
    /// Trim node kinds above 3 are rejected while reading the tree.
    /// </summary>
    private byte maxNodeType = 3;
    /// <summary>
    /// Flag bit that announces a trim tree after the knots.
    /// </summary>
    private byte trimFlag = 4;

    // Fields
    private byte endMarker;
    /// <summary>
    /// Most recently created trim node; each new node takes it as parent.
    /// </summary>
    private SplitNode lastNode;
    private SplitNode currentNode;
    private byte flags;
    private float[] vKnots;
    private float[] uKnots;
    private byte[] degrees;
    private int[] controlCounts;

    // Methods
    public PredictionCodec()
    {
    }

    private SplitNode GetLastNode()
    {
        return lastNode;
    }

    private void SetLastNode(SplitNode node)
    {
        lastNode = node;
    }

    private SplitNode GetCurrentNode()
    {
        return currentNode;
    }

    private void SetCurrentNode(SplitNode node)
    {
        currentNode = node;
    }

    private byte GetFlags()
    {
        return flags;
    }

    private void SetFlags(byte value)
    {
        flags = value;
    }

    private float[] GetVKnots()
    {
        return vKnots;
    }

    private void SetVKnots(float[] knots)
    {
        vKnots = knots;
    }

    private float[] GetUKnots()
    {
        return uKnots;
    }

    private void SetUKnots(float[] knots)
    {
        uKnots = knots;
    }

    /// <summary>
    /// Weights flag is bit 1 and knots flag is bit 2; together with trimFlag they share the one
    /// header flag byte.
    /// </summary>
    private byte GetWeightsFlag()
    {
        return 1;
    }

    private byte GetKnotsFlag()
    {
        return 2;
    }

    private byte[] GetDegrees()
    {
        return degrees;
    }

    private void SetDegrees(byte[] values)
    {
        degrees = values;
    }

    /// <summary>
    /// Both directions count as 2, giving one degree and one control count per surface direction.
    /// </summary>
    private int GetDegreeCount()
    {
        return 2;
    }

    private int[] GetControlCounts()
    {
        return controlCounts;
    }

    private void SetControlCounts(int[] values)
    {
        controlCounts = values;
    }

    private int GetDimensionCount()
    {
        return 2;
    }

    // Virtual methods
    internal override StyledElement CreateElement()
    {
        return new DecodeState();
    }

    /// <summary>
    /// A null state throws; every other failure, including exceptions raised while reading, makes
    /// the method return false.
    /// </summary>
    internal override bool ReadEntity(IRenderState2 state, StyledElement element)
    {
        if (state == null)
            throw new System.Exception(ResourceStrings2.GetString(-923393497));
        DecodeState decodeState = element as DecodeState;
        if (decodeState == null)
            return false;
        if (state.GetHeader() == null)
            return false;

        try
        {
            // Both arrays must exist before Initialize, which writes the degrees and counts back
            // into them.
            SetDegrees(new byte[GetDegreeCount()]);
            SetControlCounts(new int[GetDimensionCount()]);
            SetFlags(state.GetHeader().ReadBytes(1)[0]);
            SetDegrees(state.GetHeader().ReadBytes(GetDegreeCount()));
            for (int index = 0; index < GetDimensionCount(); index++)
                GetControlCounts()[index] = state.GetHeader().ReadInt32();
            // Nulls for the data arrays make Initialize only allocate, so the file's flag bits
            // stand. For example, degrees 3,3 and counts 4,5 give 60 control floats, 20 weights, 8
            // U knots and 9 V knots.
            if (!Initialize(GetDegrees()[0], GetDegrees()[1], GetControlCounts()[0], GetControlCounts()[1], null, null, null, null, decodeState))
                return false;
            // Control points are stored as xyz triples, three floats per point.
            for (int i = 0; i < 3 * GetControlCounts()[0] * GetControlCounts()[1]; i++)
                decodeState.GetControlPoints()[i] = state.GetHeader().ReadSingle();
            if ((GetFlags() & GetWeightsFlag()) != 0)
            {
                for (int j = 0; j < GetControlCounts()[0] * GetControlCounts()[1]; j++)
                    decodeState.GetWeights()[j] = state.GetHeader().ReadSingle();
            }
            if ((GetFlags() & GetKnotsFlag()) != 0)
            {
                // Each knot vector holds degree + count + 1 values, matching the sizes Initialize
                // allocated.
                for (int k = 0; k < GetDegrees()[0] + GetControlCounts()[0] + 1; k++)
                    GetUKnots()[k] = state.GetHeader().ReadSingle();
                for (int m = 0; m < GetDegrees()[1] + GetControlCounts()[1] + 1; m++)
                    GetVKnots()[m] = state.GetHeader().ReadSingle();
            }
            SetCurrentNode(null);
            if ((GetFlags() & trimFlag) != 0)
            {
                byte kind;
                TreeReader treeReader = new TreeReader();
                // The current node is cleared at the end of every pass, so each pass reads a new
                // kind byte, builds a node chained to the previous one, and hands it to the same
                // TreeReader.
                while (true)
                {
                    if (GetCurrentNode() == null)
                    {
                        kind = state.GetHeader().ReadBytes(1)[0];
                        if (kind == endMarker)
                            break;
                        // With 0 consumed as the end marker, only kinds 1 to 3 get here.
                        if (kind > maxNodeType)
                            throw new System.Exception(ResourceStrings2.GetString(-923393094));
                        SetCurrentNode(CreateNode(kind));
                    }
                    if (!treeReader.ReadEntity(state, GetCurrentNode()))
                        return false;
                    SetCurrentNode(null);
                }
            }
        }
        catch (System.Exception)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The DecodeState becomes a child of the top stack element when the stack is non-empty, then
    /// the base codec processes it.
    /// </summary>
    internal override bool ProcessEntity(IRenderState2 state, StyledElement element)
    {
        if (state == null)
            return false;
        DecodeState decodeState = element as DecodeState;
        if (decodeState == null)
            return false;
        if (state.GetStack().Count > 0)
            state.GetStack().Peek().GetChildren().Add(decodeState);
        return base.ProcessEntity(state, decodeState);
    }

    // Other methods
    private bool Initialize(int degreeU, int degreeV, int countU, int countV, float[] controlPoints, float[] weights, float[] knotsU, float[] knotsV, DecodeState target)
    {
        try
        {
            GetDegrees()[0] = (byte)degreeU;
            GetDegrees()[1] = (byte)degreeV;
            // Negative counts are refused before any array is allocated.
            if (countU < 0 || countV < 0)
                return false;
            GetControlCounts()[0] = countU;
            GetControlCounts()[1] = countV;
            // Checked arithmetic turns an overflow into an exception that the catch turns into
            // false; for example, 50000 × 50000 exceeds int.
            int pointCount = checked(countU * countV);
            target.SetControlPoints(new float[checked(3 * pointCount)]);
            target.SetWeights(new float[pointCount]);
            SetUKnots(new float[checked(degreeU + countU + 1)]);
            SetVKnots(new float[checked(degreeV + countV + 1)]);
            // Clearing the chain means the next trim tree starts without a parent.
            SetLastNode(null);
            SetCurrentNode(null);
            if (controlPoints != null)
                System.Array.Copy(controlPoints, target.GetControlPoints(), countU * countV * 3);
            if (weights != null)
            {
                System.Array.Copy(weights, target.GetWeights(), countU * countV);
                // Caller-supplied arrays set the matching flag bits; ReadEntity passes none, so it
                // never does this.
                SetFlags((byte)(GetFlags() | GetWeightsFlag()));
            }
            if (knotsU != null)
            {
                System.Array.Copy(knotsU, GetUKnots(), degreeU + countU + 1);
                SetFlags((byte)(GetFlags() | GetKnotsFlag()));
            }
            if (knotsV != null)
            {
                System.Array.Copy(knotsV, GetVKnots(), degreeV + countV + 1);
                SetFlags((byte)(GetFlags() | GetKnotsFlag()));
            }
        }
        catch (System.Exception)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Nodes are linked in read order, each one's parent being the node created before it, and the
    /// kind byte is stored as the node's flags.
    /// </summary>
    private SplitNode CreateNode(int kind)
    {
        SplitNode node = new SplitNode();
        node.SetParent(GetLastNode());
        SetLastNode(node);
        node.SetFlags((byte)kind);
        return node;
    }
}
