/*
 * Collects print settings before printing. The caller may set Ee_sample for the title. On the
 * print button the form copies the chosen mode index into Ee_jj, the copy count (1 to 100) into
 * Ee_num and the text lines into Ee_nae, then closes with OK. These values are filled only on that
 * click, so callers should read them only after an OK result.
 */
namespace dravalio.schoolmaster.scm_design
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>Asks how to print (Ee_jj), how many copies and the texts, one printed design a line.</summary>
    public class pop_printForm : Form
    {
        private ComboBox comboBox1 = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(10, 10), Width = 300 };
        private NumericUpDown numericUpDown1 = new NumericUpDown { Minimum = 1, Maximum = 100, Location = new Point(320, 10), Width = 60 };
        private TextBox textBox1 = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Location = new Point(10, 40), Size = new Size(370, 200) };
        private Button button1 = new Button { Text = "인쇄", Location = new Point(300, 248), Size = new Size(80, 28) };

        public string Ee_sample { get; set; }
        public int Ee_jj { get; set; }
        public int Ee_num { get; set; }
        public List<string> Ee_nae { get; set; }

        public pop_printForm()
        {
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(390, 285);
            // The items follow print_do: 0 copies the first element, 1 and 2 print the whole
            // document when it holds a text art, 3 always prints the whole document.
            this.comboBox1.Items.AddRange(new object[] { "첫 개체(서식)만 인쇄", "글맵시가 있으면 문서 전체 인쇄 1", "글맵시가 있으면 문서 전체 인쇄 2", "문서 전체 인쇄" });
            // Selecting the first mode up front keeps Ee_jj from ever being -1.
            this.comboBox1.SelectedIndex = 0;
            this.Controls.AddRange(new Control[] { this.comboBox1, this.numericUpDown1, this.textBox1, this.button1 });
            this.button1.Click += new EventHandler(this.button1_Click);
            base.Load += new EventHandler(this.pop_printForm_Load);
        }

        private void pop_printForm_Load(object sender, EventArgs e)
        {
            this.Text = "인쇄하기 " + this.Ee_sample;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.Ee_jj = this.comboBox1.SelectedIndex;
            this.Ee_num = (int)this.numericUpDown1.Value;
            this.Ee_nae = new List<string>();
            // Blank or whitespace-only lines are dropped, but the lines kept are not trimmed.
            // Example: three lines with a blank middle one give two texts.
            foreach (string s in this.textBox1.Lines)
                if (s.Trim() != "")
                    this.Ee_nae.Add(s);
            this.DialogResult = DialogResult.OK;
        }
    }
}
