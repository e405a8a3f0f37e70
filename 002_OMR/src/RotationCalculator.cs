/*
 * Answers two lookup questions about System.Drawing rotate/flip transforms using two static tables
 * and no instance state, so the methods can be called in any order and any number of times.
 * GetInverseFlip scans Opposites, whose rows pair a transform with the one that undoes it, and
 * returns the partner of the input. GetRotationBetween scans RotateFlipTypes, whose rows hold a
 * rotation point position, a transform and a second position, all stored as ints, and returns the
 * transform of the row that links the two positions it is given. Both methods answer the no-change
 * case before scanning and throw when the scan finds no row.
 */
using Aspose.OMR;
using Aspose.OMR.Exceptions;
using Aspose.OMR.Generation;
using System;
using System.Drawing;

/// <summary>
/// Rotate flip helper.
/// </summary>
internal sealed class RotationCalculator
{
    #region private static fields

    /// <summary>
    /// Array that contains rotate/flip modes and opposite rotate/flip modes.
    /// </summary>
    private static RotateFlipType[][] Opposites = new RotateFlipType[][]
    {
        new RotateFlipType[] {RotateFlipType.Rotate270FlipX, RotateFlipType.Rotate270FlipX },
        new RotateFlipType[] {RotateFlipType.Rotate180FlipX, RotateFlipType.Rotate180FlipX },
        new RotateFlipType[] {RotateFlipType.Rotate90FlipNone, RotateFlipType.Rotate270FlipNone },
        new RotateFlipType[] {RotateFlipType.Rotate90FlipX, RotateFlipType.Rotate90FlipX },
        new RotateFlipType[] {RotateFlipType.Rotate180FlipNone, RotateFlipType.Rotate180FlipNone },
        new RotateFlipType[] {RotateFlipType.RotateNoneFlipX, RotateFlipType.RotateNoneFlipX },
        new RotateFlipType[] {RotateFlipType.Rotate270FlipNone, RotateFlipType.Rotate90FlipNone }
    };

