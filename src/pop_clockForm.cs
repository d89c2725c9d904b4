/*
 * Lets the user turn a picture in quarter turns and save the result. The caller sets Ee_nn to an
 * image path before showing the form, and Load copies that image into memory. Each click of the
 * first button turns the copy 90° clockwise. OK writes it as PNG beside the original and puts the
 * new path back in Ee_nn.
 */
namespace dravalio.schoolmaster.scm_design
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows.Forms;

    /// <summary>Turns the picture Ee_nn by 90° clockwise; OK saves it to a new file, given back in Ee_nn.</summary>
    public class pop_clockForm : Form
    {
        private PictureBox pictureBox1 = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
        private Button button1 = new Button { Dock = DockStyle.Bottom, Text = "오른쪽으로 돌리기", Height = 30 };
        private Button button2 = new Button { Dock = DockStyle.Bottom, Text = "확 인", Height = 30 };
        private Bitmap image;

        public string Ee_nn { get; set; }

        public pop_clockForm()
        {
            this.Text = "그림 돌리기";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Controls.AddRange(new Control[] { this.pictureBox1, this.button1, this.button2 });
            this.button1.Click += new EventHandler(this.button1_Click);
            this.button2.Click += new EventHandler(this.button2_Click);
            base.Load += new EventHandler(this.pop_clockForm_Load);
        }

        private void pop_clockForm_Load(object sender, EventArgs e)
        {
            // A copy, so the file is not held open.
            using (Image im = Image.FromFile(this.Ee_nn))
                this.image = new Bitmap(im);
            this.pictureBox1.Image = this.image;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.image.RotateFlip(RotateFlipType.Rotate90FlipNone);
            this.pictureBox1.Image = this.image;
            // Invalidate makes the box repaint the bitmap, which RotateFlip changed in place.
            this.pictureBox1.Invalidate();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // The new name is the old path with "c" appended, so a.png gives a.pngc; the original
            // file is left untouched.
            string to = this.Ee_nn + "c";
            this.image.Save(to, ImageFormat.Png);
            this.Ee_nn = to;
            this.DialogResult = DialogResult.OK;
        }
    }
}
