/*
 * Compares two styled items property by property. The public properties of the first item's
 * element type are read by reflection from both elements. Each pair that object.Equals finds
 * different becomes a StyleChangeInfo holding the property name, the old value and the new value.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using GalnoRas.Comparison.Result;

internal static class StyleComparer2
{
    public static StyleChangeInfo[] CompareStyles(IStyledChange comparedWord, IStyledChange comparerWord)
    {
        try {
            // An item that is not a StyleChangeItem becomes null here. The exception this causes,
            // like any other, is logged and replaced by ComparisonException2.
            return CompareStyleProperties(comparedWord as StyleChangeItem, comparerWord as StyleChangeItem);
        }
        catch (Exception ex) {
            LoggerHub.LogError("Fatal error in Styles Comparer: ", ex);
            throw new ComparisonException2();
        }
    }

    public static StyleChangeInfo[] CompareStyleProperties(StyleChangeItem comparedStyle, StyleChangeItem comparerStyle)
    {
        System.Collections.Generic.List<StyleChangeInfo> list = new System.Collections.Generic.List<StyleChangeInfo>();
        IComparisonStyle2 comparedElement = comparedStyle.Element();
        IComparisonStyle2 comparerElement = comparerStyle.Element();
        // If either element is null, no properties are compared and an empty array is returned.
        if (comparedElement != null && comparerElement != null) {
            System.Reflection.PropertyInfo[] properties = comparedElement.GetType().GetProperties();
            foreach (System.Reflection.PropertyInfo propertyInfo in properties)
            {
                object value = propertyInfo.GetGetMethod().Invoke(comparedElement, null);
                // The getter taken from the first element's type is invoked on the second element.
                // That element must be an instance of the property's declaring type, or
                // MethodInfo.Invoke throws TargetException.
                object value2 = propertyInfo.GetGetMethod().Invoke(comparerElement, null);
                // object.Equals treats two nulls as equal and compares boxed values by value, so
                // equal numbers are not reported.
                if (!object.Equals(value, value2)) {
                    StyleChangeInfo item = new StyleChangeInfo
                    {
                        PropertyName = propertyInfo.Name,
                        OldValue = value,
                        NewValue = value2
                    };
                    list.Add(item);
                }
            }
        }

        return list.ToArray();
    }
}
