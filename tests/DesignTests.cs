/*
 * Drives the design editor window end to end through the Ui helpers. Each test runs inside Ui.Run
 * on one UI thread and opens a Form1, either blank or from the sample design. It then queues
 * answers for the modal dialogs it expects, presses buttons found by their field names, and checks
 * the document text, private fields and files on disk. Ui.Opened returns the dialogs seen since
 * its last call and throws if queued answers were never used, so each Answer list must match, in
 * order, exactly the dialogs a click opens. The tests share files under the design folder, and
 * Ui.cs turns off parallel test runs.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using dravalio.schoolmaster.scm_design;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

public class DesignTests
{
    /// <summary>
    /// The path is relative; Ui.Run sets the current directory to the test assembly's folder before
    /// the body runs, so it resolves there.
    /// </summary>
    const string Sample = "design/samp/s1/봄.smh";

    /// <summary>
    /// Shows the window and pumps messages so Load and Shown have run. With a file, it calls the
    /// private load_selectfile with an empty second argument and requires true. With null, the
    /// window keeps whatever it set up at start.
    /// </summary>
    static Form1 Open(string file)
    {
        Form1 f = Ui.Show(new Form1());
        if (file != null) Assert.True((bool)Ui.Call(f, "load_selectfile", file, ""));
        return f;
    }

    static void Click(Form1 f, string button)
    {
        Ui.Get<Button>(f, button).PerformClick();
    }

    /// <summary>
    /// Each picture slot's buttons share one caption and are told apart by Tag, which holds the
    /// slot index as a string; Slot(f, text, 1) finds the button whose Tag is "1". First throws if
    /// no button matches.
    /// </summary>
    static Button Slot(Form1 f, string text, int i)
    {
        return Ui.All<Button>(f).First(b => b.Text == text && (string)b.Tag == i.ToString());
    }

    /// <summary>
    /// Each call makes a new random folder, so runs never collide on a name; only the folder is
    /// created, not the file.
    /// </summary>
    static string Temp(string name)
    {
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        return Path.Combine(dir, name);
    }

    [Fact]
    public void New_design_starts_from_the_template()
    {
        Ui.Run(() =>
        {
            // No file is loaded, so these checks see the start-up state: a template with field d0,
            // an empty file name, every slot and the background holding an image, and no dialog
            // opened.
            Form1 f = Open(null);
            Assert.Contains("<FIELD Name=\"d0\">", Ui.Doc(f).Text);
            Assert.Equal("", Ui.Get<string>(f, "file_name"));
            Assert.All(Ui.Get<PictureBox[]>(f, "pb_arr"), pb => Assert.NotNull(pb.BackgroundImage));
            Assert.NotNull(Ui.Get<PictureBox>(f, "pictureBox_back").BackgroundImage);
            Assert.Equal("design/img/n3", Ui.Get<string[]>(f, "dimage_arr")[3]);
            Assert.Empty(Ui.Opened());
        });
    }

    [Fact]
    public void Leaving_an_edited_design_saves_it_only_on_Yes_asking_for_a_path_the_first_time()
    {
        Ui.Run(() =>
        {
            string path = Temp("mine.smh");
            Form1 f = Open(null);
            Ui.Doc(f).AppendText("edited");
            // Both Cancels answer the unsaved-changes question, once for button9 (new design) and
            // once for button10 (open), and the edit survives both.
            Ui.Answer(Ui.Reply(DialogResult.Cancel), Ui.Reply(DialogResult.Cancel));
            Click(f, "button9");
            Click(f, "button10");
            Assert.Contains("edited", Ui.Doc(f).Text);
            // No discards the edit. The three dialogs counted are the two cancelled questions and
            // this one.
            Ui.Answer(Ui.Reply(DialogResult.No));
            Click(f, "button9");
            Assert.DoesNotContain("edited", Ui.Doc(f).Text);
            Assert.Equal(3, Ui.Opened().Count);

            Ui.Doc(f).AppendText("kept");
            // Yes on a design with no file name leads to a save dialog, answered with path, making
            // two dialogs. The new design still replaces the text, so "kept" survives only on
            // disk.
            Ui.Answer(Ui.Reply(DialogResult.Yes), Ui.PickFile(path));
            Click(f, "button9");
            Assert.Equal(2, Ui.Opened().Count);
            Assert.DoesNotContain("kept", Ui.Doc(f).Text);

            // Passing path as both arguments reloads the saved file, which proves the save wrote
            // the edit.
            Assert.True((bool)Ui.Call(f, "load_selectfile", path, path));
            Assert.Contains("kept", Ui.Doc(f).Text);
        });
    }

    [Fact]
    public void Save_as_writes_the_document_sizes_and_pictures_that_open_reads_back()
    {
        Ui.Run(() =>
        {
            string path = Temp("copy.smh");
            Form1 f = Open(Sample);
            Ui.Doc(f).AppendText("saved text");
            Ui.Get<NumericUpDown[]>(f, "num_w")[0].Value = 15;
            // Save-as opens only the file dialog, with no question, and file_name takes the chosen
            // path.
            Ui.Answer(Ui.PickFile(path));
            Click(f, "button12");
            Assert.Equal(path, Ui.Get<string>(f, "file_name"));
            // The saved file is a zip archive. Names are sorted ordinally so the check ignores
            // write order: the settings file, the sdesign document, the background ig, slot 0's
            // picture i0, and n1 to n7 for the slots without a picture.
            using (ZipFile z = new ZipFile(path))
                Assert.Equal(new[] { "design.ini", "i0", "ig", "n1", "n2", "n3", "n4", "n5", "n6", "n7", "sdesign" },
                    z.Cast<ZipEntry>().Select(e => e.Name).OrderBy(n => n, StringComparer.Ordinal));

            // Nothing is edited after the save, so button9 must open no question; with no answer
            // queued, an unexpected dialog would fail the test.
            Click(f, "button9");
            Assert.DoesNotContain("saved text", Ui.Doc(f).Text);
            Ui.Answer(Ui.PickFile(path));
            Click(f, "button10");
            Assert.Contains("saved text", Ui.Doc(f).Text);
            // Opening restores width 15 in both mww and its box, and slot 0 points again at
            // design/img/i0, where open unpacks the pictures.
            Assert.Equal(15, Ui.Get<int[]>(f, "mww")[0]);
            Assert.Equal(15, Ui.Get<NumericUpDown[]>(f, "num_w")[0].Value);
            Assert.Equal("design/img/i0", Ui.Get<string[]>(f, "dimage_arr")[0]);
            Assert.Equal(path, Ui.Get<string>(f, "file_name"));
        });
    }

    [Fact]
    public void Open_refuses_a_file_that_is_not_a_design()
    {
        Ui.Run(() =>
        {
            string path = Temp("other.smh");
            // Builds a real archive with the project's zip helper but with another password and
            // unrelated contents, so the file exists yet is not a design.
            new dravalio.kju_zip_class.kju_zip().zip_files(new System.Collections.Generic.List<string> { "setm.ini" }, path, "another password");
            Form1 f = Open(null);
            // OK dismisses the failure message, which is Opened()[1] after the file dialog; the
            // document and file name must stay empty.
            Ui.Answer(Ui.PickFile(path), Ui.Reply(DialogResult.OK));
            Click(f, "button10");
            Assert.Contains("실패", Ui.Opened()[1]);
            Assert.Equal("", Ui.Doc(f).Text);
            Assert.Equal("", Ui.Get<string>(f, "file_name"));
        });
    }

    [Fact]
    public void Size_boxes_resize_the_picture_when_the_pointer_enters_web_print()
    {
        Ui.Run(() =>
        {
            Form1 f = Open(Sample);
            // Setting the box updates mww[0] at once and sets iclick. The markup changes only when
            // button11's MouseEnter handler runs, called here by reflection with a null sender,
            // and that handler clears iclick.
            Ui.Get<NumericUpDown[]>(f, "num_w")[0].Value = 20;
            Assert.Equal(20, Ui.Get<int[]>(f, "mww")[0]);
            Assert.True(Ui.Get<bool>(f, "iclick"));
            Ui.Call(f, "button11_MouseEnter", null, EventArgs.Empty);
            Assert.Contains("<FIELD Name=\"i0\"><PICTURE File=\"design/img/i0m\" Width=\"200\" Height=\"100\"/></FIELD>", Ui.Doc(f).Text);
            Assert.Contains("<FIELD Name=\"i1\"></FIELD>", Ui.Doc(f).Text);
            Assert.False(Ui.Get<bool>(f, "iclick"));
        });
    }

    [Fact]
    public void Turning_a_slot_picture_swaps_its_sides_and_an_empty_slot_does_nothing()
    {
        Ui.Run(() =>
        {
            Form1 f = Open(Sample);
            // The rotate button opens one dialog, answered by choosing a direction and confirming.
            // The slot 0 file then measures 90 by 120.
            Ui.Answer(d => { Ui.Press(d, "오른쪽으로 돌리기"); Ui.Press(d, "확 인"); });
            Slot(f, "돌리기", 0).PerformClick();
            using (Image im = Image.FromFile("design/img/i0"))
                Assert.Equal(new Size(90, 120), im.Size);
            // Slot 1 has no picture: Assert.Single shows no second dialog opened, and Opened would
            // throw if an answer were left over.
            Slot(f, "돌리기", 1).PerformClick();
            Assert.Single(Ui.Opened());
        });
    }

    [Fact]
    public void Background_colour_and_deleting_pictures()
    {
        Ui.Run(() =>
        {
            Form1 f = Open(Sample);
            // The colour is preset, so OK in the dialog yields red. button8 then writes ig as a
            // red image, stores its path in bg_ww, and places it in field ig at 600 by 800.
            Ui.Get<ColorDialog>(f, "colorDialog1").Color = Color.Red;
            Ui.Answer(d => Ui.Press(d, "OK"));
            Click(f, "button8");
            Assert.Equal("design/img/ig", Ui.Get<string>(f, "bg_ww"));
            using (Bitmap b = new Bitmap("design/img/ig"))
                Assert.Equal(Color.Red.ToArgb(), b.GetPixel(0, 0).ToArgb());
            Assert.Contains("<FIELD Name=\"ig\"><PICTURE File=\"design/img/ig\" Width=\"600\" Height=\"800\"/>", Ui.Doc(f).Text);

            Ui.Get<NumericUpDown[]>(f, "num_w")[0].Value = 20;
            // Delete asks first: No keeps i0. Yes sets the slot back to n0, resets the width box
            // to 10 and empties field i0.
            Ui.Answer(Ui.Reply(DialogResult.No));
            Slot(f, "삭제", 0).PerformClick();
            Assert.Equal("design/img/i0", Ui.Get<string[]>(f, "dimage_arr")[0]);
            Ui.Answer(Ui.Reply(DialogResult.Yes));
            Slot(f, "삭제", 0).PerformClick();
            Assert.Equal("design/img/n0", Ui.Get<string[]>(f, "dimage_arr")[0]);
            Assert.Equal(10, Ui.Get<NumericUpDown[]>(f, "num_w")[0].Value);
            Assert.Contains("<FIELD Name=\"i0\"></FIELD>", Ui.Doc(f).Text);

            Ui.Answer(Ui.Reply(DialogResult.Yes));
            // Clearing the background also asks. Four dialogs are counted: the colour dialog, the
            // two delete questions and this one.
            Click(f, "button_bg_d");
            Assert.Equal("design/img/ng", Ui.Get<string>(f, "bg_image"));
            Assert.Equal(4, Ui.Opened().Count);
        });
    }

    [Fact]
    public void Text_direction_buttons_run_VerticalText_at_d0()
    {
        Ui.Run(() =>
        {
            Form1 f = Open(null);
            // button135 and button136 write the VerticalText action into field d0 with directions
            // 2 and 0.
            Click(f, "button135");
            Assert.Contains("<FIELD Name=\"d0\"><ACTION Name=\"VerticalText\" TextDirection=\"2\"/>", Ui.Doc(f).Text);
            Click(f, "button136");
            Assert.Contains("<FIELD Name=\"d0\"><ACTION Name=\"VerticalText\" TextDirection=\"0\"/>", Ui.Doc(f).Text);
        });
    }

    [Fact]
    public void Special_character_goes_to_the_clipboard()
    {
        Ui.Run(() =>
        {
            Form1 f = Open(null);
            // The special character button copies its text to the clipboard and shows a message
            // naming it, dismissed with OK.
            Ui.Answer(Ui.Reply(DialogResult.OK));
            Ui.All<Button>(f).First(b => b.Text == "♥").PerformClick();
            Assert.Equal("♥", Clipboard.GetText());
            Assert.Contains("♥", Ui.Opened()[0]);
        });
    }

    [Fact]
    public void Help_opens_the_address_or_says_why_not()
    {
        Ui.Run(() =>
        {
            Form1 f = Open(null);
            Ui.Answer(Ui.Reply(DialogResult.OK));
            Click(f, "button2");
            Assert.Contains("인터넷", Ui.Opened()[0]);

            Ui.Web();
            string opened = Temp("opened"), browser = Temp("browser");
            // BROWSER points at a shell script that writes its first argument to a file. The loop
            // waits up to 50 × 100 ms = 5 s, and the address must equal the homep value in
            // setm.ini.
            File.WriteAllText(browser, "#!/bin/sh\necho \"$1\" > " + opened + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + browser).WaitForExit();
            Environment.SetEnvironmentVariable("BROWSER", browser);
            Click(f, "button2");
            for (int i = 0; i < 50 && !File.Exists(opened); i++) System.Threading.Thread.Sleep(100);
            Assert.Equal(inicls.IniControl.getIni("setm.ini", "homep", "hangyung"), File.ReadAllText(opened).Trim());

            string ini = File.ReadAllText("setm.ini");
            // Renaming the key makes the address lookup fail, so a different message is expected;
            // finally restores setm.ini even when an assertion fails, so later tests read the
            // original.
            File.WriteAllText("setm.ini", ini.Replace("hangyung=", "x="));
            try
            {
                Ui.Answer(Ui.Reply(DialogResult.OK));
                Click(f, "button2");
                Assert.Contains("준비", Ui.Opened()[0]);
            }
            finally { File.WriteAllText("setm.ini", ini); }
        });
    }
}
