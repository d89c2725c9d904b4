using System;
using System.Windows.Forms;

namespace dravalio.schoolmaster.db_out_in
{
    public class Form1 : Form
    {
        public Form1(int n)
        {
        }

        /// <summary>
        /// Asks where to save; the chosen path, or "" on cancel. The dialog may change the current
        /// directory, which the program's relative paths depend on, so it is restored.
        /// </summary>
        public string save_file_dialoguebox_fix_64hangul(string name, string filter, string title)
        {
            string curfolder = Environment.CurrentDirectory;
            try
            {
                using (SaveFileDialog sd = new SaveFileDialog { FileName = name, Filter = filter, Title = title })
                    return sd.ShowDialog() == DialogResult.OK ? sd.FileName : "";
            }
            finally
            {
                Environment.CurrentDirectory = curfolder;
            }
        }
    }
}
