/*
 * Filters a collection view by the text typed in a text box. The constructor installs a filter
 * predicate and a TextChanged handler that share the captured filterText variable. Each edit
 * stores the new text and refreshes the view, which runs the predicate again for every item. Empty
 * text shows all items. Otherwise only string items with a word that contains the text are kept.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace SetUp.Windows
{
    class AutoSuggestAlgorithm
    {
        public AutoSuggestAlgorithm(ICollectionView filteredView, TextBox textBox)
        {
            // Starts empty, so every item passes until the user types.
            var filterText = "";
            filteredView.Filter = (obj) =>
            {
                if (string.IsNullOrEmpty(filterText))
                {
                    // When filter text is empty, we include all items:
                    return true;
                }


                // Items that are not strings, or are empty strings, are hidden once a filter is
                // active.
                string str = obj as string;
                if (string.IsNullOrEmpty(str))
                {
                    // When we have nothing to check against, we exclude this item:
                    return false;
                }

                int index = FindIndex(str, filterText);
                if (index > -1)
                {
                    // When at least one word matches the filter text, we include this item:
                    return true;
                }

                return false;
            };
            textBox.TextChanged += (obj, eventArgs) =>
            {
                // Stored before Refresh, so the predicate reruns against the new text.
                filterText = textBox.Text;
                filteredView.Refresh();
            };
        }

        private int FindIndex(string str, string filterText)
        {
            int index = -1;
            int subIndex = -1;
            // Only single spaces split words, and the filter must fit inside one word: "red ap"
            // does not match "red apple".
            string[] items = str.Split(' ');
            foreach (string item in items)
            {
                if (filterText.Length == 1) // Filter by 1 characters
                {
                    // A one-character filter is checked only against each word's first character:
                    // "x" matches "xml data" but not "extra". An empty word from a double space
                    // has count 0 and never matches.
                    subIndex = item.IndexOf(filterText, 0, Math.Min(1, item.Length), StringComparison.InvariantCultureIgnoreCase);
                }
                else
                {
                    subIndex = item.IndexOf(filterText, 0, StringComparison.InvariantCultureIgnoreCase);
                }
                if (subIndex > -1)
                {
                    // Returns the position in the whole string, not in the word. Callers only
                    // compare it with -1.
                    index = str.IndexOf(filterText, 0, StringComparison.InvariantCultureIgnoreCase);
                }
            }
            return index;
        }
    }
}
