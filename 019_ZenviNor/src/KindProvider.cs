/// <summary>
/// Style node whose property value is fixed at the Screen blend mode.
/// </summary>
internal sealed class KindProvider : StyleNodeBase
    {
        [System.Runtime.CompilerServices.SpecialName]
        internal override BlendMode GetPropertyValue()
        {
            return BlendMode.Screen;
        }
    }
