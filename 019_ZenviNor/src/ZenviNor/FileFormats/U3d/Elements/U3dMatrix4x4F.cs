/*
 * Wraps a Matrix42 value, moves its sixteen single-precision entries to and from the stream, and
 * renders it as text for the debugger. Read and Write hold the second index fixed while the first
 * index runs from 1 to 4. Their sequences must stay identical, or a matrix that is written and
 * read back comes out transposed.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

namespace ZenviNor.FileFormats.U3d.Elements
{
	[DebuggerDisplay("{ToString()}")]
	[ComVisible(false)]
	public struct U3dMatrix4x4F
	{
		public Matrix42 Matrix;
        public override string ToString()
        {
            // Builds four groups, each formatted with the same resource format string from the
            // four values sharing a first index. The groups are separated by tabs and enclosed in
            // parentheses.
            StringBuilder stb = new StringBuilder();
            string text = ResourceStrings2.GetString(-923304387);
            stb.Append('(');
            stb.AppendFormat(text, new object[4]
            {
            Matrix.M11,
            Matrix.M12,
            Matrix.M13,
            Matrix.M14
            });
            stb.Append('\t');
            stb.AppendFormat(text, new object[4]
            {
            Matrix.M21,
            Matrix.M22,
            Matrix.M23,
            Matrix.M24
            });
            stb.Append('\t');
            stb.AppendFormat(text, new object[4]
            {
            Matrix.M31,
            Matrix.M32,
            Matrix.M33,
            Matrix.M34
            });
            stb.Append('\t');
            stb.AppendFormat(text, new object[4]
            {
            Matrix.M41,
            Matrix.M42,
            Matrix.M43,
            Matrix.M44
            });
            stb.Append(')');
            return stb.ToString();
        }
        /// <summary>
        /// Stream order is M11, M21, M31, M41, then M12 to M42, and so on. This differs from the
        /// grouping that ToString shows.
        /// </summary>
        internal void Read(ArithmeticBitReader reader)
        {
            reader.ReadSingle(out Matrix.M11);
            reader.ReadSingle(out Matrix.M21);
            reader.ReadSingle(out Matrix.M31);
            reader.ReadSingle(out Matrix.M41);
            reader.ReadSingle(out Matrix.M12);
            reader.ReadSingle(out Matrix.M22);
            reader.ReadSingle(out Matrix.M32);
            reader.ReadSingle(out Matrix.M42);
            reader.ReadSingle(out Matrix.M13);
            reader.ReadSingle(out Matrix.M23);
            reader.ReadSingle(out Matrix.M33);
            reader.ReadSingle(out Matrix.M43);
            reader.ReadSingle(out Matrix.M14);
            reader.ReadSingle(out Matrix.M24);
            reader.ReadSingle(out Matrix.M34);
            reader.ReadSingle(out Matrix.M44);
        }
        /// <summary>
        /// Uses exactly the order of Read, entry for entry.
        /// </summary>
        internal void Write(RangeEncoder writer)
        {
            writer.WriteSingle(Matrix.M11);
            writer.WriteSingle(Matrix.M21);
            writer.WriteSingle(Matrix.M31);
            writer.WriteSingle(Matrix.M41);
            writer.WriteSingle(Matrix.M12);
            writer.WriteSingle(Matrix.M22);
            writer.WriteSingle(Matrix.M32);
            writer.WriteSingle(Matrix.M42);
            writer.WriteSingle(Matrix.M13);
            writer.WriteSingle(Matrix.M23);
            writer.WriteSingle(Matrix.M33);
            writer.WriteSingle(Matrix.M43);
            writer.WriteSingle(Matrix.M14);
            writer.WriteSingle(Matrix.M24);
            writer.WriteSingle(Matrix.M34);
            writer.WriteSingle(Matrix.M44);
        }
    }
}
