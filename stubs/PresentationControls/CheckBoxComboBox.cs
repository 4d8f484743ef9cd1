// Stand-in for the third-party check-box combo (namespace PresentationControls): a ComboBox
// whose drop-down shows one check box per item. Written from how the monitor panels call it:
// Items and CheckBoxItems are kept in step, and Text shows the checked items joined by ", ".
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PresentationControls
{
    public class CheckBoxComboBox : PopupComboBox
    {
        private readonly CheckBoxComboBoxItemList checkBoxItems;
        private readonly CheckBoxComboBoxItemCollection items;
        private CheckBoxProperties checkBoxProperties = new CheckBoxProperties();
        private string displayMemberSingleItem = "";

        /// <summary>Raised with the CheckBoxComboBoxItem as sender when its check changes.</summary>
        public event EventHandler CheckBoxCheckedChanged;

        public CheckBoxComboBox()
        {
            checkBoxItems = new CheckBoxComboBoxItemList(this);
            items = new CheckBoxComboBoxItemCollection(this);
        }

        /// <summary>The entries; adding one adds its check box to CheckBoxItems.</summary>
        public new CheckBoxComboBoxItemCollection Items
        {
            get { return items; }
        }

        /// <summary>One check box per entry of Items, in the same order.</summary>
        public CheckBoxComboBoxItemList CheckBoxItems
        {
            get { return checkBoxItems; }
        }

        public CheckBoxProperties CheckBoxProperties
        {
            get { return checkBoxProperties; }
            set
            {
                checkBoxProperties = value ?? new CheckBoxProperties();
                foreach (CheckBoxComboBoxItem item in checkBoxItems)
                    item.ForeColor = checkBoxProperties.ForeColor;
            }
        }

        /// <summary>Kept for the designer code; not used by this stand-in.</summary>
        public string DisplayMemberSingleItem
        {
            get { return displayMemberSingleItem; }
            set { displayMemberSingleItem = value; }
        }

        /// <summary>Removes every entry and its check box. Text is left as it is.</summary>
        public void Clear()
        {
            items.Clear();
        }

        protected override Size LayoutDropDown()
        {
            int rowHeight = Math.Max(Font.Height + 6, 20);
            int width = Width;
            for (int i = 0; i < checkBoxItems.Count; i++)
            {
                CheckBoxComboBoxItem item = checkBoxItems[i];
                // Room for the box and the whole text.
                int textWidth = TextRenderer.MeasureText(item.Text, Font).Width + 30;
                item.Location = new Point(2, i * rowHeight);
                item.Size = new Size(Math.Max(textWidth, Width - 4), rowHeight);
                width = Math.Max(width, item.Width + 4 + SystemInformation.VerticalScrollBarWidth);
            }
            int rows = Math.Max(1, Math.Min(checkBoxItems.Count, MaxDropDownItems));
            return new Size(width, rows * rowHeight + 2);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                checkBoxItems.RemoveAll();
            base.Dispose(disposing);
        }

        internal void AddCheckBox(object comboItem)
        {
            CheckBoxComboBoxItem item = new CheckBoxComboBoxItem(comboItem);
            item.ForeColor = checkBoxProperties.ForeColor;
            item.BackColor = SystemColors.Window;
            item.CheckedChanged += new EventHandler(item_CheckedChanged);
            checkBoxItems.Add(item);
            DropDownPanel.Controls.Add(item);
        }

        internal void RemoveCheckBoxes()
        {
            DropDownPanel.Controls.Clear();
            checkBoxItems.RemoveAll();
        }

        internal ComboBox.ObjectCollection BaseItems
        {
            get { return base.Items; }
        }

        private void item_CheckedChanged(object sender, EventArgs e)
        {
            List<string> checkedTexts = new List<string>();
            foreach (CheckBoxComboBoxItem item in checkBoxItems)
            {
                if (item.Checked)
                    checkedTexts.Add(item.Text);
            }
            Text = string.Join(", ", checkedTexts.ToArray());
            if (CheckBoxCheckedChanged != null)
                CheckBoxCheckedChanged(sender, e);
        }
    }

    /// <summary>
    /// CheckBoxComboBox.Items: the ComboBox items, each with its check box in CheckBoxItems.
    /// </summary>
    public class CheckBoxComboBoxItemCollection
    {
        private readonly CheckBoxComboBox owner;

        internal CheckBoxComboBoxItemCollection(CheckBoxComboBox owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get { return owner.BaseItems.Count; }
        }

        public bool Contains(object item)
        {
            return owner.BaseItems.Contains(item);
        }

        public int Add(object item)
        {
            int index = owner.BaseItems.Add(item);
            owner.AddCheckBox(item);
            return index;
        }

        /// <summary>Removes every item and its check box; the combo's Text is kept.</summary>
        public void Clear()
        {
            string text = owner.Text;
            owner.BaseItems.Clear();
            owner.RemoveCheckBoxes();
            owner.Text = text;
        }
    }
}
