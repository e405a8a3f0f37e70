using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

#pragma warning disable

// <summary>
// Represents a Random.
// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class SeededRandomCalculator : OperationBase
{
    /// <summary>
    /// Not serialized: the opt-in JSON settings write only randomSeed.
    /// </summary>
    private Random random;

    [JsonProperty]
    private int randomSeed;

    // <summary>
    // Initializes a new instance of the <see cref="SeededRandomCalculator"/> class.
    // </summary>
    [JsonConstructor]
    public SeededRandomCalculator()
    {
        // Millisecond is 0 to 999, so a fresh instance starts from one of only 1000 seeds.
        randomSeed = CreateSeed();
        random = CreateRandom(randomSeed);
    }

    [OnDeserialized]
    private void OnDeserialized(StreamingContext context)
    {
        random = CreateRandom(randomSeed);
    }

    // <summary>
    // +
    // </summary>
    public void PushAddition()
    {
        Apply<double>((a, b) => a + b);
    }

    // <summary>
    // -
    // </summary>
    public void PushSubtraction()
    {
        Apply<double>((a, b) => a - b);
    }

    // <summary>
    // *
    // </summary>
    public void PushMultiplication()
    {
        Apply<double>((a, b) => a * b);
    }

    // <summary>
    // /
    // </summary>
    public void PushDivision()
    {
        // Double division does not throw on zero: 1/0 gives Infinity and 0/0 gives NaN.
        Apply<double>((a, b) => a / b);
    }

    // <summary>
    // /
    // </summary>
    public void PushDivisionTruncated()
    {
        // The cast truncates toward zero: 7/2 gives 3 and -7/2 gives -3.
        Apply<int>((a, b) => (int)(a / b));
    }

    // <summary>
    // %
    // </summary>
    public void PushModulo()
    {
        // The result takes the sign of the left operand: -7 % 3 gives -1.
        Apply<double>((a, b) => a % b);
    }

    // <summary>
    // -
    // </summary>
    public void PushNegation()
    {
        Apply(a => a * -1);
    }

    // <summary>
    // ABS
    // </summary>
    public void PushAbs()
    {
        Apply(Math.Abs);
    }

    // <summary>
    // CEILING
    // </summary>
    public void PushCeiling()
    {
        Apply(Math.Ceiling);
    }

    // <summary>
    // FLOOR
    // </summary>
    public void PushFloor()
    {
        Apply(Math.Floor);
    }

    // <summary>
    // ROUND
    // </summary>
    public void PushRound()
    {
        // Math.Round(double) rounds halves to even: 2.5 gives 2 and 3.5 gives 4.
        Apply(Math.Round);
    }

    // <summary>
    // TRUNCATE
    // </summary>
    public void PushTruncate()
    {
        Apply(Math.Truncate);
    }

    // <summary>
    // SQRT
    // </summary>
    public void PushSqrt()
    {
        Apply(Math.Sqrt);
    }

    // <summary>
    // ATAN2
    // </summary>
    public void PushAtan2()
    {
        // The value taken second is y and the value taken first is x, because Apply passes them as
        // (c, b).
        Apply<double>(Math.Atan2);
    }

    // <summary>
    // COS
    // </summary>
    public void PushCos()
    {
        Apply(Math.Cos);
    }

    // <summary>
    // SIN
    // </summary>
    public void PushSin()
    {
        Apply(Math.Sin);
    }

    // <summary>
    // POW
    // </summary>
    public void PushPow()
    {
        Apply<double>(Math.Pow);
    }

    // <summary>
    // LN
    // </summary>
    public void PushLog()
    {
        Apply(a => Math.Log(a));
    }

    // <summary>
    // LOG10
    // </summary>
    public void PushLog10()
    {
        Apply(a => Math.Log(a, 10));
    }

    // <summary>
    // RND
    // </summary>
    public void PushRandomNext()
    {
        GetOperands().Push(random.Next());
    }

    // <summary>
    // SETRAND
    // </summary>
    public void ReseedRandom()
    {
        randomSeed = GetOperands().amvu();
        // A new Random built from the same seed repeats the same sequence, so pushing the seed and
        // reseeding with it replays from the start.
        random = CreateRandom(randomSeed);
    }

    // <summary>
    // Pushes the current random seed.
    // </summary>
    public void PushSeed()
    {
        // This is the seed last set, not the state reached after earlier RND calls.
        GetOperands().Push(randomSeed);
    }

    private static int CreateSeed()
    {
        return DateTime.Now.Millisecond;
    }

    private static Random CreateRandom(int a)
    {
        return new Random(a);
    }

    private void Apply<T>(CombineFunc<double, double, T> a)
    {
        // The value taken first becomes the right-hand argument, so if 2 is taken first and 7
        // second, subtraction gives 7 - 2 = 5.
        double b = GetOperands().amvw();
        double c = GetOperands().amvw();
        GetOperands().Push(a(c, b));
    }

    private void Apply(ItemPredicate<double, double> a)
    {
        double b = GetOperands().amvw();
        GetOperands().Push(a(b));
    }
}
