/// <summary>
/// Turns a zero-based row and column into an A1-style reference by building the letters lowest
/// digit first and then reversing them, so column 27, row 0 gives "AB1".
/// </summary>
internal static class CellReferenceHelper {
    internal static string GetCellReference(int row, int column) {
        System.Text.StringBuilder letters = new System.Text.StringBuilder();
        for (; column >= 0; column = column / 26 - 1) {
            letters.Append((char)(65 + column % 26));
        }
        System.Text.StringBuilder reversed = new System.Text.StringBuilder(letters.Length);
        for (int i = letters.Length - 1; i >= 0; i--) {
            reversed.Append(letters[i]);
        }
        return reversed.ToString() + (row + 1).ToString();
    }
}
