using System;
using System.Collections;
using System.Text;

internal sealed class ListParser
{
    private static readonly string Alphabet = StringPool.Lookup( -188059245);

    public static string EncodePoints(double[][] points)
    {
    long deltaX;
    int i;
    long deltaY , value;
    int chunk;
    long previousX = 0L;
    long previousY = 0L;
    StringBuilder result = new StringBuilder();
    for(i = 0; i < points.Length; i++ ) 
    {
    // Coordinates are fixed to five decimals and stored as deltas from the previous point. The
    // first point is measured from zero.
    long currentX = (long)Math.Round(points[i][0] * (double) 100000 );
    long currentY = (long)Math.Round(points[i][1] * (double) 100000 );
    deltaX = currentX - previousX;
    deltaY = currentY - previousY;
    previousX = currentX;
    previousY = currentY;
    // Zigzag maps signed deltas to small unsigned values, so -1 becomes 1 and 1 becomes 2.
    deltaX = deltaX << 1 ^ deltaX >> 31 ;
    deltaY = deltaY << 1 ^ deltaY >> 31 ;     /* zigzag encoding */
    // Both deltas are paired into one number. Zigzag values 2 and 1 give 3*4/2+2 = 8.
    value = ( deltaX + deltaY ) * ( deltaX + deltaY + 1L ) / 2L + deltaX ;
    // Each character carries five bits, lowest first, and adding 32 marks that more follow. A
    // value of 0 still writes one character, so a point equal to the previous one is kept.
    do
    {
    chunk = (int)(value & 31L);
    value = (value - chunk) / 32L;
    if(value > 0L) { chunk += 32; }
    result.Append(Alphabet[chunk]);
    }
    while(value > 0L);
    }
    return result.ToString();
    }
    public static ArrayList DecodePoints(string text)
    {
    long value;
    int deltaX , position , deltaY , currentY , currentX , shift , digit , sum;
    ArrayList points = new ArrayList();
    position = 0;
    currentY = 0;
    currentX = 0;
    while(position < text.Length)
    {
    value = 0L;
    /* Kompektwert eines Punktes lesen und in seine Zahlen zerlegen ----- */
    shift = 0;
    do
    {
    // A truncated value or a character outside the alphabet discards the whole result, not just
    // the point.
    if(position >= text.Length) { return null; }
    digit = Alphabet.IndexOf(text[position++]);
    if(digit == -1) { return null; }
    value |= (digit & 31L) << shift;
    shift += 5;
    }
    while(digit >= 32);   /* Bit 6 (Wert 32) gesetzt? */
    /* Zahl in Summand 1 und Summand 2 zerlegen * Formel lsst sich mit Hilfe von pq-Formel herleiten.*/
    sum = (int)((Math.Sqrt(8L * value + 5L) - 1) / 2 ) ; value -= (sum * (sum + 1L) / 2L) ;
    /* ZigZag-Dekodierung und Punkte berechnen, Grad = Kodierter Wert / 100000.0 */
    deltaX = (int)value;
    deltaY = sum - deltaX;
    deltaY = (deltaY >> 1) ^ (- (deltaY & 1));
    deltaX = (deltaX >> 1) ^ (- (deltaX & 1));
    currentY += deltaY;
    currentX += deltaX;
    points.Add(new Dimensions(currentX * 0.00001 ,currentY * 0.00001));
    }
    return points;
    }
}
