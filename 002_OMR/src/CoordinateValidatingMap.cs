/*
 * Extends CoordinateMap so that marking a map valid can run a validator set by the caller. With no
 * validator, the base MarkAsValid runs. Otherwise the validator receives this map's coordinates
 * and OMR elements, and then each child context is marked valid in the same way.
 */
using System;
using System.Collections.Generic;
using Aspose.OMR.Generation.CoordinateMapping;

internal sealed class CoordinateValidatingMap : CoordinateMap
{
    private Func<IEnumerable<CoordinateRectangle>, IEnumerable<CoordinateOMR>, bool> validator;    internal CoordinateValidatingMap() { }    internal Func<IEnumerable<CoordinateRectangle>, IEnumerable<CoordinateOMR>, bool> GetValidator() => validator;    internal void SetValidator(Func<IEnumerable<CoordinateRectangle>, IEnumerable<CoordinateOMR>, bool> value) { validator = value; }    internal override void MarkAsValid()
    {
        if (GetValidator() == null)
        {
            base.MarkAsValid();
            return;
        }

        GetValidator().Invoke(EnumerateCoordinates(false), EnumerateOmrElements(false));

        if (GetChildContexts() != null)
        {
            // The foreach casts each child, so every child context must be a
            // CoordinateValidatingMap.
            foreach (CoordinateValidatingMap cm in GetChildContexts())
            {
                cm.MarkAsValid();
            }
        }
    }
}
