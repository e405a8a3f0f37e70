/*
 * Treats a name as valid when it parses as at least two numbers, and keeps the first two as the X
 * and Y of the stored point.
 */
using System;
internal sealed class PointParser : NameValidator
{
    private Vector3D2 point;

    internal Vector3D2 GetPoint()
    {
        return point;
    }

    private void SetPoint(Vector3D2 value)
    {
        point = value;
    }

    internal override bool IsValidName(string text)
    {
        try
        {
            // The point is reset first, so every false result below leaves a default Vector3D2
            // behind.
            SetPoint(new Vector3D2());
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            PointTextParser parser = new PointTextParser();
            TextScanner scanner = new TextScanner(text);
            double[] values = ((IToolCursor)parser).GetValues(ref scanner, 2);
            // Fewer than two values returns false, as does any exception raised during scanning or
            // parsing.
            if (values.Length < 2)
            {
                return false;
            }

            SetPoint(new Vector3D2(values[0], values[1]));
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }
}
