/*
 * Holds an IDictionary of properties and an IAnnotationCollection, plus a HasItems flag.
 */
using System.Collections;

internal interface IPropertyContainer
{
    System.Collections.IDictionary Properties();

    IAnnotationCollection Collection();

    bool HasItems();
}
