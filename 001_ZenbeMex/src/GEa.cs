/// <summary>
/// Reads one element from the reader into a fresh jha, looping while reader.d reports another child
/// of that element and branching on each child's name. Simple children set a single value on the
/// jha. Three nested children are read by ReadTextElement, ReadListElement and
/// ReadReferenceElement, and each of these loops the same way over its own element name. Any other
/// child is passed to Lua1RIg, and the filled jha is handed to reader.ca only after the loop ends.
/// </summary>
internal static class GEa {
	internal static void a(Mua reader, Rva context) {
		jha result = new jha();
		while (reader.d(iEb.i(-613291935))) {
			string name = reader.z();
			if (name == iEb.i(-613291805)) {
				result.z(reader.r());
			} else if (name == iEb.i(-613291822)) {
				result.j(reader.t());
			} else if (name == iEb.i(-613291835)) {
				// Presence alone sets the flag to true. An attribute read below can then override
				// it with false when its value differs from the expected string.
				result.B(true);
				while (((Lua)reader).r()) {
					string attribute = reader.z();
					if (!(attribute == iEb.i(-612944724))) {
						if (attribute == iEb.i(-613115067)) {
							result.m(((Lua)reader).B());
						}
					} else {
						result.B(((Lua)reader).B() == iEb.i(-613125158));
					}
				}
			} else if (name == iEb.i(-613291980)) {
				result.k(reader.t());
			} else if (name == iEb.i(-613291996)) {
				ReadTextElement(reader, result);
			} else if (name == iEb.i(-613292012)) {
				// This follows the same pattern as the branch above, for the A and l pair:
				// presence sets true, and the attribute can reset it.
				result.A(true);
				while (((Lua)reader).r()) {
					string attribute = reader.z();
					if (!(attribute == iEb.i(-612944724))) {
						if (attribute == iEb.i(-613115067)) {
							result.l(((Lua)reader).B());
						}
					} else {
						result.A(((Lua)reader).B() == iEb.i(-613125158));
					}
				}
			} else if (name == iEb.i(-613292027)) {
				ReadReferenceElement(reader, result, context);
			} else if (name == iEb.i(-612926691)) {
				result.i(reader.t());
			} else if (name == iEb.i(-613291787)) {
				result.y(reader.r());
			} else if (name == iEb.i(-613291918)) {
				ReadListElement(reader, result);
			} else {
				// Any unrecognised child name goes to Lua1RIg instead of stopping the loop, so
				// unknown children are passed over.
				reader.Lua1RIg();
			}
		}
		reader.ca(result);
	}

	private static void ReadTextElement(Mua reader, jha target) {
		while (reader.d(iEb.i(-613291996))) {
			string name = reader.z();
			if (!(name == iEb.i(-613291940))) {
				if (!(name == iEb.i(-612944724))) {
					if (!(name == iEb.i(-613176956))) {
						if (name == iEb.i(-613291956)) {
							target.o(reader.t());
						} else {
							reader.Lua1RIg();
						}
					} else {
						target.n(reader.t());
					}
				} else {
					target.O(Gva.L(reader.t()));
				}
			} else {
				target.J(reader.u());
			}
		}
	}

	private static void ReadListElement(Mua reader, jha target) {
		while (reader.d(iEb.i(-613291918))) {
			string name = reader.z();
			if (!(name == iEb.i(-613176956))) {
				if (!(name == iEb.i(-613296216))) {
					if (name == iEb.i(-613296217)) {
						target.P().Add(reader.t());
					} else {
						reader.Lua1RIg();
					}
				} else {
					target.M(reader.u());
				}
			} else {
				target.L(reader.u());
			}
		}
	}

	private static void ReadReferenceElement(Mua reader, jha target, Rva context) {
		while (reader.d(iEb.i(-613292027))) {
			string name = reader.z();
			if (!(name == iEb.i(-613144014))) {
				if (!(name == iEb.i(-613296197))) {
					if (!(name == iEb.i(-613176956))) {
						if (name == iEb.i(-612903352)) {
							target.E(reader.r());
						} else {
							reader.Lua1RIg();
						}
					} else {
						target.D(reader.r());
					}
				} else {
					target.C(reader.r());
				}
			} else {
				// C is cleared before K is set, but a later sibling handled by the branch that
				// reads C can set it again, so child order decides the final value.
				target.C(false);
				target.K(reader.G(context));
			}
		}
	}
}
