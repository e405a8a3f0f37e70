/// <summary>
/// Base for containers that hold either one ArrayShape or three ArrayShapes with one DataValue2
/// factor each, stored in arrays indexed by static slot numbers. The static constructor sets those
/// numbers before any instance constructor uses them, and SingleSlot and PrimarySlot are both 0.
/// Factors is null in single-slot containers. The static Create methods hand construction off to
/// separate factory classes, and subclasses supply ComputeSize.
/// </summary>
internal abstract class SlotContainer
{
    protected internal static readonly string LineSeparator;
    protected internal static readonly int SingleSlot;
    protected internal static readonly int PrimarySlot;
    protected internal static readonly int SecondarySlot;
    protected internal static readonly int TertiarySlot;

    public ArrayShape[] Shapes;
    public DataValue2[] Factors;

    public abstract int ComputeSize();

    protected internal SlotContainer(ArrayShape shape)
    {
        Shapes = new ArrayShape[1];
        Factors = null;

        // SingleSlot is 0, so the shape fills the array's only element.
        Shapes[SingleSlot] = shape;
    }

    protected internal SlotContainer(ArrayShape primary, ArrayShape secondary, ArrayShape tertiary, DataValue2 primaryFactor, DataValue2 secondaryFactor, DataValue2 tertiaryFactor)
    {
        Shapes = new ArrayShape[3];
        Factors = new DataValue2[3];

        Shapes[PrimarySlot] = primary;
        Shapes[SecondarySlot] = secondary;
        Shapes[TertiarySlot] = tertiary;

        Factors[PrimarySlot] = primaryFactor;
        Factors[SecondarySlot] = secondaryFactor;
        Factors[TertiarySlot] = tertiaryFactor;
    }

    static SlotContainer()
    {
        LineSeparator = System.Environment.NewLine;
        SingleSlot = 0;
        PrimarySlot = 0;
        SecondarySlot = 1;
        TertiarySlot = 2;
    }

    public static SlotContainer Create(ArrayShape primary, ArrayShape secondary, ArrayShape tertiary, DataValue2 primaryFactor, DataValue2 secondaryFactor, DataValue2 tertiaryFactor)
    {
        return TripleSlotFactory.Create(primary, secondary, tertiary, primaryFactor, secondaryFactor, tertiaryFactor);
    }

    public static SlotContainer CreateSingle(ArrayShape shape)
    {
        return SingleSlotFactory.Create(shape);
    }
}
