/*
 * Builds Filtering.FilterLine entries from the current choice in a combo box and appends them to a
 * caller's list. The plain ComboBox overload turns the selected item into one equality test. The
 * CheckBoxComboBox overload gathers the checked items, or else the typed text, and chooses eq for
 * one value and IN for several. Both wrap the line in one opening and one closing bracket joined
 * by AND, and return an unadded FilterLine when the choice equals skipValue or yields nothing. An
 * optional callback can convert the displayed text before it is stored.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Filtering;
using PresentationControls;

namespace EventsManagerStatus
{
    static class Extenders
    {
        /// <summary>
        /// Adds the selected item to filter list collection
        /// </summary>
        /// <param name="getValueCallBack">This method can wrap up value into something that will be read further i.e. to cope with different field data types</param>
        public static FilterLine AddFilterLine(this ComboBox combo, string fieldName, List<FilterLine> toList, string skipValue, Func<string, string> getValueCallBack = null)
        {
            // A CheckBoxComboBox must use its own overload, because only that one reads the
            // checked items.
            if (combo is CheckBoxComboBox)
            {
                throw new Exception("Invalid argument");
            }

            FilterLine line = new FilterLine();

            // SelectedItem must be set; calling ToString on a null item throws.
            string szText = combo.SelectedItem.ToString();
            // The comparison is culture-aware and case-sensitive. With skipValue "All" and "All"
            // selected, the blank line is returned and toList stays unchanged.
            if (string.Compare(skipValue, szText, StringComparison.CurrentCulture) == 0)
            {
                return line;
            }
            line.FieldName = fieldName;
            line.OpenedBracketsCount = 1;
            line.ClosedBracketsCount = 1;
            line.LineLinkOperator = LineLinkOperator.AND;
            line.FieldOperator = FieldOperator.eq;
            if (getValueCallBack != null)
            {
                line.StringValue = getValueCallBack(szText);
            }
            else
            {
                line.StringValue = szText;
            }
            // The description always shows the raw text, not the callback's result: field
            // "Severity" with "High" gives "Severity High".
            line.Description = fieldName + " " + szText;
            toList.Add(line);
            return line;
        }
        /// <summary>
        /// Adds checked checkboxes to filter list collection
        /// </summary>
        /// <param name="getValueCallBack">This method can wrap up value into something that will be read further i.e. to cope with different field data types</param>
        public static FilterLine AddFilterLine(this CheckBoxComboBox combo, string fieldName, List<FilterLine> toList, string skipValue, Func<string, string[]> getValueCallBack = null)
        {
            FilterLine line = new FilterLine();

            // Makes sure there is a list to fill, whatever the FilterLine constructor provides.
            if (line.ListValue == null)
            {
                line.ListValue = new List<string>();
            }
            for (int i = 0; i < combo.CheckBoxItems.Count; i++)
            {
                CheckBoxComboBoxItem item = (CheckBoxComboBoxItem)combo.CheckBoxItems[i];
                // Checked items whose text equals skipValue are ignored, like unchecked ones.
                if (item.Checked && string.Compare(item.Text, skipValue, StringComparison.CurrentCulture) != 0)
                {
                    string item_text = item.Text;
                    if (getValueCallBack != null)
                    {
                        // One displayed item may expand into several stored values.
                        string[] strArr = getValueCallBack(item_text);
                        foreach (string str in strArr)
                        {
                            line.ListValue.Add(str);
                        }
                    }
                    else
                    {
                        line.ListValue.Add(item_text);
                    }
                }
            }
            string szText = combo.Text;
            // Typed text is a fallback, used only when no checked item produced a value.
            if (line.ListValue.Count == 0 && !string.IsNullOrEmpty(szText) && string.Compare(szText, skipValue, StringComparison.CurrentCulture) != 0)
            {
                if (getValueCallBack != null)
                {
                    string[] strArr = getValueCallBack(szText);
                    foreach (string str in strArr)
                    {
                        line.ListValue.Add(str);
                    }
                }
                else
                {
                    line.ListValue.Add(szText);
                }
            }
            // Nothing was chosen, so the line is returned without fields set and is not added.
            if (line.ListValue.Count == 0)
            {
                return line;
            }
            line.FieldName = fieldName;
            line.OpenedBracketsCount = 1;
            line.ClosedBracketsCount = 1;
            line.LineLinkOperator = LineLinkOperator.AND;
            // One value gives an equality test with StringValue. For two or more, such as "A" and
            // "B", the line uses IN over ListValue and StringValue stays unset.
            if (line.ListValue.Count == 1)
            {
                line.FieldOperator = FieldOperator.eq;
                line.StringValue = line.ListValue[0];
            }
            else
            {
                line.FieldOperator = FieldOperator.IN;
            }
            toList.Add(line);
            return line;
        }
    }
}
