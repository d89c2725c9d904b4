/*
 * Opens the file named by Ee_nn in a document control when the form loads. The control is
 * disabled, so the user can look but not edit; Ee_nn must be set before showing.
 */
namespace dravalio.schoolmaster.scm_design
{
    using System;
    using System.Windows.Forms;

    /// <summary>Shows the document copy Ee_nn, read-only.</summary>
    public class preview_Form : Form
    {
        private AxHWPCONTROLLib.AxHwpCtrl axHwpCtrl1 = new AxHWPCONTROLLib.AxHwpCtrl { Dock = DockStyle.Fill, Enabled = false };

        public string Ee_nn { get; set; }

        public preview_Form()
        {
            this.Text = "미리보기";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new System.Drawing.Size(600, 600);
            this.Controls.Add(this.axHwpCtrl1);
            base.Load += new EventHandler(this.preview_Form_Load);
        }

        private void preview_Form_Load(object sender, EventArgs e)
        {
            this.axHwpCtrl1.Open(this.Ee_nn);
        }
    }
}
