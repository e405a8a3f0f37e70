/// <summary>
/// Unset is -1, Linear is 0, and Gamma1 to Gamma6 carry their own numbers 1 to 6.
/// </summary>
internal enum GammaKind:int{Unset=-1,Linear=0,Gamma1=1,Gamma2=2,Gamma3=3,Gamma4=4,Gamma5=5,Gamma6=6,}
