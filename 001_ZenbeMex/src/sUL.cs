/*
 * Fills a new yUL from a kUp source in stages: ReadCommon always runs, ReadTypeSpecific runs only
 * when the result's M() matches one string, and ReadVersion4Fields and ReadVersion5Fields run when
 * the result's j() is at least 4 and 5. Those checks read the result after ReadCommon has filled
 * it, so that step must come first. v separately reports whether a source is non-null and holds
 * the five keys it tests; d itself never calls v.
 */
using System;
using System.Collections.Generic;

using ZenbeMex.Saving;

using static YFP;

internal static class sUL
{
    internal static yUL d ( kUp source )
    {
        yUL result = new yUL ( );
        sUL.ReadCommon ( result, source );
        // Ordinal comparison, so the match is exact and case-sensitive.
        if ( string.Equals ( result.M ( ), O ( -745560825 ), StringComparison.Ordinal ) )
        {
            sUL.ReadTypeSpecific ( result, source );
        }
        // The gates add up: with j() equal to 5 both version readers run, the version 4 one first.
        if ( result.j ( ) >= 4 )
        {
            sUL.ReadVersion4Fields ( result, source );
        }
        if ( result.j ( ) >= 5 )
        {
            sUL.ReadVersion5Fields ( result, source );
        }
        return result;
    }

    internal static bool v ( kUp source )
    {
        return source != null
            && source.c ( ).ContainsKey ( O ( -745719712 ) )
            && source.c ( ).ContainsKey ( O ( -745837546 ) )
            && source.c ( ).ContainsKey ( O ( -745837554 ) )
            && source.c ( ).ContainsKey ( O ( -745837506 ) )
            && source.c ( ).ContainsKey ( O ( -745837530 ) );
    }

    private static void ReadCommon ( yUL result, kUp source )
    {
        hUp header = source.n<hUp> ( O ( -745719712 ), true );
        result.V ( header.v ( ) );
        result.r ( source.u ( O ( -745837066 ), 0 ) );
        result.i ( source.u ( O ( -745718022 ), 40 ) );
    }

    private static void ReadTypeSpecific ( yUL result, kUp source )
    {
        result.L ( source.O ( O ( -745837546 ) ) );
        result.f ( sUL.ReadQuantity ( source ) );
        result.l ( fUL.V ( source.b ( O ( -745837554 ) ) ) );
        result.z ( fUL.V ( source.b ( O ( -745837506 ) ) ) );
    }

    private static void ReadVersion4Fields ( yUL result, kUp source )
    {
        result.E ( source.T ( O ( -745718727 ), true ) );
        result.U ( source.m ( O ( -745718761 ), O ( -745904068 ) ) );
        result.X ( source.m ( O ( -745718758 ), O ( -745904068 ) ) );
        // This group is optional: when it is absent R is never called, and nested values that
        // don't read as kUp are skipped rather than added.
        kUp entries = source.n<kUp> ( O ( -745718771 ), false );
        if ( entries != null )
        {
            result.R ( new Dictionary<string, FUL> ( entries.c ( ).Count ) );
            foreach ( string key in entries.c ( ).Keys )
            {
                kUp entry = entries.n<kUp> ( key, false );
                if ( entry != null )
                {
                    result.S ( ).Add ( key, sUL.ParseCategory ( entry ) );
                }
            }
        }
    }

    private static void ReadVersion5Fields ( yUL result, kUp source )
    {
        result.x ( fUL.V ( source.b ( O ( -745836079 ) ) ) );
        result.k ( fUL.V ( source.b ( O ( -745718282 ) ) ) );
        result.F ( source.b ( O ( -745718273 ) ) );
    }

    private static FUL ParseCategory ( kUp source )
    {
        // Upper-casing makes the match case-insensitive; one value maps to default(FUL), three
        // others to named members, and anything else throws ArgumentException.
        string category = source.m ( O ( -745718301 ), null ).ToUpperInvariant ( );
        if ( category == O ( -745718315 ) )
        {
            return default ( FUL );
        }
        if ( category == O ( -745718312 ) )
        {
            return FUL.a;
        }
        if ( category == O ( -745718335 ) )
        {
            return FUL.z;
        }
        if ( category == O ( -745718347 ) )
        {
            return FUL.n;
        }
        throw new ArgumentException ( O ( -745718343 ) );
    }

    private static int ReadQuantity ( kUp source )
    {
        // The range read is preferred when present and YJ.w accepts its two values, returning
        // SUpiFv cast to int; otherwise the same key is read again as a required qUp.
        RUp range = source.n<RUp> ( O ( -745837530 ), false );
        if ( range != null && YJ.w ( range.SUpiFd ( ), range.SUpiFv ( ) ) )
        {
            return (int)range.SUpiFv ( );
        }
        return (int)source.n<qUp> ( O ( -745837530 ), true ).v ( );
    }
}
