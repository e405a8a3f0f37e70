/// <summary>
/// In-place operations on 32-bit ARGB arrays that change red, green and blue but keep alpha: gamma,
/// brightness, contrast and grayscale. Also an Otsu threshold from a luminance histogram, and an
/// adaptive threshold that grays a block of rows, builds a summed-area table over the precision
/// grid and sets each pixel black or white against its local mean.
/// </summary>
internal static class ImageProcessing
{
public static void ApplyGamma(int[] argb32Pixels, float gr, float gg, float gb)
{
int x;
// The lookup tables are built once per call; with gamma 2.2, input 128 maps to 255 *
// (128/255)^(1/2.2) + 0.5 ≈ 186.
byte[] rt = new byte[256];
byte[] gt = new byte[256];
byte[] bt = new byte[256];
for (x = 0; x < 256; x++)
{
rt[x] = (byte)System.Math.Min(255, (int)(255 * System.Math.Pow(x / 255.0, 1.0 / gr) + 0.5));
gt[x] = (byte)System.Math.Min(255, (int)(255 * System.Math.Pow(x / 255.0, 1.0 / gg) + 0.5));
bt[x] = (byte)System.Math.Min(255, (int)(255 * System.Math.Pow(x / 255.0, 1.0 / gb) + 0.5));
}
for (var i = 0; i < argb32Pixels.Length; i++)
{
var col = argb32Pixels[i];
var r = (col >> 16) & 0xff;
var g = (col >> 8) & 0xff;
var b = (col) & 0xff;
argb32Pixels[i] = (col & ~0xffffff)| (rt[r] << 16)| (gt[g] << 8)| (bt[b]);
}
}
public static void AdjustBrightness(int[] argb32Pixels, int brightness)
{
// The offset is clamped to ±255 and each channel sum to 0–255, so 250 + 10 gives 255.
if (brightness < -255)
{
brightness = -255;
} 
else if (brightness > 255)
{
brightness = 255;
}
for (var i = 0; i < argb32Pixels.Length; i++)
{
var col = argb32Pixels[i];
var r = ((col >> 16) & 0xff) + brightness;
if (r < 0)
{
r = 0;
}else if (r > 255)
{
r = 255;
}
var g = ((col >> 8) & 0xff) + brightness;
if (g < 0)
{
g = 0;
}
else if (g > 255)
{
g = 255;
} 
var b = ((col) & 0xff) + brightness;
if (b < 0)
{
b = 0;
}
else if (b > 255)
{
b = 255;
} 
argb32Pixels[i] = (col & ~0xffffff) | (r << 16) | (g << 8)| (b);
}
}
public static void AdjustContrast(int[] argb32Pixels, float contrast)
{
if (contrast < -100)
{   
contrast = -100;
} 
else if (contrast > 100)
{   
contrast = 100;
}
// Maps -100..100 to a factor of 0..2 and squares it: 50 gives 2.25, and -100 gives 0, which sends
// every channel to 127.
contrast = (100 + contrast) / 100f;
contrast *= contrast;
float x, j, z;
for (var i = 0; i < argb32Pixels.Length; i++)
{
var col = argb32Pixels[i];
x = ((col >> 16) & 0xff) / 255f;
j = ((col >> 8) & 0xff) / 255f;
z = ((col) & 0xff) / 255f;
x = (((x - 0.5f) * contrast) + 0.5f) * 255.0f;
j = (((j - 0.5f) * contrast) + 0.5f) * 255.0f;
z = (((z - 0.5f) * contrast) + 0.5f) * 255.0f;
if (x < 0)
{
x = 0;
} 
else if (x > 255)
{
x = 255;
}
if (j < 0)
{
j = 0;
}
else if (j > 255)
{
j = 255;
} 

if (z < 0)
{
z = 0;
} 
else if (z > 255)
{
z = 255;
}
argb32Pixels[i] = (

col & ~0xffffff)| ((byte)x <<16)| ((byte)j <<8)| ((byte)z);
}
}
public static byte ComputeThreshold(int[][] data)
{
var histogram = new int[256];
int k = 0;
foreach (var list in data)
{
foreach (var t in list)
{
var luminance = (int)(0.2126 * ((t >> 16) & 0xff) + 0.7152 * ((t >> 8) & 0xff) + 0.0722 * (t & 0xff));
histogram[luminance]++;
}
k += list.Length;
}
return FindOtsuThreshold(histogram,k);
}
/// <summary>
/// Tries each level t as the top of the background and keeps the first t with the largest tt * w *
/// (mean difference)^2; returns 0 when no level qualifies.
/// </summary>
public static byte FindOtsuThreshold(int[] ultimateData, int pixelCount)
{
int t, tt;
float total = 0f;
for (var k = 0; k < ultimateData.Length; k++)
{
total += k*ultimateData[k];
}
var q = 0f;
tt = 0;
float w2=0f;
int sn = 0;
for (t = 0; t < ultimateData.Length; t++)
{
tt += ultimateData[t];
// Levels before the first populated one are skipped, and the scan stops once every pixel falls in
// the background.
if (tt == 0)
{
continue;
}
var w = pixelCount - tt;
if (w == 0)
{
break;
}
q +=(t*ultimateData[t]);
var wb = q / tt;
var wf = (total - q) / w;
var num = (float)tt * (float)w * (wb - wf) * (wb - wf);
if (num <= w2)
{
continue;
}
w2 = num;
sn = t;
}
return (byte)sn;
}
public static void ConvertToGrayscale(int[] argb32Pixels)
{
for (var i = 0; i < argb32Pixels.Length; i++)
{
var el = argb32Pixels[i];
// Alpha is kept, and the luminance byte is copied into red, green and blue.
byte l = (byte)(0.2126 * ((el >> 16) & 0xff) + 0.7152 * ((el >> 8) & 0xff) + 0.0722 * (el & 0xff));
argb32Pixels[i] = ((el >> 24 & 0xff) << 24) | (l << 16) | (l << 8) | l;
}
}
public static void ApplyAdaptiveThreshold(ColorEntry[] rows, Aspose.PSD.Size precision, double threshold, int lineRadius)
{ 
if (rows == null)
{
throw new System.ArgumentNullException("rows");
} 
Aspose.PSD.Rectangle rec = Aspose.PSD.Rectangle.Empty;
int i, j, x, y;
foreach (var row in rows)
{
var g = row.asnv();
// Rows must form one block: a row at Left 0 must start where the union so far ends, and any other
// row must share its bottom; the first row must therefore start at Top 0.
if ((g.Left == 0 && g.Top != rec.Bottom) || (g.Left > 0 && g.Bottom != rec.Bottom))
{
throw new System.ArgumentOutOfRangeException("rows", "Rows should constitute a single image block without any distortions.");
} 
rec = Aspose.PSD.Rectangle.Union(rec, row.asnv());
} 
// Precision must be positive and no larger than the union of the rows.
if (precision.Width > rec.Width || precision.Height > rec.Height || precision.Width <= 0 || precision.Height <= 0)
{
throw new System.ArgumentOutOfRangeException("size", "Precision size is out of the superimposition boundaries.");
}
// lineRadius must be -1 (automatic) or from 2 up to the block's width and height.
if ((lineRadius <= 1 && lineRadius != -1) || (lineRadius > rec.Width || lineRadius > rec.Height))
{
throw new System.ArgumentOutOfRangeException("lineRadius", "Lineradius should be in range(1, 'width') and (1, 'height'), or be equal to (-1).");
}
threshold = threshold < 0 || threshold > 1 ? 0.15 : threshold;
var w = precision.Width;
var h = precision.Height;
var blockRadius =lineRadius;
if (lineRadius == -1)
{
// Automatic radius: width 100 gives kernel max(3, 12 | 1) = 13 and radius 6.
var kernelSize = System.Math.Max(3, (precision.Width / 8) | 1);
blockRadius = kernelSize / 2;
} 
foreach (var row in rows)
{
var raw = row.zgx();
ConvertToGrayscale(raw);
}
var plainImage = new int[w * h]; 
// Each row pixel goes to its own place in one w-wide image; pixels outside the precision grid
// are skipped.
foreach (var row in rows) { 
var g = row.asnv();
var raw = row.zgx();
for (j = 0; j < raw.Length; j++)
{
x = g.Left + j % g.Width;
y = g.Top + j / g.Width;
if (x >= 0 && x < w && y >= 0 && y < h)
plainImage[y * w + x] = raw[j] & 0xff;
}
}
var integralImage = new int[w * h];
// Summed-area table: each entry is its column sum down to y plus the entry to its left, so it
// totals all levels above and left of it, inclusive.
for (x = 0; x < w; x++)
{
var sum = 0;
for (y = 0; y < h; y++)
{
var index = y * w + x;
sum += plainImage[index];
if (x == 0)
{
integralImage[index] = sum;
} 
else
{
integralImage[index] = integralImage[index - 1] + sum;
}
}
} 
foreach (var dt in rows)
{
var box = dt.asnv();
var fromX = System.Math.Max(box.Left, 0);
var box1 = dt.asnv();
var toX = System.Math.Min(box1.Right, w);
var box2 = dt.asnv();
var fromY = System.Math.Max(box2.Top, 0);
var toY = System.Math.Min(dt.asnv().Bottom, h);
var rawDest = dt.zgx() ;
for (i = fromY; i < toY; i++)
{
var rgb = (i - box2.Top) * box2.Width + (fromX - box.Left);
for (j = fromX; j < toX; j++)
{
var x0 = j - blockRadius < 0 ? 0 : j - blockRadius;
var x1 = j + blockRadius >= w ? w - 1 : j + blockRadius;
var x2 = x0 - 1 < 0 ? 0 : x0 - 1;
y = i * w + j;
var y0 = i - blockRadius < 0 ? 0 : i - blockRadius;
var y1 = i + blockRadius >= h ? h - 1 : i + blockRadius;
var y2 = y0 - 1 < 0 ? 0 : y0 - 1;
// Box sum over the clamped window read from four table corners, with area taken from the same
// corners.
var sum = integralImage[y1 * w + x1]
- integralImage[y2 * w + x1]
- integralImage[y1 * w + x2]
+ integralImage[y2 * w + x2];
var area = (x1 - x2) * (y1 - y2);
// A pixel becomes black when its level times the area is at most (1 - threshold) times the box
// sum, meaning it is that fraction darker than its local mean; otherwise it becomes white.
var thr = plainImage[y] * area <= (long)(sum * (1.0 - threshold))
? 0
: 0xFF;
rawDest[rgb] = (rawDest[rgb] & ~0xffffff) | (thr << 16) | (thr << 8) | thr;
rgb++;
} 
}
}
}
}
