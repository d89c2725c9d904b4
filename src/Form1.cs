/*
 * Edits a design document held in axHwpCtrl1 together with a background picture and eight picture
 * slots, and stores them all as one password-zipped .smh file. Loading unzips a file into
 * ./design, moves each top-level file whose name starts with i or n into design/img, and makes a
 * scaled "m" preview of it. load_file_nae then reads design/design.ini into the size boxes, opens
 * design/sdesign and shows the previews. Size edits set iclick, and print_image later places the
 * pictures into the document's fields. Saving writes the ini and document, zips them with the
 * picture files into bind/design_file and copies that to the chosen name, and the new, sample,
 * open and share actions each call is_save first.
 */
using kjuclass;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using dravalio.kju_zip_class;
using dravalio.schoolmaster.smhamsu;
using image_selection = kjuclass.Form1.image_selection;

namespace dravalio.schoolmaster.scm_design
{
	public partial class Form1 : Form{
        /// <summary>
        /// Password handed to kju_zip for both zipping and unzipping design files, and to the
        /// sample download.
        /// </summary>
        internal const string DESIGN_ZIP_PASSWORD = "ZIP_PASSWORD_PLACEHOLDER";

        /// <summary>
        /// Target .smh path; empty means the design has no name yet, so save_file asks for one and
        /// get_print_fname falls back to a fixed title.
        /// </summary>
        string file_name = "";
        /// <summary>
        /// Path design/img/ plus i or n plus g; the first character of the file name tells a real
        /// picture (i) from the empty marker (n).
        /// </summary>
        string bg_image;
        /// <summary>
        /// Slot paths built the same way with the slot digit as second character; an n prefix marks
        /// an empty slot, which print_image and the slot buttons skip. Suffix "m" names the preview
        /// and "h" the copy handed to the turn dialog.
        /// </summary>
        string[] dimage_arr = new string[8];
        /// <summary>
        /// Value from the sample dialog, passed on to the print dialog; cleared when a design is
        /// started, opened or taken from the share room.
        /// </summary>
        string sample_jj = "";
        /// <summary>
        /// Path of the solid-colour background made by make_bg_ww_image; when not empty print_image
        /// places it instead of bg_image.
        /// </summary>
        string bg_ww = "";
        /// <summary>
        /// Print kind from the print dialog; print_do maps 3 to forced markup, other non-zero
        /// values to markup only when it has text art, and 0 to none.
        /// </summary>
        int print_jj;
        int print_gaesu;
        /// <summary>
        /// True only around print_image in button3_Click, so full-size slot files are placed
        /// instead of their "m" previews.
        /// </summary>
        bool save_ww;
        /// <summary>
        /// Set by size edits and cleared by button11_MouseEnter, which re-places the pictures once
        /// per batch of changes.
        /// </summary>
        bool iclick;
        /// <summary>
        /// Cleared while code itself sets the number boxes, so num_ValueChanged neither copies
        /// values back nor marks the document for re-placing.
        /// </summary>
        bool stok = true;
        // Picture sizes in units (one unit is 10 pixels), kept in step with num_w and num_h.
        int[] mww = new int[8];
        int[] mhh = new int[8];
        PictureBox[] pb_arr = new PictureBox[8];
        NumericUpDown[] num_w = new NumericUpDown[8];
        NumericUpDown[] num_h = new NumericUpDown[8];

        public Form1()
        {
            InitializeComponent();

            // Eight picture slots, each with turn and delete buttons (Tag holds the slot index as
            // text) and its width and height boxes.
            for (int i = 0; i < 8; i++)
            {
                // Two columns 155 pixels apart and four rows 116 apart; slot 5 gives i % 2 = 1 and
                // i / 2 = 2, so x = 735 and y = 442.
                int x = 580 + (i % 2) * 155, y = 210 + (i / 2) * 116;
                pb_arr[i] = new PictureBox { Location = new Point(x, y), Size = new Size(80, 80), BorderStyle = BorderStyle.FixedSingle,
                    BackgroundImageLayout = ImageLayout.Center, Anchor = AnchorStyles.Top | AnchorStyles.Right };
                this.Controls.Add(pb_arr[i]);
                // The Tag text is parsed back to the slot index by button_h0_Click and
                // button_d0_Click.
                add_button("돌리기", x + 84, y, 56, button_h0_Click).Tag = i.ToString();
                add_button("삭제", x + 84, y + 30, 56, button_d0_Click).Tag = i.ToString();
                // Width box sits under the picture, the height box 60 pixels to its right.
                num_w[i] = add_number(x, y + 84);
                num_h[i] = add_number(x + 60, y + 84);
            }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // Starts from the template design/ww/gg.smh through the same path as the new button.
            new_work();
        }

