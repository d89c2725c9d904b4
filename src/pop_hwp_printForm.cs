/*
 * Drives the hosted word-processor control to print a batch: when the window is first shown it
 * loads a document, applies page setup, then for each text fills field d0 and runs Print, and
 * finally closes itself. All the work runs in the Shown handler, so every Ee property it reads
 * must be set before the form is shown. run_action builds each control action from its defaults
 * and overrides only the items named.
 */
namespace dravalio.schoolmaster.scm_design
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// Prints: its own document takes Ee_hml, or the copied first element when that is empty; each
    /// text goes into field d0 and is printed Ee_num times. It closes when done.
    /// </summary>
    public class pop_hwp_printForm : Form
    {
        private AxHWPCONTROLLib.AxHwpCtrl axHwpCtrl1 = new AxHWPCONTROLLib.AxHwpCtrl { Dock = DockStyle.Fill };

        public int Ee_jj { get; set; }
        public List<string> Ee_nae { get; set; }
        public int Ee_num { get; set; }
        public string Ee_fname { get; set; }
        public string Ee_hml { get; set; }
        public bool Ee_garo { get; set; }
        public int Ee_width { get; set; }

        public pop_hwp_printForm()
        {
            this.Text = "인쇄하고 있습니다.";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Controls.Add(this.axHwpCtrl1);
            base.Shown += new EventHandler(this.pop_hwp_printForm_Shown);
        }

        private void pop_hwp_printForm_Shown(object sender, EventArgs e)
        {
            if (this.Ee_hml != "")
            {
                // The relative path resolves against the current directory, so a bind folder must
                // exist there; the file is overwritten on each run.
                File.WriteAllText("bind/print_hml", this.Ee_hml);
                this.axHwpCtrl1.Open("bind/print_hml");
            }
            else
                this.axHwpCtrl1.Run("Paste");

            // Page setup runs once, after the document is loaded, so it holds for every print
            // below.
            run_action("PageSetup", "Landscape", this.Ee_garo, "Width", this.Ee_width);

            int n = 0;
            foreach (string s in this.Ee_nae)
            {
                // n counts from 1, so three texts with Ee_fname "a" print to print/a_1, print/a_2
                // and print/a_3.
                n++;
                this.axHwpCtrl1.PutFieldText("d0", s);
                run_action("Print", "NumCopy", this.Ee_num, "FileName", "print/" + this.Ee_fname + "_" + n);
            }
            this.Close();
        }

        /// <summary>Runs the action with its items given as name, value pairs.</summary>
        private void run_action(string id, params object[] items)
        {
            HWPCONTROLLib.DHwpAction pAction = (HWPCONTROLLib.DHwpAction)this.axHwpCtrl1.CreateAction(id);
            HWPCONTROLLib.DHwpParameterSet pset = (HWPCONTROLLib.DHwpParameterSet)pAction.CreateSet();
            pAction.GetDefault(pset);
            // Items must come in name, value pairs, so their count must be even.
            for (int i = 0; i < items.Length; i += 2)
                pset.SetItem((string)items[i], items[i + 1]);
            pAction.Execute(pset);
        }
    }
}
