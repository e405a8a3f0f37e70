/*
 * Helpers over the nongeneric IDictionary: building forward and optional reverse maps from a flat
 * array, looking values up with a fallback or an exception, and testing bit flags.
 */
using System;
using System.Collections;

namespace Aspose.Drawing
{
    internal static class DictionaryHelpers
    {
        public static void PopulateDictionaries(object[] pairs, IDictionary forward, IDictionary reverse)
        {
            // Pairs alternate key then value, and an odd trailing element is ignored. Add rejects
            // duplicate keys, so when reverse is given the values must be unique as well.
            int length = pairs.Length / 2;
            for (int i = 0; i < length; i++)
            {
                forward.Add(pairs[i * 2], pairs[i * 2 + 1]);
                if (reverse != null)
                {
                    reverse.Add(pairs[i * 2 + 1], pairs[i * 2]);
                }
            }
        }

        public static object LookupOrFallback(IDictionary dictionary, object key, object fallback)
        {
            // A null key, a missing key or a null stored value all fall through to the fallback.
            // With no fallback, InvalidOperationException is thrown.
            if (key != null)
            {
                object result = dictionary[key];
                if (result != null)
                {
                    return result;
                }
            }

            if (fallback != null)
            {
                return fallback;
            }

            throw new InvalidOperationException(string.Format(ResourceStrings.GetString(-1405623782), key));
        }

        public static object Lookup(IDictionary dictionary, object key)
        {
            return LookupOrFallback(dictionary, key, null);
        }

        public static object FindValue(IDictionary dictionary, object key)
        {
            if (key == null)
            {
                return null;
            }

            return dictionary[key];
        }

        public static bool HasFlags(int value, int flags)
        {
            // True only when every bit of flags is set, as with value 6 and flags 2. Flags of 0
            // always give true.
            return (value & flags) == flags;
        }
    }
}
