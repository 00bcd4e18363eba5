/*
 * Parses CSV text into a grid indexed as [column, row]. SplitCsvGrid splits the text on newlines
 * only. A first pass finds the widest row, and a second pass fills cells from SplitCsvLine, a
 * regex splitter that strips the outer quotes from quoted cells.
 */
namespace ZaldeTra
{
    using System;
    using System.Linq;
    using System.Text.RegularExpressions;
    using UnityEngine;

    public class CSVReader
    {
        public static string[,] SplitCsvGrid(string csvText)
        {
            string[] lines = csvText.Split(new char[] { '\n' });
            int width = 0;
            int index = 0;
            while (true)
            {
                if (index >= lines.Length)
                {
                    // The height is one more than the line count, so the last row stays null, as
                    // do cells past a short row's end. For the lines a,b and c the grid is 2 by 3,
                    // and [1,1] is null.
                    string[,] grid = new string[width, lines.Length + 1];
                    int y = 0;
                    while (true)
                    {
                        if (y >= lines.Length)
                        {
                            return grid;
                        }
                        else
                        {
                            string[] row = SplitCsvLine(lines[y]);
                            for (int i = 0; i < row.Length; i++)
                            {
                                grid[i, y] = row[i];
                                // Collapses doubled quotes left inside quoted cells into single
                                // quotes.
                                grid[i, y] = grid[i, y].Replace("\"\"", "\"");
                            }
                        }
                        y++;
                    }
                }
                // An empty line yields no cells and does not widen the grid.
                string[] cells = SplitCsvLine(lines[index]);
                width = Mathf.Max(width, cells.Length);
                index++;
            }
        }

        /// <summary>
        /// A cell is an empty match before a comma or line break, a quoted run with its outer
        /// quotes dropped, or an unquoted run. ExplicitCapture makes group 1 the x group. The line
        /// ,b gives an empty cell and b, and a line that still ends in a carriage return gets one
        /// extra empty cell.
        /// </summary>
        public static string[] SplitCsvLine(string line) => 
            (from Match m in Regex.Matches(line, "(((?<x>(?=[,\\r\\n]+))|\"(?<x>([^\"]|\"\")+)\"|(?<x>[^,\\r\\n]+)),?)", RegexOptions.ExplicitCapture)
                select m.Groups[1].Value).ToArray<string>();
    }
}
