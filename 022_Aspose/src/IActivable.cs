/*
 * Get and set pair for an active flag, written as two overloads of Active rather than as a
 * property.
 */
using System;

internal interface IActivable {
    Boolean Active();
    void Active(Boolean value);
}
