using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using dravalio.kju_zip_class;
using dravalio.schoolmaster.smhamsu;
using Xunit;

public class LibraryTests
{
    [Fact]
    public void Message_box_answers_as_its_buttons_say()
    {
        Ui.Run(() =>
        {
            DialogResult[] got = new DialogResult[4];
            Ui.Answer(Ui.Reply(DialogResult.OK), Ui.Reply(DialogResult.Yes), Ui.Reply(DialogResult.No), Ui.Reply(DialogResult.Cancel));
            // Reply presses the button that carries the wanted result or else closes the window; a
            // closed ShowDialog returns Cancel, so the last result holds either way.
            got[0] = new kjuclass.Form1(1, true, "a", "확 인", "아니오", "취소", kjuclass.Form1.poptext_aligion.코딩).ShowDialog();
            for (int i = 1; i < 4; i++)
                got[i] = new kjuclass.Form1(2, true, "b", "예", "아니오", "취소", kjuclass.Form1.poptext_aligion.kju_center_Ypositive).ShowDialog();
            Assert.Equal(new[] { DialogResult.OK, DialogResult.Yes, DialogResult.No, DialogResult.Cancel }, got);
        });
    }

    [Fact]
    public void Ini_lookup_gives_error_for_a_missing_file_section_or_key()
    {
        // getIni returns the text "error" rather than throwing, whether the file, the section or
        // the key is missing.
        Assert.Equal("2026", inicls.IniControl.getIni("inis.ini", "ayear", "ayear"));
        Assert.Equal("error", inicls.IniControl.getIni("none.ini", "ayear", "ayear"));
        Assert.Equal("error", inicls.IniControl.getIni("inis.ini", "none", "ayear"));
        Assert.Equal("error", inicls.IniControl.getIni("inis.ini", "ayear", "none"));
    }

    [Fact]
    public void Zip_opens_only_with_its_password_and_needs_every_file()
    {
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        File.WriteAllText(dir + "/a.txt", "가나다");
        kju_zip z = new kju_zip();

        Assert.True(z.zip_files(new List<string> { dir + "/a.txt" }, dir + "/z", "pw"));
        // A wrong password makes unzip return false. Zipping a list that names a missing file also
        // returns false instead of throwing.
        Assert.False(z.unzip_files(dir + "/z", dir + "/bad", "other"));
        Assert.True(z.unzip_files(dir + "/z", dir + "/out", "pw"));
        Assert.Equal("가나다", File.ReadAllText(dir + "/out/a.txt"));
        Assert.False(z.zip_files(new List<string> { dir + "/a.txt", dir + "/missing" }, dir + "/z2", "pw"));
    }

    [Fact]
    public void Connected_only_while_the_web_server_runs()
    {
        Ui.Run(() =>
        {
            Assert.False(Class1.IsConnectedToInternet());
            Ui.Web();
            Assert.True(Class1.IsConnectedToInternet());
        });
    }
}
