/*
 * Options type that seeds its base with whatever Defaults.cqtr returns.
 */
#pragma warning disable 1591

internal sealed class DefaultLoadOptions : OptionsBase {
    public DefaultLoadOptions()
      : base(Defaults.cqtr()) {
    }

    public DefaultLoadOptions(bool flag)
      : base(Defaults.cqtr(), flag) {
    }
}
