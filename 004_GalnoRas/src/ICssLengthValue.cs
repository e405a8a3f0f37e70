/*
 * CSS value item that reports whether it is zero and exposes its Length.
 */
using System;

internal interface ICssLengthValue : IValueItem, ICssValue, IEquatable<IValueItem>
{
    bool IsZero();

    GalnoRas.Editor.HtmlCss.Css.DataTypes.Length GetLength();
}
