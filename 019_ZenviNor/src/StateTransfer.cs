/*
 * Takes a snapshot of PltPlotSettings in the constructor: unit mode, rotation, background colour,
 * pen count, and each pen's colour components and weight. ApplyTo writes that snapshot back. Pens
 * are rebuilt through TypeDescriptor3.FindMatch, using the table's pen count and each pen's kind,
 * with components and weight copied from the original. The background passes through a new
 * TripleHolder on capture and again on restore.
 */
using System.Collections.Generic;

internal sealed class StateTransfer
{
    /// <summary>
    /// One entry per pen of the source table, in the table's enumeration order.
    /// </summary>
    private List<TypeDescriptor3> storedPens;

    private int storedPenCount;

    private TripleHolder storedBackground;

    private int storedUnitMode;

    private int storedRotation;

    internal StateTransfer(PltPlotSettings settings)
    {
        SetStoredBackground(new TripleHolder(settings.GetPenTable().GetBackgroundColor()));
        SetStoredRotation(settings.GetRotation());
        SetStoredUnitMode(settings.GetUnitMode());
        SetStoredPenCount(settings.GetPenTable().GetPenCount());
        SetStoredPens(new List<TypeDescriptor3>());
        foreach (TypeDescriptor3 pen in settings.GetPenTable().GetPens())
        {
            TypeDescriptor3 copy = TypeDescriptor3.FindMatch(settings.GetPenTable().GetPenCount(), pen.GetKind());
            copy.TrySetComponents(copy.GetKind(), pen.GetComponentOne(), pen.GetComponentTwo(), pen.GetComponentThree());
            copy.TrySetWeight(copy.GetKind(), pen.GetWeight());
            GetStoredPens().Add(copy);
        }
    }

    /// <summary>
    /// Restores the scalar settings and pen count first, then writes each stored pen's colour and
    /// width by its kind. Nothing assigns settings itself, so the ref only matters if
    /// PltPlotSettings is a struct.
    /// </summary>
    internal void ApplyTo(ref PltPlotSettings settings)
    {
        settings.SetUnitMode(GetStoredUnitMode());
        settings.GetPenTable().SetPenCount(GetStoredPenCount());
        settings.GetPenTable().SetBackgroundColor(new TripleHolder(GetStoredBackground()));
        settings.SetRotation(GetStoredRotation());
        foreach (TypeDescriptor3 pen in GetStoredPens())
        {
            settings.GetPenTable().SetPenColor(pen.GetKind(), pen.GetComponentOne(), pen.GetComponentTwo(), pen.GetComponentThree());
            settings.GetPenTable().SetPenWidth(pen.GetKind(), pen.GetWeight());
        }
    }

    private List<TypeDescriptor3> GetStoredPens()
    {
        return storedPens;
    }

    private void SetStoredPens(List<TypeDescriptor3> value)
    {
        storedPens = value;
    }

    private int GetStoredPenCount()
    {
        return storedPenCount;
    }

    private void SetStoredPenCount(int value)
    {
        storedPenCount = value;
    }

    private TripleHolder GetStoredBackground()
    {
        return storedBackground;
    }

    private void SetStoredBackground(TripleHolder value)
    {
        storedBackground = value;
    }

    private int GetStoredUnitMode()
    {
        return storedUnitMode;
    }

    private void SetStoredUnitMode(int value)
    {
        storedUnitMode = value;
    }

    private int GetStoredRotation()
    {
        return storedRotation;
    }

    private void SetStoredRotation(int value)
    {
        storedRotation = value;
    }
}
