/*
 * Draws one outline shape whose geometry is computed from five adjustment values. The constructor
 * may replace the canvas transform with a flip chosen by ShapeSettings.ShapeKind. Draw reads the
 * adjustments or falls back to built-in defaults and mirrors two of them. It passes them, with a
 * fixed formula list, connectors, snapshots and one path description, to ShapeGeometry.
 * ShapeGeometry.BuildPaths turns all of that into GraphicsPath objects sized to the shape's box at
 * currentX, currentY. Draw then fills and strokes each path under its own transform, calls
 * DrawContent, and restores the canvas state it saved.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Sealed leaf of ShapeBase3 that adds only a kind-dependent flip at construction and a Draw
/// override; it uses the inherited ShapeSettings, GraphicsCanvas, currentX, currentY and
/// DrawContent.
/// </summary>
internal sealed class AstroLayer : ShapeBase3
{
	/// <summary>
	/// The base constructor runs before the switch, which then reads the inherited ShapeSettings
	/// and changes the inherited GraphicsCanvas.
	/// </summary>
	internal AstroLayer(Canvas canvas, float x, float y, Shape2 shape)
		: base(canvas, x, y, shape)
	{
		// Only kinds 2, 3 and 4 touch the transform; any other kind leaves the canvas transform as
		// it was. Each case builds its matrix from the render bounds' Width and Height only,
		// ignoring their X and Y, so the flip maps the box from (0,0) to (Width,Height) onto
		// itself.
		switch (ShapeSettings.ShapeKind)
		{
		// Kind 2 mirrors vertically: the matrix gives x' = x and y' = Height - y.
		case 2:
		{
			RectangleF bounds = ShapeSettings.GetRenderBounds();
			// With Height 100, y = 0 maps to 100 and y = 100 maps to 0, while x is unchanged.
			Matrix matrix3 = new Matrix(1f, 0f, 0f, -1f, 0f, bounds.Height);
			// Resetting first makes the flip replace the existing transform instead of composing
			// with it; composed with an earlier identical flip, the two would cancel out.
			GraphicsCanvas.ResetTransform();
			GraphicsCanvas.MultiplyTransform(matrix3);
			// The matrix is disposed straight after the multiply; this class keeps no reference to
			// it.
			matrix3.Dispose();
			break;
		}
		// Kind 3 negates both axes and shifts by the full size, x' = Width - x and y' = Height -
		// y, which is a half turn about the box centre.
		case 3:
		{
			RectangleF bounds = ShapeSettings.GetRenderBounds();
			// With a 200 by 100 box, the corner (0,0) lands on (200,100) and the centre (100,50)
			// stays put.
			Matrix matrix2 = new Matrix(-1f, 0f, 0f, -1f, bounds.Width, bounds.Height);
			GraphicsCanvas.ResetTransform();
			GraphicsCanvas.MultiplyTransform(matrix2);
			matrix2.Dispose();
			break;
		}
		// Kind 4 mirrors horizontally: x' = Width - x, with y unchanged.
		case 4:
		{
			RectangleF bounds = ShapeSettings.GetRenderBounds();
			// With Width 200, x = 50 maps to 150 and x = 200 maps to 0.
			Matrix matrix = new Matrix(-1f, 0f, 0f, 1f, bounds.Width, 0f);
			GraphicsCanvas.ResetTransform();
			GraphicsCanvas.MultiplyTransform(matrix);
			matrix.Dispose();
			break;
		}
		}
	}

	/// <summary>
	/// Builds the geometry anew on every call, so changed adjustments show on the next Draw;
	/// nothing from an earlier call is reused.
	/// </summary>
	internal override void Draw()
	{
		// These five values feed the geometry's five constants in this order. Their zero starting
		// values are always overwritten by one of the branches below.
		long num = 0L;
		long num2 = 0L;
		long num3 = 0L;
		long num4 = 0L;
		long num5 = 0L;
		// A missing adjustment list and a short one end in the same default set. The defaults
		// therefore appear twice and must be kept in step if they change.
		if (ShapeSettings.GetAdjustments() != null)
		{
			// All five values are read only when the list holds more than four entries. With four
			// or fewer, even the values that are present are ignored and every default is used.
			// Entries past the fifth are never read.
			if (ShapeSettings.GetAdjustments().Values.Count > 4)
			{
				// Convert.ToInt64 rounds a floating-point value to the nearest integer, with
				// halves going to the even neighbour. It throws on a value it cannot convert or
				// one outside the long range. The list is fetched again for each read.
				num = Convert.ToInt64(ShapeSettings.GetAdjustments().Values[0]);
				num2 = Convert.ToInt64(ShapeSettings.GetAdjustments().Values[1]);
				num3 = Convert.ToInt64(ShapeSettings.GetAdjustments().Values[2]);
				num4 = Convert.ToInt64(ShapeSettings.GetAdjustments().Values[3]);
				num5 = Convert.ToInt64(ShapeSettings.GetAdjustments().Values[4]);
			}
			else
			{
				// Defaults used when the list has four or fewer entries.
				num = 12500L;
				num2 = 1142319L;
				num3 = 20457681L;
				num4 = 10800000L;
				num5 = 12500L;
			}
		}
		else
		{
			// The same defaults as the short-list branch, used when there is no adjustment list at
			// all.
			num = 12500L;
			num2 = 1142319L;
			num3 = 20457681L;
			num4 = 10800000L;
			num5 = 12500L;
		}
		// The third and fourth values are mirrored against 21600000 before they reach the
		// geometry. With the defaults, 20457681 becomes 1142319, which equals the second default.
		// An input above 21600000 becomes negative here; nothing in this method clamps it.
		num3 = 21600000 - num3;
		// The default 10800000 stays 10800000 because it is exactly half of 21600000; an input of
		// 5400000 becomes 16200000, and 0 becomes 21600000.
		num4 = 21600000 - num4;
		// Builds the whole shape description in one expression. It holds five ConstantEntry values
		// carrying num through num5 under pooled names, and a formula list where each Instruction
		// pairs a pooled name with an ElementKind operation and three operands. Those operands mix
		// small literals such as 2, 100000 and 21600000 with large-magnitude values reused across
		// the listing. Four Connector entries, four SessionSnapshot entries, one path and two
		// ConnectionSite values follow. Only the last four instructions pass true as their final
		// flag. The path's eight commands (MoveTo, ArcTo, four LineTo, ArcTo, Close) take 18
		// values, which fits two per MoveTo or LineTo and four per ArcTo.
		ShapeGeometry geometry = new ShapeGeometry(new ConstantEntry[5]
		{
			new ConstantEntry(StringPool.Lookup(-187703640), num),
			new ConstantEntry(StringPool.Lookup(-187703674), num2),
			new ConstantEntry(StringPool.Lookup(-188087390), num3),
			new ConstantEntry(StringPool.Lookup(-188087369), num4),
			new ConstantEntry(StringPool.Lookup(-188087368), num5)
		}, new Instruction[]
		{
			new Instruction(StringPool.Lookup(-188058008), ElementKind.Pin, 0L, 27273042316905L, 25000L, false),
			new Instruction(StringPool.Lookup(-188057997), ElementKind.MultiplyDivide, -27273042329612L, 2L, 1L, false),
			new Instruction(StringPool.Lookup(-188058047), ElementKind.Pin, 0L, 27273042316901L, -27273042329613L, false),
			new Instruction(StringPool.Lookup(-188058040), ElementKind.Pin, 1L, 27273042316903L, 21599999L, false),
			new Instruction(StringPool.Lookup(-187996187), ElementKind.Pin, 0L, 27273042316904L, 21599999L, false),
			new Instruction(StringPool.Lookup(-187821328), ElementKind.MultiplyDivide, -27273042329604L, -27273042329614L, 100000L, false),
			new Instruction(StringPool.Lookup(-188058020), ElementKind.MultiplyDivide, -27273042329604L, -27273042329612L, 100000L, false),
			new Instruction(StringPool.Lookup(-188058074), ElementKind.MultiplyDivide, -27273042329617L, 1L, 2L, false),
			new Instruction(StringPool.Lookup(-188058072), ElementKind.AddSubtract, -27273042329804L, -27273042329619L, -27273042329618L, false),
			new Instruction(StringPool.Lookup(-188058062), ElementKind.AddSubtract, -27273042329805L, -27273042329619L, -27273042329618L, false),
			new Instruction(StringPool.Lookup(-188058108), ElementKind.AddSubtract, -27273042329620L, 0L, -27273042329617L, false),
			new Instruction(StringPool.Lookup(-188058098), ElementKind.AddSubtract, -27273042329621L, 0L, -27273042329617L, false),
			new Instruction(StringPool.Lookup(-188058096), ElementKind.AddSubtract, -27273042329622L, -27273042329619L, 0L, false),
			new Instruction(StringPool.Lookup(-188058086), ElementKind.AddSubtract, -27273042329623L, -27273042329619L, 0L, false),
			new Instruction(StringPool.Lookup(-188057876), ElementKind.Sine, -27273042329624L, -27273042329615L, 0L, false),
			new Instruction(StringPool.Lookup(-188057866), ElementKind.Cosine, -27273042329625L, -27273042329615L, 0L, false),
			new Instruction(StringPool.Lookup(-188057864), ElementKind.CosArcTan, -27273042329624L, -27273042329627L, -27273042329626L, false),
			new Instruction(StringPool.Lookup(-188057918), ElementKind.SinArcTan, -27273042329625L, -27273042329627L, -27273042329626L, false),
			new Instruction(StringPool.Lookup(-188057900), ElementKind.AddSubtract, -27273042329606L, -27273042329628L, 0L, false),
			new Instruction(StringPool.Lookup(-188057889), ElementKind.AddSubtract, -27273042329607L, -27273042329629L, 0L, false),
			new Instruction(StringPool.Lookup(-188057946), ElementKind.Minimum, -27273042329622L, -27273042329623L, 0L, false),
			new Instruction(StringPool.Lookup(-188057943), ElementKind.MultiplyDivide, -27273042329628L, -27273042329628L, 1L, false),
			new Instruction(StringPool.Lookup(-188057936), ElementKind.MultiplyDivide, -27273042329629L, -27273042329629L, 1L, false),
			new Instruction(StringPool.Lookup(-188057925), ElementKind.MultiplyDivide, -27273042329632L, -27273042329632L, 1L, false),
			new Instruction(StringPool.Lookup(-188057982), ElementKind.AddSubtract, -27273042329633L, 0L, -27273042329635L, false),
			new Instruction(StringPool.Lookup(-188057963), ElementKind.AddSubtract, -27273042329634L, 0L, -27273042329635L, false),
			new Instruction(StringPool.Lookup(-188057956), ElementKind.MultiplyDivide, -27273042329636L, -27273042329637L, -27273042329633L, false),
			new Instruction(StringPool.Lookup(-188069529), ElementKind.MultiplyDivide, -27273042329638L, 1L, -27273042329634L, false),
			new Instruction(StringPool.Lookup(-188069522), ElementKind.AddSubtract, 1L, 0L, -27273042329639L, false),
			new Instruction(StringPool.Lookup(-188069519), ElementKind.SquareRoot, -27273042329640L, 0L, 0L, false),
			new Instruction(StringPool.Lookup(-188069512), ElementKind.MultiplyDivide, -27273042329636L, 1L, -27273042329628L, false),
			new Instruction(StringPool.Lookup(-188069566), ElementKind.MultiplyDivide, -27273042329642L, 1L, -27273042329629L, false),
			new Instruction(StringPool.Lookup(-188069548), ElementKind.AddDivide, 1L, -27273042329641L, -27273042329643L, false),
			new Instruction(StringPool.Lookup(-188069538), ElementKind.ArcTan, 1L, -27273042329644L, 0L, false),
			new Instruction(StringPool.Lookup(-188069600), ElementKind.AddSubtract, -27273042329645L, 21600000L, 0L, false),
			new Instruction(StringPool.Lookup(-188069590), ElementKind.IfElse, -27273042329645L, -27273042329645L, -27273042329646L, false),
			new Instruction(StringPool.Lookup(-188069572), ElementKind.AddSubtract, -27273042329647L, 0L, -27273042329615L, false),
			new Instruction(StringPool.Lookup(-188069626), ElementKind.AddSubtract, -27273042329648L, 21600000L, 0L, false),
			new Instruction(StringPool.Lookup(-188069624), ElementKind.IfElse, -27273042329648L, -27273042329648L, -27273042329649L, false),
			new Instruction(StringPool.Lookup(-188069614), ElementKind.AddSubtract, -27273042329650L, 0L, -27273042329806L, false),
			new Instruction(StringPool.Lookup(-188069404), ElementKind.AddSubtract, -27273042329650L, 0L, 21600000L, false),
			new Instruction(StringPool.Lookup(-188069394), ElementKind.IfElse, -27273042329651L, -27273042329652L, -27273042329650L, false),
			new Instruction(StringPool.Lookup(-188069392), ElementKind.Absolute, -27273042329653L, 0L, 0L, false),
			new Instruction(StringPool.Lookup(-188069433), ElementKind.Pin, 0L, 27273042316902L, -27273042329654L, false),
			new Instruction(StringPool.Lookup(-188069432), ElementKind.AddSubtract, -27273042329615L, -27273042329655L, 0L, false),
			new Instruction(StringPool.Lookup(-188069412), ElementKind.Sine, -27273042329624L, -27273042329656L, 0L, false),
			new Instruction(StringPool.Lookup(-188069466), ElementKind.Cosine, -27273042329625L, -27273042329656L, 0L, false),
			new Instruction(StringPool.Lookup(-188069464), ElementKind.CosArcTan, -27273042329624L, -27273042329658L, -27273042329657L, false),
			new Instruction(StringPool.Lookup(-188069454), ElementKind.SinArcTan, -27273042329625L, -27273042329658L, -27273042329657L, false),
			new Instruction(StringPool.Lookup(-188069500), ElementKind.AddSubtract, -27273042329606L, -27273042329659L, 0L, false),
			new Instruction(StringPool.Lookup(-188069489), ElementKind.AddSubtract, -27273042329607L, -27273042329660L, 0L, false),
			new Instruction(StringPool.Lookup(-188069482), ElementKind.Sine, -27273042329620L, -27273042329616L, 0L, false),
			new Instruction(StringPool.Lookup(-188069480), ElementKind.Cosine, -27273042329621L, -27273042329616L, 0L, false),
			new Instruction(StringPool.Lookup(-188069790), ElementKind.CosArcTan, -27273042329620L, -27273042329664L, -27273042329663L, false),
			new Instruction(StringPool.Lookup(-188069772), ElementKind.SinArcTan, -27273042329621L, -27273042329664L, -27273042329663L, false),
			new Instruction(StringPool.Lookup(-188069762), ElementKind.AddSubtract, -27273042329606L, -27273042329665L, 0L, false),
			new Instruction(StringPool.Lookup(-188069823), ElementKind.AddSubtract, -27273042329607L, -27273042329666L, 0L, false),
			new Instruction(StringPool.Lookup(-188069816), ElementKind.Cosine, -27273042329618L, -27273042329656L, 0L, false),
			new Instruction(StringPool.Lookup(-188069806), ElementKind.Sine, -27273042329618L, -27273042329656L, 0L, false),
			new Instruction(StringPool.Lookup(-188069852), ElementKind.AddSubtract, -27273042329630L, -27273042329669L, 0L, false),
			new Instruction(StringPool.Lookup(-188069841), ElementKind.AddSubtract, -27273042329631L, -27273042329670L, 0L, false),
			new Instruction(StringPool.Lookup(-188069834), ElementKind.Cosine, -27273042329618L, -27273042329656L, 0L, false),
			new Instruction(StringPool.Lookup(-188069832), ElementKind.Sine, -27273042329618L, -27273042329656L, 0L, false),
			new Instruction(StringPool.Lookup(-188069886), ElementKind.AddSubtract, -27273042329630L, 0L, -27273042329673L, false),
			new Instruction(StringPool.Lookup(-188069867), ElementKind.AddSubtract, -27273042329631L, 0L, -27273042329674L, false),
			new Instruction(StringPool.Lookup(-188069860), ElementKind.AddSubtract, -27273042329675L, 0L, -27273042329606L, false),
			new Instruction(StringPool.Lookup(-188069658), ElementKind.AddSubtract, -27273042329676L, 0L, -27273042329607L, false),
			new Instruction(StringPool.Lookup(-188069656), ElementKind.AddSubtract, -27273042329671L, 0L, -27273042329606L, false),
			new Instruction(StringPool.Lookup(-188069646), ElementKind.AddSubtract, -27273042329672L, 0L, -27273042329607L, false),
			new Instruction(StringPool.Lookup(-188069692), ElementKind.Minimum, -27273042329620L, -27273042329621L, 0L, false),
			new Instruction(StringPool.Lookup(-188069681), ElementKind.MultiplyDivide, -27273042329677L, -27273042329681L, -27273042329620L, false),
			new Instruction(StringPool.Lookup(-188069679), ElementKind.MultiplyDivide, -27273042329678L, -27273042329681L, -27273042329621L, false),
			new Instruction(StringPool.Lookup(-188069669), ElementKind.MultiplyDivide, -27273042329679L, -27273042329681L, -27273042329620L, false),
			new Instruction(StringPool.Lookup(-188069715), ElementKind.MultiplyDivide, -27273042329680L, -27273042329681L, -27273042329621L, false),
			new Instruction(StringPool.Lookup(-188069705), ElementKind.AddSubtract, -27273042329684L, 0L, -27273042329682L, false),
			new Instruction(StringPool.Lookup(-188069703), ElementKind.AddSubtract, -27273042329685L, 0L, -27273042329683L, false),
			new Instruction(StringPool.Lookup(-188069757), ElementKind.Modulus, -27273042329686L, -27273042329687L, 0L, false),
			new Instruction(StringPool.Lookup(-188069750), ElementKind.MultiplyDivide, -27273042329682L, -27273042329685L, 1L, false),
			new Instruction(StringPool.Lookup(-188069731), ElementKind.MultiplyDivide, -27273042329684L, -27273042329683L, 1L, false),
			new Instruction(StringPool.Lookup(-187820980), ElementKind.AddSubtract, -27273042329689L, 0L, -27273042329690L, false),
			new Instruction(StringPool.Lookup(-188069020), ElementKind.MultiplyDivide, -27273042329681L, -27273042329681L, 1L, false),
			new Instruction(StringPool.Lookup(-188069009), ElementKind.MultiplyDivide, -27273042329688L, -27273042329688L, 1L, false),
			new Instruction(StringPool.Lookup(-188069002), ElementKind.MultiplyDivide, -27273042329692L, -27273042329693L, 1L, false),
			new Instruction(StringPool.Lookup(-188068999), ElementKind.MultiplyDivide, -27273042329691L, -27273042329691L, 1L, false),
			new Instruction(StringPool.Lookup(-188069056), ElementKind.AddSubtract, -27273042329694L, 0L, -27273042329695L, false),
			new Instruction(StringPool.Lookup(-188069045), ElementKind.Maximum, -27273042329696L, 0L, 0L, false),
			new Instruction(StringPool.Lookup(-188069038), ElementKind.SquareRoot, -27273042329697L, 0L, 0L, false),
			new Instruction(StringPool.Lookup(-188069082), ElementKind.MultiplyDivide, -27273042329687L, -1L, 1L, false),
			new Instruction(StringPool.Lookup(-188069077), ElementKind.IfElse, -27273042329699L, -1L, 1L, false),
			new Instruction(StringPool.Lookup(-188069060), ElementKind.MultiplyDivide, -27273042329700L, -27273042329686L, 1L, false),
			new Instruction(StringPool.Lookup(-188069113), ElementKind.MultiplyDivide, -27273042329701L, -27273042329698L, 1L, false),
			new Instruction(StringPool.Lookup(-188069111), ElementKind.MultiplyDivide, -27273042329691L, -27273042329687L, 1L, false),
			new Instruction(StringPool.Lookup(-188069101), ElementKind.AddDivide, -27273042329703L, -27273042329702L, -27273042329693L, false),
			new Instruction(StringPool.Lookup(-188068892), ElementKind.AddSubtract, -27273042329703L, 0L, -27273042329702L, false),
			new Instruction(StringPool.Lookup(-188068882), ElementKind.MultiplyDivide, -27273042329705L, 1L, -27273042329693L, false),
			new Instruction(StringPool.Lookup(-188068877), ElementKind.Absolute, -27273042329687L, 0L, 0L, false),
			new Instruction(StringPool.Lookup(-188068924), ElementKind.MultiplyDivide, -27273042329707L, -27273042329698L, 1L, false),
			new Instruction(StringPool.Lookup(-188068914), ElementKind.MultiplyDivide, -27273042329691L, -27273042329686L, -1L, false),
			new Instruction(StringPool.Lookup(-188068912), ElementKind.AddDivide, -27273042329709L, -27273042329708L, -27273042329693L, false),
			new Instruction(StringPool.Lookup(-188068955), ElementKind.AddSubtract, -27273042329709L, 0L, -27273042329708L, false),
			new Instruction(StringPool.Lookup(-188068945), ElementKind.MultiplyDivide, -27273042329711L, 1L, -27273042329693L, false),
			new Instruction(StringPool.Lookup(-188068944), ElementKind.AddSubtract, -27273042329684L, 0L, -27273042329704L, false),
			new Instruction(StringPool.Lookup(-188068934), ElementKind.AddSubtract, -27273042329684L, 0L, -27273042329706L, false),
			new Instruction(StringPool.Lookup(-188068980), ElementKind.AddSubtract, -27273042329685L, 0L, -27273042329710L, false),
			new Instruction(StringPool.Lookup(-188068970), ElementKind.AddSubtract, -27273042329685L, 0L, -27273042329712L, false),
			new Instruction(StringPool.Lookup(-188068968), ElementKind.Modulus, -27273042329713L, -27273042329715L, 0L, false),
			new Instruction(StringPool.Lookup(-188069278), ElementKind.Modulus, -27273042329714L, -27273042329716L, 0L, false),
			new Instruction(StringPool.Lookup(-188069260), ElementKind.AddSubtract, -27273042329718L, 0L, -27273042329717L, false),
			new Instruction(StringPool.Lookup(-188069250), ElementKind.IfElse, -27273042329719L, -27273042329704L, -27273042329706L, false),
			new Instruction(StringPool.Lookup(-188069312), ElementKind.IfElse, -27273042329719L, -27273042329710L, -27273042329712L, false),
			new Instruction(StringPool.Lookup(-188069302), ElementKind.MultiplyDivide, -27273042329720L, -27273042329620L, -27273042329681L, false),
			new Instruction(StringPool.Lookup(-188069281), ElementKind.MultiplyDivide, -27273042329721L, -27273042329621L, -27273042329681L, false),
			new Instruction(StringPool.Lookup(-188069344), ElementKind.AddSubtract, -27273042329606L, -27273042329722L, 0L, false),
			new Instruction(StringPool.Lookup(-188069333), ElementKind.AddSubtract, -27273042329607L, -27273042329723L, 0L, false),
			new Instruction(StringPool.Lookup(-188069326), ElementKind.MultiplyDivide, -27273042329677L, -27273042329632L, -27273042329622L, false),
			new Instruction(StringPool.Lookup(-188069372), ElementKind.MultiplyDivide, -27273042329678L, -27273042329632L, -27273042329623L, false),
			new Instruction(StringPool.Lookup(-188069362), ElementKind.MultiplyDivide, -27273042329679L, -27273042329632L, -27273042329622L, false),
			new Instruction(StringPool.Lookup(-188069360), ElementKind.MultiplyDivide, -27273042329680L, -27273042329632L, -27273042329623L, false),
			new Instruction(StringPool.Lookup(-188069350), ElementKind.AddSubtract, -27273042329728L, 0L, -27273042329726L, false),
			new Instruction(StringPool.Lookup(-188069140), ElementKind.AddSubtract, -27273042329729L, 0L, -27273042329727L, false),
			new Instruction(StringPool.Lookup(-188069130), ElementKind.Modulus, -27273042329730L, -27273042329731L, 0L, false),
			new Instruction(StringPool.Lookup(-188069127), ElementKind.MultiplyDivide, -27273042329726L, -27273042329729L, 1L, false),
			new Instruction(StringPool.Lookup(-188069184), ElementKind.MultiplyDivide, -27273042329728L, -27273042329727L, 1L, false),
			new Instruction(StringPool.Lookup(-188069173), ElementKind.AddSubtract, -27273042329733L, 0L, -27273042329734L, false),
			new Instruction(StringPool.Lookup(-188069166), ElementKind.MultiplyDivide, -27273042329632L, -27273042329632L, 1L, false),
			new Instruction(StringPool.Lookup(-188069211), ElementKind.MultiplyDivide, -27273042329732L, -27273042329732L, 1L, false),
			new Instruction(StringPool.Lookup(-188069204), ElementKind.MultiplyDivide, -27273042329736L, -27273042329737L, 1L, false),
			new Instruction(StringPool.Lookup(-188069193), ElementKind.MultiplyDivide, -27273042329735L, -27273042329735L, 1L, false),
			new Instruction(StringPool.Lookup(-188069186), ElementKind.AddSubtract, -27273042329738L, 0L, -27273042329739L, false),
			new Instruction(StringPool.Lookup(-188069247), ElementKind.Maximum, -27273042329740L, 0L, 0L, false),
			new Instruction(StringPool.Lookup(-188069240), ElementKind.SquareRoot, -27273042329741L, 0L, 0L, false),
			new Instruction(StringPool.Lookup(-188069220), ElementKind.MultiplyDivide, -27273042329700L, -27273042329730L, 1L, false),
			new Instruction(StringPool.Lookup(-188068505), ElementKind.MultiplyDivide, -27273042329743L, -27273042329742L, 1L, false),
			new Instruction(StringPool.Lookup(-188068503), ElementKind.MultiplyDivide, -27273042329735L, -27273042329731L, 1L, false),
			new Instruction(StringPool.Lookup(-188068493), ElementKind.AddDivide, -27273042329745L, -27273042329744L, -27273042329737L, false),
			new Instruction(StringPool.Lookup(-188068540), ElementKind.AddSubtract, -27273042329745L, 0L, -27273042329744L, false),
			new Instruction(StringPool.Lookup(-188068530), ElementKind.MultiplyDivide, -27273042329747L, 1L, -27273042329737L, false),
			new Instruction(StringPool.Lookup(-188068525), ElementKind.Absolute, -27273042329731L, 0L, 0L, false),
			new Instruction(StringPool.Lookup(-188068572), ElementKind.MultiplyDivide, -27273042329749L, -27273042329742L, 1L, false),
			new Instruction(StringPool.Lookup(-188068562), ElementKind.MultiplyDivide, -27273042329735L, -27273042329730L, -1L, false),
			new Instruction(StringPool.Lookup(-188068560), ElementKind.AddDivide, -27273042329751L, -27273042329750L, -27273042329737L, false),
			new Instruction(StringPool.Lookup(-188068603), ElementKind.AddSubtract, -27273042329751L, 0L, -27273042329750L, false),
			new Instruction(StringPool.Lookup(-188068593), ElementKind.MultiplyDivide, -27273042329753L, 1L, -27273042329737L, false),
			new Instruction(StringPool.Lookup(-188068592), ElementKind.AddSubtract, -27273042329726L, 0L, -27273042329746L, false),
			new Instruction(StringPool.Lookup(-188068582), ElementKind.AddSubtract, -27273042329726L, 0L, -27273042329748L, false),
			new Instruction(StringPool.Lookup(-188068372), ElementKind.AddSubtract, -27273042329727L, 0L, -27273042329752L, false),
			new Instruction(StringPool.Lookup(-188068362), ElementKind.AddSubtract, -27273042329727L, 0L, -27273042329754L, false),
			new Instruction(StringPool.Lookup(-188068360), ElementKind.Modulus, -27273042329755L, -27273042329757L, 0L, false),
			new Instruction(StringPool.Lookup(-188068414), ElementKind.Modulus, -27273042329756L, -27273042329758L, 0L, false),
			new Instruction(StringPool.Lookup(-188068396), ElementKind.AddSubtract, -27273042329760L, 0L, -27273042329759L, false),
			new Instruction(StringPool.Lookup(-188068386), ElementKind.IfElse, -27273042329761L, -27273042329746L, -27273042329748L, false),
			new Instruction(StringPool.Lookup(-188068448), ElementKind.IfElse, -27273042329761L, -27273042329752L, -27273042329754L, false),
			new Instruction(StringPool.Lookup(-188068438), ElementKind.MultiplyDivide, -27273042329762L, -27273042329622L, -27273042329632L, false),
			new Instruction(StringPool.Lookup(-188068417), ElementKind.MultiplyDivide, -27273042329763L, -27273042329623L, -27273042329632L, false),
			new Instruction(StringPool.Lookup(-188068480), ElementKind.AddSubtract, -27273042329606L, -27273042329764L, 0L, false),
			new Instruction(StringPool.Lookup(-188068469), ElementKind.AddSubtract, -27273042329607L, -27273042329765L, 0L, false),
			new Instruction(StringPool.Lookup(-188068462), ElementKind.ArcTan, -27273042329764L, -27273042329765L, 0L, false),
			new Instruction(StringPool.Lookup(-188068761), ElementKind.AddSubtract, -27273042329768L, 21600000L, 0L, false),
			new Instruction(StringPool.Lookup(-188068760), ElementKind.IfElse, -27273042329768L, -27273042329768L, -27273042329769L, false),
			new Instruction(StringPool.Lookup(-188068737), ElementKind.AddSubtract, -27273042329616L, 0L, -27273042329770L, false),
			new Instruction(StringPool.Lookup(-188068800), ElementKind.AddSubtract, -27273042329771L, 0L, 21600000L, false),
			new Instruction(StringPool.Lookup(-188068779), ElementKind.IfElse, -27273042329771L, -27273042329772L, -27273042329771L, false),
			new Instruction(StringPool.Lookup(-188068776), ElementKind.AddSubtract, -27273042329724L, 0L, -27273042329766L, false),
			new Instruction(StringPool.Lookup(-188068829), ElementKind.AddSubtract, -27273042329725L, 0L, -27273042329767L, false),
			new Instruction(StringPool.Lookup(-188068822), ElementKind.Modulus, -27273042329774L, -27273042329775L, 0L, false),
			new Instruction(StringPool.Lookup(-188068803), ElementKind.MultiplyDivide, -27273042329776L, 1L, 2L, false),
			new Instruction(StringPool.Lookup(-188068860), ElementKind.AddSubtract, -27273042329777L, 0L, -27273042329618L, false),
			new Instruction(StringPool.Lookup(-188068849), ElementKind.IfElse, -27273042329778L, -27273042329724L, -27273042329671L, false),
			new Instruction(StringPool.Lookup(-188068847), ElementKind.IfElse, -27273042329778L, -27273042329725L, -27273042329672L, false),
			new Instruction(StringPool.Lookup(-188068837), ElementKind.IfElse, -27273042329778L, -27273042329766L, -27273042329675L, false),
			new Instruction(StringPool.Lookup(-188068627), ElementKind.IfElse, -27273042329778L, -27273042329767L, -27273042329676L, false),
			new Instruction(StringPool.Lookup(-188068617), ElementKind.ArcTan, -27273042329722L, -27273042329723L, 0L, false),
			new Instruction(StringPool.Lookup(-188068615), ElementKind.AddSubtract, -27273042329783L, 21600000L, 0L, false),
			new Instruction(StringPool.Lookup(-188068669), ElementKind.IfElse, -27273042329783L, -27273042329783L, -27273042329784L, false),
			new Instruction(StringPool.Lookup(-188068651), ElementKind.AddSubtract, -27273042329785L, 0L, -27273042329616L, false),
			new Instruction(StringPool.Lookup(-188068641), ElementKind.AddSubtract, -27273042329786L, 21600000L, 0L, false),
			new Instruction(StringPool.Lookup(-187996183), ElementKind.IfElse, -27273042329786L, -27273042329786L, -27273042329787L, false),
			new Instruction(StringPool.Lookup(-188068703), ElementKind.Sine, -27273042329624L, -27273042329616L, 0L, false),
			new Instruction(StringPool.Lookup(-188068693), ElementKind.Cosine, -27273042329625L, -27273042329616L, 0L, false),
			new Instruction(StringPool.Lookup(-188068675), ElementKind.CosArcTan, -27273042329624L, -27273042329790L, -27273042329789L, false),
			new Instruction(StringPool.Lookup(-188068736), ElementKind.SinArcTan, -27273042329625L, -27273042329790L, -27273042329789L, false),
			new Instruction(StringPool.Lookup(-188068713), ElementKind.AddSubtract, -27273042329606L, -27273042329730L, 0L, false),
			new Instruction(StringPool.Lookup(-188068706), ElementKind.AddSubtract, -27273042329607L, -27273042329731L, 0L, false),
			new Instruction(StringPool.Lookup(-188067999), ElementKind.AddSubtract, -27273042329616L, 0L, -27273042329807L, false),
			new Instruction(StringPool.Lookup(-188067992), ElementKind.AddSubtract, -27273042329656L, -27273042329807L, 0L, false),
			new Instruction(StringPool.Lookup(-188067981), ElementKind.AddSubtract, -27273042329656L, -27273042329806L, 0L, false),
			new Instruction(StringPool.Lookup(-188012126), ElementKind.Cosine, -27273042329620L, 2700000L, 0L, false),
			new Instruction(StringPool.Lookup(-188067974), ElementKind.Sine, -27273042329621L, 2700000L, 0L, false),
			new Instruction(StringPool.Lookup(-188068020), ElementKind.AddSubtract, -27273042329606L, 0L, -27273042329798L, false),
			new Instruction(StringPool.Lookup(-188068009), ElementKind.AddSubtract, -27273042329606L, -27273042329798L, 0L, false),
			new Instruction(StringPool.Lookup(-187821722), ElementKind.AddSubtract, -27273042329607L, 0L, -27273042329799L, false),
			new Instruction(StringPool.Lookup(-188068002), ElementKind.AddSubtract, -27273042329607L, -27273042329799L, 0L, false),
			new Instruction(StringPool.Lookup(-188068063), ElementKind.MultiplyDivide, -27273042329602L, 1L, 2L, true),
			new Instruction(StringPool.Lookup(-188068053), ElementKind.MultiplyDivide, -27273042329603L, 1L, 2L, true),
			new Instruction(StringPool.Lookup(-188068035), ElementKind.MultiplyDivide, -27273042329601L, 1L, 2L, true),
			new Instruction(StringPool.Lookup(-188068089), ElementKind.MultiplyDivide, -27273042329601L, 1L, 4L, true)
		}, new Connector[4]
		{
			new Connector(-27273042329793L, -27273042329794L, -27273042329795L),
			new Connector(-27273042329779L, -27273042329780L, -27273042329656L),
			new Connector(-27273042329661L, -27273042329662L, -27273042329796L),
			new Connector(-27273042329781L, -27273042329782L, -27273042329797L)
		}, new SessionSnapshot[4]
		{
			new SessionSnapshot(true, long.MaxValue, long.MaxValue, long.MaxValue, 27273042316902L, 0L, -27273042329654L, -27273042329661L, -27273042329662L),
			new SessionSnapshot(true, long.MaxValue, long.MaxValue, long.MaxValue, 27273042316904L, 0L, 21599999L, -27273042329667L, -27273042329668L),
			new SessionSnapshot(true, 27273042316901L, 0L, -27273042329613L, 27273042316903L, 0L, 21599999L, -27273042329724L, -27273042329725L),
			new SessionSnapshot(true, 27273042316905L, 0L, 25000L, long.MaxValue, long.MaxValue, long.MaxValue, -27273042329675L, -27273042329676L)
		}, new PathSegmentData[1]
		{
			new PathSegmentData(new PathPointType2[8]
			{
				PathPointType2.MoveTo,
				PathPointType2.ArcTo,
				PathPointType2.LineTo,
				PathPointType2.LineTo,
				PathPointType2.LineTo,
				PathPointType2.LineTo,
				PathPointType2.ArcTo,
				PathPointType2.Close
			}, new long[18]
			{
				-27273042329667L,
				-27273042329668L,
				-27273042329620L,
				-27273042329621L,
				-27273042329616L,
				-27273042329788L,
				-27273042329779L,
				-27273042329780L,
				-27273042329661L,
				-27273042329662L,
				-27273042329781L,
				-27273042329782L,
				-27273042329766L,
				-27273042329767L,
				-27273042329622L,
				-27273042329623L,
				-27273042329770L,
				-27273042329773L
			}, 0L, 0L, Alignment7.Normal, true, true)
		}, new ConnectionSite(-27273042329800L, -27273042329802L), new ConnectionSite(-27273042329801L, -27273042329803L));
		// The preset kind is set to Custom once the geometry exists and before any paths are built
		// from it.
		geometry.SetPresetKind(GeometryKind.Custom);
		// The drawing box starts at the inherited current position. Its size comes from
		// ShapeSettings.GetBounds, not from GetRenderBounds, which the constructor used.
		float num6 = currentX;
		float num7 = currentY;
		// Width and height come from two separate GetBounds calls, one for each.
		RectangleF rectangleF = ShapeSettings.GetBounds();
		float width = rectangleF.Width;
		rectangleF = ShapeSettings.GetBounds();
		float height = rectangleF.Height;
		// For example, currentX 10, currentY 20 and a 200 by 100 bounds give a rect from (10,20)
		// to (210,120); the paths below are built inside it.
		RectangleF rectangleF2 = new RectangleF(num6, num7, width, height);
		// Saving here captures the transform the constructor set, together with the smoothing
		// mode. The Restore at the end brings both back after this method replaces them.
		GraphicsState graphicsState = GraphicsCanvas.Save();
		// Antialiasing applies to every fill and stroke below and to DrawContent.
		GraphicsCanvas.SetSmoothingMode(SmoothingMode.AntiAlias, true);
		// One pen is made from the outline settings and shared by every path in the loop. It is
		// built even when the outline turns out to be no-line.
		OutlinePen pen = BrushTransforms.CreatePen(ShapeSettings.GetOutline());
		// BuildPaths evaluates the geometry for this rect and may return several paths, each of
		// which the loop draws.
		GraphicsPath[] array = geometry.BuildPaths(rectangleF2.X, rectangleF2.Y, rectangleF2.Width, rectangleF2.Height);
		int num8 = array.Length;
		// An empty result returns at once: nothing is filled or stroked, and DrawContent is not
		// called.
		if (num8 == 0)
		{
			return;
		}
		// Resetting discards the constructor's kind-based flip for the path drawing; the paths get
		// only the transform built on the next two lines.
		GraphicsCanvas.ResetTransform();
		// This matrix maps (x, y) to (-x, y + 2Y + H), with Y and H the rect's top and height. If
		// RotateTransform prepends its rotation, as GDI+ Graphics does by default, points are
		// first turned to (-x, -y) and then mirrored, giving (x, 2Y + H - y). That is a vertical
		// flip about the rect's middle row: with Y 20 and H 100, y = 20 maps to 120 and y = 120
		// maps to 20, while x is kept.
		GraphicsCanvas.MultiplyTransform(new Matrix(-1f, 0f, 0f, 1f, 0f, 2f * rectangleF2.Y + rectangleF2.Height));
		// In that order the half turn cancels the matrix's x negation; dropping it would move the
		// shape to negative x.
		GraphicsCanvas.RotateTransform(180f);
		// Paths are drawn in the order BuildPaths returned them, so later paths paint over earlier
		// ones where they overlap.
		for (int num9 = 0; num9 < num8; num9++)
		{
			// Fill and line are checked separately for each path, so a shape can be fill only,
			// outline only, both or neither. The fill goes first so the outline is drawn on top of
			// it.
			if (!ShapeSettings.GetHandler().IsNoFill())
			{
				// A new brush is made for each path because the brush factory is given that path.
				// It is disposed as soon as its fill is done.
				Brush brush = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.GetHandler(), array[num9]);
				GraphicsCanvas.FillPath(brush, array[num9]);
				brush.Dispose();
			}
			// Strokes with the shared pen made before the loop.
			if (!ShapeSettings.GetOutline().IsNoLine())
			{
				GraphicsCanvas.DrawPath(pen, array[num9]);
			}
		}
		// DrawContent runs after every path, still under the flipped transform and antialiasing,
		// so whatever it draws sits on top of the shape.
		DrawContent();
		// Puts back the state saved before drawing, including any transform the constructor set
		// for this shape kind.
		GraphicsCanvas.Restore(graphicsState);
	}
}
