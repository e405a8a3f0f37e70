/*
 * Turns a zero-based row and column into a spreadsheet-style address, building the column letters
 * least significant first and then reversing them.
 */
using ZenbeMex;

internal static class CellAddressFormatter
{
    internal static string ToCellAddress(int row, int column)
    {
        System.Text.StringBuilder letters = new System.Text.StringBuilder();
        // Subtracting one each round makes 25 give Z and 26 give AA rather than BA.
        for (; column >= 0; column = column / 26 - 1)
        {
            letters.Append((char)(65 + column % 26));
        }
        System.Text.StringBuilder reversed = new System.Text.StringBuilder(letters.Length);
        for (int i = letters.Length - 1; i >= 0; i--)
        {
            reversed.Append(letters[i]);
        }
        return reversed.ToString() + (row + 1).ToString();
    }
}
