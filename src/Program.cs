/*
 * Starts the program: enables visual styles, then runs Form1's message loop until that window
 * closes.
 */
using System;
using System.Windows.Forms;

namespace dravalio.schoolmaster.scm_design
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new Form1());
        }
    }
}
