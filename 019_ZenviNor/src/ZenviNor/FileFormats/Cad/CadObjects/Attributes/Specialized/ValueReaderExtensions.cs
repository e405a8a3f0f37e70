/*
 * Extension methods that read typed values out of parsed attribute nodes. Each reader checks the
 * node's kind code from __na14b51b851a80da90fe29cb0 and then casts to the matching node type.
 * Arrays are Node3 nodes whose children are read one by one with the scalar readers. Mismatches go
 * to ReportError, which does nothing with its arguments. A wrong kind therefore does not stop a
 * read: what follows depends on the cast, for example 0.0 from ReadDouble or an
 * InvalidCastException from ReadInt.
 */
namespace ZenviNor.FileFormats.Cad.CadObjects.Attributes.Specialized
{
    using ZenviNor.Extensions;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    
    internal static class ValueReaderExtensions
    {
        /// <summary>
        /// Tried in this order by TryParseExact with the invariant culture.
        /// </summary>
        private static readonly string[] dateFormats = new string[]{ResourceStrings2.GetString(-923429744), ResourceStrings2.GetString(-923429787), ResourceStrings2.GetString(-923429773), ResourceStrings2.GetString(-923429802), ResourceStrings2.GetString(-923429841)};
        
        internal static string ReadString(this EqualityHelper value)
        {
            // Kind 11 gives the referenced name and kind 14 an empty string; any other kind is
            // reported and yields null.
            switch (value.__na14b51b851a80da90fe29cb0())
            {
                case (ItemKind4)11:
                    return ((NameReference)(object)value).GetName();
                case (ItemKind4)14:
                    return string.Empty;
            }
            
            ReportError(ResourceStrings2.GetString(-923429888), value);
            return null;
        }
        
        internal static System.DateTime ReadDateTime(this EqualityHelper value)
        {
            System.DateTime dateTime;
            try
            {
                string text = ReadString(value);
                // RoundtripKind keeps the DateTimeKind the text states, and the whitespace flags
                // accept spaces around and inside the value. A null from ReadString makes
                // TryParseExact fail and Parse throw, which ends in the fallback below.
                if (!System.DateTime.TryParseExact(text, dateFormats, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AllowLeadingWhite | System.Globalization.DateTimeStyles.AllowTrailingWhite | System.Globalization.DateTimeStyles.AllowInnerWhite | System.Globalization.DateTimeStyles.RoundtripKind, out dateTime))
                {
                    // Parse throws on bad text and is caught below, where dateTime is set back to
                    // the current local time.
                    dateTime = System.DateTime.Parse(text, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal);
                }
            }
            catch (System.Exception )
            {
                // Any failure, including text that is not a date, returns the current local time
                // instead of throwing.
                dateTime = System.DateTime.Now;
            }
            
            return dateTime;
        }
        
        internal static double ReadDouble(this EqualityHelper value)
        {
            if (value.__na14b51b851a80da90fe29cb0() != (ItemKind4)9)
            {
                ReportError(ResourceStrings2.GetString(-923429404), value);
            }
            
            // The 'as' cast makes a node of another type read as 0.0 rather than throw.
            return (value as RasterizationSettings)?.GetScale() ?? 0.0;
        }
        
        internal static int ReadInt(this EqualityHelper value)
        {
            if (value.__na14b51b851a80da90fe29cb0() != (ItemKind4)8)
            {
                ReportError(ResourceStrings2.GetString(-923429382), value);
            }
            
            // Direct cast: a node that is not an IndexedElementKey throws InvalidCastException.
            return ((IndexedElementKey)(object)value).GetIndex();
        }
        
        internal static string ReadText(this EqualityHelper value)
        {
            if (value.__na14b51b851a80da90fe29cb0() != (ItemKind4)13)
            {
                ReportError(ResourceStrings2.GetString(-923430123), value);
            }
            
            return ((EnumerationParameter)(object)value).aydr();
        }
        
