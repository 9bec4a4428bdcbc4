/*
 * Splits CSV text into rows of cells. A quoted cell may hold commas, line breaks and doubled
 * quotes; CRLF and LF both end a row, and blank lines are skipped.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// CSV text is read one character at a time. The quoted flag is the only state that carries across
/// characters: inside quotes, commas and line breaks become part of the cell.
/// </summary>
public static class CSV
{
    public static List<List<string>> Decode(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        bool rowHasData = false;
        // Every leading U+FEFF byte order mark is removed, so a file saved with one doesn't put it
        // into the first cell.
        text = text.TrimStart('\uFEFF');
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                // Inside quotes a doubled quote gives one quote and skips the second, so "a""b"
                // yields a"b.
                if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
                {
                    cell.Append('"');
                    i++;
                }
                else if (c == '"')
                {
                    quoted = false;
                }
                else
                {
                    cell.Append(c);
                }
            }
            else if (c == '"')
            {
                // A quote outside quotes opens quoting even in mid-cell, and the marks themselves
                // are dropped: a"b,c" gives the single cell ab,c.
                quoted = true;
                rowHasData = true;
            }
            else if (c == ',')
            {
                row.Add(cell.ToString());
                cell.Length = 0;
                rowHasData = true;
            }
            else if (c == '\r' || c == '\n')
            {
                // With CRLF the \r closes the row and the \n then finds no data and an empty cell,
                // so no blank row appears; x,,\r\n gives the row x, empty, empty.
                if (rowHasData || cell.Length > 0)
                {
                    row.Add(cell.ToString());
                    rows.Add(row);
                }
                row = new List<string>();
                cell.Length = 0;
                rowHasData = false;
            }
            else
            {
                cell.Append(c);
            }
        }
        // Keeps a last row that has no line break after it; empty text gives an empty list.
        if (rowHasData || cell.Length > 0)
        {
            row.Add(cell.ToString());
            rows.Add(row);
        }
        return rows;
    }
}
