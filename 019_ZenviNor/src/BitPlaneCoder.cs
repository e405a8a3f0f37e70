/// <summary>
/// Turns integer data into per-plane residuals against routes found by a shared RouteSearch,
/// rebuilds the data from those residuals, and stores the route flags with a range coder.
/// TryResample walks the scope entries from last to first, finds a route for each one and subtracts
/// its buffer from that plane's slice. TryResampleBounded walks forward, finds each route against
/// the output and adds the buffer back. The two Contains overloads write and read the route flags
/// before the base class handles the rest of the stream. Supports binds an accessor to the route
/// search and must succeed before routes are searched.
/// </summary>
internal sealed class BitPlaneCoder : IndexedFaceBase
{
    /// <summary>
    /// Shared by every method here: the resample methods set its indices and read its buffer, and
    /// the Contains overloads read or set its flags.
    /// </summary>
    private RouteSearch routeSearch;

    public BitPlaneCoder(
      DataAccessor accessor,
      VectorOps vectorOps,
      MeshIndexHolder indexHolder)
      : base(accessor, vectorOps, indexHolder)
    {
        this.routeSearch = new RouteSearch(indexHolder);
    }

    public override bool TryResample(
      IntView a,
      IntView b,
      int width,
      int count,
      int[] i)
    {
        this.routeSearch.Indices = i;
        ArrayOps.Configure(a, count);
        int plane = this.renderContext.scope.GetCount() - 1;
        // Planes are processed from the last scope entry down to the first, the reverse of the
        // order TryResampleBounded uses.
        while (plane >= 0)
        {
            int num1 = this.renderContext.scope[plane];
            this.routeSearch.FindRoute(true, num1, a, plane);
            // Each plane's slice starts at plane*count; with count 100, plane 2 covers offsets 200
            // to 299.
            int num2 = plane * count;
            ArrayOps.Subtract(a, num2, this.routeSearch.Buffer, 0, b, num2, 0);
            --plane;
        }
        return true;
    }

    public override bool Contains(BitWriter9 a)
    {
        int num = this.routeSearch.GetUsedCount();
        // The flag count is written first so the reader can size its flag storage before decoding.
        a.Write(num);
        bool flag = true;
        RangeEncoder3 encoder = new RangeEncoder3();
        encoder.Begin();
        for (int index = 0; index < num; ++index)
        {
            bool flag2 = this.routeSearch.GetFlag(index);
            // Each bit says whether a flag equals the previous one, starting from true; flags
            // true, true, false are coded as true, true, false, and the previous flag is then
            // false.
            encoder.Encode(flag2 == flag);
            flag = flag2;
        }
        encoder.Draw(a);
        return base.Contains(a);
    }

    public override bool Supports(DataAccessor a)
    {
        // Only an accessor with no flags and dimension 3 is accepted; any other accessor leaves
        // the route search unchanged.
        if (a == null || a.GetFlags() != 0)
            return NumericHelpers.AlwaysFalse();
        if (a.GetDimension() != 3)
            return NumericHelpers.AlwaysFalse();
        this.routeSearch.Accessor = a;
        return true;
    }

    public override bool TryResampleBounded(
      IntView a,
      IntView b,
      int width,
      int count,
      int[] i)
    {
        this.routeSearch.Indices = i;
        ArrayOps.SetCount(count);
        for (int num1 = this.renderContext.scope.GetCount(), index = 0; index < num1; ++index)
        {
            int num2 = this.renderContext.scope[index];
            // A failed route stops the rebuild and returns false, whereas TryResample ignores
            // FindRoute's result.
            if (!this.routeSearch.FindRoute(false, num2, b, index))
                return NumericHelpers.AlwaysFalse();
            int num3 = index * count;
            ArrayOps.Add(this.routeSearch.Buffer, 0, a, num3, b, num3);
        }
        return true;
    }

    public override bool Contains(ByteReader a)
    {
        int result = 0;
        // A negative or unreadable count is rejected before it can be used to resize the flags.
        if (!a.Read(out result) || result < 0)
            return NumericHelpers.AlwaysFalse();
        this.routeSearch.ResizeFlags(result);
        bool flag = true;
        RangeDecoder decoder = new RangeDecoder();
        if (!decoder.TryReadHeader(a))
            return NumericHelpers.AlwaysFalse();
        for (int index = 0; index < result; ++index)
        {
            if (!decoder.DecodeDefaultBit())
                flag = !flag;
            this.routeSearch.SetFlag(index, flag);
        }
        decoder.Finish();
        return base.Contains(a);
    }

    public override VertexAttribute2 GetAttribute(int index)
    {
        return VertexAttribute2.Position;
    }

    public override int GetSampleCount()
    {
        return 1;
    }

    public override TransformKind GetSamplingMode()
    {
        return TransformKind.BitPlane;
    }
}
