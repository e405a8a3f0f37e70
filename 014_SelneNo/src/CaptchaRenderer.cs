/*
 * Produces ARGB pixel buffers for a watermark image whose native size is 200×200 pixels.
 * Construction inflates a compressed stream holding one palette-index byte per pixel followed by a
 * 256-entry color table, and keeps the resolved colors. CreateBuffer returns those colors at the
 * native size. At any other size it draws a vector path through GDI+, stretched to the requested
 * size and filled gray, when such a path can be loaded. Apply builds a mask instead: four rounded
 * frames rotated 45 degrees are filled white, then every pixel whose source sample is at least
 * about half opaque is overwritten with opaque black. Every drawing is read back from a Bitmap
 * into an int array by BitmapHelper.WritePixels.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.IO.Compression;

internal sealed class CaptchaRenderer : PixelTransformBase
{
    #region Fields

    /// <summary>
    /// The decoded watermark pixels
    /// </summary>
    private readonly int[] pixels;

    /// <summary>
    /// The watermark palette
    /// </summary>
    private readonly int[] palette;

    #endregion

    #region Constructors

    /// <summary>
    /// Expects a seekable stream of deflate-compressed data: first one byte per pixel of the
    /// 200×200 image, then the palette as 32-bit color values. The stream is rewound before
    /// reading, so its current position does not matter, and it is left open for the caller to
    /// dispose.
    /// </summary>
    private CaptchaRenderer(Stream stream)
    {
        // 200 × 200 gives 40000 index bytes, one per pixel, at the start of the buffer.
        var pixelCount = ImageSize.Width * ImageSize.Height;
        // 1024 bytes hold 256 colors of 4 bytes each, so every possible byte index from 0 to 255
        // has an entry.
        var paletteSize = 1024;
        var length = pixelCount + paletteSize;
        // The buffer is sized exactly for indexes plus palette, 41024 bytes. A MemoryStream built
        // over an existing array cannot grow, so writing past that size throws
        // NotSupportedException instead of resizing.
        var buffer = new byte[length];
        var output = new MemoryStream(buffer);
        // Unpack indexes and palette
        stream.Position = 0L;
        // leaveOpen is true so that disposing the DeflateStream does not close the caller's
        // stream.
        using (var deflate = new DeflateStream(stream, CompressionMode.Decompress, true))
        {
            // DataHelper.buvd receives both streams. Output is the only way bytes reach buffer,
            // because output wraps that array.
            DataHelper.buvd(deflate, output);
        }
        // The palette loop below reads up to this length, so the palette must begin exactly at
        // byte offset pixelCount.
        length = (int)output.Length;
        // Read palette placed after the indexes
        var colors = new int[paletteSize / 4];
        var index = 0;
        // Each step converts four bytes with BitConverter, in the machine's byte order. With
        // length 41024 the offsets run 40000, 40004 and so on up to 41020: 256 reads, which fill
        // colors exactly.
        for (var offset = pixelCount; offset < length; offset += 4)
        {
            colors[index++] = BitConverter.ToInt32(buffer, offset);
        }
        palette = colors;
        // Map indexes to colors
        var result = new int[pixelCount];
        index = 0;
        for (var i = 0; i < result.Length; i++)
        {
            // Each index byte selects a palette entry; a byte value of 3, for example, yields
            // colors[3]. A byte never exceeds 255 and colors has 256 slots, so this lookup stays
            // in range.
            result[index++] = colors[buffer[i]];
        }
        // Kept so that CreateBuffer can return it directly at the native size.
        pixels = result;
    }

    #endregion

    #region Static members

    #region Fields

    /// <summary>
    /// The image size
    /// </summary>
    public static readonly Size ImageSize = new Size(200, 200);
    /// <summary>
    /// The drawing size
    /// </summary>
    private static readonly SizeF DrawingSize = ImageSize;
    /// <summary>
    /// The text rectangles
    /// </summary>
    private static readonly RectangleF[] TextRectangles = new RectangleF[]
    {
        new RectangleF(47.323f, 59.699f, 105.118f, 13.615f),
        new RectangleF(1.522f, 82.586f, 196.295f, 13.608f),
        new RectangleF(26.833f, 105.466f, 146.14f, 13.608f),
        new RectangleF(47.677f, 128.523f, 103.242f, 13.431f),
    };

    /// <summary>
    /// Packed data with no meaning per value. CreateDataStream reinterprets the whole array as
    /// bytes, eight per value, in the machine's byte order.
    /// </summary>
    private static readonly long[] WatermarkData = new[]
    {
        5626468068250836205L, -2324249611345255214L, -7988747433496262507L, 5228998315909981256L,
        2614499160053322276L, -2536371865925252846L, -42327934655204205L, -1596975032731977029L,
        2629784559677320188L, 8240627606730464520L, -7555411306827274807L, -4831720357758406052L,
        -3642976388461358598L, 7301633154170502110L, 3876947398029720980L, 8990465315036323817L,
        -3036010602779903671L, 846903166139325931L, -7081947505120189451L, -535454507551825625L,
        1522112092111063604L, 519853026203237103L, -3760210496304105448L, 2526510093151352082L,
        2076213234844495713L, -4041956283247628632L, 5345735274539216991L, -3710756995708443252L,
        328726112862068468L, 443505749393662226L, -8035835835370658094L, 3927425304452233872L,
        -4829626763673867656L, 1533263821167702592L, -3540986911061760571L, 1501316545557013516L,
        -2529889626484967631L, -1354892590628980476L, 3806169078932641064L, 8986349535733751160L,
        8215516305342024034L, 3154121721026599270L, 6452584035580012426L, 1226159754624577968L,
        -2874339075429034547L, 3410309238171832430L, 1824487292014040392L, 6664297548219432338L,
        4643140762939234408L, -8787223510436644582L, 5334356501985330931L, 2522092286958336664L,
        3731129046118838763L, -8991072866099640266L, -6514957617693041212L, 78438831338882060L,
        1064974590474919459L, -6375613147354250725L, 2241221672097426774L, 889160998556372653L,
        -8719670423518103116L, 1956823192395745144L, 3394140961824763514L, 7217372701404403280L,
        8839790554598093504L, 7084941821471175253L, 101587953061405077L, -1053588193594364641L,
        -6598415698675317583L, 6952973300769492240L, 1430601213847349133L, -6327596339462536292L,
        -7933918808858449267L, 6951837182085704757L, 5700531348804524076L, -5486209148704787122L,
        -4913557914016084256L, 2026860470524315L, -8592383884802231764L, 2788820240124792590L,
        -2626763829083422550L, 6325226147066121243L, 5050637619597118134L, 4464545799316058115L,
        4337228165324087839L, -4795406284223511173L, 1452362258768347080L, 2571360117798084325L,
        -1004815323338946630L, -8751565070798079147L, -4375303724361883973L, -8698476752053718912L,
        -8865277431437791695L, 6925424424164944606L, 7154331538346172900L, 6596405908383971124L,
        -277792984539969298L, 2571087204687390394L, 7281094163140632793L, 4911474498010396954L,
        -785224837133509202L, 326668013769304398L, 3660068186937670110L, -2960381056961312304L,
        913618367456631930L, 8114131314112744835L, 200968006866084841L, -5247193640990022823L,
        -5177957436714325606L, -4697452566616380469L, 6021119949592772634L, 6727052757251115412L,
        -4168315120896175842L, 1145391673685566812L, 8824850596943369238L, 5747975806646805462L,
        -1627013998785494288L, -1854274886198831257L, -2062079330914783458L, 8914944671890509473L,
        4546307773250758276L, 3202335054196987816L, -4328432618420299891L, -4109270665505238456L,
        1926449384218269121L, -6594586507521528475L, -4865847069348710616L, -5080824799971055807L,
        -3973950534912141150L, -8362972522126764013L, -7452999060158009119L, -4487446524978750961L,
        734145528463041096L, -1257778332779534178L, -8640673600936498442L, -5381828461766314364L,
        -4609289295658665245L, -6247104035087881974L, 2462171880911357722L, -5443275873763341499L,
        -3274764099716833971L, 4410321198767100473L, -5121328700515269096L, 7451136630012468460L,
        -2425293444001118908L, -3529831330640268943L, 2825338130313142264L, -5829159392789006887L,
        -2982437475642370064L, 5813630237778243910L, -324959534217450643L, 7866624610433245702L,
        -7044749085494029851L, 9009998883836044783L, 4838453493583277042L, -3702418826603876567L,
        3451838153411330403L, -2482578888121656292L, 4167561604675330078L, -7877925081173496621L,
        4088782483066118006L, 376221732495363740L, 3162342970895983285L, 3518190486334992546L,
        -5340547386422390358L, 1058259534036566687L, 2458144254274383651L, -1523126506420026813L,
        7446422790219389044L, 8426214698078605696L, 6767193235704014886L, -428724673795121583L,
        3724422175572182541L, -8860448691200048501L, 5321446465145513693L, 3227959136912909128L,
        -5379130324232023100L, -4632893140878395769L, -1829087600010559021L, 8542258610120609881L,
        -5515249636499764096L, 8662916030548452917L, -1039905074261536878L, -848075496978958526L,
        -4067987587709012231L, -3165282016202529299L, -5605251511669440320L, 7964449738080374950L,
        8617762457700843229L, -176610297202633238L, 2485017876951755483L, 1129099321342345704L,
        4101634045482975214L, -4277924917072865368L, -7519967577460913390L, 5397970457003001305L,
        5358919339317554791L, 8545091222797084324L, -4041414578443324109L, 6501655568077269162L,
        -3017361799052950236L, -6187530408697178434L, -8789121122631050971L, 4553421225281800438L,
        964396063325028762L, 6385363944092278308L, 92158706855920777L, 6607305868623575052L,
        1784838614502786483L, 6586045698335824135L, 1711662591026018019L, -7053219478247547835L,
        8177758733879338389L, -8807555891685878430L, -4122029786370593387L, -4583164978968408868L,
        -1199308843861026501L, 3237369003488023652L, -2896320326876861125L, -3235940206481167685L,
        -7729647444382211644L, -4411291875227339160L, -6894164508865470860L, -7230248965990814292L,
        7094656784797324991L, -9201926882916095259L, 8336971394174122520L, 1481260776581659957L,
        8543281580621514082L, -7991528690700311517L, -56975896066893834L, 2499273943477203852L,
        1875963750804322186L, 4719020414705686128L, 8070199823228038478L, 3799383764462757843L,
        9023150199627149853L, 7652506439347807366L, 1697117574668696338L, 7363836218266767703L,
        5356083499168985444L, 7312105024126071049L, 3539586881066903374L, 3542182532897994288L,
        657088261516026035L, 8656732963170763297L, 4909970485977355912L, 7513451535026989718L,
        5983655568922981551L, -8033921852453007402L, -8290579953957697905L, 2070920896184302374L,
        4401834627939627625L, 7631708842706826739L, 3824280115704934933L, -5830714383150649900L,
        -6186401141203751467L, -6455549366526084278L, 8785505035693599455L, 8041044850493742414L,
        1320053050622156886L, -6050581086781606322L, 5137107762596348913L, -3360678696860703436L,
        -7780209855368097705L, 3160144747841876794L, -5867811462288207815L, 3677075329337512869L,
        -8190318445853517062L, 2112436226170525362L, -965196299623945144L, 4680695721485668145L,
        -3590955767307954477L, -6482615910684231372L, -6615785995310288715L, 4698639746159124177L,
        -6603384343870741899L, -4699229919301808790L, -5680299327303544621L, -4772064702457790886L,
        -6810737578987621420L, -4464145805126669629L, 1061574350047812225L, -2852208438993440535L,
        -3512078811280426721L, 391907776456527061L, 171163275004563385L, 573612224631297253L,
        -8200014495526071806L, -9010326347321342091L, 320385724319038783L, -1844723393189897090L,
        2380986286712759046L, -2375297251737025849L, -5456632749978566590L, -329155112107332966L,
        -3495542440620323237L, 5722981578274709998L, -1257450396771208775L, -8661410823448442832L,
        585990359098137682L, 7712629573229128396L, 4151010274948221556L, -2815436044286304583L,
        108411169561525894L, 1736512338978513497L, -4857341648300964914L, -2718164144145510836L,
        -5208246321456655654L, 8620533116425810398L, 5287887088809203074L, 1702773515747209514L,
        47947014536021675L, -2367750140156138830L, -3641439469819249537L, 395355463165106030L,
        6847404338854762694L, -1811260329899577724L, -2377215645723250419L, -7597824481609710977L,
        -2416257196884432677L, 867288691091252369L, 828491578748643983L, 6920282379531805089L,
        3018133268276692996L, 7133789721054044101L, 5486782094485273147L, 4226417009500768169L,
        7902184220390235551L, -3322859083582010397L, -6075503212620388045L, -3753185164381239386L,
        5121744839077945096L, 3529798652955428673L, 6594436412628985397L, 8360797552012856546L,
        -1540322256249175876L, -4811024511545248362L, -1039409989915991719L, 1822174642245323329L,
        4630319273320568977L, -8034206391765247244L, 9209847262086875936L, 5820908899569787244L,
        -7784753789607337439L, 2029152989423413310L, 8208713523110184970L, -376731799578120442L,
        8002004717171673016L, 9090557880127359246L, 5192020532494418870L, -4419321121661512411L,
        -2373635005169329328L, 2141743932562533865L, 8012795011367788978L, 219355052404156009L,
        2237950760222883968L, 4169130984218603977L, 8704735066548983092L, -7434942421723328896L,
        6051893685242587102L, -988872420361912808L, -8455148785922690973L, -2611580846888879754L,
        6152615308549405226L, -27724577447557503L, 2158251414277878701L, 6434199674403902982L,
        8959276536077927566L, -7046943902649980649L, 1551943345379784287L, 7394579389402726235L,
        7193856357340341239L, -6092915261583353728L, 3308955608827063414L, 1294593425604187647L,
        -3867546443021390062L, -1452586245756558403L, 2171330643012039462L, 8901707821618659571L,
        7982372448552010908L, 6058003620186660193L, -4866865609207793852L, 5386734624839522254L,
        -2618312501846383442L, 7947330193161854094L, -7112579627348047296L, -3731270381631379622L,
        8582091146766067228L, 158400823029431380L, -4600624801207538739L, -7454112170705426886L,
        593207907296178343L, -6457864912229742505L, -1919966178185548981L, 3685957922159573342L,
        -8237376882630689081L, -7498762942320973576L, 2804802371329248529L, 2594933328840983810L,
        8262799129070039677L, 929019209565333533L, 2194858499329990192L, 4828367802195353553L,
        -1265822103878317777L, -8930034542732212254L, 2529397680379237343L, -4961855779243386913L,
        -1965488860248622801L, 3335921460055002002L, -7861955440994491207L, -5103058233489543605L,
        9079124649181379812L, -2374946782423036429L, -1475492179889159169L, -135338792826448118L,
        -738484821180834038L, -2950421409349930977L, -1476195586104410602L, -5907316744573492881L,
        -553948384064733057L, 1080722651229331196L, -3459924361962094674L, 72034491276456928L,
    };

    #endregion

    #region Public methods and operators

    /// <summary>
    /// Gets the watermark palette.
    /// </summary>
    /// <returns>Returns watermark palette.</returns>
    public int[] GetPalette()
    {
        // Returns the field's own array, so changes a caller makes to it are seen by every later
        // call.
        return palette;
    }

    /// <summary>
    /// Renders the logo.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <returns></returns>
    public static int[] RenderPixels(int width, int height)
    {
        // Draws the watermark path at the requested size. The path is laid out in 200×200 drawing
        // units and is stretched independently on each axis to fit width and height, then filled
        // with opaque mid-gray. The result holds one ARGB value per bitmap pixel, in the order
        // WritePixels produces.
        var size = DrawingSize;
        using (var bmp = new Bitmap(width, height))
        {
            using (var graph = Graphics.FromImage(bmp))
            {
                // Configure graph
                graph.PageUnit = GraphicsUnit.Pixel;
                // Anti-aliasing blends the path edges, so pixels along the outline get partial
                // values instead of either full gray or nothing.
                graph.SmoothingMode = SmoothingMode.AntiAlias;
                // Load watermark path
                List<RectangleF> rects;
                // A using block accepts a null resource and skips disposing it, so the null check
                // inside is reached without error.
                using (var path = LoadWatermarkPath(graph, out rects))
                {
                    if (path == null)
                    {
                        // When no path is available, the result comes from RasterCanvas.cluz for
                        // the same size, and this bitmap is not used.
                        using (var engine = new RasterCanvas(width, height))
                        {
                            return engine.cluz();
                        }
                    }
                    var target = new SizeF(width, height);
                    // Scaling happens only when the target differs from 200×200. For a 400×100
                    // target, scaleX is 2 and scaleY is 0.5, so the path is stretched horizontally
                    // and squashed vertically; the aspect ratio is not kept.
                    if (target != size)
                    {
                        // Prepare matrix to warp watermark
                        var matrix = new Matrix();
                        var scaleX = target.Width / size.Width;
                        var scaleY = target.Height / size.Height;
                        // Fill the matrix
                        matrix.Scale(scaleX, scaleY);
                        // Apply transformations
                        path.Transform(matrix);
                    }
                    // Create "tone" brush
                    using (var brush = new SolidBrush(Color.FromArgb(0x80, 0x80, 0x80)))
                    {
                        // Color.FromArgb with three components sets alpha to 255, so the fill is
                        // fully opaque gray (128, 128, 128).
                        graph.FillPath(brush, path);
                    }
                }
            }
            // Get pixels of image
            var result = new Int32[bmp.Width * bmp.Height];
            // Pixels are read only after the Graphics using block has ended and the Graphics is
            // disposed, so all drawing is finished on the bitmap.
            BitmapHelper.WritePixels(bmp, result);
            return result;
        }
    }

    /// <summary>
    /// Builds a mask at the given size: the four text frames are drawn white and rotated 45 degrees
    /// about the image center, then any pixel whose sample alpha is 127 or more is overwritten with
    /// opaque black. samples must not be longer than width × height, and index i is taken to be the
    /// same pixel in samples and in the bitmap's pixel array.
    /// </summary>
    public override int[] Apply(int width, int height, Int32[] samples)
    {
        var size = DrawingSize;
        // Dividing an int by a float gives float ratios. A 100×300 target gives scaleX 0.5 and
        // scaleY 1.5 against the 200×200 layout.
        var scaleX = width / size.Width;
        var scaleY = height / size.Height;
        int[] watermark = null;
        using (var bmp = new Bitmap(width, height))
        {
            using (var graph = Graphics.FromImage(bmp))
            {
                graph.PageUnit = GraphicsUnit.Pixel;
                // Unlike RenderPixels, anti-aliasing is off here, so frame edges come out as hard
                // pixels.
                graph.SmoothingMode = SmoothingMode.None;

                var output = new GraphicsPath();
                // Prepare matrix to warp watermark
                var matrix = new Matrix();
                // Add text frames to graph path
                foreach (var rectangle in TextRectangles)
                {
                    // Each frame extends 2 units beyond its text rectangle on every side. The
                    // first rectangle (47.323, 59.699, 105.118 × 13.615) becomes (45.323, 57.699,
                    // 109.118 × 17.615).
                    var target = RectangleF.Inflate(rectangle, 2f, 2f);
                    // The corner radius is one seventh of the inflated height, about 2.52 for that
                    // first frame.
                    var path = CreateRoundedRectangle(target, target.Height / 7f);
                    // Scale frame
                    matrix.Scale(scaleX, scaleY);
                    path.Transform(matrix);
                    // Matrix.Scale multiplies onto the current matrix. Without this reset the
                    // second frame would be scaled by scaleX², and each later frame by a further
                    // factor.
                    matrix.Reset();
                    // Add transformed path
                    output.AddPath(path, false);
                    path.Dispose();
                }
                // Apply final transform to all
                var center = new PointF(width >> 1, height >> 1);
                // After the last reset the matrix is the identity again, so the combined path
                // receives only this 45-degree rotation about the center. width >> 1 halves with
                // integer division, so 201 becomes 100.
                matrix.RotateAt(45.0F, center);
                output.Transform(matrix);
                using (var brush = new SolidBrush(Color.White))
                {
                    // A single FillPath call covers every frame at once.
                    graph.FillPath(brush, output);
                }
                output.Dispose();
            }
            // The mask array is sized from the same width and height the bitmap was created with,
            // so it matches the pixels WritePixels supplies.
            watermark = new Int32[width * height];
            BitmapHelper.WritePixels(bmp, watermark);
            // ToArgb gives opaque black: alpha 255 and zero in every color channel.
            var watermarkColor = Color.Black.ToArgb();
            // Mark opaque samples
            for (var i = 0; i < samples.Length; i++)
            {
                // >> binds tighter than &, so this is (samples[i] >> 24) & 0xff, the alpha byte;
                // the mask removes the sign bits an arithmetic shift brings in. A sample of
                // 0x80FFFFFF has alpha 128 and is marked. A sample of 0x7EFFFFFF has alpha 126 and
                // keeps its drawn value.
                if ((samples[i] >> 24 & 0xff) >= 127)
                {
                    watermark[i] = watermarkColor;
                }
            }
        }
        return watermark;
    }

    /// <summary>
    /// Creates the watermark pixels for the specified size.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <returns></returns>
    public override int[] CreateBuffer(int width, int height)
    {
        // Only an exact 200×200 request returns the cached decoded array, as the same instance.
        // Any other size, even 200×199, is drawn again by RenderPixels and returns a new array.
        if (ImageSize.Width == width && ImageSize.Height == height)
        {
            return pixels;
        }
        else
        {
            return RenderPixels(width, height);
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Gets the vector path and a rectangle list from a packaged resource. args carries the
    /// Graphics in its first slot and an empty second slot, which is read back as the out
    /// rectangles.
    /// </summary>
    private static GraphicsPath LoadWatermarkPath(Graphics graph, out List<RectangleF> rectangles)
    {
        object[] args = new object[] { graph, null };
        var invoker = Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd();
        Stream stream = Resources.OpenResource();
        try
        {
            // The result is cast to GraphicsPath. A null result stays null through the cast, and
            // RenderPixels treats it as the case with no path.
            return (GraphicsPath)invoker.cxrw(stream, "7l3%[1,CWY", args);
        }
        finally
        {
            // Assigned in finally, so the out parameter gets a value even when cxrw throws. A null
            // slot casts to a null list.
            rectangles = (List<RectangleF>)args[1];
        }
    }

    /// <summary>
    /// Reinterprets WatermarkData as a flat byte array and wraps it in a MemoryStream positioned at
    /// zero.
    /// </summary>
    private static MemoryStream CreateDataStream()
    {
        // Copy values to bytes
        var values = WatermarkData;
        // Each long takes eight bytes, so << 3 multiplies the element count by eight.
        var span = new byte[values.Length << 3];
        {
            var source = values;
            var target = span;
            var offset = 0;
            var count = target.Length;
            // Buffer.BlockCopy counts in bytes, not elements, and copies the longs in memory
            // order. On a little-endian machine this puts each value's lowest byte first.
            Buffer.BlockCopy(source, 0, target, offset, count);
        }
        return new MemoryStream(span);
    }

    /// <summary>
    /// Measures the bounds actually covered by text in the given font, using one character range
    /// that spans the whole string. A null format is replaced with a default StringFormat; a
    /// supplied format has its measurable ranges overwritten. text must not be null, because its
    /// Length is read.
    /// </summary>
    private static SizeF MeasureText(Graphics graphics, string text, Font font, StringFormat format)
    {
        if (format == null)
        {
            format = new StringFormat();
        }
        var target = new RectangleF(0, 0, 1000, 1000);
        var range = new[] { new CharacterRange(0, text.Length) };
        {
            var ranges = range;
            format.SetMeasurableCharacterRanges(ranges);
        }
        // Take result
        target = graphics.MeasureCharacterRanges(text, font, target, format)[0].GetBounds(graphics);
        // Only the first region is read, matching the single range set above. Its size is the
        // bounding box in the graphics' page units.
        return target.Size;
    }

    /// <summary>
    /// Builds a closed outline from four quarter-circle arcs, each drawn in a square of side 2 ×
    /// radius. The corners are visited top-left (start 180°), top-right (270°), bottom-right (0°)
    /// and bottom-left (90°), and each arc sweeps 90°. With y pointing down this traces the
    /// rectangle clockwise, and CloseFigure joins the last arc back to the first.
    /// </summary>
    private static GraphicsPath CreateRoundedRectangle(RectangleF rect, Single radius)
    {
        // Prepare size
        var diameter = radius * 2f;
        // Prepare size
        var size = new SizeF(diameter, diameter);
        // Prepare ellipse arc
        var arc = new RectangleF(rect.Location, size);
        // Prepare final result
        var path = new GraphicsPath();
        // Handle zero radius
        if (radius == 0.0F)
        {
            // A zero radius would give zero-size arcs, so a plain rectangle is returned instead.
            path.AddRectangle(rect);
            return path;
        }
        // Add ellipse
        path.AddArc(arc, 0xB4, 0x5A);
        // Place arc to top right corner
        arc.X = rect.Right - diameter;
        // Add second arc
        path.AddArc(arc, 0x010E, 0x5A);
        // Place arc to bottom right corner
        arc.Y = rect.Bottom - diameter;
        // Add third arc
        path.AddArc(arc, 0x00, 0x5A);
        // Place arc to bottom left corner
        arc.X = rect.Left;
        // Add fourth arc
        path.AddArc(arc, 0x5A, 0x5A);
        // Close figure
        path.CloseFigure();
        return path;
    }

    /// <summary>
    /// Tries each candidate face name in order and keeps the first one for which a 14.5-point
    /// regular Font can be constructed. Returns false, with font null, when every attempt throws.
    /// </summary>
    private static bool TryCreateFont(out Font font)
    {
        var names = new[]
        {
            StringDecoder.DecodeString(312485381),
            StringDecoder.DecodeString(312606792),
            StringDecoder.DecodeString(312907058),
            StringDecoder.DecodeString(312945467),
            StringDecoder.DecodeString(312485419)
        };
        font = null;
        foreach (var face in names)
        {
            // Any exception from Font construction is swallowed, so the loop moves on to the next
            // name.
            try
            {
                font = new Font(face, 14.5f, FontStyle.Regular, GraphicsUnit.Point);
            }
            catch
            {
                // Hide all
            }
            if (font != null)
            {
                break;
            }
        }
        return font != null;
    }

    #endregion

    #endregion
}
