/*
 * Defines the fixed set of stamp shapes as named instances rather than enum values. The StampTypes
 * static constructor registers Round and then Square, appending each instance and its name to two
 * parallel lists. It then copies the instance list into the array exposed as AllTypes. Parse maps
 * a name string back to its registered instance, and TryParse wraps Parse so that it returns null
 * instead of failing.
 */
using System;
using System.Collections.Generic;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Means stamp shape.
    /// </summary>
    public sealed class StampType : IEquatable<StampType>
    {
        #region Fields
        
        private int _typeIndex;
        private string _typeName;

        #endregion
        #region Constructors

        /// <summary>
        /// StampType
        /// </summary>
        /// <param name="index">Inner index</param>
        /// <param name="name">Name of type</param>
        internal StampType(int index, string name)
        {
            SetTypeIndex(index);
            SetTypeName(name);

        }
        #endregion

        #region IEquatable Implementation
        /// <summary>
        /// Gets Internal class type index
        /// </summary>
        public int TypeIndex { get { return _typeIndex; } }

        private void SetTypeIndex(int value) { _typeIndex = value; }

        /// <summary>
        /// Type full name
        /// </summary>
        public string TypeName { get { return _typeName; } }

        private void SetTypeName(string value) { _typeName = value; }

        /// <summary>
        /// Equal only when both index and name match; a null argument yields false.
        /// </summary>
        public bool Equals(StampType other)
        {
            if (other == null)
                return false;

            return (this.TypeIndex == other.TypeIndex && this.TypeName.Equals(other.TypeName));
        }

        /// <summary>
        /// The null check returns early; a non-null object of another type becomes null through the
        /// as cast and also yields false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            return this.Equals(obj as StampType);
        }

        /// <summary>
        /// Hashing the name alone agrees with Equals, since equal stamp types always share a name.
        /// </summary>
        public override int GetHashCode()
        {
            return this.TypeName.GetHashCode();
        }

        /// <summary>
        /// Square, for example, prints as (1:Square).
        /// </summary>
        public override string ToString() { return string.Format("({0}:{1})", TypeIndex, TypeName); }

        #endregion


        #region Methods

        internal static StampType Create(int index, string name)
        {
            StampType type = new StampType(index, name);
            return type;

        }
        #endregion
    }

    /// <summary>
    /// StampTypes
    /// </summary>
    public static class StampTypes
    {
        #region Fields

        /// <summary>
        /// Round stamp
        /// </summary>
        public static readonly StampType Round;
        /// <summary>
        /// Square stamp
        /// </summary>
        public static readonly StampType Square;
        private static StampType[] _stampTypes;
        private static List<StampType> _stampTypeList;
        private static List<string> _searchEncodeTypes;

        #endregion
        #region Constructors

        /// <summary>
        /// Both lists are created before the first Register call, because Register appends to each
        /// of them.
        /// </summary>
        static StampTypes()
        {
            _stampTypeList = new List<StampType>();
            _searchEncodeTypes = new List<string>();
            int index = 0;

            // Position here sets the index, Round 0 and Square 1, and Parse accepts exactly these
            // strings.
            string[] stampNames = { "Round", "Square" };


            Round = Register(index, stampNames[index]);
            index++;

            Square = Register(index, stampNames[index]);
            index++;

            // Copied after both registrations, so AllTypes holds Round and then Square.
            StampTypes.SetStampTypes(_stampTypeList.ToArray());
        }
        #endregion

        #region Members
        public static StampType[] AllTypes
        {
            get { return StampTypes._stampTypes; }
        }

        private static void SetStampTypes(StampType[] types)
        {
            _stampTypes = types;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Lookup is exact and case-sensitive: "Square" returns Square, while "square" or null
        /// matches no name and reaches the error path.
        /// </summary>
        public static StampType Parse(string parsingType)
        {
            StampType type = null;

            if (_searchEncodeTypes.Contains(parsingType))
            {
                // Register adds names and instances together, so the name's position is also the
                // instance's position.
                int index = _searchEncodeTypes.IndexOf(parsingType);
                if (index >= 0 && index < _stampTypeList.Count)
                {
                    type = _stampTypeList[index];
                    if (!type.TypeName.Equals(parsingType))
                        type = null;
                }
            }

            if (type == null)
            {
                // Reports an unknown name through SignatureErrors.ThrowFormatted, with that name
                // in the message.
                SignatureErrors.ThrowFormatted("Unsupported stamp type: {0}", new object[] { parsingType });
            }

            return type;
        }


        /// <summary>
        /// Gives null for any name Parse rejects, whether Parse throws or returns null.
        /// </summary>
        public static StampType TryParse(string parsingType)
        {
            StampType directorySignType = null;
            try
            {
                directorySignType = Parse(parsingType);
            }
            catch
            {
                directorySignType = null;
            }

            return directorySignType;
        }

        /// <summary>
        /// Registers a stamp type with the specified index and name.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        internal static StampType Register(int index, string name)
        {
            // Appends the instance and its name in one step to keep both lists aligned; the index
            // argument is stored on the type, not checked against the list position.
            StampType type = StampType.Create(index, name);
            _stampTypeList.Add(type);
            _searchEncodeTypes.Add(name);
            return type;

        }
        #endregion
    }
}