        private void num_ValueChanged(object sender, EventArgs e)
        {
            // Ignore changes made by load_file_nae or button_d0_Click while they fill the boxes.
            if (!stok) return;

            // sender is not looked at, so all eight pairs are reread on any change.
            for (int i = 0; i < 8; i++)
            {
                mww[i] = (int)num_w[i].Value;
                mhh[i] = (int)num_h[i].Value;
            }
            iclick = true;
        }

        // Slot files live in design/img, outside the top of design, which load_selectfile scans.
        string get_dimage_filename(string key, string n)
        {
            // For key "3" and n "i" the path is design/img/i3; key "g" gives the background file
            // design/img/ig.
            return "design/img/" + n + key;
        }

        int get_image_size_default()
        {
            // Ten units, which get_pixel_size turns into 100 pixels.
            return 10;
        }

        /// <summary>
        /// Writes to a copy of from scaled with its aspect ratio to fit the picture box it is shown in
        /// (the background box for key "g", else the slot's), less margin pixels on each side.
        /// </summary>
        void resize_image(string from, string to, int margin)
        {
            // The second character of the file name picks the box: 'g' is the background, a digit
            // is the slot index, so design/img/i3 measures pb_arr[3].
            char key = Path.GetFileName(from)[1];
            Size box = (key == 'g' ? pictureBox_back : pb_arr[key - '0']).ClientSize;
            using (Image im = Image.FromFile(from))
            {
                // Takes the tighter of the two ratios; a 100x80 box, margin 5 and a 400x200 image
                // give min(90/400, 70/200) = 0.225, so 90x45. A ratio above 1 enlarges small
                // images.
                double r = Math.Min((box.Width - 2.0 * margin) / im.Width, (box.Height - 2.0 * margin) / im.Height);
                // At least one pixel per side, since a very small ratio could otherwise truncate
                // to zero.
                using (Bitmap bb = new Bitmap(Math.Max(1, (int)(im.Width * r)), Math.Max(1, (int)(im.Height * r))))
                {
                    using (Graphics g = Graphics.FromImage(bb))
                        g.DrawImage(im, 0, 0, bb.Width, bb.Height);
                    // Written as PNG to a separate path while the source is still open.
                    bb.Save(to, System.Drawing.Imaging.ImageFormat.Png);
                }
            }
        }

        /// <summary>
        /// Detaches before disposing so the box never paints a disposed image, and disposing frees
        /// the file that Image.FromFile keeps open.
        /// </summary>
        void picturebox_dispose(PictureBox pb)
        {
            Image im = pb.BackgroundImage;
            pb.BackgroundImage = null;
            if (im != null)
                im.Dispose();
        }

        /// <summary>
        /// Writes the keys ga, se, w0..w7 and h0..h7 in section design, the same keys load_file_nae
        /// reads back.
        /// </summary>
        void save_ini()
        {
            string f = "design/design.ini";
            inicls.IniControl.setIni(f, "design", "ga", numericUpDown_ga.Value.ToString());
            inicls.IniControl.setIni(f, "design", "se", numericUpDown_se.Value.ToString());
            for (int i = 0; i < 8; i++)
            {
                inicls.IniControl.setIni(f, "design", "w" + i, num_w[i].Value.ToString());
                inicls.IniControl.setIni(f, "design", "h" + i, num_h[i].Value.ToString());
            }
        }

        void load_file_nae()
        {
            string f = "design/design.ini";
            // Keeps num_ValueChanged quiet; mww and mhh are set directly in the same statements
            // instead.
            stok = false;
            // int.Parse throws if a key holds no number.
            numericUpDown_ga.Value = int.Parse(inicls.IniControl.getIni(f, "design", "ga"));
            numericUpDown_se.Value = int.Parse(inicls.IniControl.getIni(f, "design", "se"));
            for (int i = 0; i < 8; i++)
            {
                num_w[i].Value = mww[i] = int.Parse(inicls.IniControl.getIni(f, "design", "w" + i));
                num_h[i].Value = mhh[i] = int.Parse(inicls.IniControl.getIni(f, "design", "h" + i));
            }
            stok = true;

            // Opens the document just unzipped into design by load_selectfile.
            axHwpCtrl1.Open("design/sdesign");

            // Needs every dimage_arr entry and bg_image already set by the file scan in
            // load_selectfile, as their "m" previews are loaded here.
            for (int i = 0; i < 8; i++)
            {
                picturebox_dispose(pb_arr[i]);
                pb_arr[i].BackgroundImage = Image.FromFile(dimage_arr[i] + "m");
            }
            picturebox_dispose(pictureBox_back);
            pictureBox_back.BackgroundImage = Image.FromFile(bg_image + "m");
        }

