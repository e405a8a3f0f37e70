/// <summary>
/// Suffix match that fails when h() reports i without j, when g() is empty, or when the value for
/// f() is missing or shorter than g(). Otherwise the value's tail is compared with VO.aa if
/// yHa.j(f()) holds, and with == if not.
/// </summary>
internal sealed class GHa : BHa {
	internal GHa(HKa a, string b, string c) : base(a, b, iEb.i(-612478250), c) {
	}

	internal override bool zHa1RIb(xOa a, vJa b) {
		if (this.h().i() && !this.h().j()) {
			return false;
		}
		if (this.g().Length == 0) {
			return false;
		}
		string value = a.xOa1RIf(this.f());
		if (value == null || value.Length < this.g().Length) {
			return false;
		}
		string suffix = value.Substring(value.Length - this.g().Length, this.g().Length);
		if (yHa.j(this.f())) {
			return VO.aa(suffix, this.g());
		}
		return suffix == this.g();
	}
}
