/*
 * Holds a fixed palette of System.Drawing colors, each built once at type initialization by
 * Color.FromArgb from a packed 32-bit ARGB integer. The fields are static readonly rather than
 * const, because Color is a struct and cannot be a constant. Callers read each field by name.
 * Several fields hold the same value, so editing one leaves the others unchanged.
 */
using System.Drawing;

namespace ZenbeMex
{
	static class yFs
	{
		/// <summary>
		/// FromArgb(int) reads alpha from the top byte. Every argument in this class is negative,
		/// so every color has alpha of at least 128.
		/// </summary>
		public static readonly System.Drawing.Color d = System.Drawing.Color.FromArgb(-4934476);

		public static readonly System.Drawing.Color v = System.Drawing.Color.FromArgb(-6703919);

		/// <summary>
		/// c, N, Y, j, y, L and a all hold -16777216. A change meant for all of them must be made
		/// to each.
		/// </summary>
		public static readonly System.Drawing.Color c = System.Drawing.Color.FromArgb(-16777216);

		public static readonly System.Drawing.Color t = System.Drawing.Color.FromArgb(-5526613);

		/// <summary>
		/// n, m, s and A share -986896, and b and O share -6250336.
		/// </summary>
		public static readonly System.Drawing.Color n = System.Drawing.Color.FromArgb(-986896);

		/// <summary>
		/// B, e, V and f all use -1.
		/// </summary>
		public static readonly System.Drawing.Color B = System.Drawing.Color.FromArgb(-1);

		public static readonly System.Drawing.Color b = System.Drawing.Color.FromArgb(-6250336);

		public static readonly System.Drawing.Color m = System.Drawing.Color.FromArgb(-986896);

		public static readonly System.Drawing.Color O = System.Drawing.Color.FromArgb(-6250336);

		public static readonly System.Drawing.Color u = System.Drawing.Color.FromArgb(-9868951);

		public static readonly System.Drawing.Color g = System.Drawing.Color.FromArgb(-1842205);

		public static readonly System.Drawing.Color e = System.Drawing.Color.FromArgb(-1);

		public static readonly System.Drawing.Color N = System.Drawing.Color.FromArgb(-16777216);

		public static readonly System.Drawing.Color Y = System.Drawing.Color.FromArgb(-16777216);

		public static readonly System.Drawing.Color M = System.Drawing.Color.FromArgb(-4599318);

		public static readonly System.Drawing.Color T = System.Drawing.Color.FromArgb(-2628366);

		public static readonly System.Drawing.Color K = System.Drawing.Color.FromArgb(-9605779);

		public static readonly System.Drawing.Color I = System.Drawing.Color.FromArgb(-16746281);

		public static readonly System.Drawing.Color V = System.Drawing.Color.FromArgb(-1);

		public static readonly System.Drawing.Color U = System.Drawing.Color.FromArgb(-16750900);

		public static readonly System.Drawing.Color X = System.Drawing.Color.FromArgb(-722948);

		public static readonly System.Drawing.Color F = System.Drawing.Color.FromArgb(-4207141);

		public static readonly System.Drawing.Color j = System.Drawing.Color.FromArgb(-16777216);

		public static readonly System.Drawing.Color p = System.Drawing.Color.FromArgb(-31);

		public static readonly System.Drawing.Color y = System.Drawing.Color.FromArgb(-16777216);

		public static readonly System.Drawing.Color s = System.Drawing.Color.FromArgb(-986896);

		public static readonly System.Drawing.Color A = System.Drawing.Color.FromArgb(-986896);

		public static readonly System.Drawing.Color r = System.Drawing.Color.FromArgb(-16746281);

		public static readonly System.Drawing.Color L = System.Drawing.Color.FromArgb(-16777216);

		public static readonly System.Drawing.Color i = System.Drawing.Color.FromArgb(-3618616);

		public static readonly System.Drawing.Color f = System.Drawing.Color.FromArgb(-1);

		public static readonly System.Drawing.Color Q = System.Drawing.Color.FromArgb(-10197916);

		public static readonly System.Drawing.Color a = System.Drawing.Color.FromArgb(-16777216);
	}
}
