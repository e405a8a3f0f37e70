/*
 * Color source defined by a theme color. It is resolved to a concrete value through a color
 * context; without a context it falls back to ColorValue.azgt. Clone and ResolveColor both hand
 * the new object to cajm. Equality and hashing add the theme color to the base comparison, so two
 * references are equal only when both agree.
 */
namespace ZenbeMex
{
    /// <summary>
    /// A color given in the context of a particular theme.
    /// </summary>
    internal sealed class ThemeColorReference : ColorSource
    {
        /// <summary>
        /// Leaves the theme color at its default value until it is set.
        /// </summary>
        internal ThemeColorReference() { }
        internal ThemeColorReference(ZenbeMex.Themes.ThemeColor themeColor)
        {
            Color(themeColor);
        }
        protected override ColorValue ComputeValue(ColorContext context)
        {
            return context == null ? ColorValue.azgt : context.ciaw(Color()).cajk(context, default(IPathHolder));
        }
        public override ColorSource Clone()
        {
            var res = new ThemeColorReference(this.Color());
            cajm(res);
            return res;
        }
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }

            // The cast is reached only after base.Equals has accepted obj.
            return object.Equals(((ThemeColorReference)obj).Color(), this.Color());
        }
        public override int GetHashCode()
        {
            // XORs the color's hash into the base hash, matching the fields that Equals compares.
            return base.GetHashCode() ^ this.Color().GetHashCode();
        }

        internal HexColorBrush ResolveColor(ColorContext context)
        {
            // Computes the color with this context and wraps it in a HexColorBrush; a null context
            // yields the fallback value.
            var res = HexColorBrush.FromColor(ComputeValue(context));
            cajm(res);
            return res;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override ColorKind Kind()
        {
            return ColorKind.Theme;
        }

        internal ZenbeMex.Themes.ThemeColor Color()
        {
            return themeColor;
        }
        internal void Color(ZenbeMex.Themes.ThemeColor value)
        {
            themeColor = value;
        }

        private ZenbeMex.Themes.ThemeColor themeColor;
    }
}