        /// <summary>
        /// Puts the background and the slot pictures into their fields ig and i0..i7; an empty ("n")
        /// slot leaves its field empty. While save_ww is set the full slot files are placed, else
        /// their "m" copies.
        /// </summary>
        void print_image()
        {
            // The background takes the ga and se boxes as width and height, each times 10 pixels.
            put_picture("ig", bg_ww != "" ? bg_ww : bg_image, get_pixel_size((int)numericUpDown_ga.Value), get_pixel_size((int)numericUpDown_se.Value));
            for (int i = 0; i < 8; i++)
            {
                string fi = "";
                // Empty slots keep fi as "", so put_picture only clears their field.
                if (Path.GetFileName(dimage_arr[i])[0] != 'n')
                    fi = save_ww ? dimage_arr[i] : dimage_arr[i] + "m";
                put_picture("i" + i, fi, get_pixel_size(mww[i]), get_pixel_size(mhh[i]));
            }
        }

        void put_picture(string field, string fi, int w, int h)
        {
            // Clearing first removes the picture placed last time; nothing is inserted when fi is
            // empty or the field is missing.
            axHwpCtrl1.PutFieldText(field, "");
            if (fi != "" && axHwpCtrl1.MoveToField(field))
                axHwpCtrl1.InsertPicture(fi, w, h);
        }

        /// <summary>Downloads folder/file into webdown; the local path, or "" after a message.</summary>
        string down_web_file(string file, string folder)
        {
            if (!Class1.IsConnectedToInternet())
            {
                show_popup_message("컴퓨터가 인터넷에 연결되어 있지 않아서 견본을 내려받지 못했습니다.", image_selection.IDI_ERROR);
                return "";
            }

            web_hamsu.Form1 w = new web_hamsu.Form1(1);
            // The same name is given for the remote and local file, so on success the result is
            // webdown/ plus file.
            bool bok = w.down_file_fromdata(folder + "/", "webdown/", file, file, false, DESIGN_ZIP_PASSWORD, "견본을 내려받고 있습니다.");
            w.Dispose();
            if (bok)
                return "webdown/" + file;

            show_popup_message("견본을 내려받는 데 실패했습니다.", image_selection.IDI_ERROR);
            return "";
        }

        #region .. save files ..
        bool save_file()
        {
            bool t = false;

            // With no name yet the user picks one; cancelling returns false before anything is
            // written.
            if (file_name == "")
            {
                string default_fname = "환경파일";

                string ff = new dravalio.schoolmaster.db_out_in.Form1(1).save_file_dialoguebox_fix_64hangul
                (default_fname, "*.smh|*.smh", "환경파일 저장하기");

                if (ff != "")
                {
                    file_name = ff;
                }
                else
                {
                    return false;
                }
            }

            // The ini and document are rewritten only when the document reports changes; otherwise
            // the files already in design are zipped as they are.
            if (axHwpCtrl1.IsModified == 1)
            {
                save_nae();
            }

            // A failed zip or copy shows a message and returns false, which is_save passes on to
            // stop the pending action.
            if (save_design_to_file(file_name))
            {
                t = true;
            }
            else
            {
                t = false;
                show_popup_message("파일로 저장하는 데 실패했습니다.", image_selection.IDI_ERROR);
            }

            return t;
        }

        /// <summary>
        /// Returns false when the user cancels, or chose Yes and the save did not happen, so the
        /// caller keeps the edited document. No and an unmodified document give true.
        /// </summary>
        bool is_save()
        {
            bool tok = true;

            if (axHwpCtrl1.IsModified == 1)
            {
                kjuclass.Form1 f = new kjuclass.Form1(2, true, "변경된 내용을 저장하시겠습니까?", "예", "아니오", "취소"
                    , kjuclass.Form1.poptext_aligion.kju_center_Ypositive)
                { kju_margin_x = 20, kju_image_view = true, kju_image_size = new Size(40, 40), kju_image = image_selection.IDI_QUESTION,
                    kju_Parent_location = this.TopLevelControl.Location, kju_Parent_size = this.TopLevelControl.Size,
                    kju_X_move = -10};
                // Yes saves, Cancel stops, and No keeps tok true so the caller goes on and the
                // edits are dropped.
                DialogResult dr = f.ShowDialog();

                if (dr == DialogResult.Yes)
                {
                    tok = save_file();
                }
                else if (dr == DialogResult.Cancel)
                    tok = false;
                f.Dispose();
            }

            return tok;
        }

