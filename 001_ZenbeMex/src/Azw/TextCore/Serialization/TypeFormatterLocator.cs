/*
 * TypeFormatterLocator maps document node types to formatters. Value types match by assignability,
 * object and array types match only exactly, and all other node types fall back to the general
 * node formatter.
 */
using System;

namespace Azw.TextCore.Serialization
{
    internal class TypeFormatterLocator : FormatterFactory
    {
        public TypeFormatterLocator()
        {
        }

        public override FormatterBase GetClassFormatter(Type type, Context context)
        {
            if (typeof(DocumentValue).IsAssignableFrom(type))
                return NodeFormatters.ValueFormatter();
            // Exact comparison means subclasses of `DocumentObject` or `DocumentArray` fall
            // through to `NodeFormatter`.
            if (typeof(DocumentObject) == type)
                return NodeFormatters.ObjectFormatter();
            if (typeof(DocumentArray) == type)
                return NodeFormatters.ArrayFormatter();
            return NodeFormatters.NodeFormatter();
        }

        public override bool SupportsType(Type type)
        {
            return typeof(DocumentNode).IsAssignableFrom(type);
        }
    }
}
