/*
 * Base for named elements that can tell whether a config entry uses a reserved text media type
 * name and whether an attribute holds an expected value.
 */
using System;

#nullable enable

internal abstract class ReservedNameFilterBase : NamedDicomElementBase
{
    protected ReservedNameFilterBase(string name) : base(name)
    {
    }

    
    protected static class NameChecks
    {
        
        public static class ReservedNames
        {
            
            public static bool IsReservedName(string lowerCaseName)
            {
                // The input is lowercased again with invariant rules and must not be null. The
                // match is exact, so "TEXT/CSS" is reserved but "text/css; charset=utf-8" is not.
                lowerCaseName = lowerCaseName.ToLowerInvariant();

                return "text/plain" == lowerCaseName ||
                       "text/async-markdown" == lowerCaseName ||
                       "text/cache-manifest" == lowerCaseName ||
                       "text/css" == lowerCaseName ||
                       "text/csv" == lowerCaseName ||
                       "text/html" == lowerCaseName ||
                       "text/mcf" == lowerCaseName ||
                       "text/mathml" == lowerCaseName ||
                       "text/richtext" == lowerCaseName ||
                       "text/rtf" == lowerCaseName;
            }
        }
    }

    

    protected static bool IsReserved(IScopedConfig concept)
    {
        return NameChecks.ReservedNames.IsReservedName(concept.GetName6());
    }

    
    protected static bool HasAttributeValue(IScopedConfig concept, string propertyName, string expectedValue)
    {
        // Make sure the property is present
        if (!concept.HasKey2(propertyName))
        {
            return false;
        }

        // Make sure the property has the expected value
        var actualValue = concept.GetValue(propertyName);
        // A null or empty expected value matches only a null or empty actual value. Otherwise the
        // comparison ignores case, so "Yes" matches "yes".
        if (string.IsNullOrEmpty(expectedValue))
        {
            return string.IsNullOrEmpty(actualValue);
        }

        return expectedValue.Equals(actualValue, StringComparison.OrdinalIgnoreCase);
    }
}