        bool save_design_to_file(string fname)
        {
            try
            {
                // Builds the archive in bind first so a failing zip never touches the target file.
                string nfname = do_zip_design_file();

                if (nfname == "") return false;

                // Copy with overwrite, then remove the temporary archive; any exception on the way
                // is caught below and reported as false.
                File.Copy(nfname, fname, true);
                File.Delete(nfname);

                return true;
            }
            catch
            {
                return false;
            }
        }

        private string do_zip_design_file()
        {
            // Removed first so the zip starts from an empty file.
            string tem_file = "bind/design_file";
            if (File.Exists(tem_file))
                File.Delete(tem_file);

            // Room for the ini, the document, the background and the eight slots.
            List<string> ff = new List<string>(11);
            ff.Add(@"design/design.ini");
            ff.Add(@"design/sdesign");
            ff.Add(this.bg_image);
            // Empty n slots are added too, with their placeholder picture.
            foreach (string p in this.dimage_arr)
                ff.Add(p);
            bool bok = new kju_zip().zip_files(ff, tem_file, DESIGN_ZIP_PASSWORD);
            if (bok)
                return tem_file;
            else
                return "";
        }
        #endregion

        #region .. save as ..
        private void button12_Click(object sender, EventArgs e)
        {
            string default_fname = "환경파일";

            // Suggests the current name without its extension, or the fixed default when there is
            // none.
            if (file_name != "")
                default_fname = Path.GetFileNameWithoutExtension(file_name);

            string ff = new dravalio.schoolmaster.db_out_in.Form1(1).save_file_dialoguebox_fix_64hangul(default_fname, 
                "*.smh|*.smh", "환경파일 저장하기");

            if (ff != "")
            {
                // Setting file_name before save_file makes it skip its own name dialog.
                file_name = ff;
                save_file();
            }
        }
        #endregion

        void save_nae()
        {
            // The ini first, then the document through the control's own save.
            save_ini();
            axHwpCtrl1.Save();
        }

        #region .. make new ..
        private void button9_Click(object sender, EventArgs e)
        {
            new_work();
        }

        void new_work()
        {
            // Unsaved changes are asked about before anything is cleared.
            if (!is_save()) return;

            this.sample_jj = "";
            this.bg_ww = "";
            
            string page_nfile = @"design/ww/gg.smh";

            // An empty after_filename leaves the new design unnamed, so the first save asks for a
            // name instead of writing over the template.
            load_selectfile(page_nfile, "");
        }
        #endregion
        
        int get_pixel_size(int n)
        {
            // Ten pixels per unit, so a box value of 12 gives 120 pixels.
            return (n * 10);
        }
        
        #region .. 교재 선택 ..
        private void button134_Click(object sender, EventArgs e)
        {
            if (!is_save()) return;
            
            string sample_file = get_samplefile();
            if (sample_file == "")
                return;

            // The sample prefix is stripped and the next character picks the samp2 subfolder. For
            // example, design/samp/s3/x.smh gives "3" and design/samp2/s3/x.smh. An empty
            // remainder throws.
            string samp_no = sample_file.Replace(@"design/samp/s", "")[0].ToString();

            string cached_file = @"design/samp2/s" + samp_no + @"/" + Path.GetFileNameWithoutExtension(sample_file) + ".smh";

            // Samples are cached under design/samp2; only a missing one is fetched, as "a" plus
            // its name from samp/s plus the digit. For x.smh in s3 that is ax.smh, copied to
            // design/samp2/s3/x.smh so later picks skip the download.
            if (!File.Exists(cached_file))
            {
                string web_folder = "samp/s" + samp_no;
                string downloaded = down_web_file("a" + Path.GetFileName(cached_file), web_folder);

                if (downloaded == "")
                {
                    return;
                }
                File.Copy(downloaded, cached_file, true);
            }

            // Loaded without a save name, so saving asks for one and the cached sample is not
            // written over.
            load_selectfile(cached_file, "");
        }

        private string get_samplefile()
        {
            string ss = "";

            pop_sampleForm pp = new pop_sampleForm();
            pp.Ee_dir = @"design/samp";
            if (pp.ShowDialog() == DialogResult.OK)
            {
                // The path and sample_jj are taken only on OK; any other result returns "" and
                // leaves sample_jj unchanged.
                ss = pp.Ee_nn;
                this.sample_jj = pp.Ee_cjj;
            }
            pp.Dispose();
            
            return ss;
        }
        #endregion

