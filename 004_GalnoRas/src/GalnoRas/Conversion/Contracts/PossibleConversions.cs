using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;

namespace GalnoRas.Conversion.Contracts
{
    /// <summary>
    /// Contains possible result files types (information about available conversions).
    /// </summary>
    [DebuggerNonUserCode][ComVisible(false)]
    public sealed class PossibleConversions : ValueObject
    {
        #region Constants

        /// <summary>
        /// Sentinel for an unknown source. It holds no pairs, so All, Primary and Secondary are
        /// empty for it.
        /// </summary>
        internal static readonly PossibleConversions Null = new PossibleConversions(FileType.Unknown);

        #endregion

        #region Constructors

        /// <summary>
        /// Load options are derived from the source format once and never change afterwards.
        /// </summary>
        internal PossibleConversions(FileType source)
        {
            SetSource(source);
            SetLoadOptions(source.CreateLoadOptions());
        }
        #endregion

        #region Variables

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FileType so;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private LoadOptions lo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly List<ConversionPair> cc = new List<ConversionPair>();

        #endregion

        /// <summary>
        /// Gets source file format.
        /// </summary>
        public FileType Source => so;

        private void SetSource(FileType value) => so = value;

        /// <summary>
        /// Gets a load options which is optional for able to convert.
        /// </summary>
        /// <value>
        /// The load options.
        /// </value>
        public LoadOptions LoadOptions
        {
            get { return lo; }
        }
        private void SetLoadOptions(LoadOptions lo) { this.lo = lo; }

        /// <summary>
        /// Gets all possible target conversions.
        /// </summary>
        public IEnumerable<TargetConversion> All
        {
            get
            {
                foreach (var m in cc)
                {
                    // A new TargetConversion is built on every enumeration, so the option objects
                    // seen in one pass are not the ones seen in the next.
                    yield return new TargetConversion(m.GetTarget(), m.IsPrimary());
                }
            }
        }

        /// <summary>
        /// Gets target conversion by its format.
        /// </summary>
        /// <param name="target">Target conversion format.</param>
        /// <returns>
        /// Target conversion if it is mapped (even secondary), otherwise <c>null</c>.
        /// </returns>
        public TargetConversion this[FileType target]
        {
            get
            {
                // Returns the first match. Because AddPair rejects duplicate targets, there is at
                // most one match.
                foreach (var m in cc)
                {
                    if (m.GetTarget() != target)
                        continue;

                    var css = new TargetConversion(m.GetTarget(), m.IsPrimary());
                    return css;
                }
                // A missing target gives null here, not TargetConversion.Null.
                return null;
            }
        }

        /// <summary>
        /// Gets target conversion by its file extension.
        /// </summary>
        /// <param name="extension">Target conversion file extension.</param>
        /// <returns>
        /// Target conversion if it is mapped (even secondary), otherwise <c>null</c>.
        /// </returns>
        public TargetConversion this[string extension]
        {
            get
            {
                FileType tt = FileType.FromExtension(extension);
                return this[tt];
            }
        }

        /// <summary>
        /// Gets all primary target file types (all primary conversions).
        /// </summary>
        public IEnumerable<FileType> Primary
        {
            get
            {
                foreach (var m in cc)
                {
                    // Primary and Secondary split the pairs between them, each in the order the
                    // pairs were added.
                    if (!m.IsPrimary())
                        continue;

                    yield return m.GetTarget();
                }
            }
        }

        /// <summary>
        /// Gets all secondary target file types (all secondary conversions).
        /// </summary>
        public IEnumerable<FileType> Secondary
        {
            get
            {
                foreach (var m in cc)
                {
                    if (m.IsPrimary())
                        continue;

                    yield return m.GetTarget();
                }
            }
        }

        internal void AddPair(ConversionPair pair)
        {
            // The pair check must run first. It rejects null before pair.GetTarget() is called on
            // the next line.
            Validate(pair);
            // Each target may appear only once per source. A second pair with the same target
            // throws, even if its primary flag differs.
            Validate(pair.GetTarget());

            cc.Add(pair);
        }

        internal ConversionPair FindPair(FileType el)
        {
            foreach (ConversionPair cs in cc)
            {
                if (cs.GetTarget() != el)
                    continue;

                return cs;
            }
            // Unlike the indexers, a missing target gives the ConversionPair.Null sentinel rather
            // than null.
            return ConversionPair.Null;
        }

        private void Validate(ConversionPair pair)
        {
            if (pair == null)
                throw new ArgumentNullException(nameof(pair));

            // Every pair must start from this instance's source. A pair from another format throws
            // instead of being added.
            if (pair.GetSource() != Source)
                throw new InvalidOperationException($"Incorrect source file format ({pair.GetSource()})");
        }

        private void Validate(FileType type)
        {
            foreach (var o in cc)
            {
                if (o.GetTarget() != type)
                    continue;

                throw new InvalidOperationException($"{type.Extension} is mapped in conversion pair {o}");
            }
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Source;
            foreach (var m in cc)
            {
                yield return m.GetTarget();
                yield return m.IsPrimary();
            }
        }
    }
}