        internal static bool ReadBool(this EqualityHelper attrValue)
        {
            // Uppercased with the invariant culture, so matching ignores case. Two spellings mean
            // true and two mean false; anything else is reported and reads as false.
            string result = ReadText(attrValue).ToUpperInvariant();
            if (result == ResourceStrings2.GetString(-923324919) || result == ResourceStrings2.GetString(-923465451))
            {
                return true;
            }
            
            if (result == ResourceStrings2.GetString(-923330711) || result == ResourceStrings2.GetString(-923429411))
            {
                return false;
            }
            
            ReportError(ResourceStrings2.GetString(-923429471), attrValue);
            return false;
        }
        
        internal static double ReadNumberAt(this Node3 node, int index)
        {
            return ReadNumberAt(node, index, 0.0);
        }

        /// <summary>
        /// A negative index throws, while an index past the end returns defaultValue. Example: with
        /// 2 children, index 3 gives defaultValue and index 1 reads the second child.
        /// </summary>
        internal static double ReadNumberAt(this Node3 node, int index, double defaultValue)
        {
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923429500));
            }
            
            if (index >= node.GetChildren().Count)
            {
                return defaultValue;
            }
            
            return ReadDouble(node.GetChildren()[index]);
        }
        
        internal static Node3 AsArray(this EqualityHelper value)
        {
            if (value.__na14b51b851a80da90fe29cb0() != (ItemKind4)10)
            {
                ReportError(ResourceStrings2.GetString(-923429495), value);
            }
            
            return (Node3)(object)value;
        }
        
        internal static System.Collections.Generic.List<double> ReadDoubleList(this EqualityHelper value)
        {
            if (value.__na14b51b851a80da90fe29cb0() != (ItemKind4)10)
            {
                ReportError(ResourceStrings2.GetString(-923429495), value);
            }
            
            System.Collections.Generic.List<double> indices = new System.Collections.Generic.List<double>();
            Node3 node = (Node3)(object)value;
            // Children keep their order; a child that is not a RasterizationSettings becomes 0.0.
            foreach (EqualityHelper child in node.GetChildren())
            {
                indices.Add(ReadDouble(child));
            }
            
            return indices;
        }
        
        internal static System.Collections.Generic.List<int> ReadIntList(this EqualityHelper value)
        {
            if (value.__na14b51b851a80da90fe29cb0() != (ItemKind4)10)
            {
                ReportError(ResourceStrings2.GetString(-923429495), value);
            }
            
            System.Collections.Generic.List<int> indices = new System.Collections.Generic.List<int>();
            Node3 node = (Node3)(object)value;
            // Each child goes through ReadInt, so one child of another type throws and no list is
            // returned.
            for (int i = 0; i < node.GetChildren().Count; i++)
            {
                indices.Add(ReadInt(node.GetChildren()[i]));
            }
            
            return indices;
        }
        
        internal static void RequireCount(this Node3 node, int expectedLength)
        {
            if (node.GetChildren().Count != expectedLength)
            {
                // The message is formatted with the expected count, then the actual count.
                ReportError(string.Format(ResourceStrings2.GetString(-923429521), expectedLength, node.GetChildren().Count), node);
            }
        }
        
        internal static void RequireCount(this Node3 node, int expectedMinLength, int expectedMaxLength)
        {
            // Both bounds are inclusive: with 2 and 4, counts 2, 3 and 4 pass.
            if (node.GetChildren().Count < expectedMinLength || node.GetChildren().Count > expectedMaxLength)
            {
                ReportError(string.Format(ResourceStrings2.GetString(-923429599), expectedMinLength, expectedMaxLength, node.GetChildren().Count), node);
            }
        }
        
        private static void ReportError(string message, EqualityHelper tag)
        {
            // Passes on the two numbers the node reports about itself.
            ReportError(message, tag.bvax(), tag.bvay());
        }
        
        private static void ReportError(string erorMessage, int tagNumber, int dxfNumber)
        {
        }
        
        [System.Serializable]
        private sealed class StringConverter
        {
            public static Converter2<EqualityHelper, string> Converter;
            public static readonly ValueReaderExtensions.StringConverter Instance = new ValueReaderExtensions.StringConverter();
            
            /// <summary>
            /// Wraps ReadString as an instance method of the shared Instance.
            /// </summary>
            internal string ConvertToString(EqualityHelper value)
            {
                return ValueReaderExtensions.ReadString(value);
            }
        }
    }
}