        #region .. 불러오기 ..
        private void button10_Click(object sender, EventArgs e)
        {
            if (!is_save()) return;

            string ss = select_file();
            if (ss == "")
                return;

            this.sample_jj = "";
            this.bg_ww = "";
            // The opened path becomes the save name, so a plain save writes back to it.
            load_selectfile(ss, ss);
        }

        bool load_selectfile(string fromfile, string after_filename)
        {   if(fromfile == "") return false;
            bool tok = false;

            string d2 = @"./design";
            // Clears the document before its file is replaced by the unzip.
            axHwpCtrl1.Clear("1");

            bool bok = new kju_zip().unzip_files(fromfile, d2, DESIGN_ZIP_PASSWORD);
            if(bok)
            {
                // Top level only, so files already moved into design/img are not picked up again.
                string[] os = Directory.GetFiles("design", "*.*", SearchOption.TopDirectoryOnly);
                foreach (string k in os)
                {
                    string kk = Path.GetFileName(k);
                    string n = kk[0].ToString();
                    // Only names starting with i or n are pictures; the ini and sdesign stay where
                    // load_file_nae expects them.
                    if (n == "i" || n == "n")
                    {
                        string k_ji = kk[1].ToString();
                        string fi = get_dimage_filename(k_ji, n);
                        // Copy with overwrite and delete acts as a move that replaces the previous
                        // picture of that slot.
                        File.Copy(k, fi, true);
                        File.Delete(k);

                        // The background preview keeps a 5-pixel margin; slot previews use the
                        // whole box.
                        if (k_ji == "g")
                        {
                            this.bg_image = fi;
                            resize_image(fi, fi + "m", 5);
                        }
                        else
                        {
                            // The second character is the slot digit, e.g. i5 fills dimage_arr[5].
                            this.dimage_arr[int.Parse(k_ji)] = fi;
                            resize_image(fi, fi + "m", 0);
                        }
                    }
                }

                // Set before load_file_nae so the name matches the loaded content.
                this.file_name = after_filename;
                this.load_file_nae();

                tok = true;
            }
            else
            {
                show_popup_message("선택한 파일을 불러오는 데 실패했습니다.", image_selection.IDI_ERROR);
            }

            Cursor.Current = Cursors.Default;

            return tok;
        }

        string select_file()
        {
            string file_name = "";
            // The file dialog can change the working directory, and every design path here is
            // relative, so it is restored in finally.
            string curfolder = System.Environment.CurrentDirectory;

            try
            {
                OpenFileDialog op1 = new OpenFileDialog();
                op1.Filter = "*.smh|*.smh|*.*|*.*";
                op1.Title = "환경파일 불러오기";

                if (op1.ShowDialog() == DialogResult.OK)
                {
                    file_name = op1.FileName;
                }
                else
                    file_name = "";

                op1.Dispose();
            }
            catch
            {
                file_name = "";
                show_popup_message("지정한 파일을 불러오는데 실패했습니다.", image_selection.IDI_ERROR);
            }
            finally
            {
                System.Environment.CurrentDirectory = curfolder;
            }

            return file_name;
        }
        #endregion

        void show_popup_message(string aa, image_selection icon)
        {
            // Shows aa modally with the given icon, placed from the top-level window's location
            // and size, and waits until it is closed.
            kjuclass.Form1 f = new kjuclass.Form1(1, true, aa, "확 인", "아니오", "취소"
                , kjuclass.Form1.poptext_aligion.kju_center_Ypositive)
            { kju_margin_x = 20, kju_image_view = true, kju_image_size = new Size(40, 40), kju_image = icon,
                kju_Parent_location = this.TopLevelControl.Location, kju_Parent_size = this.TopLevelControl.Size,
                kju_X_move = -10};
            f.ShowDialog();
            f.Dispose();
        }
        
        #region .. 공유방 ..
        private void button13_Click(object sender, EventArgs e)
        {
            if (!is_save()) return;

            string wf = "";

            pop_gongryu_Form p2 = new pop_gongryu_Form();
            if (p2.ShowDialog() == DialogResult.OK)
            {
                // Only an OK result gives a path; an empty one loads nothing.
                wf = p2.Ee_nn;
            }
            p2.Dispose();

            if (wf != "")
            {
                this.sample_jj = "";
                this.bg_ww = "";
                load_selectfile(wf, "");
            }
        }
        #endregion

