/*
 * CSS data type that adds comparison, serialization in default form and a check for a default
 * value.
 */
using System;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal interface ICssValue2 : ICssDataType, IEquatable<ICssDataType>
{
    bool IsEqualTo(ICssValue2 other);

    string SerializeDefault();

    bool GetIsDefault();
}
