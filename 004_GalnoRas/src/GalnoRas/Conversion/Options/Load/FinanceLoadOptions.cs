using GalnoRas.Conversion.FileTypes;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// Encapsulates finance file (e.g. OFX,QIF,IIF) read specific options.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class FinanceLoadOptions : LoadOptions
    {
        /// <summary>
        /// Gets or sets finance file format.
        /// </summary>
        public new FinanceFileType Format
        {
            // The cast assumes base.Format holds a FinanceFileType, which assigning through this
            // property ensures.
            get => (FinanceFileType)base.Format;
            set => base.Format = value;
        }

        /// <summary>
        /// Equality rests on Format alone, so two instances with the same format compare equal.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Format;
        }
    }
}
