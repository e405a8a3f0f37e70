/*
 * Equatable CSS value that exposes its value text and its serialized text.
 */
using System;

internal interface IEquatableCssValue : ICssValue, IEquatable<IEquatableCssValue>
{
    string GetValueText();

    string GetSerializedText();
}
