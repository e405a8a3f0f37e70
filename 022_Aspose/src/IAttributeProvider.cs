/*
 * Returns lists of attributes, either all of them or only those of a given attribute type, with a
 * flag for including inherited ones.
 */
using System;
using System.Collections.Generic;

internal interface IAttributeProvider {
    IList<Attribute> GetAttributes(Boolean inherit);
    IList<Attribute> GetAttributes(Type attributeType, Boolean inherit);
}