    /// <summary>
    /// Array that contains rotate/flip modes based on given and wanted rotation point pairs.
    /// </summary>
    private static int[][] RotateFlipTypes = new int[][]
        {
            new int[] {(int)RotationPointPosition.LeftTopHorizontal, (int)RotateFlipType.Rotate90FlipNone, (int)RotationPointPosition.RightTopVertical},
            new int[] {(int)RotationPointPosition.LeftTopHorizontal, (int)RotateFlipType.Rotate180FlipNone, (int)RotationPointPosition.RightBottomHorizontal},
            new int[] {(int)RotationPointPosition.LeftTopHorizontal, (int)RotateFlipType.Rotate270FlipNone, (int)RotationPointPosition.LeftBottomVertical},
            new int[] {(int)RotationPointPosition.LeftTopHorizontal, (int)RotateFlipType.RotateNoneFlipX, (int)RotationPointPosition.RightTopHorizontal},
            new int[] {(int)RotationPointPosition.LeftTopHorizontal, (int)RotateFlipType.Rotate90FlipX, (int)RotationPointPosition.LeftTopVertical},
            new int[] {(int)RotationPointPosition.LeftTopHorizontal, (int)RotateFlipType.Rotate180FlipX, (int)RotationPointPosition.LeftBottomHorizontal},
            new int[] {(int)RotationPointPosition.LeftTopHorizontal, (int)RotateFlipType.Rotate270FlipX, (int)RotationPointPosition.RightBottomVertical},

            new int[] {(int)RotationPointPosition.LeftTopVertical, (int)RotateFlipType.Rotate90FlipNone, (int)RotationPointPosition.RightTopHorizontal},
            new int[] {(int)RotationPointPosition.LeftTopVertical, (int)RotateFlipType.Rotate180FlipNone, (int)RotationPointPosition.RightBottomVertical},
            new int[] {(int)RotationPointPosition.LeftTopVertical, (int)RotateFlipType.Rotate270FlipNone, (int)RotationPointPosition.LeftBottomHorizontal},
            new int[] {(int)RotationPointPosition.LeftTopVertical, (int)RotateFlipType.RotateNoneFlipX, (int)RotationPointPosition.RightTopVertical},
            new int[] {(int)RotationPointPosition.LeftTopVertical, (int)RotateFlipType.Rotate90FlipX, (int)RotationPointPosition.LeftTopHorizontal},
            new int[] {(int)RotationPointPosition.LeftTopVertical, (int)RotateFlipType.Rotate180FlipX, (int)RotationPointPosition.LeftBottomVertical},
            new int[] {(int)RotationPointPosition.LeftTopVertical, (int)RotateFlipType.Rotate270FlipX, (int)RotationPointPosition.RightBottomHorizontal},

            new int[] {(int)RotationPointPosition.RightTopHorizontal, (int)RotateFlipType.Rotate90FlipNone, (int)RotationPointPosition.RightBottomVertical},
            new int[] {(int)RotationPointPosition.RightTopHorizontal, (int)RotateFlipType.Rotate180FlipNone, (int)RotationPointPosition.LeftBottomHorizontal},
            new int[] {(int)RotationPointPosition.RightTopHorizontal, (int)RotateFlipType.Rotate270FlipNone, (int)RotationPointPosition.LeftTopVertical},
            new int[] {(int)RotationPointPosition.RightTopHorizontal, (int)RotateFlipType.RotateNoneFlipX, (int)RotationPointPosition.LeftTopHorizontal},
            new int[] {(int)RotationPointPosition.RightTopHorizontal, (int)RotateFlipType.Rotate90FlipX, (int)RotationPointPosition.LeftBottomVertical},
            new int[] {(int)RotationPointPosition.RightTopHorizontal, (int)RotateFlipType.Rotate180FlipX, (int)RotationPointPosition.RightBottomHorizontal},
            new int[] {(int)RotationPointPosition.RightTopHorizontal, (int)RotateFlipType.Rotate270FlipX, (int)RotationPointPosition.RightTopVertical},

            new int[] {(int)RotationPointPosition.RightTopVertical, (int)RotateFlipType.Rotate90FlipNone, (int)RotationPointPosition.RightBottomHorizontal},
            new int[] {(int)RotationPointPosition.RightTopVertical, (int)RotateFlipType.Rotate180FlipNone, (int)RotationPointPosition.LeftBottomVertical},
            new int[] {(int)RotationPointPosition.RightTopVertical, (int)RotateFlipType.Rotate270FlipNone, (int)RotationPointPosition.LeftTopHorizontal},
            new int[] {(int)RotationPointPosition.RightTopVertical, (int)RotateFlipType.RotateNoneFlipX, (int)RotationPointPosition.LeftTopVertical},
            new int[] {(int)RotationPointPosition.RightTopVertical, (int)RotateFlipType.Rotate90FlipX, (int)RotationPointPosition.LeftBottomHorizontal},
            new int[] {(int)RotationPointPosition.RightTopVertical, (int)RotateFlipType.Rotate180FlipX, (int)RotationPointPosition.RightBottomVertical},
            new int[] {(int)RotationPointPosition.RightTopVertical, (int)RotateFlipType.Rotate270FlipX, (int)RotationPointPosition.RightTopHorizontal},

            new int[] {(int)RotationPointPosition.RightBottomHorizontal, (int)RotateFlipType.Rotate90FlipNone, (int)RotationPointPosition.LeftBottomVertical},
            new int[] {(int)RotationPointPosition.RightBottomHorizontal, (int)RotateFlipType.Rotate180FlipNone, (int)RotationPointPosition.LeftTopHorizontal},
            new int[] {(int)RotationPointPosition.RightBottomHorizontal, (int)RotateFlipType.Rotate270FlipNone, (int)RotationPointPosition.RightTopVertical},
            new int[] {(int)RotationPointPosition.RightBottomHorizontal, (int)RotateFlipType.RotateNoneFlipX, (int)RotationPointPosition.LeftBottomHorizontal},
            new int[] {(int)RotationPointPosition.RightBottomHorizontal, (int)RotateFlipType.Rotate90FlipX, (int)RotationPointPosition.RightBottomVertical},
            new int[] {(int)RotationPointPosition.RightBottomHorizontal, (int)RotateFlipType.Rotate180FlipX, (int)RotationPointPosition.RightTopHorizontal},
            new int[] {(int)RotationPointPosition.RightBottomHorizontal, (int)RotateFlipType.Rotate270FlipX, (int)RotationPointPosition.LeftTopVertical},

            new int[] {(int)RotationPointPosition.RightBottomVertical, (int)RotateFlipType.Rotate90FlipNone, (int)RotationPointPosition.LeftBottomHorizontal},
            new int[] {(int)RotationPointPosition.RightBottomVertical, (int)RotateFlipType.Rotate180FlipNone, (int)RotationPointPosition.LeftTopVertical},
            new int[] {(int)RotationPointPosition.RightBottomVertical, (int)RotateFlipType.Rotate270FlipNone, (int)RotationPointPosition.RightTopHorizontal},
            new int[] {(int)RotationPointPosition.RightBottomVertical, (int)RotateFlipType.RotateNoneFlipX, (int)RotationPointPosition.LeftBottomVertical},
            new int[] {(int)RotationPointPosition.RightBottomVertical, (int)RotateFlipType.Rotate90FlipX, (int)RotationPointPosition.RightBottomHorizontal},
            new int[] {(int)RotationPointPosition.RightBottomVertical, (int)RotateFlipType.Rotate180FlipX, (int)RotationPointPosition.RightTopVertical},
            new int[] {(int)RotationPointPosition.RightBottomVertical, (int)RotateFlipType.Rotate270FlipX, (int)RotationPointPosition.LeftTopHorizontal},

            new int[] {(int)RotationPointPosition.LeftBottomHorizontal, (int)RotateFlipType.Rotate90FlipNone, (int)RotationPointPosition.LeftTopVertical},
            new int[] {(int)RotationPointPosition.LeftBottomHorizontal, (int)RotateFlipType.Rotate180FlipNone, (int)RotationPointPosition.RightTopHorizontal},
            new int[] {(int)RotationPointPosition.LeftBottomHorizontal, (int)RotateFlipType.Rotate270FlipNone, (int)RotationPointPosition.RightBottomVertical},
            new int[] {(int)RotationPointPosition.LeftBottomHorizontal, (int)RotateFlipType.RotateNoneFlipX, (int)RotationPointPosition.RightBottomHorizontal},
            new int[] {(int)RotationPointPosition.LeftBottomHorizontal, (int)RotateFlipType.Rotate90FlipX, (int)RotationPointPosition.RightTopVertical},
            new int[] {(int)RotationPointPosition.LeftBottomHorizontal, (int)RotateFlipType.Rotate180FlipX, (int)RotationPointPosition.LeftTopHorizontal},
            new int[] {(int)RotationPointPosition.LeftBottomHorizontal, (int)RotateFlipType.Rotate270FlipX, (int)RotationPointPosition.LeftBottomVertical},

            new int[] {(int)RotationPointPosition.LeftBottomVertical, (int)RotateFlipType.Rotate90FlipNone, (int)RotationPointPosition.LeftTopHorizontal},
            new int[] {(int)RotationPointPosition.LeftBottomVertical, (int)RotateFlipType.Rotate180FlipNone, (int)RotationPointPosition.RightTopVertical},
            new int[] {(int)RotationPointPosition.LeftBottomVertical, (int)RotateFlipType.Rotate270FlipNone, (int)RotationPointPosition.RightBottomHorizontal},
            new int[] {(int)RotationPointPosition.LeftBottomVertical, (int)RotateFlipType.RotateNoneFlipX, (int)RotationPointPosition.RightBottomVertical},
            new int[] {(int)RotationPointPosition.LeftBottomVertical, (int)RotateFlipType.Rotate90FlipX, (int)RotationPointPosition.RightTopHorizontal},
            new int[] {(int)RotationPointPosition.LeftBottomVertical, (int)RotateFlipType.Rotate180FlipX, (int)RotationPointPosition.LeftTopVertical},
            new int[] {(int)RotationPointPosition.LeftBottomVertical, (int)RotateFlipType.Rotate270FlipX, (int)RotationPointPosition.LeftBottomHorizontal}
        };

