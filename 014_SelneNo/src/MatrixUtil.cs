/// <summary>
/// Builds TransformMatrix values for translation, scale and rotation in degrees, strips translation
/// from a matrix, moves the six coefficients to and from an ArrayValue, and reads a scale factor
/// per axis. The array helpers all use the order M11, M12, M21, M22, M31, M32. So ToObjectArray or
/// WriteToArray followed by FromObjectArray gives back the same coefficients. GetScaleX and
/// GetScaleY share GetScaleComponent, which falls back through the other matrix entries when the
/// preferred one is zero.
/// </summary>
[Api]
internal static class MatrixUtil
{
    public static System.Drawing.PointF TransformPoint( TransformMatrix m, float P2, float P3 ) { return m.bonn( new System.Drawing.PointF( P2, P3 ) ) ; }

    [Api]
    public static System.Drawing.PointF TransformPointInverse( TransformMatrix m, float P2, float P3 )
    {
        TransformMatrix m1 = GetLinearPart(m);

        return m1.bonn( new System.Drawing.PointF( P2, P3 ) ) ;
    }

    [Api]
    public static TransformMatrix GetLinearPart( TransformMatrix m )
    {
        // Keeps M11, M12, M21 and M22 and zeroes M31 and M32, so points mapped through the result
        // can be rotated, scaled or sheared but are not shifted.
        return new TransformMatrix( m.M11, m.M12, m.M21, m.M22, 0f, 0f );
    }

    public static ArrayValue ToObjectArray( TransformMatrix m )
    {
        return 
            new ArrayValue( 
                new object[]
                {
                    m.M11, 
                    m.M12, 
                    m.M21,
                    m.M22,
                    m.M31,
                    m.M32 
                }
            );
    }

    public static TransformMatrix FromObjectArray( ArrayValue p )
    {
        return 
            new TransformMatrix(
                System.Convert.ToSingle( p[ 0 ] ),
                System.Convert.ToSingle( p[ 1 ] ),
                System.Convert.ToSingle( p[ 2 ] ),
                System.Convert.ToSingle( p[ 3 ] ),
                System.Convert.ToSingle( p[ 4 ] ),
                System.Convert.ToSingle( p[ 5 ] )
            ) ;
    }

    public static void WriteToArray( ArrayValue array, TransformMatrix matrix )
    {
        array[ 0 ] = matrix.M11 ;
        array[ 1 ] = matrix.M12 ;
        array[ 2 ] = matrix.M21 ;
        array[ 3 ] = matrix.M22 ;
        array[ 4 ] = matrix.M31 ;
        array[ 5 ] = matrix.M32 ;
    }

    public static TransformMatrix CreateTranslation( float tx, float ty ) 
    {
        return new TransformMatrix( 1.0f, 0.0f, 0.0f, 1.0f, tx, ty );
    }

    public static TransformMatrix CreateScale( float sx, float sy ) { return new TransformMatrix( sx, 0.0f, 0.0f, sy, 0.0f, 0.0f ); }

    public static TransformMatrix CreateRotation(float angle)
    {
        // Converts degrees to radians. For example, 90 gives PI / 2, so the matrix is about (0, 1,
        // -1, 0) with no translation.
        double radians = System.Math.PI * angle / 180.0 ;
        return new TransformMatrix( (float) System.Math.Cos( radians ), (float)System.Math.Sin( radians ), - (float)System.Math.Sin( radians ), (float)System.Math.Cos( radians ), 0.0f, 0.0f );
    }

    [Api]
    public static float AbsValue( float a ) { return System.Math.Abs( a ) ; }

    [Api]
    public static float GetScaleX( TransformMatrix m ) { return GetScaleComponent( m , StringDecoder.DecodeString( 312641457 ) ) ; }

    [Api]
    public static float GetScaleY( TransformMatrix m ) { return GetScaleComponent( m, StringDecoder.DecodeString( 312715048 ) ) ; }

    private static float GetScaleComponent( TransformMatrix m, string axis )
    {
        // Only the key that GetScaleX passes selects the X order; any other string uses the Y
        // order.
        bool isX = axis == StringDecoder.DecodeString(312641457) ;
        float scale = isX ? m.M11 : m.M22 ;
        // Falls back when the value is zero or the smallest subnormal. For X the order is M11,
        // M22, M21, M12, and for Y it is M22, M11, M12, M21; the result is 1 if all four are zero.
        // For example, for (0, 2, -3, 0) X gives -3 and Y gives 2, with the sign kept.
        if ( AbsValue( scale ) <= float.Epsilon )
        {
            scale = isX ? m.M22 : m.M11 ;
            if ( AbsValue( scale ) <= float.Epsilon )
            {
                scale = isX ? m.M21 : m.M12 ;
                if ( AbsValue( scale ) <= float.Epsilon )
                {
                    scale = isX ? m.M12 : m.M21 ;

                    if ( AbsValue( scale ) <= float.Epsilon ) scale = 1.0f ;
                }
            }
        }
        return scale ;
    }
}
