/*
 * Abstract base that holds an immutable name and flag, with one abstract method that builds a gJa
 * from an nMa. The method c wraps a single MIa into a one-element nMa for it. The other hooks by
 * default do nothing, return their input, or return null.
 */
using ZenbeMex.Tables;

internal abstract class GGa {
	private readonly string name;

	private readonly bool flag;

	internal string l() => this.name;

	internal bool m() => this.flag;

	protected GGa(string name, bool flag) {
		this.name = name;
		this.flag = flag;
	}

	internal abstract gJa GGa1RId(nMa a, bool b, bool c);

	internal gJa c(MIa a, bool b, bool c) => GGa1RId(new nMa(new MIa[] { a }), b, c);

	internal virtual RGa GGa1RIe(RGa a, EIa b) => a;

	internal virtual void GGa1RIf(RGa a, Table b) {
	}

	internal virtual void GGa1RIg(RGa a, ZenbeMex.Tables.Row b) {
	}

	internal virtual void GGa1RIh(RGa a, CellFormat b) {
	}

	internal virtual void GGa1RIi(RGa a, ZenbeMex.Document b) {
	}

	internal virtual void GGa1RIj(RGa a, ZenbeMex.Drawing.Shape b) {
	}

	internal virtual void GGa1RIk(RGa a, ZenbeMex.Drawing.Shape b) {
	}

	internal virtual RGa GGa1RIn() => null;
}
