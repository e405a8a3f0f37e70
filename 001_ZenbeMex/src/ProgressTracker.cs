/*
 * Turns step counts or stream positions into progress percentages and reports a value only when it
 * raises the overall progress. The surfaces dictionary keeps the latest percent for this tracker's
 * level, and the overall value under key 0. CalculateStep keeps a level's percent from dropping
 * below its stored value, and UpdateSurfaces stores nothing and returns null unless the overall
 * value computed by savingWeights grows. Subclasses consume results through Apply, and owner and
 * document stay null when the given document base is not a ZenbeMex.Document.
 */
using System;
using System.Collections.Generic;

internal abstract class ProgressTracker<T0, T1> where T0 : class where T1 : class
{
    protected readonly ZenbeMex.Document document;
    protected readonly T0 owner;
    /// <summary>
    /// Key 0 holds the overall value and the key equal to level holds this level's latest percent.
    /// </summary>
    private readonly Dictionary<int, double> surfaces = new Dictionary<int, double>();
    private readonly int level;

    protected abstract void Apply(T1 progress);

    private ProgressTracker()
    {
    }

    protected ProgressTracker(ZenbeMex.DocumentBase documentBase, T0 owner, int level)
    {
        // When the base is not a ZenbeMex.Document, document, owner and level all keep their
        // defaults, so HasDocument and HasOwner both return false even if an owner was passed.
        if (!(documentBase is ZenbeMex.Document doc))
        {
            return;
        }

        document = doc;
        this.level = level;
        this.owner = owner;
    }

    protected IndexedWeight CalculateStep(int current, int total, SavingWeightsBase savingWeights)
    {
        var attributeCount = savingWeights.aqjx(level);
        var accumulatedMaxSurface = GetAccumulatedSurface(level, attributeCount, savingWeights);
        // The stored percent for this level acts as a floor. For example, a current of 3 with a
        // total of 10 and a stored value of 50 gives max(30, 50) = 50.
        double surface = GetPercent(current, total, accumulatedMaxSurface);
        return UpdateSurfaces(surface, savingWeights);
    }

    protected IndexedWeight CalculateStreamStep(System.IO.Stream stream, SavingWeightsBase savingWeights, bool completed)
    {
        // A finished stream counts as 100 regardless of its position; a stream that is still
        // running reports its position ratio.
        double percent = completed
            ? 100
            : ProgressTracker<T0, T1>.GetStreamPercent(stream);

        return UpdateSurfaces(percent, savingWeights);
    }

    protected virtual bool HasDocument()
    {
        if (document == null)
        {
            return false;
        }

        return true;
    }

    private IndexedWeight UpdateSurfaces(double percent, SavingWeightsBase savingWeights)
    {
        var attributeCount = savingWeights.aqjx(level);
        var scalesToUpdate = new IndexedWeight(level, percent);
        var updatedAttributeCount = savingWeights.aqjx(scalesToUpdate);
        var accumulatedMaxSurface = this.GetAccumulatedSurface(0, attributeCount, savingWeights);
        // Both values go through MathUtils.brwv with argument 2 before comparing. A new overall
        // value that is not larger stores nothing and returns null, so reported progress never
        // falls or repeats.
        if (MathUtils.brwv(accumulatedMaxSurface, 2) >= MathUtils.brwv(updatedAttributeCount, 2))
        {
            return null;
        }

        SetSurface(level, percent);
        SetSurface(0, updatedAttributeCount);
        return scalesToUpdate;
    }

    private void SetSurface(int key, double value)
    {
        if (surfaces.ContainsKey(key))
        {
            surfaces[key] = value;
        }
        else
        {
            surfaces.Add(key, value);
        }
    }

    private static double GetStreamPercent(System.IO.Stream stream)
    {
        // An empty stream counts as complete, which also avoids dividing by a zero length.
        if (stream.Length == 0)
        {
            return 100;
        }

        // For example, position 250 in a 1000-byte stream gives 25.
        return (double)stream.Position / stream.Length * 100;
    }

    private static double GetPercent(int current, int total, double minimum)
    {
        // A current value at or past the total gives 100, which also covers a total of 0 when
        // current is not negative.
        if (current >= total)
        {
            return 100;
        }

        return Math.Max((double)current / total * 100, minimum);
    }

    private double GetAccumulatedSurface(int key, int attributeCount, SavingWeightsBase savingWeights)
    {
        double result = 0;
        if (surfaces.ContainsKey(key))
        {
            result = surfaces[key];
        }
        else if (key.Equals(0) && attributeCount > 0)
        {
            int attributeIndex = savingWeights.aqjy(attributeCount);
            result = savingWeights.aqjx(new IndexedWeight(attributeIndex, 100));
        }

        return result;
    }

    protected bool HasOwner()
    {
        return owner != null;
    }
}
