/*
 * Keeps two fixed numeric tables, a 37-row by 21-column float grid and a 37-entry level list,
 * together with a required curve source and a curve buffer. Both tables come from field
 * initializers, so each instance gets its own copies before the constructor body runs. The
 * constructor then rejects a null source with ArgumentNullException, which guarantees every
 * existing instance has one.
 */
using System;

/// <summary>
/// Extends CurveBase; all state shown here is fixed at construction except curveBuffer.
/// </summary>
internal sealed class QuantizedCurveTable : CurveBase
{
    /// <summary>
    /// Set once in the constructor and never null in a constructed instance, because a null
    /// argument makes the constructor throw.
    /// </summary>
    private readonly CurveSource options;
    /// <summary>
    /// Neither readonly nor assigned here, so it holds null until something assigns it.
    /// </summary>
    private CurveBuffer curveBuffer;

    /// <summary>
    /// Each of the 37 rows has 21 values that start and end at zero; the trailing 0 is an int
    /// literal that C# converts to 0f. The last row equals the first, value for value. As an
    /// instance field the whole grid is allocated again for every object, and readonly protects
    /// only the reference, not the elements.
    /// </summary>
    private readonly float[][] rows = new float[][]
    {
        new float[]{ 0f, 11f, 26f, 39f, 52f, 64f, 74f, 83f, 91f, 92f, 91f, 87f, 82f, 75f, 67f, 57f, 47f, 37f, 25f, 13f, 0 },
        new float[]{ 0f, 10f, 24f, 38f, 50f, 62f, 73f, 82f, 90f, 92f, 91f, 87f, 82f, 75f, 67f, 58f, 48f, 37f, 26f, 13f, 0 },
        new float[]{ 0f, 10f, 23f, 37f, 50f, 62f, 73f, 84f, 93f, 94f, 94f, 90f, 85f, 78f, 70f, 60f, 50f, 39f, 27f, 14f, 0 },
        new float[]{ 0f, 9f, 22f, 35f, 48f, 61f, 74f, 86f, 98f, 100f, 101f, 96f, 90f, 83f, 75f, 65f, 54f, 42f, 30f, 15f, 0 },
        new float[]{ 0f, 8f, 21f, 34f, 47f, 60f, 73f, 83f, 93f, 97f, 101f, 99f, 97f, 90f, 83f, 73f, 61f, 47f, 34f, 17f, 0 },
        new float[]{ 0f, 8f, 20f, 32f, 43f, 55f, 66f, 77f, 88f, 95f, 99f, 101f, 100f, 98f, 92f, 85f, 72f, 56f, 40f, 20f, 0 },
        new float[]{ 0f, 7f, 17f, 27f, 37f, 47f, 57f, 67f, 76f, 84f, 91f, 96f, 100f, 102f, 103f, 98f, 90f, 72f, 51f, 26f, 0 },
        new float[]{ 0f, 6f, 16f, 25f, 34f, 43f, 52f, 60f, 68f, 76f, 83f, 90f, 96f, 100f, 104f, 107f, 109f, 100f, 74f, 37f, 0 },
        new float[]{ 0f, 6f, 15f, 23f, 32f, 40f, 48f, 57f, 64f, 71f, 78f, 85f, 91f, 97f, 103f, 107f, 110f, 113f, 110f, 70f, 0 },
        new float[]{ 0f, 6f, 14f, 22f, 30f, 39f, 47f, 55f, 62f, 68f, 75f, 82f, 88f, 95f, 101f, 106f, 112f, 117f, 120f, 123f, 0 },
        new float[]{ 0f, 6f, 14f, 22f, 30f, 38f, 46f, 54f, 61f, 68f, 74f, 81f, 88f, 94f, 100f, 106f, 109f, 112f, 112f, 92f, 0 },
        new float[]{ 0f, 6f, 14f, 22f, 31f, 39f, 47f, 55f, 63f, 69f, 76f, 83f, 89f, 96f, 100f, 103f, 106f, 107f, 102f, 75f, 0 },
        new float[]{ 0f, 6f, 15f, 24f, 32f, 41f, 49f, 58f, 66f, 73f, 80f, 87f, 93f, 98f, 101f, 102f, 99f, 91f, 73f, 50f, 0 },
        new float[]{ 0f, 6f, 16f, 25f, 35f, 44f, 54f, 63f, 72f, 80f, 87f, 93f, 97f, 101f, 99f, 94f, 86f, 73f, 56f, 34f, 0 },
        new float[]{ 0f, 7f, 18f, 28f, 38f, 48f, 57f, 67f, 77f, 86f, 95f, 98f, 101f, 97f, 93f, 85f, 75f, 61f, 44f, 26f, 0 },
        new float[]{ 0f, 7f, 19f, 30f, 40f, 51f, 62f, 72f, 83f, 92f, 97f, 99f, 96f, 91f, 85f, 76f, 66f, 52f, 37f, 22f, 0 },
        new float[]{ 0f, 7f, 20f, 32f, 44f, 56f, 68f, 80f, 92f, 96f, 99f, 97f, 92f, 87f, 79f, 70f, 59f, 46f, 33f, 19f, 0 },
        new float[]{ 0f, 8f, 20f, 32f, 43f, 53f, 64f, 75f, 85f, 91f, 96f, 93f, 89f, 82f, 75f, 65f, 55f, 42f, 30f, 17f, 0 },
        new float[]{ 0f, 8f, 20f, 31f, 41f, 52f, 62f, 72f, 81f, 87f, 92f, 90f, 86f, 79f, 71f, 61f, 52f, 40f, 28f, 15f, 0 },
        new float[]{ 0f, 8f, 20f, 30f, 40f, 50f, 60f, 68f, 76f, 82f, 87f, 85f, 82f, 76f, 69f, 60f, 50f, 39f, 27f, 14f, 0 },
        new float[]{ 0f, 8f, 20f, 30f, 38f, 47f, 56f, 63f, 70f, 76f, 82f, 81f, 77f, 72f, 66f, 58f, 49f, 38f, 27f, 14f, 0 },
        new float[]{ 0f, 8f, 20f, 29f, 37f, 46f, 53f, 60f, 66f, 73f, 79f, 80f, 75f, 70f, 64f, 57f, 49f, 38f, 27f, 14f, 0 },
        new float[]{ 0f, 8f, 20f, 29f, 37f, 45f, 52f, 59f, 65f, 71f, 76f, 75f, 72f, 68f, 63f, 56f, 48f, 38f, 27f, 14f, 0 },
        new float[]{ 0f, 9f, 20f, 29f, 38f, 46f, 53f, 59f, 65f, 70f, 75f, 73f, 71f, 66f, 61f, 54f, 46f, 36f, 26f, 13f, 0 },
        new float[]{ 0f, 10f, 22f, 31f, 40f, 48f, 55f, 61f, 67f, 71f, 74f, 70f, 66f, 61f, 56f, 49f, 41f, 32f, 23f, 12f, 0 },
        new float[]{ 0f, 11f, 24f, 34f, 43f, 51f, 59f, 65f, 70f, 73f, 71f, 68f, 63f, 58f, 52f, 45f, 38f, 30f, 21f, 11f, 0 },
        new float[]{ 0f, 14f, 27f, 38f, 48f, 57f, 64f, 69f, 73f, 73f, 70f, 66f, 61f, 56f, 50f, 43f, 35f, 28f, 20f, 10f, 0 },
        new float[]{ 0f, 17f, 32f, 45f, 55f, 65f, 70f, 75f, 75f, 73f, 70f, 66f, 61f, 55f, 49f, 42f, 34f, 27f, 19f, 10f, 0 },
        new float[]{ 0f, 21f, 42f, 55f, 68f, 75f, 81f, 80f, 79f, 76f, 72f, 67f, 61f, 55f, 49f, 41f, 34f, 26f, 18f, 9f, 0 },
        new float[]{ 0f, 26f, 52f, 68f, 83f, 86f, 89f, 87f, 84f, 80f, 75f, 69f, 63f, 57f, 50f, 42f, 35f, 27f, 18f, 10f, 0 },
        new float[]{ 0f, 25f, 69f, 82f, 95f, 94f, 93f, 91f, 88f, 85f, 79f, 73f, 66f, 59f, 52f, 44f, 36f, 28f, 19f, 10f, 0 },
        new float[]{ 0f, 21f, 51f, 74f, 91f, 97f, 100f, 98f, 95f, 90f, 84f, 77f, 70f, 63f, 55f, 47f, 39f, 30f, 20f, 10f, 0 },
        new float[]{ 0f, 18f, 41f, 62f, 79f, 91f, 102f, 101f, 98f, 95f, 89f, 83f, 76f, 68f, 60f, 51f, 42f, 32f, 22f, 11f, 0 },
        new float[]{ 0f, 16f, 35f, 53f, 71f, 82f, 91f, 100f, 104f, 102f, 98f, 91f, 84f, 76f, 67f, 57f, 47f, 36f, 24f, 12f, 0 },
        new float[]{ 0f, 14f, 31f, 46f, 61f, 73f, 83f, 92f, 101f, 103f, 99f, 95f, 89f, 80f, 71f, 61f, 50f, 38f, 26f, 13f, 0 },
        new float[]{ 0f, 12f, 28f, 42f, 55f, 68f, 77f, 86f, 94f, 96f, 93f, 90f, 85f, 77f, 68f, 58f, 48f, 37f, 25f, 13f, 0 },
        new float[]{ 0f, 11f, 26f, 39f, 52f, 64f, 74f, 83f, 91f, 92f, 91f, 87f, 82f, 75f, 67f, 57f, 47f, 37f, 25f, 13f, 0 }
    };
    /// <summary>
    /// Holds 37 entries, the same count as rows has rows, and like rows it starts and ends with the
    /// same value, here 45. Its elements stay writable, as with rows.
    /// </summary>
    private readonly float[] levels = new float[] { 45f, 45f, 50f, 50f, 50f, 55f, 70f, 80f, 85f, 95f, 90f, 85f, 75f, 65f, 60f, 55f, 50f, 50f, 50f, 50f, 50f, 55f, 50f, 50f, 50f, 45f, 45f, 40f, 30f, 30f, 20f, 30f, 30f, 40f, 45f, 45f, 45f };

    /// <summary>
    /// .ctor
    /// </summary>
    /// <param name="options">The curve source.</param>
    public QuantizedCurveTable(CurveSource options)
    {
        // By this point both table initializers have already run, so a null argument still
        // allocates them before the throw below discards the object.
        this.options = options;
        if (this.options == null)
        {
            // The parameter name given to the exception is looked up from StringTable instead of
            // written as a literal.
            throw new ArgumentNullException(StringTable.szd(1625579904));
        }
    }
}
