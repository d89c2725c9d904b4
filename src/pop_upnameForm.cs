/*
 * A one-field prompt. Load fills the box with Ee_nn's file name, without folder or extension. The
 * button replaces Ee_nn with the trimmed text and closes with OK, so Ee_nn holds a path going in
 * and a title coming out.
 */
namespace dravalio.schoolmaster.scm_design
{
    using System;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>Asks the title of an upload, prefilled with the bare name of the file Ee_nn; OK gives it in Ee_nn.</summary>
    public class pop_upnameForm : Form
    {
        private TextBox textBox1 = new TextBox { Dock = DockStyle.Top };
        private Button button1 = new Button { Dock = DockStyle.Bottom, Text = "확 인", Height = 30 };

        public string Ee_nn { get; set; }

        public pop_upnameForm()
        {
            this.Text = "공유할 제목";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new System.Drawing.Size(300, 60);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.button1);
            this.button1.Click += new EventHandler(this.button1_Click);
            base.Load += new EventHandler(this.pop_upnameForm_Load);
        }

        private void pop_upnameForm_Load(object sender, EventArgs e)
        {
            this.textBox1.Text = Path.GetFileNameWithoutExtension(this.Ee_nn);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // An empty or blank entry still closes with OK and gives an empty title.
            this.Ee_nn = this.textBox1.Text.Trim();
            this.DialogResult = DialogResult.OK;
        }
    }
}
