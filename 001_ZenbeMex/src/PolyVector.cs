/// <summary>
/// Holds atqe() WeightTable polynomials, applies per-polynomial operations across all of them, and
/// packs them to and from bytes. Compress and Decompress choose 10-bit or 11-bit packing from
/// atqh(): 320 or 352 bytes per polynomial, which is 256 coefficients at 10 or 11 bits. Any other
/// size throws ArgumentException. ToBytes and FromBytes use a fixed 384-byte slice per polynomial
/// instead. MultiplyInto combines two vectors pair by pair into one WeightTable.
/// </summary>
internal sealed class PolyVector {
	private readonly CipherState2 parameters;
	internal readonly WeightTable[] Polynomials;
	internal PolyVector(CipherState2 parameterSet) {
		parameters = parameterSet;
		Polynomials = new WeightTable[parameterSet.atqe()];
		for (int i = 0; i < parameterSet.atqe(); i++) {
			Polynomials[i] = new WeightTable(parameterSet);
		}
	}

	internal void ForwardTransform() {
		for (int i = 0; i < parameters.atqe(); i++) {
			Polynomials[i].enkm();
		}
	}

	internal void InverseTransform() {
		for (int i = 0; i < parameters.atqe(); i++) {
			Polynomials[i].enkn();
		}
	}

	/// <summary>
	/// The first pair is written straight into result, so result needs no prior clearing. Later
	/// pairs go through the scratch product and are added with the same instance enkl that Add
	/// uses, and enkp runs once at the end. With atqe() of 1 the loop is skipped.
	/// </summary>
	internal static void MultiplyInto(WeightTable result, PolyVector left, PolyVector right, CipherState2 parameterSet) {
		var product = new WeightTable(parameterSet);
		WeightTable.enkl(result, left.Polynomials[0], right.Polynomials[0]);
		for (int i = 1; i < parameterSet.atqe(); i++) {
			WeightTable.enkl(product, left.Polynomials[i], right.Polynomials[i]);
			result.enkl(product);
		}

		result.enkp();
	}

	internal void Add(PolyVector other) {
		for (int i = 0; i < parameters.atqe(); i++) {
			Polynomials[i].enkl(other.Polynomials[i]);
		}
	}

	internal void Reduce() {
		for (int i = 0; i < parameters.atqe(); i++) {
			Polynomials[i].enkp();
		}
	}

	internal void Compress(byte[] output, int offset) {
		// Output must hold offset plus atqe()*320 or atqe()*352 bytes.
		int position = offset;
		// Every polynomial is normalised in place with enkq first, so the vector itself changes,
		// not only the output.
		NormalizeAll();
		short[] packed11, packed10;
		int lane10, lane11, poly10, group10, poly11, group11;
		if (parameters.atqh() == parameters.atqe() * 320) {
			packed10 = new short[4];
			for (poly10 = 0; poly10 < parameters.atqe(); poly10++) {
				short[] coefficients = Polynomials[poly10].enkk;
				for (group10 = 0; group10 < 64; group10++) {
					for (lane10 = 0; lane10 < 4; lane10++) {
						int value = coefficients[4 * group10 + lane10];
						// Each value v becomes ((8v+13)*165141429)>>32 masked to 10 bits. For
						// example, v=1665 gives 13333*165141429>>32 = 512, and v=3328 gives 1024,
						// which the mask wraps to 0.
						packed10[lane10] = (short)(((value << 3) + 13) * 165141429L >> 32 & 1023L);
					}

					// Four 10-bit values fill 40 bits, written as 5 bytes low bits first: this
					// second byte holds the top 2 bits of the first value and the low 6 bits of
					// the second.
					output[position] = (byte)packed10[0];
					output[position + 1] = (byte)(packed10[0] >> 8 | packed10[1] << 2);
					output[position + 2] = (byte)(packed10[1] >> 6 | packed10[2] << 4);
					output[position + 3] = (byte)(packed10[2] >> 4 | packed10[3] << 6);
					output[position + 4] = (byte)(packed10[3] >> 2);
					position += 5;
				}
			}

			return;
		}

		if (parameters.atqh() == parameters.atqe() * 352) {
			packed11 = new short[8];
			for (poly11 = 0; poly11 < parameters.atqe(); poly11++) {
				short[] coefficients11 = Polynomials[poly11].enkk;
				for (group11 = 0; group11 < 32; group11++) {
					for (lane11 = 0; lane11 < 8; lane11++) {
						int value11 = coefficients11[8 * group11 + lane11];
						// Same scheme at 11 bits, using <<4 and mask 2047, with eight values
						// packed into 11 bytes.
						packed11[lane11] = (short)(((value11 << 4) + 13) * 165141429L >> 32 & 2047L);
					}

					output[position] = (byte)packed11[0];
					output[position + 1] = (byte)(packed11[0] >> 8 | packed11[1] << 3);
					output[position + 2] = (byte)(packed11[1] >> 5 | packed11[2] << 6);
					output[position + 3] = (byte)(packed11[2] >> 2);
					output[position + 4] = (byte)(packed11[2] >> 10 | packed11[3] << 1);
					output[position + 5] = (byte)(packed11[3] >> 7 | packed11[4] << 4);
					output[position + 6] = (byte)(packed11[4] >> 4 | packed11[5] << 7);
					output[position + 7] = (byte)(packed11[5] >> 1);
					output[position + 8] = (byte)(packed11[5] >> 9 | packed11[6] << 2);
					output[position + 9] = (byte)(packed11[6] >> 6 | packed11[7] << 5);
					output[position + 10] = (byte)(packed11[7] >> 3);
					position += 11;
				}
			}

			return;
		}

		throw new System.ArgumentException(StringTable.cgza(1246159901));
	}