        #region .. 도움 버튼 ..
        private void button2_Click(object sender, EventArgs e)
        {
            if( !Class1.IsConnectedToInternet() ){
                show_popup_message("컴퓨터가 인터넷에 연결되어 있지 않아서 도움말을 불러오지 못했습니다.", image_selection.IDI_ERROR);
                return;
            }
            
            string file = "./setm.ini";
            
            // getIni's "error" result means no address is set, which leads to the message below.
            string url = inicls.IniControl.getIni(file, "homep", "hangyung");
            if (url != "error")
            {
                // Mono on Linux opens no address by itself, so there it goes to xdg-open.
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                    Process.Start("xdg-open", url);
                else
                    Process.Start(url);
                return;
            }

            show_popup_message("도움말이 아직 준비가 되지 않았습니다. 죄송합니다.", image_selection.IDI_ERROR);
        }
        #endregion

        #region .. web print ..

        private void button11_MouseEnter(object sender, EventArgs e)
        {
            // Entering the button re-places the pictures only if sizes changed since the last
            // time.
            if (iclick)
            {
                print_image();
                iclick = false;
            }
        }
        #endregion

        #region .. local print ..
        private void button3_Click(object sender, EventArgs e)
        {
            pop_printForm pp = new pop_printForm();
            pp.Ee_sample = this.sample_jj;
            if (pp.ShowDialog() == DialogResult.OK)
            {
                bool changed = false;
                // Placing pictures marks the document changed, so it is remembered whether it was
                // changed before.
                if (axHwpCtrl1.IsModified == 1)
                    changed = true;

                // Full-size files are placed for printing, then the flag goes back to previews.
                save_ww = true;
                print_image();
                save_ww = false;

                // An unchanged document is saved right after placing the pictures, so that step
                // alone does not trigger the save question later.
                if (!changed)
                    axHwpCtrl1.Save();
                
                this.print_jj = pp.Ee_jj;
                this.print_gaesu = pp.Ee_num;
                List<string> nn = pp.Ee_nae;

                print_do(nn);
            }
            pp.Dispose();
        }

        void print_do(List<string> nn)
        {
                // Without the field d0 the print dialog is never shown.
                if (! axHwpCtrl1.MoveToField("d0")) return;

                string hml = "";
                if (this.print_jj == 3)
                    hml = get_hml(true);
                else if (this.print_jj != 0)
                    hml = get_hml(false);

                // When no markup is used, the document actions put a selection on the clipboard
                // and the cursor goes back to d0 before the dialog opens.
                if (hml == "")//서식
                {
                    axHwpCtrl1.MovePos(5, 0, 0);
                    axHwpCtrl1.Run("SelectCtrlFront");
                    axHwpCtrl1.Run("Copy");

                    axHwpCtrl1.MoveToField("d0");
                }

                // Landscape unless se is larger; ga 20 and se 30 give garo false and width 30,
                // while equal values keep garo true.
                bool garo = true;
                int width = (int)this.numericUpDown_ga.Value;
                if (this.numericUpDown_se.Value > this.numericUpDown_ga.Value)
                {
                    garo = false;
                    width = (int)this.numericUpDown_se.Value;
                }


                pop_hwp_printForm p2 = new pop_hwp_printForm();
                p2.Ee_jj = this.print_jj;
                p2.Ee_nae = nn;
                p2.Ee_num = this.print_gaesu;
                p2.Ee_fname = get_print_fname();
                p2.Ee_hml = hml;
                p2.Ee_garo = garo;
                p2.Ee_width = width;
            
                p2.ShowDialog();
                p2.Dispose();
        }

        string get_hml(bool musthml)
        {
            DateTime aa = DateTime.Now;
            // Named from the current time to keep files apart, e.g. bind/3-7-14-5-9-120-dml.
            string toname = @"bind/" + aa.Month.ToString() + "-" + aa.Day.ToString() + "-" + aa.Hour.ToString() + "-"
                + aa.Minute.ToString() + "-" + aa.Second.ToString() + "-" + aa.Millisecond.ToString() + "-dml";

            // Saves a markup copy of the document, then reads it back as text.
            axHwpCtrl1.SaveAs(toname, "HWPML2X", "lock:FALSE");
            string ss = get_fromfile(toname);
            // Forced mode returns the markup as is; otherwise it is returned only when it holds
            // text art, else "".
            if (musthml || ss.Contains("<TEXTART"))
                return ss;
            else
                return "";
        }

        private string get_fromfile(string fname)
        {
            // Read with the system's default encoding.
            StreamReader sr = new StreamReader(fname, System.Text.Encoding.Default);
            string text = sr.ReadToEnd();
            sr.Close();

            return text;
        }

