// Stand-in for the host console framework's page header (LandetroAppFramework.UI.PageHeader):
// an image, a title and a description line.
using System.Drawing;
using System.Windows.Forms;

namespace LandetroAppFramework.UI
{
    public class PageHeader : Control
    {
        private string title = "";
        private string description = "";
        private Bitmap imageMain;
        private Font titleFont = new Font(FontFamily.GenericSansSerif, 14F);
        private Font descriptionFont = new Font(FontFamily.GenericSansSerif, 8F);
        private Color titleColor = SystemColors.ControlText;

        public PageHeader()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public string Title
        {
            get { return title; }
            set { title = value ?? ""; Invalidate(); }
        }

        public string Description
        {
            get { return description; }
            set { description = value ?? ""; Invalidate(); }
        }

        public Bitmap ImageMain
        {
            get { return imageMain; }
            set { imageMain = value; Invalidate(); }
        }

        public Font TitleFont
        {
            get { return titleFont; }
            set { titleFont = value; Invalidate(); }
        }

        public Font DescriptionFont
        {
            get { return descriptionFont; }
            set { descriptionFont = value; Invalidate(); }
        }

        public Color TitleColor
        {
            get { return titleColor; }
            set { titleColor = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int left = 8;
            if (imageMain != null)
            {
                e.Graphics.DrawImage(imageMain, left, 8, 32, 32);
                left += 40;
            }
            using (Brush brush = new SolidBrush(titleColor))
            {
                e.Graphics.DrawString(title, titleFont, brush, left, 4);
            }
            e.Graphics.DrawString(description, descriptionFont, SystemBrushes.GrayText, left, 8 + titleFont.Height);
        }
    }
}
