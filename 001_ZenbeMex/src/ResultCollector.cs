/*
 * Turns a sequence of iob lines into FontSpec results by passing each line's cbko and cbkp values
 * to one FontMerger, which adds to a single list. Collect runs this directly. Execute runs it as
 * the base task and stores the outcome for Results, which returns the shared empty collection
 * until then.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Merges the given lines into a result collection; can be cancelled.
/// </summary>
internal sealed class ResultCollector : CollectionTaskBase
{
    public ResultCollector(IEnumerable<iob> ebzLines)
    {
        m_ebzLines = ebzLines;
    }

    private static readonly ICollection<FontSpec> cEmptyObjects = new List<FontSpec>();

    public static ICollection<FontSpec> Collect(IEnumerable<iob> ebzLines)
    {
        return new ResultCollector(ebzLines).BuildResults();
    }

    protected override void Execute()
    {
        m_objects = BuildResults();
    }

    public ICollection<FontSpec> Results()
    {
        return m_objects;
    }

    private ICollection<FontSpec> BuildResults()
    {
        esa.baxi();
        try
        {
            var list = new List<FontSpec>();
            var objectBuilder = new FontMerger();
            foreach (var currentLine in m_ebzLines)
            {
                // Once efdv returns true the partial list is dropped, so cancellation, an
                // exception and empty input all give the same empty result.
                if (efdv())
                    return cEmptyObjects;
                objectBuilder.epgo(list, currentLine.cbko(), currentLine.cbkp());
            }
            return list;
        }
        catch (Exception)
        {
            return cEmptyObjects;
        }
    }

    private readonly IEnumerable<iob> m_ebzLines;
    private ICollection<FontSpec> m_objects = cEmptyObjects;
}