	internal void Decompress(byte[] input, int offset) {
		int position = offset;
		int group11;
		short[] coefficients11;
		int group10, poly10;
		short[] coefficients10;
		int poly11, b1, b2, b3, c1, c2, c4, c5, c6, c8, c9;
		if (parameters.atqh() == parameters.atqe() * 320) {
			for (poly10 = 0; poly10 < parameters.atqe(); poly10++) {
				coefficients10 = Polynomials[poly10].enkk;
				// Reads 64 groups of 5 bytes; each 10-bit field x becomes (x*3329+512)>>10, so 512
				// gives 1665 and 0 gives 0.
				for (group10 = 0; group10 < 256; group10 += 4) {
					byte b0 = input[position];
					b1 = input[position + 1];
					b2 = input[position + 2];
					b3 = input[position + 3];
					int b4 = input[position + 4];
					position += 5;
					short t0 = (short)(b0 | (ushort)b1 << 8);
					short t1 = (short)(b1 >> 2 | (ushort)b2 << 6);
					short t2 = (short)(b2 >> 4 | (ushort)b3 << 4);
					short t3 = (short)(b3 >> 6 | (ushort)b4 << 2);
					coefficients10[group10] = (short)((t0 & 1023) * 3329 + 512 >> 10);
					coefficients10[group10 + 1] = (short)((t1 & 1023) * 3329 + 512 >> 10);
					coefficients10[group10 + 2] = (short)((t2 & 1023) * 3329 + 512 >> 10);
					coefficients10[group10 + 3] = (short)((t3 & 1023) * 3329 + 512 >> 10);
				}
			}

			return;
		}

		if (parameters.atqh() == parameters.atqe() * 352) {
			for (poly11 = 0; poly11 < parameters.atqe(); poly11++) {
				coefficients11 = Polynomials[poly11].enkk;
				for (group11 = 0; group11 < 256; group11 += 8) {
					byte c0 = input[position];
					c1 = input[position + 1];
					c2 = input[position + 2];
					int c3 = input[position + 3];
					c4 = input[position + 4];
					c5 = input[position + 5];
					c6 = input[position + 6];
					int c7 = input[position + 7];
					c8 = input[position + 8];
					c9 = input[position + 9];
					int c10 = input[position + 10];
					position += 11;
					short u0 = (short)(c0 | (ushort)c1 << 8);
					short u1 = (short)(c1 >> 3 | (ushort)c2 << 5);
					// Fields that span three bytes, here u2 and later u5, also take in a third
					// byte shifted left by 10 or 9.
					short u2 = (short)(c2 >> 6 | (ushort)c3 << 2 | (ushort)(c4 << 10));
					short u3 = (short)(c4 >> 1 | (ushort)c5 << 7);
					short u4 = (short)(c5 >> 4 | (ushort)c6 << 4);
					short u5 = (short)(c6 >> 7 | (ushort)c7 << 1 | (ushort)(c8 << 9));
					short u6 = (short)(c8 >> 2 | (ushort)c9 << 6);
					short u7 = (short)(c9 >> 5 | (ushort)c10 << 3);
					// Each 11-bit field x becomes (x*3329+1024)>>11.
					coefficients11[group11] = (short)((u0 & 2047) * 3329 + 1024 >> 11);
					coefficients11[group11 + 1] = (short)((u1 & 2047) * 3329 + 1024 >> 11);
					coefficients11[group11 + 2] = (short)((u2 & 2047) * 3329 + 1024 >> 11);
					coefficients11[group11 + 3] = (short)((u3 & 2047) * 3329 + 1024 >> 11);
					coefficients11[group11 + 4] = (short)((u4 & 2047) * 3329 + 1024 >> 11);
					coefficients11[group11 + 5] = (short)((u5 & 2047) * 3329 + 1024 >> 11);
					coefficients11[group11 + 6] = (short)((u6 & 2047) * 3329 + 1024 >> 11);
					coefficients11[group11 + 7] = (short)((u7 & 2047) * 3329 + 1024 >> 11);
				}
			}

			return;
		}

		throw new System.ArgumentException(StringTable.cgza(1246159901));
	}

	internal void ToBytes(byte[] output) {
		for (int i = 0; i < parameters.atqe(); i++) {
			// Each polynomial owns the 384-byte slice at i*384, so output needs at least
			// atqe()*384 bytes.
			Polynomials[i].enkn(output, i * 384);
		}
	}

	internal void FromBytes(byte[] input) {
		for (int i = 0; i < parameters.atqe(); i++) {
			Polynomials[i].enko(input, i * 384);
		}
	}

	private void NormalizeAll() {
		for (int i = 0; i < parameters.atqe(); i++) {
			Polynomials[i].enkq();
		}
	}
}
