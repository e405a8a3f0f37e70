/*
 * Represents parsed box-shadow pieces as tagged values. Each ShadowValue keeps its source token
 * plus nothing, a color or a length, and a kind that records which constructor built it. ToString
 * turns the value back into CSS text according to that kind. ShadowValueList collects such values
 * alongside a set flag.
 */
using System.Collections.Generic;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using Length = GalnoRas.Editor.HtmlCss.Css.DataTypes.Length;

static class BoxShadowTypes
{
    enum ShadowValueKind { Inset, Color, Length }

    sealed class ShadowValue
    {
        private readonly SubString token;
        private readonly BoxShadowTypes.ShadowValueKind kind;
        private readonly ArgbColor color;
        private readonly Length length;

        /// <summary>
        /// Inset values carry only the token, so color and length stay at their defaults.
        /// </summary>
        public ShadowValue(SubString inset)
        {
            token = inset;
            kind = BoxShadowTypes.ShadowValueKind.Inset;
        }
        public ShadowValue(ArgbColor color, SubString inset)
        {
            this.token = inset;
            this.color = color;
            kind = BoxShadowTypes.ShadowValueKind.Color;
        }
        public ShadowValue(Length length, SubString inset)
        {
            this.token = inset;
            this.length = length;
            kind = BoxShadowTypes.ShadowValueKind.Length;
        }

        /// <summary>
        /// Any kind other than Color or Length, which here means Inset, serializes as the keyword.
        /// </summary>
        public override string ToString()
        {

			if (kind == BoxShadowTypes.ShadowValueKind.Color)
            {
                return color.SerializeDefault();
            }
            if (kind == BoxShadowTypes.ShadowValueKind.Length)
            {
                return length.SerializeDefault();
            }
            return "inset";
        }


    }
    sealed class ShadowValueList
    {
        bool isSet;
        readonly List<BoxShadowTypes.ShadowValue> values = new List<BoxShadowTypes.ShadowValue>();
    }
}
