/*
 * Imports OfficeMath from a byte array in the given LoadFormat.
 */
using ZenbeMex;
using ZenbeMex.Math;

internal interface IMathImporter
{
    OfficeMath ImportMath(byte[] data, LoadFormat format);
}
