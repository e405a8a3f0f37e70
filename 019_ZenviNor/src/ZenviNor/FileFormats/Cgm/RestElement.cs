/*
 * Writes a shorthand property that fans one value out to two longhand entries through the base
 * class's ApplyBorder overload. The keyword comes from a resource string, the value type is
 * CssProperty.Rest, and IsConstant reports false.
 */
using ZenviNor.FileFormats.Cgm.Vector;
using ZenviNor.System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Collections;
using ZenviNor.FileFormats.Cgm.Primitives;
using System;
using ZenviNor.Cgm;
using ZenviNor.Cgm.Vector;
using ZenviNor.Cgm.Primitives;
using ZenviNor.FileFormats.Cgm.CgmEnums;
using ZenviNor.System.Drawing;
using ZenviNor.Cgm.Attributes;

namespace ZenviNor.FileFormats.Cgm
{
    internal sealed class RestElement : PropertyWriterBase
    {
        [global::System.Runtime.CompilerServices.SpecialName]
        public override string Keyword()
        {
            return ResourceStrings2.GetString(-923511466);
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public override CssProperty GetValueType()
        {
            return CssProperty.Rest;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public override bool IsConstant()
        {
            return false;
        }

        /// <summary>
        /// A value with components is split, and its first two parts go to the two keys in order; a
        /// value without components is written to both. The split must yield at least two parts.
        /// </summary>
        public override void ApplyBorder(StyleResolver resolver, IFileSink sink, IValueAccessor value, bool important)
        {
            if (value.GetComponents() != null)
            {
                global::System.Collections.Generic.IList<IValueAccessor> parts = ChildCollector.Split(value);
                ApplyBorder(sink, ResourceStrings2.GetString(-923511432), parts[0], important);
                ApplyBorder(sink, ResourceStrings2.GetString(-923511447), parts[1], important);
            }
            else
            {
                ApplyBorder(sink, ResourceStrings2.GetString(-923511432), value, important);
                ApplyBorder(sink, ResourceStrings2.GetString(-923511447), value, important);
            }
        }
    }
}
