/// <summary>
/// Reports the constant 51 from its numeric override and a fixed label string from GetLabel.
/// </summary>
internal sealed class DefaultSettingProvider : RegisteredEntity {
    [System.Runtime.CompilerServices.SpecialName]
    internal override double __n0eedc3885a238fdf3f77b451() {
        return 51d;
    }

    internal override string GetLabel() {
        return "P_P_AFU3FCU3438";
    }
}
