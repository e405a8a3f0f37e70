/*
 * Compares CSS selectors by structure instead of by reference. Two simple elements go to
 * NodesEqual, which requires the same runtime type and then compares by kind, handing pseudo-class
 * identifiers on to PseudoClassesEqual. Anything else is wrapped in a one-item GroupedSelector and
 * compared position by position through ComplexSelector2.AreEqual, so order matters.
 */
using System;
using System.Collections.Generic;
internal sealed class SelectorEqualityComparer2 : IEqualityComparer<ISelector>
{
    public bool Equals(ISelector selector0, ISelector selector1)
    {
        return SelectorEqualityComparer2.SelectorsEqual(selector0, selector1);
    }
    internal static bool SelectorsEqual(ISelector first, ISelector second)
    {
        if (first == second)
        {
            return true;
        }
        if (first == null || second == null)
        {
            return false;
        }
        // If only the first argument is a ContentElement, the code falls through to the grouped
        // comparison below.
        ContentElement firstElement = first as ContentElement;
        if (firstElement != null)
        {
            ContentElement secondElement = second as ContentElement;
            if (secondElement != null)
            {
                return SelectorEqualityComparer2.NodesEqual(firstElement, secondElement);
            }
        }
        GroupedSelector firstGroup = new GroupedSelector(new ISelector[]
        {
            first
        });
        GroupedSelector secondGroup = new GroupedSelector(new ISelector[]
        {
            second
        });
        if (firstGroup.SelectorCount() != secondGroup.SelectorCount())
        {
            return false;
        }
        for (int i = 0; i < firstGroup.SelectorCount(); i++)
        {
            if (!ComplexSelector2.AreEqual(firstGroup[i], secondGroup[i]))
            {
                return false;
            }
        }
        return true;
    }
    internal static bool NodesEqual(ContentElement first, ContentElement second)
    {
        if (first == second)
        {
            return true;
        }
        if (first == null || second == null)
        {
            return false;
        }
        // After this type check, each branch's cast of second succeeds whenever the cast of first
        // did. Branches are tried in order and the first matching type test decides.
        if (first.GetType() != second.GetType())
        {
            return false;
        }
        ClassSelector classSelector = first as ClassSelector;
        if (classSelector != null)
        {
            ClassSelector classSelector2 = second as ClassSelector;
            if (classSelector2 != null)
            {
                // Class names and IDs compare ordinally, so "Main" and "main" differ.
                return classSelector.__nfd6ccbea16103d305c7f6c33().Equals(classSelector2.__nfd6ccbea16103d305c7f6c33(), StringComparison.Ordinal);
            }
        }
        ElementId elementId = first as ElementId;
        if (elementId != null)
        {
            ElementId elementId2 = second as ElementId;
            if (elementId2 != null)
            {
                return elementId.__nfd6ccbea16103d305c7f6c33().Equals(elementId2.__nfd6ccbea16103d305c7f6c33(), StringComparison.Ordinal);
            }
        }
        UniversalSelector? universalSelector = first as UniversalSelector?;
        if (universalSelector.HasValue)
        {
            universalSelector = (second as UniversalSelector?);
            if (universalSelector.HasValue)
            {
                return true;
            }
        }
        TextValue3 textValue = first as TextValue3;
        if (textValue != null)
        {
            TextValue3 textValue2 = second as TextValue3;
            if (textValue2 != null)
            {
                // Unlike class names and IDs, these values compare ignoring case.
                return textValue.__nfd6ccbea16103d305c7f6c33().Equals(textValue2.__nfd6ccbea16103d305c7f6c33(), StringComparison.OrdinalIgnoreCase);
            }
        }
        IdentifierBase identifier = first as IdentifierBase;
        if (identifier != null)
        {
            IdentifierBase identifier2 = second as IdentifierBase;
            if (identifier2 != null)
            {
                return SelectorEqualityComparer2.PseudoClassesEqual(identifier, identifier2);
            }
        }
        AttributeSelector attributeSelector = first as AttributeSelector;
        if (attributeSelector != null)
        {
            AttributeSelector attributeSelector2 = second as AttributeSelector;
            if (attributeSelector2 != null)
            {
                // Attribute names and values ignore case, while the relation must match exactly.
                return string.Equals(attributeSelector.ReadAttributeName(), attributeSelector2.ReadAttributeName(), StringComparison.OrdinalIgnoreCase) && string.Equals(attributeSelector.ReadAttributeValue(), attributeSelector2.ReadAttributeValue(), StringComparison.OrdinalIgnoreCase) && attributeSelector.ReadRelation() == attributeSelector2.ReadRelation();
            }
        }
        // Every concrete ContentElement type needs its own branch above; a new type reaching this
        // point throws.
        throw new InvalidOperationException(string.Format("Unknown implementation of 'ISimpleSelector' interface. First argument is '{0}' and second is '{1}'", first.GetType().FullName, second.GetType().FullName));
    }
    internal static bool PseudoClassesEqual(IdentifierBase first, IdentifierBase second)
    {
        if (first == second)
        {
            return true;
        }
        if (first == null || second == null)
        {
            return false;
        }
        if (first.GetType() != second.GetType())
        {
            return false;
        }
        // Each pseudo-class kind compares through its own Equals, and an unlisted kind throws
        // below.
        PseudoSelector pseudoSelector = first as PseudoSelector;
        if (pseudoSelector != null)
        {
            PseudoSelector pseudoSelector2 = second as PseudoSelector;
            if (pseudoSelector2 != null)
            {
                return pseudoSelector.Equals(pseudoSelector2);
            }
        }
        NthPseudoClass nthPseudoClass = first as NthPseudoClass;
        if (nthPseudoClass != null)
        {
            NthPseudoClass nthPseudoClass2;
            if ((nthPseudoClass2 = (second as NthPseudoClass)) != null)
            {
                return nthPseudoClass.Equals(nthPseudoClass2);
            }
        }
        SelectorKey selectorKey = first as SelectorKey;
        if (selectorKey != null)
        {
            SelectorKey selectorKey2 = second as SelectorKey;
            if (selectorKey2 != null)
            {
                return selectorKey.Equals(selectorKey2);
            }
        }
        throw new InvalidOperationException(string.Format("Unknown implementation of 'PseudoClassSelectorBase' abstract class. First argument is '{0}' and second is '{1}'", first.GetType().FullName, second.GetType().FullName));
    }
    public int GetHashCode(ISelector selector)
    {
        return selector.GetHashCode();
    }
}
