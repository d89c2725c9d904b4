/*
 * Shows the .smh files found one level down in Ee_dir's subfolders as "folder/file" entries,
 * listed in the sorted folder order. Clicking the button or double-clicking an entry returns its
 * full path in Ee_nn and its folder name in Ee_cjj. Ee_dir must be set before showing, because
 * Load lists it.
 */
namespace dravalio.schoolmaster.scm_design
{
    using System;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>Lists the .smh designs in the subfolders s1, s2, … of Ee_dir to choose one.</summary>
    public class pop_sampleForm : Form
    {
        private ListBox listBox1 = new ListBox { Dock = DockStyle.Fill };
        private Button button1 = new Button { Dock = DockStyle.Bottom, Text = "선택", Height = 30 };

        public string Ee_dir { get; set; }
        public string Ee_nn { get; set; }
        public string Ee_cjj { get; set; }

        public pop_sampleForm()
        {
            this.Text = "견본 고르기";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.button1);
            this.button1.Click += new EventHandler(this.button1_Click);
            this.listBox1.DoubleClick += new EventHandler(this.button1_Click);
            base.Load += new EventHandler(this.pop_sampleForm_Load);
        }

        private void pop_sampleForm_Load(object sender, EventArgs e)
        {
            string[] dirs = Directory.GetDirectories(this.Ee_dir);
            Array.Sort(dirs);
            foreach (string d in dirs)
                foreach (string f in Directory.GetFiles(d, "*.smh"))
                    this.listBox1.Items.Add(Path.GetFileName(d) + "/" + Path.GetFileName(f));
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // With nothing selected the click is ignored, and the dialog stays open.
            if (this.listBox1.SelectedItem == null) return;

            string item = this.listBox1.SelectedItem.ToString();
            this.Ee_nn = this.Ee_dir + "/" + item;
            // The part before the first slash is the subfolder, so "s2/card.smh" gives Ee_cjj =
            // "s2".
            this.Ee_cjj = item.Split('/')[0];
            this.DialogResult = DialogResult.OK;
        }
    }
}
