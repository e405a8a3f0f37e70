/// <summary>
/// Draws an arc-shaped shape from five adjustment values, computes four points on a matching
/// elliptical band, and defines an exception that carries an integer error code. Draw takes the
/// five values from the shape settings or from fixed defaults. It passes them as named constants
/// into a ShapeGeometry with a fixed table of instructions, connectors, snapshots and one path
/// segment, then asks that geometry for GraphicsPath objects sized to the shape bounds. Each path
/// is filled and stroked on GraphicsCanvas between SaveState and RestoreState, and the base content
/// is drawn after the paths. ComputeArcPoints is static and separate from Draw: it works only from
/// a rectangle and an optional item list, reading five entries in the same order as Draw's adjust
/// values.
/// </summary>
internal sealed class ArcShapeRenderer : ShapeBase3
{
    /// <summary>
    /// Each path is filled before it is stroked, so the outlines sit on top of the fills.
    /// </summary>
    internal override void Draw()
    {
        // Loop counter for the path loop further down; it is not used anywhere else.
        int index;
        // These zeros never reach the geometry, because every branch below assigns all five
        // values, either from the list or from the defaults.
        long c1 = 0, c2 = 0, c3 = 0, c4 = 0, c5 = 0;
        // GetAdjustValues is called up to seven times instead of once, so the code relies on it
        // returning the same list on each call within one Draw.
        if (ShapeSettings.GetAdjustValues() != null)
        {
            // A non-null adjust list with fewer than five entries falls back to the defaults
            // rather than to zeros. A full list is read at indexes 0 through 4.
            if (ShapeSettings.GetAdjustValues().Values.Count > 4)
            {
                // Convert.ToInt64 lets the entries be any convertible type. A value that can't be
                // converted throws here, before any canvas state is saved. Entries after index 4
                // are ignored.
                c1 = System.Convert.ToInt64(ShapeSettings.GetAdjustValues().Values[0]);
                c2 = System.Convert.ToInt64(ShapeSettings.GetAdjustValues().Values[1]);
                c3 = System.Convert.ToInt64(ShapeSettings.GetAdjustValues().Values[2]);
                c4 = System.Convert.ToInt64(ShapeSettings.GetAdjustValues().Values[3]);
                c5 = System.Convert.ToInt64(ShapeSettings.GetAdjustValues().Values[4]);
            }
            else
            {
                // These five defaults must match the ones in the null branch below, so that a
                // missing list and a short list produce the same shape.
                c1 = 12500;
                c2 = 1142319;
                c3 = 20457681;
                c4 = 10800000;
                c5 = 12500;
            }
        }
        else
        {
            // No adjust list at all gives the same defaults as the short-list case; for example,
            // c4 ends as 10800000 here too.
            c1 = 12500;
            c2 = 1142319;
            c3 = 20457681;
            c4 = 10800000;
            c5 = 12500;
        }
        // The five constants take c1 to c5 in order, so reordering the reads above changes which
        // named constant receives which value. In the instruction table, only the last four
        // instructions pass true as their final argument. Literal operands such as 2, 100000,
        // 21599999 and 21600000 appear beside the large negative ones. All four snapshots pass
        // true first. The single path segment lists eight point types and 18 values, which fits
        // two values for MoveTo and for each LineTo and four for each ArcTo: 2 + 4 + 8 + 4.
        ShapeGeometry geometry = new ShapeGeometry(new ConstantEntry[]{new ConstantEntry(StringPool.Lookup(-187703640), c1),
        new ConstantEntry(StringPool.Lookup(-187703674), c2),
        new ConstantEntry(StringPool.Lookup(-188087390), c3),
        new ConstantEntry(StringPool.Lookup(-188087369), c4),
        new ConstantEntry(StringPool.Lookup(-188087368), c5)}, new Instruction[]{new Instruction(StringPool.Lookup(-188058008), ElementKind.Pin, 0, 27273042316905, 25000, false),
        new Instruction(StringPool.Lookup(-188057997), ElementKind.MultiplyDivide, -27273042329612, 2, 1, false),
        new Instruction(StringPool.Lookup(-188058047), ElementKind.Pin, 0, 27273042316901, -27273042329613, false),
        new Instruction(StringPool.Lookup(-188058040), ElementKind.Pin, 1, 27273042316903, 21599999, false),
        new Instruction(StringPool.Lookup(-187996187), ElementKind.Pin, 0, 27273042316904, 21599999, false),
        new Instruction(StringPool.Lookup(-187821328), ElementKind.MultiplyDivide, -27273042329604, -27273042329614, 100000, false),
        new Instruction(StringPool.Lookup(-188058020), ElementKind.MultiplyDivide, -27273042329604, -27273042329612, 100000, false),
        new Instruction(StringPool.Lookup(-188058074), ElementKind.MultiplyDivide, -27273042329617, 1, 2, false),
        new Instruction(StringPool.Lookup(-188058072), ElementKind.AddSubtract, -27273042329804, -27273042329619, -27273042329618, false),
        new Instruction(StringPool.Lookup(-188058062), ElementKind.AddSubtract, -27273042329805, -27273042329619, -27273042329618, false),
        new Instruction(StringPool.Lookup(-188058108), ElementKind.AddSubtract, -27273042329620, 0, -27273042329617, false),
        new Instruction(StringPool.Lookup(-188058098), ElementKind.AddSubtract, -27273042329621, 0, -27273042329617, false),
        new Instruction(StringPool.Lookup(-188058096), ElementKind.AddSubtract, -27273042329622, -27273042329619, 0, false),
        new Instruction(StringPool.Lookup(-188058086), ElementKind.AddSubtract, -27273042329623, -27273042329619, 0, false),
        new Instruction(StringPool.Lookup(-188057876), ElementKind.Sine, -27273042329624, -27273042329615, 0, false),
        new Instruction(StringPool.Lookup(-188057866), ElementKind.Cosine, -27273042329625, -27273042329615, 0, false),
        new Instruction(StringPool.Lookup(-188057864), ElementKind.CosArcTan, -27273042329624, -27273042329627, -27273042329626, false),
        new Instruction(StringPool.Lookup(-188057918), ElementKind.SinArcTan, -27273042329625, -27273042329627, -27273042329626, false),
        new Instruction(StringPool.Lookup(-188057900), ElementKind.AddSubtract, -27273042329606, -27273042329628, 0, false),
        new Instruction(StringPool.Lookup(-188057889), ElementKind.AddSubtract, -27273042329607, -27273042329629, 0, false),
        new Instruction(StringPool.Lookup(-188057946), ElementKind.Minimum, -27273042329622, -27273042329623, 0, false),
        new Instruction(StringPool.Lookup(-188057943), ElementKind.MultiplyDivide, -27273042329628, -27273042329628, 1, false),
        new Instruction(StringPool.Lookup(-188057936), ElementKind.MultiplyDivide, -27273042329629, -27273042329629, 1, false),
        new Instruction(StringPool.Lookup(-188057925), ElementKind.MultiplyDivide, -27273042329632, -27273042329632, 1, false),
        new Instruction(StringPool.Lookup(-188057982), ElementKind.AddSubtract, -27273042329633, 0, -27273042329635, false),
        new Instruction(StringPool.Lookup(-188057963), ElementKind.AddSubtract, -27273042329634, 0, -27273042329635, false),
        new Instruction(StringPool.Lookup(-188057956), ElementKind.MultiplyDivide, -27273042329636, -27273042329637, -27273042329633, false),
        new Instruction(StringPool.Lookup(-188069529), ElementKind.MultiplyDivide, -27273042329638, 1, -27273042329634, false),
        new Instruction(StringPool.Lookup(-188069522), ElementKind.AddSubtract, 1, 0, -27273042329639, false),
        new Instruction(StringPool.Lookup(-188069519), ElementKind.SquareRoot, -27273042329640, 0, 0, false),
        new Instruction(StringPool.Lookup(-188069512), ElementKind.MultiplyDivide, -27273042329636, 1, -27273042329628, false),
        new Instruction(StringPool.Lookup(-188069566), ElementKind.MultiplyDivide, -27273042329642, 1, -27273042329629, false),
        new Instruction(StringPool.Lookup(-188069548), ElementKind.AddDivide, 1, -27273042329641, -27273042329643, false),
        new Instruction(StringPool.Lookup(-188069538), ElementKind.ArcTan, 1, -27273042329644, 0, false),
        new Instruction(StringPool.Lookup(-188069600), ElementKind.AddSubtract, -27273042329645, 21600000, 0, false),
        new Instruction(StringPool.Lookup(-188069590), ElementKind.IfElse, -27273042329645, -27273042329645, -27273042329646, false),
        new Instruction(StringPool.Lookup(-188069572), ElementKind.AddSubtract, -27273042329647, 0, -27273042329615, false),
        new Instruction(StringPool.Lookup(-188069626), ElementKind.AddSubtract, -27273042329648, 21600000, 0, false),
        new Instruction(StringPool.Lookup(-188069624), ElementKind.IfElse, -27273042329648, -27273042329648, -27273042329649, false),
        new Instruction(StringPool.Lookup(-188069614), ElementKind.AddSubtract, -27273042329650, 0, -27273042329806, false),
        new Instruction(StringPool.Lookup(-188069404), ElementKind.AddSubtract, -27273042329650, 0, 21600000, false),
        new Instruction(StringPool.Lookup(-188069394), ElementKind.IfElse, -27273042329651, -27273042329652, -27273042329650, false),
        new Instruction(StringPool.Lookup(-188069392), ElementKind.Absolute, -27273042329653, 0, 0, false),
        new Instruction(StringPool.Lookup(-188069433), ElementKind.Pin, 0, 27273042316902, -27273042329654, false),
        new Instruction(StringPool.Lookup(-188069432), ElementKind.AddSubtract, -27273042329615, -27273042329655, 0, false),
        new Instruction(StringPool.Lookup(-188069412), ElementKind.Sine, -27273042329624, -27273042329656, 0, false),
        new Instruction(StringPool.Lookup(-188069466), ElementKind.Cosine, -27273042329625, -27273042329656, 0, false),
        new Instruction(StringPool.Lookup(-188069464), ElementKind.CosArcTan, -27273042329624, -27273042329658, -27273042329657, false),
        new Instruction(StringPool.Lookup(-188069454), ElementKind.SinArcTan, -27273042329625, -27273042329658, -27273042329657, false),
        new Instruction(StringPool.Lookup(-188069500), ElementKind.AddSubtract, -27273042329606, -27273042329659, 0, false),
        new Instruction(StringPool.Lookup(-188069489), ElementKind.AddSubtract, -27273042329607, -27273042329660, 0, false),
        new Instruction(StringPool.Lookup(-188069482), ElementKind.Sine, -27273042329620, -27273042329616, 0, false),
        new Instruction(StringPool.Lookup(-188069480), ElementKind.Cosine, -27273042329621, -27273042329616, 0, false),
        new Instruction(StringPool.Lookup(-188069790), ElementKind.CosArcTan, -27273042329620, -27273042329664, -27273042329663, false),
        new Instruction(StringPool.Lookup(-188069772), ElementKind.SinArcTan, -27273042329621, -27273042329664, -27273042329663, false),
        new Instruction(StringPool.Lookup(-188069762), ElementKind.AddSubtract, -27273042329606, -27273042329665, 0, false),
        new Instruction(StringPool.Lookup(-188069823), ElementKind.AddSubtract, -27273042329607, -27273042329666, 0, false),
        new Instruction(StringPool.Lookup(-188069816), ElementKind.Cosine, -27273042329618, -27273042329656, 0, false),
        new Instruction(StringPool.Lookup(-188069806), ElementKind.Sine, -27273042329618, -27273042329656, 0, false),
        new Instruction(StringPool.Lookup(-188069852), ElementKind.AddSubtract, -27273042329630, -27273042329669, 0, false),
        new Instruction(StringPool.Lookup(-188069841), ElementKind.AddSubtract, -27273042329631, -27273042329670, 0, false),
        new Instruction(StringPool.Lookup(-188069834), ElementKind.Cosine, -27273042329618, -27273042329656, 0, false),
        new Instruction(StringPool.Lookup(-188069832), ElementKind.Sine, -27273042329618, -27273042329656, 0, false),
        new Instruction(StringPool.Lookup(-188069886), ElementKind.AddSubtract, -27273042329630, 0, -27273042329673, false),
        new Instruction(StringPool.Lookup(-188069867), ElementKind.AddSubtract, -27273042329631, 0, -27273042329674, false),
        new Instruction(StringPool.Lookup(-188069860), ElementKind.AddSubtract, -27273042329675, 0, -27273042329606, false),
        new Instruction(StringPool.Lookup(-188069658), ElementKind.AddSubtract, -27273042329676, 0, -27273042329607, false),
        new Instruction(StringPool.Lookup(-188069656), ElementKind.AddSubtract, -27273042329671, 0, -27273042329606, false),
        new Instruction(StringPool.Lookup(-188069646), ElementKind.AddSubtract, -27273042329672, 0, -27273042329607, false),
        new Instruction(StringPool.Lookup(-188069692), ElementKind.Minimum, -27273042329620, -27273042329621, 0, false),
        new Instruction(StringPool.Lookup(-188069681), ElementKind.MultiplyDivide, -27273042329677, -27273042329681, -27273042329620, false),
        new Instruction(StringPool.Lookup(-188069679), ElementKind.MultiplyDivide, -27273042329678, -27273042329681, -27273042329621, false),
        new Instruction(StringPool.Lookup(-188069669), ElementKind.MultiplyDivide, -27273042329679, -27273042329681, -27273042329620, false),
        new Instruction(StringPool.Lookup(-188069715), ElementKind.MultiplyDivide, -27273042329680, -27273042329681, -27273042329621, false),
        new Instruction(StringPool.Lookup(-188069705), ElementKind.AddSubtract, -27273042329684, 0, -27273042329682, false),
        new Instruction(StringPool.Lookup(-188069703), ElementKind.AddSubtract, -27273042329685, 0, -27273042329683, false),
        new Instruction(StringPool.Lookup(-188069757), ElementKind.Modulo, -27273042329686, -27273042329687, 0, false),
        new Instruction(StringPool.Lookup(-188069750), ElementKind.MultiplyDivide, -27273042329682, -27273042329685, 1, false),
        new Instruction(StringPool.Lookup(-188069731), ElementKind.MultiplyDivide, -27273042329684, -27273042329683, 1, false),
        new Instruction(StringPool.Lookup(-187820980), ElementKind.AddSubtract, -27273042329689, 0, -27273042329690, false),
        new Instruction(StringPool.Lookup(-188069020), ElementKind.MultiplyDivide, -27273042329681, -27273042329681, 1, false),
        new Instruction(StringPool.Lookup(-188069009), ElementKind.MultiplyDivide, -27273042329688, -27273042329688, 1, false),
        new Instruction(StringPool.Lookup(-188069002), ElementKind.MultiplyDivide, -27273042329692, -27273042329693, 1, false),
        new Instruction(StringPool.Lookup(-188068999), ElementKind.MultiplyDivide, -27273042329691, -27273042329691, 1, false),
        new Instruction(StringPool.Lookup(-188069056), ElementKind.AddSubtract, -27273042329694, 0, -27273042329695, false),
        new Instruction(StringPool.Lookup(-188069045), ElementKind.Maximum, -27273042329696, 0, 0, false),
        new Instruction(StringPool.Lookup(-188069038), ElementKind.SquareRoot, -27273042329697, 0, 0, false),
        new Instruction(StringPool.Lookup(-188069082), ElementKind.MultiplyDivide, -27273042329687, -1, 1, false),
        new Instruction(StringPool.Lookup(-188069077), ElementKind.IfElse, -27273042329699, -1, 1, false),
        new Instruction(StringPool.Lookup(-188069060), ElementKind.MultiplyDivide, -27273042329700, -27273042329686, 1, false),
        new Instruction(StringPool.Lookup(-188069113), ElementKind.MultiplyDivide, -27273042329701, -27273042329698, 1, false),
        new Instruction(StringPool.Lookup(-188069111), ElementKind.MultiplyDivide, -27273042329691, -27273042329687, 1, false),
        new Instruction(StringPool.Lookup(-188069101), ElementKind.AddDivide, -27273042329703, -27273042329702, -27273042329693, false),
        new Instruction(StringPool.Lookup(-188068892), ElementKind.AddSubtract, -27273042329703, 0, -27273042329702, false),
        new Instruction(StringPool.Lookup(-188068882), ElementKind.MultiplyDivide, -27273042329705, 1, -27273042329693, false),
        new Instruction(StringPool.Lookup(-188068877), ElementKind.Absolute, -27273042329687, 0, 0, false),
        new Instruction(StringPool.Lookup(-188068924), ElementKind.MultiplyDivide, -27273042329707, -27273042329698, 1, false),
        new Instruction(StringPool.Lookup(-188068914), ElementKind.MultiplyDivide, -27273042329691, -27273042329686, -1, false),
        new Instruction(StringPool.Lookup(-188068912), ElementKind.AddDivide, -27273042329709, -27273042329708, -27273042329693, false),
        new Instruction(StringPool.Lookup(-188068955), ElementKind.AddSubtract, -27273042329709, 0, -27273042329708, false),
        new Instruction(StringPool.Lookup(-188068945), ElementKind.MultiplyDivide, -27273042329711, 1, -27273042329693, false),
        new Instruction(StringPool.Lookup(-188068944), ElementKind.AddSubtract, -27273042329684, 0, -27273042329704, false),
        new Instruction(StringPool.Lookup(-188068934), ElementKind.AddSubtract, -27273042329684, 0, -27273042329706, false),
        new Instruction(StringPool.Lookup(-188068980), ElementKind.AddSubtract, -27273042329685, 0, -27273042329710, false),
        new Instruction(StringPool.Lookup(-188068970), ElementKind.AddSubtract, -27273042329685, 0, -27273042329712, false),
        new Instruction(StringPool.Lookup(-188068968), ElementKind.Modulo, -27273042329713, -27273042329715, 0, false),
        new Instruction(StringPool.Lookup(-188069278), ElementKind.Modulo, -27273042329714, -27273042329716, 0, false),
        new Instruction(StringPool.Lookup(-188069260), ElementKind.AddSubtract, -27273042329718, 0, -27273042329717, false),
        new Instruction(StringPool.Lookup(-188069250), ElementKind.IfElse, -27273042329719, -27273042329704, -27273042329706, false),
        new Instruction(StringPool.Lookup(-188069312), ElementKind.IfElse, -27273042329719, -27273042329710, -27273042329712, false),
        new Instruction(StringPool.Lookup(-188069302), ElementKind.MultiplyDivide, -27273042329720, -27273042329620, -27273042329681, false),
        new Instruction(StringPool.Lookup(-188069281), ElementKind.MultiplyDivide, -27273042329721, -27273042329621, -27273042329681, false),
        new Instruction(StringPool.Lookup(-188069344), ElementKind.AddSubtract, -27273042329606, -27273042329722, 0, false),
        new Instruction(StringPool.Lookup(-188069333), ElementKind.AddSubtract, -27273042329607, -27273042329723, 0, false),
        new Instruction(StringPool.Lookup(-188069326), ElementKind.MultiplyDivide, -27273042329677, -27273042329632, -27273042329622, false),
        new Instruction(StringPool.Lookup(-188069372), ElementKind.MultiplyDivide, -27273042329678, -27273042329632, -27273042329623, false),
        new Instruction(StringPool.Lookup(-188069362), ElementKind.MultiplyDivide, -27273042329679, -27273042329632, -27273042329622, false),
        new Instruction(StringPool.Lookup(-188069360), ElementKind.MultiplyDivide, -27273042329680, -27273042329632, -27273042329623, false),
        new Instruction(StringPool.Lookup(-188069350), ElementKind.AddSubtract, -27273042329728, 0, -27273042329726, false),
        new Instruction(StringPool.Lookup(-188069140), ElementKind.AddSubtract, -27273042329729, 0, -27273042329727, false),
        new Instruction(StringPool.Lookup(-188069130), ElementKind.Modulo, -27273042329730, -27273042329731, 0, false),
        new Instruction(StringPool.Lookup(-188069127), ElementKind.MultiplyDivide, -27273042329726, -27273042329729, 1, false),
        new Instruction(StringPool.Lookup(-188069184), ElementKind.MultiplyDivide, -27273042329728, -27273042329727, 1, false),
        new Instruction(StringPool.Lookup(-188069173), ElementKind.AddSubtract, -27273042329733, 0, -27273042329734, false),
        new Instruction(StringPool.Lookup(-188069166), ElementKind.MultiplyDivide, -27273042329632, -27273042329632, 1, false),
        new Instruction(StringPool.Lookup(-188069211), ElementKind.MultiplyDivide, -27273042329732, -27273042329732, 1, false),
        new Instruction(StringPool.Lookup(-188069204), ElementKind.MultiplyDivide, -27273042329736, -27273042329737, 1, false),
        new Instruction(StringPool.Lookup(-188069193), ElementKind.MultiplyDivide, -27273042329735, -27273042329735, 1, false),
        new Instruction(StringPool.Lookup(-188069186), ElementKind.AddSubtract, -27273042329738, 0, -27273042329739, false),
        new Instruction(StringPool.Lookup(-188069247), ElementKind.Maximum, -27273042329740, 0, 0, false),
        new Instruction(StringPool.Lookup(-188069240), ElementKind.SquareRoot, -27273042329741, 0, 0, false),
        new Instruction(StringPool.Lookup(-188069220), ElementKind.MultiplyDivide, -27273042329700, -27273042329730, 1, false),
        new Instruction(StringPool.Lookup(-188068505), ElementKind.MultiplyDivide, -27273042329743, -27273042329742, 1, false),
        new Instruction(StringPool.Lookup(-188068503), ElementKind.MultiplyDivide, -27273042329735, -27273042329731, 1, false),
        new Instruction(StringPool.Lookup(-188068493), ElementKind.AddDivide, -27273042329745, -27273042329744, -27273042329737, false),
        new Instruction(StringPool.Lookup(-188068540), ElementKind.AddSubtract, -27273042329745, 0, -27273042329744, false),
        new Instruction(StringPool.Lookup(-188068530), ElementKind.MultiplyDivide, -27273042329747, 1, -27273042329737, false),
        new Instruction(StringPool.Lookup(-188068525), ElementKind.Absolute, -27273042329731, 0, 0, false),
        new Instruction(StringPool.Lookup(-188068572), ElementKind.MultiplyDivide, -27273042329749, -27273042329742, 1, false),
        new Instruction(StringPool.Lookup(-188068562), ElementKind.MultiplyDivide, -27273042329735, -27273042329730, -1, false),
        new Instruction(StringPool.Lookup(-188068560), ElementKind.AddDivide, -27273042329751, -27273042329750, -27273042329737, false),
        new Instruction(StringPool.Lookup(-188068603), ElementKind.AddSubtract, -27273042329751, 0, -27273042329750, false),
        new Instruction(StringPool.Lookup(-188068593), ElementKind.MultiplyDivide, -27273042329753, 1, -27273042329737, false),
        new Instruction(StringPool.Lookup(-188068592), ElementKind.AddSubtract, -27273042329726, 0, -27273042329746, false),
        new Instruction(StringPool.Lookup(-188068582), ElementKind.AddSubtract, -27273042329726, 0, -27273042329748, false),
        new Instruction(StringPool.Lookup(-188068372), ElementKind.AddSubtract, -27273042329727, 0, -27273042329752, false),
        new Instruction(StringPool.Lookup(-188068362), ElementKind.AddSubtract, -27273042329727, 0, -27273042329754, false),
        new Instruction(StringPool.Lookup(-188068360), ElementKind.Modulo, -27273042329755, -27273042329757, 0, false),
        new Instruction(StringPool.Lookup(-188068414), ElementKind.Modulo, -27273042329756, -27273042329758, 0, false),
        new Instruction(StringPool.Lookup(-188068396), ElementKind.AddSubtract, -27273042329760, 0, -27273042329759, false),
        new Instruction(StringPool.Lookup(-188068386), ElementKind.IfElse, -27273042329761, -27273042329746, -27273042329748, false),
        new Instruction(StringPool.Lookup(-188068448), ElementKind.IfElse, -27273042329761, -27273042329752, -27273042329754, false),
        new Instruction(StringPool.Lookup(-188068438), ElementKind.MultiplyDivide, -27273042329762, -27273042329622, -27273042329632, false),
        new Instruction(StringPool.Lookup(-188068417), ElementKind.MultiplyDivide, -27273042329763, -27273042329623, -27273042329632, false),
        new Instruction(StringPool.Lookup(-188068480), ElementKind.AddSubtract, -27273042329606, -27273042329764, 0, false),
        new Instruction(StringPool.Lookup(-188068469), ElementKind.AddSubtract, -27273042329607, -27273042329765, 0, false),
        new Instruction(StringPool.Lookup(-188068462), ElementKind.ArcTan, -27273042329764, -27273042329765, 0, false),
        new Instruction(StringPool.Lookup(-188068761), ElementKind.AddSubtract, -27273042329768, 21600000, 0, false),
        new Instruction(StringPool.Lookup(-188068760), ElementKind.IfElse, -27273042329768, -27273042329768, -27273042329769, false),
        new Instruction(StringPool.Lookup(-188068737), ElementKind.AddSubtract, -27273042329616, 0, -27273042329770, false),
        new Instruction(StringPool.Lookup(-188068800), ElementKind.AddSubtract, -27273042329771, 0, 21600000, false),
        new Instruction(StringPool.Lookup(-188068779), ElementKind.IfElse, -27273042329771, -27273042329772, -27273042329771, false),
        new Instruction(StringPool.Lookup(-188068776), ElementKind.AddSubtract, -27273042329724, 0, -27273042329766, false),
        new Instruction(StringPool.Lookup(-188068829), ElementKind.AddSubtract, -27273042329725, 0, -27273042329767, false),
        new Instruction(StringPool.Lookup(-188068822), ElementKind.Modulo, -27273042329774, -27273042329775, 0, false),
        new Instruction(StringPool.Lookup(-188068803), ElementKind.MultiplyDivide, -27273042329776, 1, 2, false),
        new Instruction(StringPool.Lookup(-188068860), ElementKind.AddSubtract, -27273042329777, 0, -27273042329618, false),
        new Instruction(StringPool.Lookup(-188068849), ElementKind.IfElse, -27273042329778, -27273042329724, -27273042329671, false),
        new Instruction(StringPool.Lookup(-188068847), ElementKind.IfElse, -27273042329778, -27273042329725, -27273042329672, false),
        new Instruction(StringPool.Lookup(-188068837), ElementKind.IfElse, -27273042329778, -27273042329766, -27273042329675, false),
        new Instruction(StringPool.Lookup(-188068627), ElementKind.IfElse, -27273042329778, -27273042329767, -27273042329676, false),
        new Instruction(StringPool.Lookup(-188068617), ElementKind.ArcTan, -27273042329722, -27273042329723, 0, false),
        new Instruction(StringPool.Lookup(-188068615), ElementKind.AddSubtract, -27273042329783, 21600000, 0, false),
        new Instruction(StringPool.Lookup(-188068669), ElementKind.IfElse, -27273042329783, -27273042329783, -27273042329784, false),
        new Instruction(StringPool.Lookup(-188068651), ElementKind.AddSubtract, -27273042329785, 0, -27273042329616, false),
        new Instruction(StringPool.Lookup(-188068641), ElementKind.AddSubtract, -27273042329786, 21600000, 0, false),
        new Instruction(StringPool.Lookup(-187996183), ElementKind.IfElse, -27273042329786, -27273042329786, -27273042329787, false),
        new Instruction(StringPool.Lookup(-188068703), ElementKind.Sine, -27273042329624, -27273042329616, 0, false),
        new Instruction(StringPool.Lookup(-188068693), ElementKind.Cosine, -27273042329625, -27273042329616, 0, false),
        new Instruction(StringPool.Lookup(-188068675), ElementKind.CosArcTan, -27273042329624, -27273042329790, -27273042329789, false),
        new Instruction(StringPool.Lookup(-188068736), ElementKind.SinArcTan, -27273042329625, -27273042329790, -27273042329789, false),
        new Instruction(StringPool.Lookup(-188068713), ElementKind.AddSubtract, -27273042329606, -27273042329730, 0, false),
        new Instruction(StringPool.Lookup(-188068706), ElementKind.AddSubtract, -27273042329607, -27273042329731, 0, false),
        new Instruction(StringPool.Lookup(-188067999), ElementKind.AddSubtract, -27273042329616, 0, -27273042329807, false),
        new Instruction(StringPool.Lookup(-188067992), ElementKind.AddSubtract, -27273042329656, -27273042329807, 0, false),
        new Instruction(StringPool.Lookup(-188067981), ElementKind.AddSubtract, -27273042329656, -27273042329806, 0, false),
        new Instruction(StringPool.Lookup(-188012126), ElementKind.Cosine, -27273042329620, 2700000, 0, false),
        new Instruction(StringPool.Lookup(-188067974), ElementKind.Sine, -27273042329621, 2700000, 0, false),
        new Instruction(StringPool.Lookup(-188068020), ElementKind.AddSubtract, -27273042329606, 0, -27273042329798, false),
        new Instruction(StringPool.Lookup(-188068009), ElementKind.AddSubtract, -27273042329606, -27273042329798, 0, false),
        new Instruction(StringPool.Lookup(-187821722), ElementKind.AddSubtract, -27273042329607, 0, -27273042329799, false),
        new Instruction(StringPool.Lookup(-188068002), ElementKind.AddSubtract, -27273042329607, -27273042329799, 0, false),
        new Instruction(StringPool.Lookup(-188068063), ElementKind.MultiplyDivide, -27273042329602, 1, 2, true),
        new Instruction(StringPool.Lookup(-188068053), ElementKind.MultiplyDivide, -27273042329603, 1, 2, true),
        new Instruction(StringPool.Lookup(-188068035), ElementKind.MultiplyDivide, -27273042329601, 1, 2, true),
        new Instruction(StringPool.Lookup(-188068089), ElementKind.MultiplyDivide, -27273042329601, 1, 4, true)}, new Connector[]{new Connector(-27273042329793, -27273042329794, -27273042329795),
        new Connector(-27273042329779, -27273042329780, -27273042329656),
        new Connector(-27273042329661, -27273042329662, -27273042329796),
        new Connector(-27273042329781, -27273042329782, -27273042329797)}, new SessionSnapshot[]{new SessionSnapshot(true, System.Int64.MaxValue, System.Int64.MaxValue, System.Int64.MaxValue, 27273042316902, 0, -27273042329654, -27273042329661, -27273042329662),
        new SessionSnapshot(true, System.Int64.MaxValue, System.Int64.MaxValue, System.Int64.MaxValue, 27273042316904, 0, 21599999, -27273042329667, -27273042329668),
        new SessionSnapshot(true, 27273042316901, 0, -27273042329613, 27273042316903, 0, 21599999, -27273042329724, -27273042329725),
        new SessionSnapshot(true, 27273042316905, 0, 25000, System.Int64.MaxValue, System.Int64.MaxValue, System.Int64.MaxValue, -27273042329675, -27273042329676)}, new PathSegmentData[]{new PathSegmentData(new PathPointType2[]{PathPointType2.MoveTo, PathPointType2.ArcTo, PathPointType2.LineTo, PathPointType2.LineTo, PathPointType2.LineTo, PathPointType2.LineTo, PathPointType2.ArcTo, PathPointType2.Close}, new long[]{-27273042329667,
        -27273042329668,
        -27273042329620,
        -27273042329621,
        -27273042329616,
        -27273042329788,
        -27273042329779,
        -27273042329780,
        -27273042329661,
        -27273042329662,
        -27273042329781,
        -27273042329782,
        -27273042329766,
        -27273042329767,
        -27273042329622,
        -27273042329623,
        -27273042329770,
        -27273042329773}, 0, 0, Alignment7.Normal, true, true)}, new ConnectionSite(-27273042329800, -27273042329802), new ConnectionSite(-27273042329801, -27273042329803));

        // The kind is set after construction and before BuildPaths, so the Custom kind is in place
        // when the paths are built.
        geometry.SetPresetKind(GeometryKind.Custom);
        // This holds one path per drawable part; the array comes from BuildPaths and its length
        // drives the loop.
        System.Drawing.Drawing2D.GraphicsPath[] gpaths;
        // The cached length of gpaths; zero means nothing is drawn.
        int curve_count;

        // The state is saved before the smoothing change so that RestoreState at the end returns
        // the canvas to its earlier settings. These two calls must stay paired.
        System.Drawing.Drawing2D.GraphicsState gs = GraphicsCanvas.SaveState();
        // Antialiasing applies to the fills and outlines of every path and to whatever DrawContent
        // draws, because all of that happens before the restore.
        GraphicsCanvas.SetSmoothingMode(System.Drawing.Drawing2D.SmoothingMode.AntiAlias, true);
        // The pen is built once from the line settings and shared by all paths. It is created even
        // when the line is none, in which case it simply goes unused.
        OutlinePen outlinePen = BrushTransforms.CreatePen(ShapeSettings.GetLine());

        // The paths are placed at the renderer's currentX and currentY and sized to the bounds'
        // width and height, so the same geometry serves any bounds.
        gpaths = geometry.BuildPaths(currentX, currentY, ShapeSettings.GetBounds().Width, ShapeSettings.GetBounds().Height);
        curve_count = gpaths.Length;

        // With no paths, Draw returns here, so neither the fills, the outlines nor
        // base.DrawContent run.
        if (curve_count == 0)
            return;

        // Paths are drawn in array order, so later paths paint over earlier ones where they
        // overlap.
        for (index = 0; index < curve_count; index++)
        {
            // The fill is checked on each pass. A none fill skips only the filling; the outline
            // below is still drawn.
            if (!ShapeSettings.GetFill().IsNone())
            {
                // The brush takes the path as an input, so one is made for each path rather than
                // shared across paths.
                System.Drawing.Brush fillOverlayBrush = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.GetFill(),
                    gpaths[index]);
                GraphicsCanvas.FillPath(fillOverlayBrush, gpaths[index]);
                // The brush is disposed right after use because a new one is made on each pass.
                // Keeping it undisposed would hold its GDI+ resources until finalization.
                fillOverlayBrush.Dispose();
            }
            if (!ShapeSettings.GetLine().IsNone())
            {
                // The path is stroked after it is filled, so the fill of the same path does not
                // cover its outline.
                GraphicsCanvas.DrawPath(outlinePen, gpaths[index]);
            }

        }
        // Base content is drawn after all the paths so that it appears on top, still with
        // antialiasing on.
        base.DrawContent();
        // This restores the state saved before antialiasing was turned on. Without it, the
        // smoothing mode would stay changed for later drawing.
        GraphicsCanvas.RestoreState(gs);
    }

    /// <summary>
    /// Returns four points for an arc band inside rectangle a: a point on the inner ellipse at the
    /// start angle, a point on the outer ellipse at the end angle, a point pushed outward from that
    /// one by the arrow size, and a point measured back from the bottom-right corner. A null b, or
    /// a b with fewer than five items, keeps all the built-in defaults.
    /// </summary>
    internal static System.Drawing.PointF[] ComputeArcPoints(System.Drawing.RectangleF a, CopyableItem b)
    {
        // The rectangle's edges; right and bottom feed only the fourth point.
        float left = a.X;
        float top = a.Y;
        float right = a.X + a.Width;
        float bottom = a.Y + a.Height;
        // The centre of a. For example, a rectangle at (10, 20) sized 200 by 100 has its centre at
        // (110, 70).
        float centerX = left + a.Width / 2F;
        float centerY = top + a.Height / 2F;
        float width = a.Width;
        float height = a.Height;
        // Arrow size and thickness scale with the shorter side. For 200 by 100, shortSide is 100,
        // so both default to 12.5.
        float shortSide = System.Math.Min(width, height);
        float arrowSize = shortSide * 0.125F;
        // Unlike arrowSize and thickness, offset is not multiplied by shortSide, either as a
        // default or when it is read from b.
        float offset = 11.42319F;
        // Angles are in degrees. Going by the sign rules below, values under 180 put points below
        // the centre in screen coordinates, where y grows downward.
        float endAngle = 340.96133F;
        // With the default of 180, the cosine is -1, so the start point lies left of the centre.
        float startAngle = 180.0F;
        float thickness = shortSide * 0.125F;
        // When b has all five items, entries 0 through 4 are read, in the same order as the five
        // adjust values in Draw.
        if (b != null)
        {
            // With fewer than five items, all defaults stay in place; a partial list is not merged
            // with them.
            if (b.GetOrCreateItems().Count > 4)
            {
                // The fraction is scaled by shortSide. For example, 0.1 on a 200 by 100 rectangle
                // gives an arrow size of 10.
                arrowSize = shortSide * (float)b.GetOrCreateItems()[0].GetFraction();
                // Offset takes the raw fraction with no scaling.
                offset = (float)b.GetOrCreateItems()[1].GetFraction();
                // GetValue is divided by 60000 to get degrees; for example, 5400000 becomes 90.
                endAngle = (float)b.GetOrCreateItems()[2].GetValue() / 60000F;
                // The start angle uses the same divide-by-60000 conversion as the end angle.
                startAngle = (float)b.GetOrCreateItems()[3].GetValue() / 60000F;
                // Thickness is scaled by shortSide in the same way as the arrow size.
                thickness = shortSide * (float)b.GetOrCreateItems()[4].GetFraction();
            }
        }
        // Both angles are converted once here; the tangent and cosine calls below use these radian
        // values.
        float startRadians = (float)AngleMath2.ToRadians(startAngle);
        float endRadians = (float)AngleMath2.ToRadians(endAngle);
        // The squared semi-axes of the inner ellipse, shrunk by the thickness on each side. For
        // 200 by 100 with a thickness of 12.5, these are 87.5² and 37.5².
        float innerRadiusX2 = (width / 2F - thickness) * (width / 2F - thickness);
        float innerRadiusY2 = (height / 2F - thickness) * (height / 2F - thickness);
        // The outer ellipse's squared semi-axes are half the width and half the height: 100² and
        // 50² for a 200 by 100 rectangle.
        float outerRadiusX2 = width * width / 4F;
        float outerRadiusY2 = height * height / 4F;
        // The tangent is needed because, for an ellipse with semi-axes a and b at polar angle θ, x
        // is ab / sqrt(b² + a²tan²θ) and y is x·|tanθ|.
        float tanStart = (float)System.Math.Tan(startRadians);
        float tanEnd = (float)System.Math.Tan(endRadians);
        // The x distance of the inner point at the start angle. At the default of 180, tan is
        // about 0, so innerRadius equals the inner semi-axis: 87.5 in the example.
        float innerRadius = (float)System.Math.Sqrt(innerRadiusX2 * innerRadiusY2 / (innerRadiusY2 + innerRadiusX2 * tanStart * tanStart));
        // At the default end angle of 340.96, |tan| is about 0.345. For 200 by 100 this gives
        // 25,000,000 / (2500 + 10000·0.119) ≈ 6773, whose root is about 82.3, and a y offset of
        // about 28.4. This checks out, since (82.3/100)² + (28.4/50)² ≈ 1.
        float outerRadius = (float)System.Math.Sqrt(outerRadiusX2 * outerRadiusY2 / (outerRadiusY2 + outerRadiusX2 * tanEnd * tanEnd));
        // The radius is never negative, so the quadrant comes from signs. The x sign comes from
        // the cosine, and a cosine of exactly zero counts as negative.
        int startSignX = System.Math.Cos(startRadians) > 0 ? 1 : -1;
        // The y sign comes from the angle itself: below 180 gives +1 (downward), and 180 or above
        // gives -1.
        int startSignY = startAngle < 180F ? 1 : -1;
        // For the default 340.96, the cosine is positive, so the end point lies right of the
        // centre.
        int endSignX = System.Math.Cos(endRadians) > 0 ? 1 : -1;
        // For 340.96 this is -1, so the end point lies above the centre.
        int endSignY = endAngle < 180F ? 1 : -1;
        // Point three moves outward in x by arrowSize·|cos| and pulls y inward by half the arrow
        // size along the tangent slope. In the example that is about 82.3 + 12.5·0.945 ≈ 94.1
        // right of centre and (82.3 − 6.25)·0.345 ≈ 26.2 above it. Near 90 or 270 degrees the
        // tangent grows very large, so x shrinks toward zero while y approaches the vertical
        // semi-axis.
        return new System.Drawing.PointF[]{new System.Drawing.PointF(centerX + startSignX * innerRadius, centerY + startSignY *
            innerRadius * System.Math.Abs(tanStart)), new System.Drawing.PointF(centerX + endSignX * outerRadius, centerY + endSignY * outerRadius * System.Math.Abs(tanEnd)), new
            System.Drawing.PointF(centerX + endSignX * (outerRadius + arrowSize * (float)System.Math.Abs(System.Math.Cos(endRadians))), centerY + endSignY * (outerRadius - arrowSize /
            2F) * System.Math.Abs(tanEnd)), new System.Drawing.PointF(right - offset, bottom - endAngle)};
    }
}

/// <summary>
/// A sealed ApplicationException that carries an integer error code alongside its message.
/// </summary>
internal sealed class ErrorCodeException : System.ApplicationException
{
    /// <summary>
    /// The field is hidden from the debugger's variable windows, so GetErrorCode is the way to see
    /// its value.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    int errorCode;

    /// <summary>
    /// The message goes to the base exception and the code is stored as given. There is no range
    /// check, so zero and negative codes are accepted.
    /// </summary>
    public ErrorCodeException(int code, string message)
        : base(message)
    {
        errorCode = code;
    }

    /// <summary>
    /// Returns the current code, which reflects the last SetErrorCode call if there was one.
    /// </summary>
    public int GetErrorCode()
    {
        return errorCode;
    }

    /// <summary>
    /// Replaces the code after construction; the message stays as it was constructed.
    /// </summary>
    public void SetErrorCode(int code)
    {
        errorCode = code;
    }
}
