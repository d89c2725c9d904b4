/*
 * A modal message dialog built in code. The constructor fills a bottom strip with one to three
 * buttons and sets the label text. The caller then sets the kju_ properties, and OnLoad places the
 * optional icon and the label and centres the window on the parent rectangle it was given. Only
 * OnLoad reads those properties, so they must be set before the window is shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace kjuclass
{
    /// <summary>
    /// The program's message box: a text with an icon over one to three buttons. One button answers
    /// OK; two answer Yes and No; a third answers Cancel, as does closing the window.
    /// </summary>
    public class Form1 : Form
    {
        public enum image_selection { IDI_ERROR, IDI_QUESTION, IDI_INFORMATION, 가, friends, question }

        public enum poptext_aligion { kju_center_Ypositive, 코딩 }

        public int kju_margin_x { get; set; }
        public bool kju_image_view { get; set; }
        public Size kju_image_size { get; set; }
        public image_selection kju_image { get; set; }
        public Point kju_Parent_location { get; set; }
        public Size kju_Parent_size { get; set; }
        public int kju_X_move { get; set; }

        private Label label1 = new Label();
        private PictureBox pictureBox1 = new PictureBox { SizeMode = PictureBoxSizeMode.StretchImage };
        private FlowLayoutPanel panel1 = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };

        public Form1(int buttons, bool topmost, string text, string b1, string b2, string b3, poptext_aligion align)
        {
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = this.MinimizeBox = this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.TopMost = topmost;
            this.ClientSize = new Size(400, 150);
            this.label1.Text = text;
            this.label1.TextAlign = align == poptext_aligion.kju_center_Ypositive ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft;

            // The flow runs right to left, so the last button is added first.
            if (buttons >= 3) add_button(b3, DialogResult.Cancel);
            if (buttons >= 2) add_button(b2, DialogResult.No);
            // Whatever the count, the first button is the accept button, so Enter answers OK or
            // Yes.
            this.AcceptButton = add_button(b1, buttons == 1 ? DialogResult.OK : DialogResult.Yes);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.panel1);
        }

        private Button add_button(string text, DialogResult result)
        {
            Button b = new Button { Text = text, DialogResult = result, Width = 80 };
            this.panel1.Controls.Add(b);
            return b;
        }

        protected override void OnLoad(EventArgs e)
        {
            int h = this.ClientSize.Height - this.panel1.Height;
            int x = this.kju_margin_x;
            this.pictureBox1.Visible = this.kju_image_view;
            if (this.kju_image_view)
            {
                // The array follows image_selection in order, one icon per value; the two must
                // stay the same length, or a new enum value would index past the end.
                Icon[] icons = { SystemIcons.Error, SystemIcons.Question, SystemIcons.Information, SystemIcons.Warning, SystemIcons.Asterisk, SystemIcons.Question };
                this.pictureBox1.Image = icons[(int)this.kju_image].ToBitmap();
                // Centred vertically in the area above the buttons. Example: the 150 client height
                // minus the 40 panel gives h = 110, so a 40-high icon starts at y 35.
                this.pictureBox1.Bounds = new Rectangle(new Point(x, (h - this.kju_image_size.Height) / 2), this.kju_image_size);
                x += this.kju_image_size.Width + this.kju_margin_x;
            }
            // The label fills what is left right of the icon, up to the right margin. With margin
            // 20 and a 40-wide icon, it starts at x 80 and is 400 − 80 − 20 = 300 wide.
            this.label1.SetBounds(x, 0, this.ClientSize.Width - x - this.kju_margin_x, h);
            // Centres on the parent's rectangle, then shifts right by kju_X_move. Width and Height
            // here include the border, unlike ClientSize.
            this.Location = new Point(this.kju_Parent_location.X + (this.kju_Parent_size.Width - this.Width) / 2 + this.kju_X_move,
                this.kju_Parent_location.Y + (this.kju_Parent_size.Height - this.Height) / 2);
            base.OnLoad(e);
        }
    }
}
