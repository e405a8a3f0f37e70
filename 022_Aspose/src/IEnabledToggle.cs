/*
 * Enabled state exposed as getter and setter overloads of one method name.
 */
using System;

internal interface IEnabledToggle {
    Boolean Enabled();
    void Enabled(Boolean value);
}
