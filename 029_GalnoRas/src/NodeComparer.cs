/*
 * Compares style-sheet nodes by structure, for use as an equality comparer. AreEqual on IOwned
 * sends pairs that are both ISignable to the ISignable overload. Other pairs are each wrapped in a
 * ComponentSequence, whose ComponentValueList items are compared one by one. The ISignable
 * overload requires identical runtime types and then applies a rule by kind, passing
 * ComponentValueBase pairs to a third overload that uses the types' own Equals. Kinds that no rule
 * covers raise InvalidOperationException instead of returning false.
 */
using System;
using System.Collections.Generic;

internal sealed class NodeComparer : IEqualityComparer<IOwned>
{
    /// <summary>
    /// Tests whether the specified objects are considered equal.
    /// </summary>
    /// <param name="x">The first object to compare.</param>
    /// <param name="y">The second object to compare.</param>
    /// <returns><c>true</c> if the specified objects are equal; otherwise, <c>false</c>.</returns>
    public bool Equals(IOwned x, IOwned y)
    {
        return AreEqual(x, y);
    }

    internal static bool AreEqual(IOwned nodeXL, IOwned nodeYR)
    {
        if (ReferenceEquals(nodeXL, nodeYR))
        {
            // Same instance or both are null.
            return true;
        }
        if (nodeXL == null || nodeYR == null)
        {
            // Only one is null.
            return false;
        }

        // When only x is ISignable, control falls through to the sequence comparison below rather
        // than returning false.
        var signableXL = nodeXL as ISignable;
        if (signableXL != null)
        {
            var signableYR = nodeYR as ISignable;
            if (signableYR != null)
            {
                return AreEqual(signableXL, signableYR);
            }
        }

        // Each node is wrapped alone in a sequence. Unequal item counts end the comparison before
        // any item is examined.
        var sequenceXL = new ComponentSequence(new IOwned[] { nodeXL });
        var sequenceYR = new ComponentSequence(new IOwned[] { nodeYR });
        if (sequenceXL.Count != sequenceYR.Count)
        {
            return false;
        }

        // Items are compared by position, so the same values in another order are unequal.
        for (int i = 0; i < sequenceXL.Count; i++)
        {
            ComponentValueList itemXL = sequenceXL[i];
            ComponentValueList itemYR = sequenceYR[i];
            if (!ComponentValueList.AreEqual(itemXL, itemYR))
            {
                return false;
            }
        }

        return true;
    }

    internal static bool AreEqual(ISignable nodeXL, ISignable nodeYR)
    {
        if (ReferenceEquals(nodeXL, nodeYR))
        {
            // Same instance or both are null.
            return true;
        }
        if (nodeXL == null || nodeYR == null)
        {
            // Only one is null.
            return false;
        }

        // Runtime types must match exactly, so a subclass never equals a base instance. It also
        // means each cast below succeeds for both sides or for neither.
        if (nodeXL.GetType() != nodeYR.GetType())
        {
            return false;
        }

        // The casts run in this order, so a type matching more than one of them gets the first
        // rule.
        var elementXL = nodeXL as ElementName;
        if (elementXL != null)
        {
            var elementYR = nodeYR as ElementName;
            if (elementYR != null)
            {
                // Element names and identifiers compare their signatures case-sensitively.
                return elementXL.GetSignature().Equals(elementYR.GetSignature(), StringComparison.Ordinal);
            }
        }

        var identifierXL = nodeXL as CssIdentifier;
        if (identifierXL != null)
        {
            var identifierYR = nodeYR as CssIdentifier;
            if (identifierYR != null)
            {
                return identifierXL.GetSignature().Equals(identifierYR.GetSignature(), StringComparison.Ordinal);
            }
        }

        if (nodeXL is EmptyValue && nodeYR is EmptyValue)
        {
            return true;
        }

        var tokenXL = nodeXL as NamedToken;
        if (tokenXL != null)
        {
            var tokenYR = nodeYR as NamedToken;
            if (tokenYR != null)
            {
                // Named tokens, unlike element names, compare signatures ignoring case.
                return tokenXL.GetSignature().Equals(tokenYR.GetSignature(), StringComparison.OrdinalIgnoreCase);
            }
        }

        var componentXL = nodeXL as ComponentValueBase;
        if (componentXL != null)
        {
            var componentYR = nodeYR as ComponentValueBase;
            if (componentYR != null)
            {
                return AreEqual(componentXL, componentYR);
            }
        }

        var attributeXL = nodeXL as AttributeSelector;
        if (attributeXL != null)
        {
            var attributeYR = nodeYR as AttributeSelector;
            if (attributeYR != null)
            {
                // Attribute name and value ignore case, and the operators must be equal.
                return string.Equals(attributeXL.GetName(), attributeYR.GetName(), StringComparison.OrdinalIgnoreCase)
                    && string.Equals(attributeXL.GetValue(), attributeYR.GetValue(), StringComparison.OrdinalIgnoreCase)
                    && attributeXL.GetOperator() == attributeYR.GetOperator();
            }
        }

        // Unknown nodes.
        throw new InvalidOperationException($"Unknown arrays {nodeXL.GetType().FullName} - {nodeYR.GetType().FullName}");
    }

    internal static bool AreEqual(ComponentValueBase valueXL, ComponentValueBase valueYR)
    {
        if (ReferenceEquals(valueXL, valueYR))
        {
            // Same instance or both are null.
            return true;
        }
        if (ReferenceEquals(valueXL, null) || ReferenceEquals(valueYR, null))
        {
            // Only one is null.
            return false;
        }

        // As in the ISignable overload, differing runtime types are unequal before any
        // kind-specific check.
        if (valueXL.GetType() != valueYR.GetType())
        {
            return false;
        }

        // The three known kinds use their own Equals; any other ComponentValueBase subtype throws.
        var pseudoClassXL = valueXL as PseudoClassSelector;
        if (pseudoClassXL != null)
        {
            var pseudoClassYR = valueYR as PseudoClassSelector;
            if (pseudoClassYR != null)
            {
                return pseudoClassXL.Equals(pseudoClassYR);
            }
        }

        var styleValueXL = valueXL as StyleValue;
        if (styleValueXL != null)
        {
            var styleValueYR = valueYR as StyleValue;
            if (styleValueYR != null)
            {
                return styleValueXL.Equals(styleValueYR);
            }
        }

        var stringKeyXL = valueXL as StringKey;
        if (stringKeyXL != null)
        {
            var stringKeyYR = valueYR as StringKey;
            if (stringKeyYR != null)
            {
                return stringKeyXL.Equals(stringKeyYR);
            }
        }

        // Unknown values.
        throw new InvalidOperationException($"Unknown arrays {valueXL.GetType().FullName} - {valueYR.GetType().FullName}");
    }

    /// <summary>
    /// Gets the hash code of the specified object.
    /// </summary>
    /// <param name="obj">The <see cref="T:System.Object"/> for which a hash code is to be returned.</param>
    /// <returns>A hashcode for the specified object.</returns>
    /// <exception cref="T:System.NullReferenceException"><c>obj</c> is null.</exception>
    public int GetHashCode(IOwned obj)
    {
        return obj.GetHashCode();
    }
}