    #endregion

    #region internal methods

    /// <summary>
    /// Returns opposite rotateflip type.
    /// </summary>
    /// <param name="type">Rotate/flip type.</param>
    /// <returns><see cref="RotateFlipType"/> object.</returns>
    /// <remarks>Returns <see cref="RotateFlipType.RotateNoneFlipNone"/> if given <see cref="RotateFlipType.RotateNoneFlipNone"/>.</remarks>
    internal RotateFlipType GetInverseFlip(RotateFlipType type)
    {
        // RotateNoneFlipNone has no row in Opposites, so it is answered here; without this check
        // the loop would find nothing and throw. The alias Rotate180FlipXY shares its value with
        // RotateNoneFlipNone and also returns here.
        if (type == RotateFlipType.RotateNoneFlipNone) return RotateFlipType.RotateNoneFlipNone;

        // Linear scan over the seven rows, where the first row whose first entry equals the input
        // decides the result. Example: Rotate90FlipNone matches the third row and returns
        // Rotate270FlipNone, Rotate270FlipNone returns Rotate90FlipNone, and Rotate180FlipNone and
        // the four FlipX transforms each return themselves.
        foreach (var item in RotationCalculator.Opposites)
        {
            // Comparison is by enum value, so an alias such as Rotate180FlipY, which equals
            // RotateNoneFlipX, matches the row of the member whose value it shares.
            if (item[0] == type) return item[1];
        }

        // The seven rows plus the check above cover all eight distinct RotateFlipType values, so
        // this is reached only for an integer cast to RotateFlipType outside that set.
        throw new NotImplementedException(Message.NotImplementedMessage);
    }

