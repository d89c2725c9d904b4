using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using dravalio.schoolmaster.scm_design;
using Xunit;

public class ShareTests
{
    /// <summary>
    /// Mine is the name that uploading under the title "내 것" produces for this user, as the upload
    /// test shows; Other belongs to class 1.
    /// </summary>
    const string Other = "y봄の소풍レ서울_한빛초レ3_1";
    const string Mine = "y내の것レ서울_한빛초レ3_2";

    static string Room(string name = "")
    {
        return Path.Combine(Ui.WebDir, "hangyung/26", name);
    }

    /// <summary>
    /// Copies are made before Show, so the window lists them when it loads.
    /// </summary>
    static pop_gongryu_Form Open(params string[] more)
    {
        foreach (string n in more) File.Copy(Room(Other), Room(n));
        return Ui.Show(new pop_gongryu_Form());
    }

    static DataGridView Grid(Form g)
    {
        return Ui.Get<DataGridView>(g, "dataGridView1");
    }

    static string[] Titles(Form g)
    {
        return Grid(g).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + "/" + r.Cells[1].Value).ToArray();
    }

    /// <summary>
    /// Selects the row whose title matches, then calls the handler named after the menu item by
    /// reflection; "삭제" calls 삭제ToolStripMenuItem_Click.
    /// </summary>
    static void Menu(Form g, string title, string item)
    {
        Grid(g).Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == title).Selected = true;
        Ui.Call(g, item + "ToolStripMenuItem_Click", null, EventArgs.Empty);
    }

    [Fact]
    public void Grade_room_lists_this_grade_and_school_room_the_school_entries()
    {
        Ui.Run(() =>
        {
            Ui.Web();
            // Entries for another grade or school are left out of the default list. radioButton2
            // switches to the entry with the h letter.
            pop_gongryu_Form g = Open("y다른の학년レ서울_한빛초レ4_1", "y남의レ부산_바다초レ3_2", "h학교の것レ서울_한빛초レ5_3");
            Assert.Equal(new[] { "봄 소풍/3학년 1반" }, Titles(g));
            Ui.Get<RadioButton>(g, "radioButton2").Checked = true;
            Assert.Equal(new[] { "학교 것/5학년 3반" }, Titles(g));

            // Once the room is emptied, a fresh window shows no rows.
            foreach (string f in Directory.GetFiles(Room())) File.Delete(f);
            Assert.Empty(Titles(Open()));
        });
    }

    [Fact]
    public void Upload_names_the_file_by_room_title_and_user()
    {
        Ui.Run(() =>
        {
            Ui.Web();
            pop_gongryu_Form g = Open();
            Action<Form> title = d => { Ui.All<TextBox>(d).First().Text = "내 것"; Ui.Press(d, "확 인"); };
            // An upload opens a file dialog, a title form and a closing message answered with OK;
            // the file then appears under Mine's name.
            Ui.Answer(Ui.PickFile("design/ww/gg.smh"), title, Ui.Reply(DialogResult.OK));
            Ui.Get<Button>(g, "button1").PerformClick();
            Assert.True(File.Exists(Room(Mine)));
            Assert.Contains("내 것/3학년 2반", Titles(g));

            File.Delete(Room(Mine));
            // Dialogs pile up, since Opened is not called: indexes 0 to 2 belong to the first
            // upload and 3 to 5 to the second, so [5] is the message answered No. The third
            // upload, with an empty title, opens exactly two dialogs and leaves no file.
            Ui.Answer(Ui.PickFile("design/ww/gg.smh"), title, Ui.Reply(DialogResult.No));
            Ui.Get<Button>(g, "button1").PerformClick();
            Ui.Answer(Ui.PickFile("design/ww/gg.smh"), d => { Ui.All<TextBox>(d).First().Text = ""; Ui.Press(d, "확 인"); });
            Ui.Get<Button>(g, "button1").PerformClick();
            Assert.False(File.Exists(Room(Mine)));
            Assert.Contains("이미", Ui.Opened()[5]);
        });
    }

    [Fact]
    public void Preview_shows_the_shared_document_read_only()
    {
        Ui.Run(() =>
        {
            Ui.Web();
            pop_gongryu_Form g = Open();
            string doc = null;
            // The preview form is answered by reading its document, requiring axHwpCtrl1 to be
            // disabled, and closing it.
            Ui.Answer(d => { doc = Ui.Doc(d).Text; Assert.False(Ui.Get<Control>(d, "axHwpCtrl1").Enabled); d.Close(); });
            Menu(g, "봄 소풍", "미리보기");
            Assert.Contains("<TEXTART", doc);
        });
    }

    [Fact]
    public void Download_loads_the_shared_design_after_the_unsaved_changes_question()
    {
        Ui.Run(() =>
        {
            Ui.Web();
            Form1 f = Ui.Show(new Form1());
            Ui.Doc(f).AppendText("edited");
            // The unsaved question comes first. The share window opens as a modal, and its answer
            // pumps messages so the grid is filled before the menu is used.
            Ui.Answer(Ui.Reply(DialogResult.No), g => { Ui.Pump(); Menu(g, "봄 소풍", "내려받기"); });
            Ui.Get<Button>(f, "button13").PerformClick();
            Assert.Contains("<TEXTART", Ui.Doc(f).Text);
            Assert.Equal("", Ui.Get<string>(f, "file_name"));
        });
    }

    [Fact]
    public void Delete_removes_only_your_own_entry_after_Yes()
    {
        Ui.Run(() =>
        {
            Ui.Web();
            pop_gongryu_Form g = Open(Mine);
            // Deleting another user's entry shows a message, Opened()[0]. No on your own entry
            // keeps both files; Yes later removes it and empties the grid.
            Ui.Answer(Ui.Reply(DialogResult.OK));
            Menu(g, "봄 소풍", "삭제");
            Ui.Answer(Ui.Reply(DialogResult.No));
            Menu(g, "내 것", "삭제");
            Assert.True(File.Exists(Room(Other)) && File.Exists(Room(Mine)));
            File.Delete(Room(Other));
            Ui.Answer(Ui.Reply(DialogResult.Yes));
            Menu(g, "내 것", "삭제");
            Assert.False(File.Exists(Room(Mine)));
            Assert.Empty(Titles(g));
            Assert.Contains("올린 사람", Ui.Opened()[0]);
        });
    }

    [Fact]
    public void Without_the_server_each_share_job_says_not_connected()
    {
        Ui.Run(() =>
        {
            webstub.WebServer w = Ui.Web();
            pop_gongryu_Form g = Open(Mine);
            w.Stop();
            // The five answers go to the preview, download, delete confirmation (Yes), delete
            // result and upload dialogs. Index 2, the confirmation, is left out of the message
            // check; the file stays and the window gets no result.
            Ui.Answer(Ui.Reply(DialogResult.OK), Ui.Reply(DialogResult.OK), Ui.Reply(DialogResult.Yes), Ui.Reply(DialogResult.OK), Ui.Reply(DialogResult.OK));
            Menu(g, "봄 소풍", "미리보기");
            Menu(g, "봄 소풍", "내려받기");
            Menu(g, "내 것", "삭제");
            Ui.Get<Button>(g, "button1").PerformClick();
            Assert.True(File.Exists(Room(Mine)));
            Assert.Equal(DialogResult.None, g.DialogResult);
            Assert.All(Ui.Opened().Where((m, i) => i != 2), m => Assert.Contains("인터넷", m));
        });
    }
}
