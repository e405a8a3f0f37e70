/// <summary>
/// Integer helpers that multiply by 3 before dividing by 2 with truncation, and clamp the result to
/// 12..20. For example, 10 gives 15, 4 gives 6 and is raised to 12. Also holds a pair of unsigned
/// values formatted through a resource string.
/// </summary>
internal class Metrics {

    public static int ScaleByThreeHalves(int value) => value * 3 / 2;

    public static int ClampScaled(int value)
    {
      if (Metrics.ScaleByThreeHalves(value) < 12)
        return 12;
      if (Metrics.ScaleByThreeHalves(value) > 20)
        return 20;
      return Metrics.ScaleByThreeHalves(value);
    }

    public struct UIntPair
    {
      public uint FirstValue;
      public uint SecondValue;
      public override string ToString()
      {
        return string.Format(ResourceStrings2.GetString(-923580776), (object) this.FirstValue, (object) this.SecondValue);
      }
    }

}
