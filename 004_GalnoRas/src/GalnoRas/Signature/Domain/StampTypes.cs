using GalnoRas.Signature.Domain;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Supporting types of text stamps.
    /// </summary>
    [ComVisible(false)]
    public static class StampTypes
    {
        /// <summary>
        /// The lists must exist before RegisterType adds to them. Arguments evaluate left to right,
        /// so each call reads index before names[index++] advances it. Round gets index 0 with
        /// names[0], and Square gets index 1 with names[1].
        /// </summary>
        static StampTypes()
        {
            _stampTypes = new List<StampType>();
            _stampTypeNames = new List<string>();

            int index = 0;
            string[] names = new string[]
            {
                "Round", 
                "Square",
            };
            Round = RegisterType(index, names[index++]);
            Square = RegisterType(index, names[index++]);
            // This is a snapshot taken once. Types registered later through RegisterType can be
            // parsed but do not appear in AllTypes.
            SetAllTypes(_stampTypes.ToArray());
        }

        /// <summary>
        /// Gets a value for a circle type.
        /// </summary>
        /// <value>
        /// A value for a circle type.
        /// </value>
        public static readonly StampType Round;

        /// <summary>
        /// Gets a value for a square type.
        /// </summary>
        /// <value>
        /// A value for a square type.
        /// </value>
        public static readonly StampType Square;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static StampType[] _allTypes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static List<StampType> _stampTypes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static List<string> _stampTypeNames;

        /// <summary>
        /// Gets the all supported text stamp types.
        /// </summary>
        /// <value>
        /// The all supported text stamp types.
        /// </value>
        public static StampType[] AllTypes
        {
            get => _allTypes;
        }

        private static void SetAllTypes(StampType[] allTypes)
        {
            _allTypes = allTypes;
        }

        /// <summary>
        /// Parses the specified text type.
        /// </summary>
        /// <param name="parsingType">Type of the parsing text.</param>
        /// <returns>The <see cref="StampType"/> object.</returns>
        public static StampType Parse(string parsingType)
        {
            StampType type = default;

            // Requires an exact, case-sensitive match, so a name like "round" takes the error
            // path.
            if (_stampTypeNames.Contains(parsingType))
            {
                int indx = _stampTypeNames.IndexOf(parsingType);
                if (indx >= 0 && indx < _stampTypes.Count)
                {
                    type = _stampTypes[indx];

                    // comparing by name last time
                    if (!type.TypeName.Equals(parsingType))
                    {
                        type = null;
                    }
                }
            }

            if (type == null)
            {
                ErrorReporter2.ReportError("GALNORAS.SIGNATURE.STAMP.VALIDATION.PARSEERROR", new object[] { parsingType });
            }

            return type;
        }

        /// <summary>
        /// Tries to parse.
        /// </summary>
        /// <param name="parsingType">Type of the parsing text.</param>
        /// <returns>The <see cref="StampType"/> object.</returns>
        public static StampType TryParse(string parsingType)
        {
            // Any exception thrown inside Parse, including from error reporting, is swallowed and
            // null is returned.
            StampType type = default;
            try
            {
                type = Parse(parsingType);
            }
            catch
            {
                type = default;
            }

            return type;
        }

        /// <summary>
        /// Adds to both lists at the same position, because Parse relies on a name's index in
        /// _stampTypeNames pointing at its type in _stampTypes. For a duplicate name IndexOf finds
        /// the first entry, so Parse never returns the later type.
        /// </summary>
        internal static StampType RegisterType(int index, string name)
        {
            StampType type = StampType.Create(index, name);

            _stampTypes.Add(type);
            _stampTypeNames.Add(name);

            return type;
        }
    }
}
