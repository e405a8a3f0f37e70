/*
 * Load options for an empty file; nothing here sets Format, so it keeps the base default
 * FileType.Unknown.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// Represents LoadOptions for empty file
    /// </summary>
    [Serializable]
    internal sealed class EmptyLoadOptions : LoadOptions
    {
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Format;
        }
    }
}
