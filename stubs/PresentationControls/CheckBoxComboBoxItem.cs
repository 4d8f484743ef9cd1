// Stand-in for the third-party check-box combo (namespace PresentationControls): one check box
// of a CheckBoxComboBox drop-down, and the list of them (CheckBoxComboBox.CheckBoxItems).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PresentationControls
{
    /// <summary>
    /// The check box shown in the drop-down for one entry of CheckBoxComboBox.Items.
    /// Text is the entry's text.
    /// </summary>
    public class CheckBoxComboBoxItem : CheckBox
    {
        public CheckBoxComboBoxItem(object comboItem)
        {
            Text = Convert.ToString(comboItem);
        }
    }

    /// <summary>
    /// The check boxes of a CheckBoxComboBox, one per entry of its Items, in the same order.
    /// </summary>
    public class CheckBoxComboBoxItemList : IEnumerable<CheckBoxComboBoxItem>
    {
        private readonly CheckBoxComboBox owner;
        private readonly List<CheckBoxComboBoxItem> items = new List<CheckBoxComboBoxItem>();

        internal CheckBoxComboBoxItemList(CheckBoxComboBox owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public CheckBoxComboBoxItem this[int index]
        {
            get { return items[index]; }
        }

        /// <summary>The first check box whose Text equals text; null when there is none.</summary>
        public CheckBoxComboBoxItem this[string text]
        {
            get
            {
                foreach (CheckBoxComboBoxItem item in items)
                {
                    if (item.Text == text)
                        return item;
                }
                return null;
            }
        }

        /// <summary>Removes every entry, from Items as well.</summary>
        public void Clear()
        {
            owner.Items.Clear();
        }

        internal void Add(CheckBoxComboBoxItem item)
        {
            items.Add(item);
        }

        internal void RemoveAll()
        {
            foreach (CheckBoxComboBoxItem item in items)
                item.Dispose();
            items.Clear();
        }

        public IEnumerator<CheckBoxComboBoxItem> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
