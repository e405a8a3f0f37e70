/// <summary>
/// Point factory built on DefaultSpace. The constructor sets both coefficients, the base
/// coordinates and curveKind 2, and keeps one BinaryCurvePoint2 with null coordinates that
/// GetInfinity returns. Field elements are SpaceWrapper values, and GetFieldSize is
/// DefaultSpace.axjc(). IsZero is true only for dimension 2. EncodeBatch copies each point's x and
/// then y words, six uints each, into one table of length * 12 entries and wraps it with the count
/// in CombinedElements. FromInteger fills values through GenerateRandom, while FromIntegerChecked
/// uses GenerateNonZero.
/// </summary>
internal sealed class ShapeSpaceFactory : FactoryBase2
{
   protected readonly BinaryCurvePoint2 factory;

   public static readonly BigNumber DefaultSpace = SpaceWrapper.arrm;
   private static readonly FieldElement[] unitElements = { new SpaceWrapper(BigNumber.axid) };

   public ShapeSpaceFactory() : base(DefaultSpace, true)
   {
      factory = new BinaryCurvePoint2(this, (FieldElement) null, (FieldElement) null);

      coefficientA = ToFieldElement(BigNumber.axic);
      coefficientB = ToFieldElement(BigNumber.axja(3));
      baseX = new BigNumber(1, NumberParser2.etry(StringTable2.Lookup(-2077949082)));
      baseY = BigNumber.axid;
      curveKind = 2;
   }

   protected override ExpressionContext CreateSimilarCurve()
   {
      return new ShapeSpaceFactory();
   }

   public override bool IsZero(int dimension)
   {
      if (dimension == 2)
         return true;

      return false;
   }

   public BigNumber GetDefaultSpace()
   {
      return DefaultSpace;
   }

   public override Expression3 GetInfinity()
   {
      return factory;
   }

   public override int GetFieldSize()
   {
      return DefaultSpace.axjc();
   }

   public override FieldElement ToFieldElement(BigNumber value)
   {
      return new SpaceWrapper(value);
   }

   protected internal override Expression3 CreatePoint(FieldElement x, FieldElement y)
   {
      return new BinaryCurvePoint2(this, x, y);
   }

   protected internal override Expression3 CreateProjectivePoint(FieldElement x, FieldElement y, FieldElement[] coordinates)
   {
      return new BinaryCurvePoint2(this, x, y, coordinates);
   }

   public override BatchResult EncodeBatch(Expression3[] points, int offset, int length)
   {
      uint[] table = new uint[length * 6 * 2];
      int position = 0;
      for (int i = 0; i < length; i++)
      {
         Expression3 point = points[offset + i];
         ArrayUtil.crqt(((SpaceWrapper) (point.GetXUnchecked())).arrn, 0, table, position); position += 6;
         ArrayUtil.crqt(((SpaceWrapper) (point.GetYUnchecked())).arrn, 0, table, position); position += 6;
      }
      return new CombinedElements(this, table, length);
   }

   public override FieldElement FromInteger(RandomSource3 random)
   {
      uint[] values = ArrayUtil.crqs();
      FieldArithmetic5.GenerateRandom(random, values);
      return new SpaceWrapper(values);
   }

   public override FieldElement FromIntegerChecked(RandomSource3 random)
   {
      uint[] values = ArrayUtil.crqs();
      FieldArithmetic5.GenerateNonZero(random, values);
      return new SpaceWrapper(values);
   }

   private sealed class CombinedElements : ItemListBase
   {
      private readonly ShapeSpaceFactory owner;
      private readonly uint[] values;
      private readonly int count;

      public CombinedElements(ShapeSpaceFactory owner, uint[] values, int count)
      {
         this.owner = owner;
         this.values = values;
         this.count = count;
      }
   }
}
