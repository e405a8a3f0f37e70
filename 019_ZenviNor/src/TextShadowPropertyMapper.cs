/*
 * Handles CssProperty.TextShadow: it supplies the keyword, a one-item default list, and parsing of
 * a component chain into a NodeList. CreateExpression walks the components in order and passes the
 * first two to the base factory. The third goes to either the color factory or the base factory,
 * depending on its short value, and the fourth is always a color. A fifth component raises an
 * error.
 */
using System;

internal sealed class TextShadowPropertyMapper : PropertyRecordFactory
{
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923513033);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.TextShadow;
    }

    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        // The same single value is returned when the first component matches the special
        // description in CreateExpression.
        return new NodeList(new CodedValue[] { StyleCatalog.Primitives2.fjst });
    }

    public override CodedValue CreateExpression(IValueAccessor value, StyleResolver resolver)
    {
        var result = new NodeList();
        var tempComponent = value;
        var i = 0;
        while (tempComponent != null)
        {
            if (i == 0)
            {
                // A first component with short value 35 is accepted only when its description
                // matches a fixed resource string, compared case-insensitively; a match returns
                // the default list at once, and any other description throws.
                if (35 == tempComponent.GetShortValue())
                {
                    if (ResourceStrings2.GetString(-923326288).Equals(tempComponent.GetDescription(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        result.Add(StyleCatalog.Primitives2.fjst);
                        return result;
                    }
                    throw FromString(value.GetDescription());
                }
                else
                {
                    result.Add(base.CreateExpression(tempComponent, resolver));
                }
            }
            else if (i == 1)
            {
                result.Add(base.CreateExpression(tempComponent, resolver));
            }
            else if (i == 2)
            {
                // The third component goes to the Color property's factory when its short value is
                // 35, otherwise to the base factory.
                if (35 == tempComponent.GetShortValue())
                {
                    result.Add(resolver.GetProperty(CssProperty.Color)
                        .CreateExpression(tempComponent, resolver));
                }
                else
                {
                    result.Add(base.CreateExpression(tempComponent, resolver));
                }
            }
            else if (i == 3)
            {
                result.Add(resolver.GetProperty(CssProperty.Color)
                    .CreateExpression(tempComponent, resolver));
            }
            else
            {
                // More than four components is an error built from the extra component's short
                // value.
                throw CharTables.CreateShortError(tempComponent.GetShortValue());
            }

            // The loop ends when this returns null; i counts the components already consumed.
            tempComponent = tempComponent.__n645b89b8844a44c3ceaa77aa();
            i++;
        }
        return result;
    }
}