        string get_print_fname()
        {
            // Unnamed designs print under a fixed title; named ones under the file name without
            // extension.
            if (this.file_name == "")
                return "환경꾸미기";

            return Path.GetFileNameWithoutExtension( this.file_name );
        }

        #endregion 

        #region .. dimage ..
        private void button_h0_Click(object sender, EventArgs e)
        {
            int i = int.Parse(((Button)sender).Tag.ToString());

            string jj = Path.GetFileName(this.dimage_arr[i])[0].ToString();
            if (jj == "n")//없으면
                return;
            
            // The dialog works on an "h" copy, e.g. design/img/i3h, so the slot file stays as it
            // was unless OK brings back a path.
            string fi = get_dimage_filename(i.ToString(), jj) + "h";
            File.Copy(this.dimage_arr[i], fi, true);

            pop_clockForm p = new pop_clockForm();
            p.Ee_nn = fi;
            if (p.ShowDialog() == DialogResult.OK)
            {
                string hh = p.Ee_nn;
                if (hh != "")
                {
                    fi = get_dimage_filename(i.ToString(), jj);
                    // The returned picture replaces the slot file, then the preview, the box and
                    // the document fields are renewed from it.
                    File.Copy(hh, fi, true);

                    this.dimage_arr[i] = fi;
                    resize_image(this.dimage_arr[i], this.dimage_arr[i] + "m", 0);

                    picturebox_dispose(this.pb_arr[i]);
                    this.pb_arr[i].BackgroundImage = Image.FromFile(this.dimage_arr[i] + "m");

                    print_image();
                }
            }
            p.Dispose();
        }

        private void button_hb_Click(object sender, EventArgs e)
        {
            string jj = Path.GetFileName(this.bg_image)[0].ToString();
            if (jj == "n")//없으면
                return;

            // Same steps as the slot turn, on design/img/ig or ng with a 5-pixel preview margin.
            string fi = get_dimage_filename("g", jj) + "h";
            File.Copy(this.bg_image, fi, true);

            pop_clockForm p = new pop_clockForm();
            p.Ee_nn = fi;
            if (p.ShowDialog() == DialogResult.OK)
            {
                string hh = p.Ee_nn;
                if (hh != "")
                {
                    fi = get_dimage_filename("g", jj);
                    File.Copy(hh, fi, true);

                    this.bg_image = fi;
                    resize_image(this.bg_image, this.bg_image + "m", 5);

                    picturebox_dispose(this.pictureBox_back);
                    this.pictureBox_back.BackgroundImage = Image.FromFile(this.bg_image + "m");

                    print_image();
                }
            }
            p.Dispose();
        }

        private void button8_Click(object sender, EventArgs e)
        {
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                Color cc = colorDialog1.Color;

                this.button8.BackColor = cc;

                // Builds the colour file and sets bg_ww, which print_image then places in place of
                // bg_image.
                make_bg_ww_image(cc);

                picturebox_dispose(this.pictureBox_back);
                this.pictureBox_back.BackgroundImage = Image.FromFile(this.bg_image + "m");

                print_image();
            }
        }

        void make_bg_ww_image(Color cc)
        {
            // Targets design/img/ig, so the background file is overwritten with the colour image.
            string fi = get_dimage_filename("g", "i");
            string fi2 = fi + "bgww";

            File.Copy(@"design/ww/dg.png", fi2, true);
            // The size of the colour image comes from the template design/ww/dg.png, and every
            // pixel is set to cc.
            Bitmap bb = new Bitmap(fi2);
            for (int i = 0; i < bb.Width; i++)
            {
                for (int j = 0; j < bb.Height; j++)
                {
                    bb.SetPixel(i, j, cc);
                }
            }
            // Saved under a new name because a Bitmap opened from a file keeps that file in use.
            bb.Save(fi2 + "a");
            bb.Dispose();

            File.Copy(fi2 + "a", fi, true);
            this.bg_ww = fi;
        }

