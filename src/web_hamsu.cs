/*
 * Talks HTTP to the configured server behind a small status window, covering listing, download
 * (optionally unzipped with a password), upload by PUT and delete. The base URL is read from
 * setm.ini on every call, and the folder plus file path is escaped segment by segment. Download
 * and upload show the message window during the transfer and hide it afterwards, on success or
 * failure.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using dravalio.kju_zip_class;

namespace dravalio.schoolmaster.web_hamsu
{
    /// <summary>
    /// The client of the web server at setm.ini [web] url: a small window shows the message while
    /// it talks HTTP. Every call gives false (or an empty list) on failure.
    /// </summary>
    public class Form1 : Form
    {
        private Label label1 = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };

        public Form1(int n)
        {
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(300, 80);
            this.Controls.Add(this.label1);
        }

        private string get_url(string fold, string webfile)
        {
            // Each segment is escaped but the slashes are kept, so "s1/" + "my card.smh" becomes
            // "s1/my%20card.smh". The configured url must end with a slash, as none is added.
            string[] parts = (fold + webfile).Split('/');
            for (int i = 0; i < parts.Length; i++)
                parts[i] = Uri.EscapeDataString(parts[i]);
            return inicls.IniControl.getIni("setm.ini", "web", "url") + string.Join("/", parts);
        }

        private WebClient get_client()
        {
            // A null proxy skips proxy lookup; UTF-8 decodes the listing text.
            return new WebClient { Proxy = null, Encoding = Encoding.UTF8 };
        }

        private void show_message(string msg)
        {
            this.label1.Text = msg;
            this.Show();
            // Refresh paints the label at once, because the transfer that follows blocks the UI
            // thread.
            this.Refresh();
        }

        /// <summary>The file names in the folder, one a line.</summary>
        public List<string> load_filename_from_data(string fold)
        {
            try
            {
                using (WebClient wc = get_client())
                    return new List<string>(wc.DownloadString(get_url(fold, "")).Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries));
            }
            catch
            {
                return new List<string>();
            }
        }

        /// <summary>Downloads fold + webfile to localdir + localname; when repless, also unzips it into localdir.</summary>
        public bool down_file_fromdata(string fold, string localdir, string webfile, string localname, bool repless, string key, string msg)
        {
            show_message(msg);
            try
            {
                using (WebClient wc = get_client())
                    wc.DownloadFile(get_url(fold, webfile), localdir + localname);
                // Without repless the download alone counts as success. With it, a failed unzip
                // gives false, though the zip stays in localdir.
                return !repless || new kju_zip().unzip_files(localdir + localname, localdir, key);
            }
            catch
            {
                return false;
            }
            finally
            {
                this.Hide();
            }
        }

        /// <summary>Uploads each file under its file name, then shows done_msg.</summary>
        public bool up_file_data(string fold, List<string> files, string msg, string done_msg)
        {
            show_message(msg);
            try
            {
                using (WebClient wc = get_client())
                    foreach (string f in files)
                        wc.UploadData(get_url(fold, Path.GetFileName(f)), "PUT", File.ReadAllBytes(f));
            }
            catch
            {
                return false;
            }
            finally
            {
                this.Hide();
            }

            // A one-button box with an information icon, centred on the status window's last
            // position.
            kjuclass.Form1 f2 = new kjuclass.Form1(1, true, done_msg, "확 인", "아니오", "취소", kjuclass.Form1.poptext_aligion.코딩)
            { kju_margin_x = 20, kju_image_view = true, kju_image_size = new Size(40, 40), kju_image = kjuclass.Form1.image_selection.IDI_INFORMATION,
                kju_Parent_location = this.Location, kju_Parent_size = this.Size };
            f2.ShowDialog();
            f2.Dispose();
            return true;
        }

        public bool del_file_data(string fold, string webfile)
        {
            try
            {
                WebRequest rq = WebRequest.Create(get_url(fold, webfile));
                rq.Method = "DELETE";
                rq.Proxy = null;
                // Closing the response frees the connection. An error status such as 404 throws,
                // which gives false.
                rq.GetResponse().Close();
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