    /// <summary>
    /// Returns rotate flip type based on wanted and given rotate points.
    /// </summary>
    /// <param name="given">Given <see cref="RotationPointPosition"/>.</param>
    /// <param name="wanted">Wanted <see cref="RotationPointPosition"/>.</param>
    /// <returns><see cref="RotateFlipType"/> object.</returns>
    internal RotateFlipType GetRotationBetween(RotationPointPosition given, RotationPointPosition wanted)
    {
        // Equal positions need no transform, and no row in RotateFlipTypes has the same position
        // in its first and third entries, so this case has to be answered before the scan or it
        // would fall through to the exception.
        if (given == wanted) return RotateFlipType.RotateNoneFlipNone;

        // Scans all 56 rows in order and returns the first match. The match puts wanted in the
        // first column and given in the third. Example: given RightTopVertical and wanted
        // LeftTopHorizontal select the row LeftTopHorizontal, Rotate90FlipNone, RightTopVertical
        // and return Rotate90FlipNone.
        for (int i = 0; i < RotationCalculator.RotateFlipTypes.Length; i++)
        {
            // The table stores enums as ints, so both positions are cast for the comparison and
            // the middle entry is cast back to RotateFlipType on return. Each of the eight
            // positions heads seven rows whose third entries are the seven other positions, so
            // every ordered pair of different positions from that set matches exactly one row.
            if (RotationCalculator.RotateFlipTypes[i][0] == (int)wanted && RotationCalculator.RotateFlipTypes[i][2] == (int)given)
                return (RotateFlipType)RotationCalculator.RotateFlipTypes[i][1];
        }

        // Reached only when a position outside the eight listed in the table is passed, since
        // every unequal pair of those eight has a row.
        throw new RuntimeExceptionOMR(Message.NoRotationType);
    }

    #endregion
}