        private void button_bg_d_Click(object sender, EventArgs e)
        {
            if (Path.GetFileName(this.bg_image)[0].ToString() == "n")//없으면
                return;

            kjuclass.Form1 f = new kjuclass.Form1(2, true, "배경 그림을 삭제할까요?", "예", "아니오", "취소"
                    , kjuclass.Form1.poptext_aligion.kju_center_Ypositive);
            f.kju_margin_x = 20;
            f.kju_image_view = true;
            f.kju_image_size = new Size(40, 40);
            f.kju_image = image_selection.IDI_QUESTION;
            f.kju_Parent_location = this.TopLevelControl.Location;
            f.kju_Parent_size = this.TopLevelControl.Size;
            f.kju_X_move = -10;
            DialogResult dr = f.ShowDialog();
            f.Dispose();

            // Only Yes goes on to the reset; No and Cancel leave the background unchanged.
            if (dr == DialogResult.Yes)
            {
            }
            else if (dr == DialogResult.No)
            {
                return;
            }
            else if (dr == DialogResult.Cancel)
            {
                return;
            }

            //이미지 원래대로 되돌림
            string pp = @"design/ww/no.gif";
            
            // The n path marks the background empty, with no.gif copied in as its picture.
            bg_image = get_dimage_filename("g", "n");
            File.Copy(pp, bg_image, true);

            resize_image(this.bg_image, this.bg_image + "m", 5);

            picturebox_dispose(this.pictureBox_back);
            this.pictureBox_back.BackgroundImage = Image.FromFile(this.bg_image + "m");

            print_image();
        }

        private void button_d0_Click(object sender, EventArgs e)
        {
            int i = int.Parse(((Button)sender).Tag.ToString());


            // Empty slots have nothing to delete.
            if (Path.GetFileName(this.dimage_arr[i])[0].ToString() == "n")//없으면
                return;

            kjuclass.Form1 f = new kjuclass.Form1(2, true, "이미지를 삭제할까요?", "예", "아니오", "취소"
                    , kjuclass.Form1.poptext_aligion.kju_center_Ypositive);
            f.kju_margin_x = 20;
            f.kju_image_view = true;
            f.kju_image_size = new Size(40, 40);
            f.kju_image = image_selection.IDI_QUESTION;
            f.kju_Parent_location = this.TopLevelControl.Location;
            f.kju_Parent_size = this.TopLevelControl.Size;
            f.kju_X_move = -10;
            DialogResult dr = f.ShowDialog();
            f.Dispose();

            if (dr == DialogResult.Yes)
            {
            }
            else if (dr == DialogResult.No)
            {
                return;
            }
            else if (dr == DialogResult.Cancel)
            {
                return;
            }

            //이미지 원래대로 되돌림
            string pp = @"design/ww/no.gif";
            
            // The slot becomes the n marker with no.gif as its picture and a full-box preview.
            dimage_arr[i] = get_dimage_filename(i.ToString(), "n");
            File.Copy(pp, dimage_arr[i], true);
            resize_image(dimage_arr[i], dimage_arr[i] + "m", 0);

            picturebox_dispose(this.pb_arr[i]);
            this.pb_arr[i].BackgroundImage = Image.FromFile(this.dimage_arr[i] + "m");

            // Sizes go back to 10 units without firing num_ValueChanged; print_image below places
            // the new state at once.
            stok = false;
            mww[i] = mhh[i] = get_image_size_default();
            num_w[i].Value = num_h[i].Value = mww[i];
            stok = true;

            print_image();
        }


        #endregion
        
        private void button135_Click(object sender, EventArgs e)
        {
           axHwpCtrl1.MoveToField("d0");

           // Runs the VerticalText action at d0 with its defaults, changing only TextDirection to
           // 2; button136 does the same with 0.
           HWPCONTROLLib.DHwpAction pAction = (HWPCONTROLLib.DHwpAction)axHwpCtrl1.CreateAction("VerticalText");
           HWPCONTROLLib.DHwpParameterSet pset = (HWPCONTROLLib.DHwpParameterSet)pAction.CreateSet();
           pAction.GetDefault(pset);
           pset.SetItem("TextDirection", 2);
           pAction.Execute(pset);
        }

        private void button136_Click(object sender, EventArgs e)
        {
           axHwpCtrl1.MoveToField("d0");

           HWPCONTROLLib.DHwpAction pAction = (HWPCONTROLLib.DHwpAction)axHwpCtrl1.CreateAction("VerticalText");
           HWPCONTROLLib.DHwpParameterSet pset = (HWPCONTROLLib.DHwpParameterSet)pAction.CreateSet();
           pAction.GetDefault(pset);
           pset.SetItem("TextDirection", 0);
           pAction.Execute(pset);
        }

        private void button155_Click(object sender, EventArgs e)
        {
            Button bb = (Button)sender;
            // The button's own caption is what lands on the clipboard, then a message confirms it.
            Clipboard.SetText(bb.Text);

            show_popup_message("클립보드로 《 " + bb.Text + " 》가 복사되었습니다.", image_selection.IDI_INFORMATION);
        }

        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit dispose, then the base form frees the
            // rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
