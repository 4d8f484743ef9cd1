// Stand-in for the console's wizard header (CommonUtils.Wizard.Header): a strip with a title, a
// description below it and an image on the right.
using System.Drawing;
using System.Windows.Forms;

namespace CommonUtils.Wizard
{
    public class Header : UserControl
    {
        private readonly Label lblTitle = new Label();
        private readonly Label lblDescription = new Label();
        private readonly PictureBox picture = new PictureBox();

        public Header()
        {
            picture.Dock = DockStyle.Right;
            picture.SizeMode = PictureBoxSizeMode.CenterImage;
            lblDescription.Dock = DockStyle.Fill;
            lblDescription.Padding = new Padding(20, 0, 0, 0);
            lblTitle.Dock = DockStyle.Top;
            lblTitle.Height = 24;
            lblTitle.Padding = new Padding(8, 6, 0, 0);
            lblTitle.Font = new Font(Font, FontStyle.Bold);
            Controls.Add(lblDescription);
            Controls.Add(lblTitle);
            Controls.Add(picture);
        }

        public string Title
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }

        public string Description
        {
            get { return lblDescription.Text; }
            set { lblDescription.Text = value; }
        }

        public Image Image
        {
            get { return picture.Image; }
            set { picture.Image = value; }
        }
    }
}
