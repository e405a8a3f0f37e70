/// <summary>
/// Multiply forms the 24-word product of two 12-word values in one Karatsuba step. The low and high
/// 6-word halves are multiplied into zz at offsets 0 and 12. A middle term built from the product
/// of the half differences is combined at offset 6, by ypv when both differences gave the same
/// borrow and by ypr otherwise. The final carry is spread from word 18. Square follows the same
/// steps and always takes the ypv path.
/// </summary>
internal abstract class FieldInverter
{
	public static void Multiply(uint[] x, uint[] y, uint[] zz)
	{
		ArrayOps3.qji(x, y, zz);
		ArrayOps3.qjg(x, 6, y, 6, zz, 12);
		uint num = ArrayOps3.qjf(zz, 6, zz, 12);
		uint num2 = num + ArrayOps3.qjf(zz, 0, zz, 6, 0u);
		num += ArrayOps3.qjf(zz, 18, zz, 12, num2);
		uint[] array = ArrayOps3.qjf();
		uint[] array2 = ArrayOps3.qjf();
		bool flag = ArrayOps3.qjf(x, 6, x, 0, array, 0) == ArrayOps3.qjf(y, 6, y, 0, array2, 0);
		uint[] array3 = ArrayOps3.qjg();
		ArrayOps3.qji(array, array2, array3);
		num = (uint)((int)num + ((!flag) ? (int)ShiftOps.ypr(12, array3, 0, zz, 6) : ShiftOps.ypv(12, array3, 0, zz, 6)));
		ShiftOps.ypt(24, num, zz, 18);
	}

	public static void Square(uint[] x, uint[] zz)
	{
		ArrayOps3.qjh(x, zz);
		ArrayOps3.qjh(x, 6, zz, 12);
		uint num = ArrayOps3.qjf(zz, 6, zz, 12);
		uint num2 = num + ArrayOps3.qjf(zz, 0, zz, 6, 0u);
		num += ArrayOps3.qjf(zz, 18, zz, 12, num2);
		uint[] array = ArrayOps3.qjf();
		ArrayOps3.qjf(x, 6, x, 0, array, 0);
		uint[] array2 = ArrayOps3.qjg();
		ArrayOps3.qjh(array, array2);
		num = (uint)((int)num + ShiftOps.ypv(12, array2, 0, zz, 6));
		ShiftOps.ypt(24, num, zz, 18);
	}
}
