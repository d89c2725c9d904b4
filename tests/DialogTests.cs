using System.IO;
using System.Linq;
using System.Windows.Forms;
using dravalio.schoolmaster.scm_design;
using Xunit;

public class DialogTests
{
    /// <summary>
    /// Used as a queued answer: selects the first list entry and presses the choose button.
    /// </summary>
    static void ChooseSample(Form d)
    {
        Ui.All<ListBox>(d).First().SelectedIndex = 0;
        Ui.Press(d, "선택");
    }

    [Fact]
    public void Sample_is_downloaded_once_then_taken_from_the_cache()
    {
        Ui.Run(() =>
        {
            File.Delete("design/samp2/s1/봄.smh");
            Form1 f = Ui.Show(new Form1());
            webstub.WebServer w = Ui.Web();
            Ui.Answer(ChooseSample);
            Ui.Get<Button>(f, "button134").PerformClick();
            Assert.Contains("<TEXTART", Ui.Doc(f).Text);
            Assert.True(File.Exists("design/samp2/s1/봄.smh"));
            Assert.Equal("s1", Ui.Get<string>(f, "sample_jj"));
            Assert.Single(Ui.Opened());

            // With the server stopped, the sample still loads, so it comes from the cache. button9
            // clears the document first and asks nothing, since nothing was edited.
            w.Stop();
            Ui.Get<Button>(f, "button9").PerformClick();
            Ui.Answer(ChooseSample);
            Ui.Get<Button>(f, "button134").PerformClick();
            Assert.Contains("<TEXTART", Ui.Doc(f).Text);
            Assert.Single(Ui.Opened());

            // With no cache and no server, loading fails; the second dialog is the message,
            // answered with OK.
            File.Delete("design/samp2/s1/봄.smh");
            Ui.Get<Button>(f, "button9").PerformClick();
            Ui.Answer(ChooseSample, Ui.Reply(DialogResult.OK));
            Ui.Get<Button>(f, "button134").PerformClick();
            Assert.DoesNotContain("<TEXTART", Ui.Doc(f).Text);
            Assert.Contains("인터넷", Ui.Opened()[1]);
        });
    }

    /// <summary>Prints the design with the print form's choice, 2 copies and the lines 가 and 나; the printed files.</summary>
    static string[] Print(string design, int choice, string doc = null)
    {
        string[] printed = null;
        Ui.Run(() =>
        {
            // The folder is cleared so only this run's files are read; if nothing is printed, the
            // folder is absent and an empty array is returned.
            if (Directory.Exists("print")) Directory.Delete("print", true);
            Form1 f = Ui.Show(new Form1());
            if (design != null) Ui.Call(f, "load_selectfile", design, "");
            if (doc != null) Ui.Doc(f).Text = doc;
            Ui.Answer(d =>
            {
                Ui.All<ComboBox>(d).First().SelectedIndex = choice;
                Ui.All<NumericUpDown>(d).First().Value = 2;
                // The blank middle line yields no file; the tests expect exactly two, one for each
                // line.
                Ui.All<TextBox>(d).First(t => t.Multiline).Text = "가\r\n\r\n나";
                Ui.Press(d, "인쇄");
            });
            Ui.Get<Button>(f, "button3").PerformClick();
            // Sorting by path makes printed[0] belong to the first line.
            printed = Directory.Exists("print") ? Directory.GetFiles("print").OrderBy(p => p).Select(File.ReadAllText).ToArray() : new string[0];
        });
        return printed;
    }

    [Fact]
    public void Print_puts_each_line_into_d0_the_copies_times()
    {
        string[] printed = Print("design/samp/s1/봄.smh", 3);
        Assert.Equal(2, printed.Length);
        // Split yields one more part than matches, so two copies of a line give 3 parts and a
        // count of 2.
        Assert.Equal(2, printed[0].Split(new[] { "<FIELD Name=\"d0\">가</FIELD>" }, 0).Length - 1);
        Assert.Equal(2, printed[1].Split(new[] { "<FIELD Name=\"d0\">나</FIELD>" }, 0).Length - 1);
        Assert.Contains("<ACTION Name=\"PageSetup\" Landscape=\"False\" Width=\"80\"/>", printed[0]);
    }

    [Fact]
    public void Print_takes_the_whole_document_or_only_its_first_element_as_chosen()
    {
        // Choice 1 with the sample keeps the whole document. Choice 0, and choice 1 with no design
        // loaded, start with the first element alone. Choice 3 keeps field ig. A document without
        // fields prints nothing.
        string first = "<BOX Name=\"title\"><FIELD Name=\"d0\">가</FIELD></BOX><ACTION";
        Assert.Contains("<TEXTART", Print("design/samp/s1/봄.smh", 1)[0]);
        Assert.StartsWith(first, Print("design/samp/s1/봄.smh", 0)[0]);
        Assert.StartsWith(first, Print(null, 1)[0]);
        Assert.Contains("<FIELD Name=\"ig\">", Print(null, 3)[0]);
        Assert.Empty(Print(null, 3, "no field here"));
    }
}
