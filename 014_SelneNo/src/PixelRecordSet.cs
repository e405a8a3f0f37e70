using System;

/// <summary>
/// MathHelper class
/// </summary>
[Configuration(FormatKind.Prototype)]
internal sealed class PixelRecordSet : ElementBase2
{
    /// <summary>
    /// System.Random generator
    /// </summary>
    private Random _random;

    /// <summary>
    /// random seed
    /// </summary>
    [Serialized]
    private int _seed;

    /// <summary>
    /// Initializes a new instance of the <see cref="PixelRecordSet"/> class.
    /// </summary>
    [DefaultConstructor]
    public PixelRecordSet()
    {
        _seed = GetSeed();
        _random = GetRandom(_seed);
    }

    /// <summary>
    /// Adds the specified amount.
    /// </summary>
    public void AddValues()
    {
        Perform((x, y) => x + y);
    }

    /// <summary>
    /// Subtracts the specified amount.
    /// </summary>
    public void SubtractValues()
    {
        Perform((x, y) => x - y);
    }

    /// <summary>
    /// Multiplies the specified amount.
    /// </summary>
    public void MultiplyValues()
    {
        Perform((x, y) => x * y);
    }

    /// <summary>
    /// Divides the specified amount.
    /// </summary>
    public void DivideValues()
    {
        Perform((x, y) => x / y);
    }

    /// <summary>
    /// Divides and truncates the quotient to an integer.
    /// </summary>
    public void IntegerDivideValues()
    {
        Perform((x, y) => (int)(x / y));
    }

    /// <summary>
    /// Finds modulos of two numbers
    /// </summary>
    public void RemainderValues()
    {
        Perform((x, y) => x % y);
    }

    /// <summary>
    /// Gets the negative value.
    /// </summary>
    public void Negate()
    {
        Perform(x => x * -1);
    }

    /// <summary>
    /// Gets the absolute value.
    /// </summary>
    public void Abs()
    {
        Perform(Math.Abs);
    }

    /// <summary>
    /// Ceilings value.
    /// </summary>
    public void Ceiling()
    {
        Perform(Math.Ceiling);
    }

    /// <summary>
    /// Floors value.
    /// </summary>
    public void Floor()
    {
        Perform(Math.Floor);
    }

    /// <summary>
    /// Rounds value.
    /// </summary>
    public void Round()
    {
        Perform(Math.Round);
    }

    /// <summary>
    /// Truncs value.
    /// </summary>
    public void Truncate()
    {
        Perform(Math.Truncate);
    }

    /// <summary>
    /// Gets the square root of a value x.
    /// </summary>
    public void Sqrt()
    {
        Perform(Math.Sqrt);
    }

    /// <summary>
    /// Computes the arctangent of the quotient of its arguments.
    /// </summary>
    public void Atan2()
    {
        Perform(Math.Atan2);
    }

    /// <summary>
    /// Computes cosine.
    /// </summary>
    public void Cos()
    {
        Perform(Math.Cos);
    }

    /// <summary>
    /// Computes sine.
    /// </summary>
    public void Sin()
    {
        Perform(Math.Sin);
    }

    /// <summary>
    /// Raises to the power of.
    /// </summary>
    public void Power()
    {
        Perform(Math.Pow);
    }

    /// <summary>
    /// Logarithms value.
    /// </summary>
    public void Log()
    {
        Perform(x => Math.Log(x));
    }

    /// <summary>
    /// Base-10 logarithm of the value.
    /// </summary>
    public void Log10()
    {
        Perform(x => Math.Log(x, 10));
    }

    /// <summary>
    /// Generates a random number.
    /// </summary>
    public void PushRandom()
    {
        this.GetTextStyles().Push(_random.Next());
    }

    /// <summary>
    /// Sets the seed for next call.
    /// </summary>
    public void Reseed()
    {
        _seed = this.GetTextStyles().PopInteger();
        _random = GetRandom(_seed);
    }

    /// <summary>
    /// Pushes the current seed.
    /// </summary>
    public void PushSeed()
    {
        this.GetTextStyles().Push(_seed);
    }

    /// <summary>
    /// Gets the seed by default.
    /// </summary>
    /// <returns>The current millisecond.</returns>
    private static int GetSeed()
    {
        return DateTime.Now.Millisecond;
    }

    /// <summary>
    /// Creates a new instance of  System.Random class.
    /// </summary>
    /// <param name="seed"> A number used to calculate a starting value for the pseudo-random number sequence.
    /// If seed is derived from a time-dependent default seed value,
    /// the pseudo-random number sequence is different in successive executions of the application.
    /// </param>
    /// <returns>The random generator.</returns>
    private static Random GetRandom(int seed)
    {
        return new Random(seed);
    }

    /// <summary>
    /// Performs binary operation
    /// </summary>
    /// <typeparam name="T"> The type of a returning value </typeparam>
    /// <param name="operation"> The binary operation </param>
    private void Perform<T>(Combiner<double, double, T> operation)
    {
        double right = this.GetTextStyles().PopDouble();
        double left = this.GetTextStyles().PopDouble();
        this.GetTextStyles().Push(operation(left, right));
    }

    /// <summary>
    /// Performs unary operation
    /// </summary>
    /// <param name="operation"> The unary operation </param>
    private void Perform(Selector<double, double> operation)
    {
        double operand = this.GetTextStyles().PopDouble();
        this.GetTextStyles().Push(operation(operand));
    }
}
