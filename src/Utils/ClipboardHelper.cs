using System;
using System.Collections.Generic;
using System.Windows;

namespace SetUp.Utils
{
    /// <summary>
    /// Reads the clipboard as a spreadsheet puts it there: one line a row, cells split by tabs.
    /// </summary>
    static class ClipboardHelper
    {
        /// <summary>
        /// The rows of the clipboard's text, each split into its cells. The line break that ends
        /// the last row is not a row of its own. An empty clipboard gives no rows.
        /// </summary>
        public static List<string[]> ParseClipboardData()
        {
            List<string[]> rows = new List<string[]>();
            string text = Clipboard.GetText();
            if (String.IsNullOrEmpty(text))
            {
                return rows;
            }

            string[] lines = text.Replace("\r\n", "\n").Split('\n');
            int count = lines.Length;
            if (lines[count - 1].Length == 0)
            {
                count--;
            }
            for (int i = 0; i < count; i++)
            {
                rows.Add(lines[i].Split('\t'));
            }
            return rows;
        }
    }
}
