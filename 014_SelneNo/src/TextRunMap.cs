/*
 * Keeps, for each character position of Text, a dictionary of run values keyed by other TextRunMap
 * instances, plus a flag per position and a cursor, Position. ApplySegment stores a value across a
 * range and adjusts the flags at its edges. NextDifferentIndex and PreviousDifferentIndex walk
 * from the cursor to the edges of a run of equal values. Setting the text reinitializes segments,
 * flags and attributes to Text's length.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[Configuration(FormatKind.SelneNo)]
    internal class TextRunMap : bhq
    {
        internal static int FlagTrailingBreak = 2;

        internal static int FlagPending = 3;

        internal static int FlagSet = 1;

        internal static int FlagNone = 0;

        [Serialized]
        internal int[] Flags;

        [Serialized]
        internal int Position;

        [Serialized]
        internal string Text;

        /// <summary>
        /// The char accessors assume keys run from 0 to Count - 1 without gaps.
        /// </summary>
        [Serialized]
        internal Dictionary<int, char> Characters = new Dictionary<int, char>();

        [Serialized]
        private string label = "";

        [Serialized]
        private int startIndex;

        [Serialized]
        private int endIndex;

        [Serialized]
        private Hashtable attributes = new Hashtable();

        [Serialized]
        internal List<Dictionary<TextRunMap, object>> Segments = new List<Dictionary<TextRunMap, object>>();

        [DefaultConstructor]
        public TextRunMap() {}

        /// <summary>
        /// Initialize runs first because it replaces attributes; input is then stored as a key with
        /// an empty value.
        /// </summary>
        public TextRunMap(string input)
        {
            Text = "";
            Initialize();
            if (!attributes.ContainsKey(input)) 
                attributes.Add(input, "");
        }

        public TextRunMap(TextRunMap input)
        {
            Initialize(input);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public virtual void SetText(string value_Renamed)
        {
            Text = value_Renamed;
            Initialize();
        }

        /// <summary>
        /// Text must be non-null here, because Initialize reads Text.Length.
        /// </summary>
        public virtual void ResetWithLabel(string value_Renamed)
        {
            Initialize();
            label = value_Renamed;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public virtual Hashtable GetAttributes()
        {
            return new Hashtable(attributes);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public virtual IDictionary GetSegment()
        {
            return (IDictionary) Segments[Position];
        }

        [System.Runtime.CompilerServices.SpecialName]
        public virtual int NextSetIndex()
        {
            // Returns the first index after Position whose flag is not FlagSet; e.g. Flags
            // [0,1,1,0] at Position 0 gives 3. Without such an index it runs past the array and
            // throws.
            int index = Position;
            do
            {
                index++;
            } while (Flags[index] == FlagSet);

            return index;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public virtual int PreviousSetIndex()
        {
            // Unlike NextSetIndex this tests Position itself: Flags [0,1,1] at Position 2 steps
            // back to 0.
            int index = Position;
            for ( ; Flags[index] == FlagSet; index--)
            {
            }

            return index;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public virtual int GetStartIndex()
        {
            return startIndex;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public virtual int GetEndIndex()
        {
            return endIndex;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public virtual int GetPosition()
        {
            return Position;
        }

        public virtual void SetPosition(int value_Renamed)
        {
            this.Position = value_Renamed;
        }

        public virtual void ApplySegment(TextRunMap x, object[] arguments, int start, int end)
        {
            start = Math.Max(start, 0);
            end = Math.Min(end, Text.Length - 1);

            // The preceding position becomes Pending if it was Set and None otherwise, so start
            // must be at least 1 when Flags[start] is FlagPending.
            if (Flags[start] == FlagPending)
            {
                if (Flags[start - 1] == FlagSet)
                {
                    Flags[start - 1] = FlagPending;
                }
                else
                {
                    Flags[start - 1] = FlagNone;
                }
            }

            // Just past the range, Pending becomes None and Set becomes TrailingBreak; the bounds
            // check covers a range ending at the last position.
            if (end + 1 < Flags.Length && Flags[end + 1] == FlagPending)
            {
                Flags[end + 1] = FlagNone;
            }
            else if (end + 1 < Flags.Length && Flags[end + 1] == FlagSet)
            {
                Flags[end + 1] = FlagTrailingBreak;
            }

            for (int i = start; i <= end; i++)
            {
                Flags[i] = FlagNone;
                // The argument index is the absolute position, capped at the last argument: with 2
                // arguments and range 3..5, every position gets arguments[1]. Add throws if x is
                // already present at a position.
                int index = System.Math.Min(i, (arguments.Length - 1));
                ((IDictionary) Segments[i]).Add(x, arguments[index]);
            }
        }

        public virtual object FindAttribute(string key)
        {
            if (attributes.ContainsKey(key))
            {
                return attributes[key];
            }
            return null;
        }

        public virtual int NextDifferentIndex(TextRunMap arg)
        {
            int occurance = Position;
            // A missing key reads as null through the non-generic IDictionary indexer, so absent
            // and null values count as equal.
            Object value = GetSegment()[arg];

            if (value == null)
            {
                // Returns the first index after Position whose value differs; e.g. values A, A, B
                // from Position 0 give 2. Going past the last segment throws.
                do
                {
                    occurance += 1;
                } while (((IDictionary) Segments[occurance])[arg] == null);
            }
            else
            {
                do
                {
                    occurance += 1;
                } while (value.Equals(((IDictionary) Segments[occurance])[arg]));
            }

            return occurance;
        }

        public virtual int NextDifferentIndex(Hashtable ht)
        {
            int occurance = Position;
            do
            {
                occurance += 1;
            } while (ht.Equals(Segments[occurance]));

            return occurance;
        }

        public virtual int PreviousDifferentIndex(TextRunMap arg)
        {
            int occurance = Position;
            Object value = GetSegment()[arg];

            // Walks back to the start of the run holding Position; at index 0 the lookup of -1
            // throws, is caught, and 0 is returned.
            try
            {
                if (value == null)
                {
                    for ( ; ((IDictionary) Segments[occurance - 1])[arg] == null; occurance--)
                    {
                    }
                }
                else
                {
                    for ( ; value.Equals(((IDictionary) Segments[occurance - 1])[arg]); occurance--)
                    {
                    }
                }
            }
            catch (System.ArgumentOutOfRangeException)
            {
            }

            return occurance;
        }

        public virtual int PreviousDifferentIndex(Hashtable ht)
        {
            int occurance = Position;

            try
            {
                for ( ; ht.Equals(Segments[occurance - 1]); occurance--)
                {
                }
            }
            catch (System.ArgumentOutOfRangeException)
            {
            }

            return occurance;
        }

        public virtual char GetCurrentChar()
        {
            return Characters[Position];
        }

        public virtual char GetLabelChar()
        {
            // With no attributes '\0' is returned; otherwise the value under a fixed string-table
            // key, cast to char.
            if (GetAttributes().Count > 0)
                return ((char) GetAttributes()[StringTable.GetString(1522932355)]);
            return '\0';
        }

        public virtual char GetLastChar()
        {
            return Characters[Characters.Count - 1];
        }

        public virtual char PeekNextChar()
        {
            if (Position + 1 <= Characters.Count - 1)
                return Characters[Position + 1];
            return Characters[Position];
        }

        public virtual char PeekPreviousChar()
        {
            if (Position - 1 >= 1) return Characters[Position - 1];
            return Characters[0];
        }

        public virtual char SetPositionChar(int xx)
        {
            // Position changes even when xx is out of range; such positions yield a space instead
            // of throwing.
            Position = xx;
            if (((Characters.Count - 1) >= xx) && xx >= 0)
                return Characters[xx];
            return ' ';
        }

        /// <summary>
        /// Leaves Characters, label, the start and end indexes and Position untouched.
        /// </summary>
        private void Initialize()
        {
            attributes = new Hashtable();

            Segments = new List<Dictionary<TextRunMap, object>>();
            for (int p = 0; p < Text.Length; p++)
            {
                Segments.Add(new Dictionary<TextRunMap, object>());
            }

            Flags = new int[Text.Length];
            for (int q = 0; q < Flags.Length; q++)
            {
                Flags[q] = FlagNone;
            }
        }

        private void Initialize(TextRunMap arg)
        {
            attributes = arg.GetAttributes();
            // The copy covers end minus start positions, beginning at arg's cursor rather than at
            // its start index.
            int length = arg.GetEndIndex() - arg.GetStartIndex();

            Segments = new List<Dictionary<TextRunMap, object>>();
            Flags = new int[length];
            char temp = arg.GetLabelChar();
            char[] chars = new char[length];
            int origin = arg.GetPosition();
            for (int p = 0; p < length; p++)
            {
                // chars[0] is arg's label char and later slots take the char at origin + p; e.g.
                // length 3 from origin 2 gives label, char 3, char 4 and copies segments 2, 3, 4.
                chars[p] = temp;
                Flags[p] = FlagNone;
                // Each dictionary is a new copy, but its values are the same objects as in arg.
                Segments.Add(new Dictionary<TextRunMap, object>((IDictionary<TextRunMap, object>) arg.GetSegment()));
                temp = arg.SetPositionChar(arg.GetPosition() + 1);
            }
            arg.SetPosition(origin);

            Text = new String(chars);
        }
    }
