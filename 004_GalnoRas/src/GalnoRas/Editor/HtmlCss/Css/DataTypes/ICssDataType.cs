/*
 * A CSS value that reports whether it is default, serializes its default and compares for
 * equality.
 */
using System;

namespace GalnoRas.Editor.HtmlCss.Css.DataTypes
{
    public interface ICssDataType : IEquatable<ICssDataType>
    {
        string SerializeDefault();

        bool IsDefault { get; }
    }
}
