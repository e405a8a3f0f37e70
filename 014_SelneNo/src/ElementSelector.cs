/// <summary>
/// Tests whether a node sits at a position accepted by a stored RangeSpec. The position is 1 plus
/// the number of element nodes found along one of two chains from the node. The
/// __n26a09812417bd81cddb07d70() chain is walked when useStartCount is set, and the
/// __n719a562ae0f4b473d8de8f38() chain otherwise. Either every element counts, or only those
/// sharing the node's __nb2a942f6917ed75545128f9b() name.
/// </summary>
internal abstract class ElementSelector : LabeledValue
{
    private RangeSpec range;
    private bool useStartCount;
    private bool matchAnyName;

    protected ElementSelector(RangeSpec rangeSpec, string str, bool bIter, bool bNodeName) : base(str)
    {
        range = rangeSpec;
        useStartCount = bIter;
        matchAnyName = bNodeName;
    }

    protected RangeSpec GetTarget()
    {
        return range;
    }

    public override string GetLabel()
    {
        // The key and the formatted range are placed between two decoded strings.
        return StringDecoder.DecodeString(312691267) + GetKey() + range.Format() + StringDecoder.DecodeString(312689988);
    }

    protected int GetPosition(IDocumentStore node)
    {
        if (useStartCount)
        {
            return CountMatchingFromStart(node);
        }
        return CountMatchingFromEnd(node);
    }

    internal int CountMatchingFromStart(IDocumentStore node)
    {
        string name = node.__nb2a942f6917ed75545128f9b();
        // Counting starts at 1, so the result is 1-based: two matching elements along the chain
        // give 3.
        int cnt = 1;
        for (BaseNode child = node.__n26a09812417bd81cddb07d70(); child != null; child = child.__n26a09812417bd81cddb07d70())
        {
            if (child.__na97ec2dca934781ca0a53e05() == NodeKind.Element)
            {
                // With matchAnyName every element counts; otherwise only elements whose name
                // equals the node's own name count.
                if (matchAnyName)
                {
                    cnt++;
                }
                else if (((IDocumentStore)child).__nb2a942f6917ed75545128f9b() == name)
                {
                    cnt++;
                }
            }
        }
        return cnt;
    }

    internal int CountMatchingFromEnd(IDocumentStore node)
    {
        int cnt = 1;
        string name = node.__nb2a942f6917ed75545128f9b();
        for (BaseNode next = node.__n719a562ae0f4b473d8de8f38(); next != null; next = next.__n719a562ae0f4b473d8de8f38())
        {
            if (next.__na97ec2dca934781ca0a53e05() == NodeKind.Element)
            {
                if (matchAnyName)
                {
                    cnt++;
                }
                else if (((IDocumentStore)next).__nb2a942f6917ed75545128f9b() == name)
                {
                    cnt++;
                }
            }
        }
        return cnt;
    }

    public override bool __n0f2baddbce88d6ea26cd440a(IDocumentStore node, string str)
    {
        // A node whose __n168544f25bfbf12245078c99() result is null or not an element never
        // matches.
        if (node.__n168544f25bfbf12245078c99() != null
            && node.__n168544f25bfbf12245078c99().__na97ec2dca934781ca0a53e05() == NodeKind.Element)
        {
            return GetTarget().Matches(GetPosition(node));
        }
        return false;
    }
}
