/*
 * This form is a shared-file room for design files kept in a remote folder. From it the user can
 * upload a file, list the files, preview one, download one or delete one. On Load, load_ini reads
 * the ini settings into web_fold, jyuk_hak, hakyun, user_info and isjundam; those values must be
 * set before anything touches the network. On Shown, load_nae_from_web fetches the folder listing,
 * fix_jyuk_hak keeps this school's entries in web_nae, and load_nae_dv filters that cache into the
 * grid by the checked radio button. Each remote name holds a one-letter room prefix, a title with
 * spaces stored as 'の', and the uploader tag, all joined by 'レ'. A download stores the local path
 * in Ee_nn and closes the dialog with OK.
 */
namespace dravalio.schoolmaster.scm_design
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// A modal dialog whose only output is Ee_nn, and that output is meaningful only when the
    /// dialog returns DialogResult.OK.
    /// </summary>
    public class pop_gongryu_Form : Form
    {
        private IContainer components = null;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewTextBoxColumn Column4;
        private ContextMenuStrip contextMenuStrip1;
        private DataGridView dataGridView1;
        /// <summary>
        /// Local bind/ path of the last downloaded file. It stays empty unless a download succeeds.
        /// </summary>
        private string ee_nn = "";
        /// <summary>
        /// Set by load_ini when the grade is "0". It switches the first room to list only uploads
        /// without a grade.
        /// </summary>
        private bool isjundam;
        /// <summary>
        /// Holds "region_school". fix_jyuk_hak compares it with the second 'レ' part of each remote
        /// name.
        /// </summary>
        private string jyuk_hak = "";
        private Button button1;
        /// <summary>
        /// The grade string read from usd.ini. load_nae_dv compares it with the grade before '_' in
        /// the uploader tag.
        /// </summary>
        private string hakyun = "";
        private RadioButton radioButton1;
        private RadioButton radioButton2;
        private ToolStripMenuItem 미리보기ToolStripMenuItem;
        private ToolStripMenuItem 내려받기ToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem 삭제ToolStripMenuItem;
        /// <summary>
        /// This user's uploader tag. It is appended to every uploaded name and compared with the
        /// hidden Column4 to decide who may delete a file.
        /// </summary>
        private string user_info = "";
        /// <summary>
        /// The cached listing, already limited to this school. Radio switches refilter it without
        /// contacting the network.
        /// </summary>
        private List<string> web_nae = new List<string>();
        /// <summary>
        /// The remote base folder. load_ini appends characters 3 and 4 of the ayear setting plus a
        /// slash, so a value of "1234" gives "hangyung/34/".
        /// </summary>
        private string web_fold = "hangyung/";
        public pop_gongryu_Form()
        {
            this.InitializeComponent();
            // The icon path is relative, so it resolves against the current working directory.
            base.Icon = new Icon("smico6.i");
        }

        private void 내려받기ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dataGridView1.SelectedCells.Count == 0)
            {
                return;
            }
            // The grid is single-select with whole-row selection, so the first selected cell gives
            // the row.
            int selectedRow = dataGridView1.SelectedCells[0].RowIndex;
            if (selectedRow < 0)
            {
                return;
            }
            // Column3 is hidden and holds the full remote name, not the title shown to the user.
            string fileName = dataGridView1["Column3", selectedRow].FormattedValue.ToString();
            string localFile = down_file(fileName, false);

            if (localFile != "")
            {
                // Setting DialogResult closes the modal form, and the caller then reads Ee_nn.
                this.ee_nn = localFile;
                this.DialogResult = DialogResult.OK;
            }
        }

        private void 미리보기ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dataGridView1.SelectedCells.Count == 0)
            {
                return;
            }
            int selectedRow = dataGridView1.SelectedCells[0].RowIndex;
            if (selectedRow < 0)
            {
                return;
            }
            string fileName = dataGridView1["Column3", selectedRow].FormattedValue.ToString();
            // Passing true makes down_file copy from its fixed preview path.
            string localFile = down_file(fileName, true);

            if (localFile != "")
            {
                pre_view_nae(localFile);
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // The listing is refetched and the grid rebuilt only after a successful upload, so the
            // new entry appears.
            if (this.upload_file())
            {
                this.load_nae_from_web();
                this.load_nae_dv();
            }
        }

        private void dataGridView1_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Header cells report index -1, so clicks on headers open no menu.
            if ((e.RowIndex >= 0) && (e.ColumnIndex >= 0))
            {
                if (e.Button == MouseButtons.Right)
                {
                    // Only right clicks need an explicit select, because left clicks already
                    // select the row through full-row selection.
                    this.dataGridView1.Rows[e.RowIndex].Selected = true;
                }
                // The menu opens for any mouse button, placed 7 pixels right of and 10 pixels
                // above the cursor.
                Point p = new Point(Control.MousePosition.X + 7, Control.MousePosition.Y - 10);
                this.contextMenuStrip1.Show(p);
            }
        }

        /// <summary>
        /// Returns false without a network call when offline. Otherwise it returns the result of
        /// del_file_data for the remote name.
        /// </summary>
        private bool del_file(string webfile)
        {
            if (!smhamsu.Class1.IsConnectedToInternet())
            {
                this.show_popup_message("컴퓨터가 인터넷에 연결되지 않았습니다.", kjuclass.Form1.image_selection.가);
                return false;
            }
            web_hamsu.Form1 form = new web_hamsu.Form1(1);
            bool ok = form.del_file_data(this.web_fold, webfile);
            form.Dispose();
            return ok;
        }

        /// <summary>
        /// Returns the bind/ path on success and "" on no connection or a failed download. Both
        /// callers test for "".
        /// </summary>
        private string down_file(string webfile, bool repless)
        {
            if (!smhamsu.Class1.IsConnectedToInternet())
            {
                this.show_popup_message("컴퓨터가 인터넷에 연결되지 않았습니다.", kjuclass.Form1.image_selection.가);
                return "";
            }
            string localFile = "";
            DateTime now = DateTime.Now;
            // The name is built from unpadded time parts, so month 3, day 7, 14:05:09 and 42 ms
            // give "down3_7_14_5_9_42".
            string localName = "down" + now.Month.ToString() + "_" + now.Day.ToString() + "_" + now.Hour.ToString() + "_" + now.Minute.ToString() + "_" + now.Second.ToString() + "_" + now.Millisecond.ToString();
            web_hamsu.Form1 form = new web_hamsu.Form1(1);
            if (form.down_file_fromdata(this.web_fold, "webdown/", webfile, localName, repless, Form1.DESIGN_ZIP_PASSWORD, "자료를 내려받고 있습니다."))
            {
                // In preview mode the copy is taken from the fixed path webdown/sdesign rather
                // than the timestamped name. Either way, the result lands in bind/ under the
                // timestamped name.
                string sourceFileName = repless ? "webdown/sdesign" : ("webdown/" + localName);

                // The overwrite flag lets a repeated name replace an existing bind/ file.
                File.Copy(sourceFileName, @"bind/" + localName, true);
                localFile = @"bind/" + localName;
            }
            else
            {
                this.show_popup_message("자료를 내려받는 데 실패했습니다.", kjuclass.Form1.image_selection.friends);
            }
            // The web form is disposed on both the success path and the failure path.
            form.Dispose();
            return localFile;
        }

        /// <summary>
        /// Reverses the encoding done in upload_file. It drops the one-letter room prefix and turns
        /// 'の' back into spaces, so "yBlueのSky" becomes "Blue Sky".
        /// </summary>
        private string fix_title(string nn)
        {
            return nn.Substring(1).Replace("の", " ");
        }

        private void fix_jyuk_hak(List<string> names)
        {
            // Clearing first makes each call replace the cache rather than add to it.
            this.web_nae.Clear();
            foreach (string name in names)
            {
                string[] parts = name.Split(new char[] { 'レ' });
                // Only entries with at least three 'レ' parts whose second part matches jyuk_hak
                // are kept. This is why load_nae_dv can index parts[1] and parts[2] without
                // checking the length again.
                if ((parts.Length >= 3) && (parts[1] == this.jyuk_hak))
                {
                    this.web_nae.Add(name);
                }
            }
        }

        /// <summary>
        /// For a "grade_class" tag such as "3_2" it returns "3학년 2반". Any other shape returns the
        /// text before the first '_', which is the whole tag when it has none.
        /// </summary>
        private string get_user_name(string n)
        {
            string[] strArray = n.Split(new char[] { '_' });
            if (strArray.Length == 2)
            {
                return (strArray[0] + "학년 " + strArray[1] + "반");
            }
            return strArray[0];
        }

        /// <summary>
        /// Both radio buttons share one CheckedChanged handler. Column3 and Column4 are hidden and
        /// carry the remote name and the owner tag. The grid is read-only with single full-row
        /// selection, and Load and Shown are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle style = new DataGridViewCellStyle();
            this.components = new Container();
            this.radioButton1 = new RadioButton();
            this.radioButton2 = new RadioButton();
            this.dataGridView1 = new DataGridView();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.미리보기ToolStripMenuItem = new ToolStripMenuItem();
            this.내려받기ToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.삭제ToolStripMenuItem = new ToolStripMenuItem();
            this.button1 = new Button();
            this.Column1 = new DataGridViewTextBoxColumn();
            this.Column2 = new DataGridViewTextBoxColumn();
            this.Column3 = new DataGridViewTextBoxColumn();
            this.Column4 = new DataGridViewTextBoxColumn();
            ((ISupportInitialize) this.dataGridView1).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            base.SuspendLayout();
            this.radioButton1.AutoSize = true;
            this.radioButton1.Checked = true;
            this.radioButton1.Location = new Point(12, 9);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new Size(93, 16);
            this.radioButton1.TabIndex = 0;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "1학년 공유방";
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton1.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new Point(117, 9);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new Size(87, 16);
            this.radioButton2.TabIndex = 1;
            this.radioButton2.Text = "학교 공유방";
            this.radioButton2.UseVisualStyleBackColor = true;
            this.radioButton2.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
            this.dataGridView1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            style.BackColor = Color.Linen;
            style.Font = new Font("굴림", 9f, FontStyle.Regular, GraphicsUnit.Point, 129);
            style.ForeColor = SystemColors.WindowText;
            style.SelectionBackColor = SystemColors.Highlight;
            style.SelectionForeColor = SystemColors.HighlightText;
            style.WrapMode = DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = style;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] { this.Column1, this.Column2, this.Column3, this.Column4 });
            this.dataGridView1.EnableHeadersVisualStyles = false;
            this.dataGridView1.Location = new Point(2, 34);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowTemplate.DefaultCellStyle.Padding = new Padding(0, 2, 0, 2);
            this.dataGridView1.RowTemplate.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            this.dataGridView1.RowTemplate.Height = 25;
            this.dataGridView1.RowTemplate.Resizable = DataGridViewTriState.False;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new Size(706, 457);
            this.dataGridView1.TabIndex = 2;
            this.dataGridView1.CellMouseUp += new DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseUp);
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] { this.미리보기ToolStripMenuItem, this.내려받기ToolStripMenuItem, this.toolStripSeparator1, this.삭제ToolStripMenuItem });
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new Size(123, 76);
            this.미리보기ToolStripMenuItem.Name = "미리보기ToolStripMenuItem";
            this.미리보기ToolStripMenuItem.Size = new Size(122, 22);
            this.미리보기ToolStripMenuItem.Text = "미리보기";
            this.미리보기ToolStripMenuItem.Click += new EventHandler(this.미리보기ToolStripMenuItem_Click);
            this.내려받기ToolStripMenuItem.Name = "내려받기ToolStripMenuItem";
            this.내려받기ToolStripMenuItem.Size = new Size(122, 22);
            this.내려받기ToolStripMenuItem.Text = "내려받기";
            this.내려받기ToolStripMenuItem.Click += new EventHandler(this.내려받기ToolStripMenuItem_Click);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(119, 6);
            this.삭제ToolStripMenuItem.Name = "삭제ToolStripMenuItem";
            this.삭제ToolStripMenuItem.Size = new Size(122, 22);
            this.삭제ToolStripMenuItem.Text = "삭제";
            this.삭제ToolStripMenuItem.Click += new EventHandler(this.삭제ToolStripMenuItem_Click);
            this.button1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.button1.BackColor = Color.Azure;
            this.button1.FlatStyle = FlatStyle.Popup;
            this.button1.ImageAlign = ContentAlignment.MiddleLeft;
            this.button1.Location = new Point(600, 6);
            this.button1.Name = "button1";
            this.button1.Size = new Size(99, 23);
            this.button1.TabIndex = 4;
            this.button1.Text = "파일 올리기";
            this.button1.TextAlign = ContentAlignment.MiddleRight;
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);
            this.Column1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.Column1.HeaderText = "제목";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column2.HeaderText = "올린이";
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            this.Column2.Width = 150;
            this.Column3.HeaderText = "파일명";
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            this.Column3.Visible = false;
            this.Column4.HeaderText = "사용자정보";
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            this.Column4.Visible = false;
            base.AutoScaleDimensions = new SizeF(7f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(710, 494);
            base.Controls.Add(this.button1);
            base.Controls.Add(this.dataGridView1);
            base.Controls.Add(this.radioButton2);
            base.Controls.Add(this.radioButton1);
            base.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            base.Name = "pop_gongryu_Form";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "환경 꾸미기 공유";
            base.Load += new EventHandler(this.pop_gongryu_Form_Load);
            base.Shown += new EventHandler(this.pop_gongryu_Form_Shown);
            ((ISupportInitialize) this.dataGridView1).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Runs once from Load. Calling it again would append the year folder to web_fold a second
        /// time.
        /// </summary>
        private void load_ini()
        {
            this.web_fold = this.web_fold + inicls.IniControl.getIni(@"./inis.ini", "ayear", "ayear").Substring(2, 2) + "/";
            string grade = inicls.IniControl.getIni(@"./usd.ini", "login", "ayear");
            string classNo = inicls.IniControl.getIni(@"./usd.ini", "login", "aban");
            string school = inicls.IniControl.getIni(@"./usd.ini", "login", "ahak");
            string region = inicls.IniControl.getIni(@"./usd.ini", "login", "jiyuk");
            // For that region value the region is read from the jiyuk2 key instead.
            if (region == "개인")
            {
                region = inicls.IniControl.getIni(@"./usd.ini", "login", "jiyuk2");
            }
            // This is the first part of user_info, so every upload from this school matches the
            // fix_jyuk_hak filter.
            this.jyuk_hak = region + "_" + school;
            this.hakyun = grade;
            // A grade of "0" puts the user in the specialist room with no grade in user_info. A
            // one-character grade gives "grade_class". Any other length closes the form.
            if (grade.Equals("0"))
            {
                this.user_info = region + "_" + school + "レ" + classNo;
                this.radioButton1.Text = "전담 공유방";
                this.isjundam = true;
            }
            else if (grade.Length == 1)
            {
                this.user_info = region + "_" + school + "レ" + grade + "_" + classNo;
                this.radioButton1.Text = this.hakyun + "학년 공유방";
            }
            else
            {
                this.show_popup_message("사용자 정보가 올바르지 않아서 공유기능을 사용할 수 없습니다.\r\n로그아웃을 하신 후 다시 로그인해 보세요.", kjuclass.Form1.image_selection.가);
                // Closing during Load ends the dialog before Shown runs any network call.
                base.Close();
            }
        }

        /// <summary>
        /// Each row holds the title, a readable uploader label, the full remote name and the owner
        /// tag "parts[1]レparts[2]", which matches user_info for the user's own uploads.
        /// </summary>
        private void load_nae_dv()
        {
            this.dataGridView1.Rows.Clear();
            foreach (string name in this.web_nae)
            {
                string[] parts = name.Split(new char[] { 'レ' });
                // The second room lists every 'h' entry of the school, whatever the grade.
                if (this.radioButton2.Checked)
                {
                    // web_nae holds only names that split into three or more parts, so name[0] is
                    // always present here.
                    if (name[0].ToString() == "h")
                    {
                        this.dataGridView1.Rows.Add(new object[] { this.fix_title(parts[0]), this.get_user_name(parts[2]), name, parts[1] + "レ" + parts[2] });
                    }
                }
                else if ((this.radioButton1.Checked && (name[0].ToString() == "y")) && (parts.Length >= 3))
                {
                    string[] gradeClass = parts[2].Split(new char[] { '_' });
                    // In the specialist room, only uploads whose last part has no '_' are listed,
                    // which is the form load_ini builds when the grade is "0". Otherwise the grade
                    // before '_' must equal hakyun.
                    if (this.isjundam)
                    {
                        if (gradeClass.Length == 1)
                        {
                            this.dataGridView1.Rows.Add(new object[] { this.fix_title(parts[0]), this.get_user_name(parts[2]), name, parts[1] + "レ" + parts[2] });
                        }
                    }
                    else if ((gradeClass.Length == 2) && (gradeClass[0] == this.hakyun))
                    {
                        this.dataGridView1.Rows.Add(new object[] { this.fix_title(parts[0]), this.get_user_name(parts[2]), name, parts[1] + "レ" + parts[2] });
                    }
                }
            }
            // Nothing starts selected, so the menu handlers see a selection only after a click.
            this.dataGridView1.ClearSelection();
        }

        /// <summary>
        /// When offline it returns early and leaves web_nae and the grid unchanged.
        /// </summary>
        private void load_nae_from_web()
        {
            if (!smhamsu.Class1.IsConnectedToInternet())
            {
                this.show_popup_message("컴퓨터가 인터넷에 연결되지 않았습니다.", kjuclass.Form1.image_selection.가);
                return;
            }
            web_hamsu.Form1 form = new web_hamsu.Form1(1);
            List<string> list = form.load_filename_from_data(this.web_fold);
            form.Dispose();

            // A listing of exactly one "ロ" entry means the folder has no files, so the cached
            // entries and the grid are cleared.
            if ((list.Count == 1) && (list[0] == "ロ"))
            {
                // The grid is cleared here as well, because load_nae_dv is not called on this path
                // by load_nae_from_web itself.
                this.web_nae.Clear();
                this.dataGridView1.Rows.Clear();
            }
            else
            {
                this.fix_jyuk_hak(list);
            }
        }

        /// <summary>
        /// load_ini must run before set_image and before Shown, because web_fold and user_info are
        /// needed for every remote call.
        /// </summary>
        private void pop_gongryu_Form_Load(object sender, EventArgs e)
        {
            this.load_ini();
            this.set_image();
        }

        /// <summary>
        /// The network fetch happens after the form is visible, and the radio styling is applied
        /// before the first fill.
        /// </summary>
        private void pop_gongryu_Form_Shown(object sender, EventArgs e)
        {
            this.set_radio_color_all();
            this.load_nae_from_web();
            this.load_nae_dv();
        }

        /// <summary>
        /// Opens a modal preview of a copy of the given file and disposes the preview form when it
        /// closes.
        /// </summary>
        private void pre_view_nae(string localFile)
        {
            DateTime now = DateTime.Now;
            // Uses the same unpadded time format as down_file, with a "pre" prefix.
            string previewFile = "bind/pre" + now.Month.ToString() + "_" + now.Day.ToString() + "_" + now.Hour.ToString() + "_" + now.Minute.ToString() + "_" + now.Second.ToString() + "_" + now.Millisecond.ToString();
            // Preview works on its own copy, so the downloaded file in bind/ is left untouched.
            File.Copy(localFile, previewFile, true);
            preview_Form form = new preview_Form();
            form.Ee_nn = previewFile;
            form.ShowDialog();
            form.Dispose();
        }

        /// <summary>
        /// Both radio buttons raise this handler, so one switch rebuilds the grid once for the
        /// button unchecked and once for the button checked.
        /// </summary>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            this.set_radio_color_all();
            this.load_nae_dv();
        }

        /// <summary>
        /// The image paths are relative, and Image.FromFile throws if a file is missing.
        /// </summary>
        private void set_image()
        {
            this.미리보기ToolStripMenuItem.Image = Image.FromFile(@"imag/ActualSizeHS");
            this.내려받기ToolStripMenuItem.Image = Image.FromFile(@"imag/blue13_down");
            this.삭제ToolStripMenuItem.Image = Image.FromFile(@"imag/Remove");
            this.button1.Image = Image.FromFile(@"imag/blue13_up");
        }

        private void set_radio_color_all()
        {
            this.set_radio_button_color(this.radioButton1);
            this.set_radio_button_color(this.radioButton2);
        }

        /// <summary>
        /// The checked button is drawn crimson and bold, the other black and regular. A new Font is
        /// created on every call.
        /// </summary>
        private void set_radio_button_color(RadioButton ra)
        {
            if (ra.Checked)
            {
                ra.ForeColor = Color.Crimson;
                ra.Font = new Font(this.Font, FontStyle.Bold);
            }
            else
            {
                ra.ForeColor = Color.Black;
                ra.Font = new Font(this.Font, FontStyle.Regular);
            }
        }

        /// <summary>
        /// Shows a one-button modal message, placed from the top-level window's location and size.
        /// </summary>
        private void show_popup_message(string aa, kjuclass.Form1.image_selection icon)
        {
            kjuclass.Form1 form = new kjuclass.Form1(1, true, aa, "확 인", "아니오", "취소", kjuclass.Form1.poptext_aligion.코딩)
            {
                kju_margin_x = 20,
                kju_image_view = true,
                kju_image_size = new Size(40, 40),
                kju_image = icon,
                kju_Parent_location = base.TopLevelControl.Location,
                kju_Parent_size = base.TopLevelControl.Size,
                kju_X_move = -10
            };
            form.ShowDialog();
            form.Dispose();
        }

        private void 삭제ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (dataGridView1.SelectedCells.Count == 0)
            {
                return;
            }
            int selectedRow = dataGridView1.SelectedCells[0].RowIndex;
            if (selectedRow < 0)
            {
                return;
            }
            string fileName = dataGridView1["Column3", selectedRow].FormattedValue.ToString();
            string owner = dataGridView1["Column4", selectedRow].FormattedValue.ToString();
            // Only the uploader may delete, checked by comparing the row's owner tag with this
            // user's tag.
            if (this.user_info != owner)
            {
                this.show_popup_message("해당 파일은 올린 사람만이 삭제할 수 있습니다.", kjuclass.Form1.image_selection.가);
                return;
            }

            // The confirmation text shows the decoded title from the first 'レ' part of the remote
            // name.
            kjuclass.Form1 form = new kjuclass.Form1(2, true, "《" + this.fix_title(fileName.Split(new char[] { 'レ' })[0]) + "》을 삭제할까요? ", "예", "아니오", "취소", kjuclass.Form1.poptext_aligion.코딩)
            {
                kju_margin_x = 20,
                kju_image_view = true,
                kju_image_size = new Size(40, 40),
                kju_image = kjuclass.Form1.image_selection.question,
                kju_Parent_location = base.TopLevelControl.Location,
                kju_Parent_size = base.TopLevelControl.Size,
                kju_X_move = -10
            };
            DialogResult result = form.ShowDialog();
            form.Dispose();
            // No or Cancel returns without deleting.
            if (result != DialogResult.Yes)
            {
                if (result == DialogResult.No)
                {
                    return;
                }
                if (result == DialogResult.Cancel)
                {
                    return;
                }
            }
            // The listing is refreshed only after a successful delete.
            if (this.del_file(fileName))
            {
                this.load_nae_from_web();
                this.load_nae_dv();
            }
        }

        /// <summary>
        /// The caller reads this after an OK result. It holds the bind/ path of the downloaded
        /// file.
        /// </summary>
        public string Ee_nn
        {
            get
            {
                return this.ee_nn;
            }
            set
            {
                this.ee_nn = value;
            }
        }

        /// <summary>
        /// The steps are: check the connection, pick a file, ask for a title, encode the remote
        /// name, check the cache for a duplicate, then stage and upload. It returns true only when
        /// up_file_data succeeds.
        /// </summary>
        private bool upload_file()
        {
            if (!smhamsu.Class1.IsConnectedToInternet())
            {
                this.show_popup_message("컴퓨터가 인터넷에 연결되지 않았습니다.", kjuclass.Form1.image_selection.가);
                return false;
            }
            string localFile = this.select_file();
            if (localFile == "")
            {
                return false;
            }
            string title = "";
            pop_upnameForm nameForm = new pop_upnameForm();
            nameForm.Ee_nn = localFile;
            // An empty title or a dialog closed without OK ends the upload below.
            if (nameForm.ShowDialog() == DialogResult.OK)
            {
                title = nameForm.Ee_nn;
            }
            nameForm.Dispose();
            if (title == "")
            {
                return false;
            }
            // Spaces become 'の' so that fix_title can turn them back, for example "Blue Sky"
            // becomes "BlueのSky".
            title = title.Replace(" ", "の");
            string prefix = "y";
            if (this.radioButton2.Checked)
            {
                prefix = "h";
            }
            // For region R, school S, grade 3 and class 2 in the first room, the name is
            // "yBlueのSkyレR_Sレ3_2". It splits into the title, "R_S" (which equals jyuk_hak) and
            // "3_2".
            string webFile = prefix + title + "レ" + this.user_info;
            bool exists = false;
            // The duplicate check uses only the cached listing, not a fresh fetch.
            foreach (string str in this.web_nae)
            {
                if (str == webFile)
                {
                    exists = true;
                    break;
                }
            }
            if (exists)
            {
                kjuclass.Form1 form = new kjuclass.Form1(2, true, "이미 같은 명칭의 공유파일이 있습니다. 기존에 올려진 파일을 삭제하고 올릴까요?", "예", "아니오", "취소", kjuclass.Form1.poptext_aligion.코딩)
                {
                    kju_margin_x = 20,
                    kju_image_view = true,
                    kju_image_size = new Size(40, 40),
                    kju_image = kjuclass.Form1.image_selection.question,
                    kju_Parent_location = base.TopLevelControl.Location,
                    kju_Parent_size = base.TopLevelControl.Size,
                    kju_X_move = -10
                };
                DialogResult result = form.ShowDialog();
                form.Dispose();
                // No or Cancel abandons the upload. Otherwise it goes on under the same remote
                // name.
                if (result != DialogResult.Yes)
                {
                    if (result == DialogResult.No)
                    {
                        return false;
                    }
                    if (result == DialogResult.Cancel)
                    {
                        return false;
                    }
                }
            }
            bool uploaded = false;
            web_hamsu.Form1 webForm = new web_hamsu.Form1(1);
            try
            {
                // The file is staged under webup/ with its remote name before the upload list is
                // built from that path.
                File.Copy(localFile, "webup/" + webFile, true);
                List<string> files = new List<string>();
                files.Add("webup/" + webFile);
                if (webForm.up_file_data(this.web_fold, files, "자료을 올리고 있습니다.", "자료를 성공적으로 올렸습니다."))
                {
                    uploaded = true;
                }
                else
                {
                    uploaded = false;
                    this.show_popup_message("자료를 올리는 데 실패했습니다.\r\n인터넷연결을 확인하신 후에 다시시도해 보세요", kjuclass.Form1.image_selection.가);
                }
            }
            catch
            {
                this.show_popup_message("자료를 올리는 데 실패했습니다.", kjuclass.Form1.image_selection.가);
            }
            webForm.Dispose();
            return uploaded;
        }

        /// <summary>
        /// Returns the chosen path, or "" when the dialog is cancelled or throws.
        /// </summary>
        private string select_file()
        {
            string fileName = "";
            string currentDirectory = Environment.CurrentDirectory;
            try
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = "*.smh|*.smh|*.*|*.*";
                dialog.Title = "환경파일 불러오기";
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    fileName = dialog.FileName;
                }
                else
                {
                    fileName = "";
                }
                dialog.Dispose();
            }
            catch
            {
                fileName = "";
                this.show_popup_message("지정한 파일을 불러오는데 실패했습니다.", kjuclass.Form1.image_selection.friends);
            }
            finally
            {
                // The open dialog can change the working directory. The relative paths used
                // elsewhere (bind/, webdown/, webup/, imag/) depend on restoring it.
                Environment.CurrentDirectory = currentDirectory;
            }
            return fileName;
        }

        /// <summary>
        /// Disposes the designer container, which owns the context menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
