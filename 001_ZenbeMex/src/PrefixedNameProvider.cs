/// <summary>
/// Both overrides return the same iEb.i string prefixed to a different value reached through d().
/// </summary>
internal sealed class PrefixedNameProvider : wHa {
public PrefixedNameProvider (zHa source) : base (source) {
}
internal override string wHa1RIb () {
return iEb.i(-612478216) + this.d() . yHa1RIg();
}
internal override string wHa1RIc () {
return iEb.i(-612478216) + this.d() . f() ;
}
}
