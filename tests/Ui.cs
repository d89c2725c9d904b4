// Test helpers: run a test on one UI thread, answer the modal dialogs the program opens, reach the
// windows' private members, and start the web server stand-in at the address in setm.ini.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Ui
{
    static readonly Queue<Action<Form>> answers = new Queue<Action<Form>>();
    static readonly HashSet<Form> seen = new HashSet<Form>();
    static readonly List<string> opened = new List<string>();
    static readonly List<webstub.WebServer> servers = new List<webstub.WebServer>();
    static Exception error;

    /// <summary>The data folder of the last web stand-in started.</summary>
    public static string WebDir;

    /// <summary>Runs body on a new STA thread in the build output, answering dialogs as queued by Answer.</summary>
    public static void Run(Action body)
    {
        Thread t = new Thread(() =>
        {
            Environment.CurrentDirectory = Path.GetDirectoryName(typeof(Ui).Assembly.Location);
            answers.Clear(); seen.Clear(); opened.Clear(); error = null;
            Application.ThreadException += (s, e) => error = error ?? e.Exception;
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (s, e) => answer();
                timer.Start();
                try { body(); }
                catch (Exception e) { error = error ?? e; }
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
                foreach (webstub.WebServer w in servers) w.Stop();
                servers.Clear();
            }
        });
        t.SetApartmentState(ApartmentState.STA);
        t.Start();
        t.Join();
        if (error != null) throw new Exception("test failed", error);
    }

    static void answer()
    {
        foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
        {
            // The print window prints and closes itself on Shown.
            if (!f.Modal || !f.Visible || seen.Contains(f) || f is dravalio.schoolmaster.scm_design.pop_hwp_printForm) continue;
            seen.Add(f);
            opened.Add(f.GetType().Name + ": " + text_of(f));
            if (answers.Count == 0)
            {
                error = error ?? new Exception("no answer for dialog " + opened.Last());
                f.BeginInvoke(new Action(f.Close));
            }
            else
                f.BeginInvoke(answers.Dequeue(), f);
        }
    }

    /// <summary>Queues answers for the next modal dialogs, in the order they open.</summary>
    public static void Answer(params Action<Form>[] steps)
    {
        foreach (Action<Form> a in steps) answers.Enqueue(a);
    }

    /// <summary>The dialogs opened since the last call, each as "type: texts".</summary>
    public static List<string> Opened()
    {
        List<string> o = new List<string>(opened);
        opened.Clear();
        if (answers.Count > 0) throw new Exception(answers.Count + " dialogs expected but not opened");
        return o;
    }

    /// <summary>A message box answer: presses the button answering r, or closes the box.</summary>
    public static Action<Form> Reply(DialogResult r)
    {
        return f =>
        {
            Button b = All<Button>(f).FirstOrDefault(x => x.DialogResult == r);
            if (b != null) b.PerformClick(); else f.Close();
        };
    }

    /// <summary>A file dialog answer: types the path and presses Open or Save.</summary>
    public static Action<Form> PickFile(string path)
    {
        return f =>
        {
            All<ComboBox>(f).First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = Path.GetFullPath(path);
            All<Button>(f).First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
        };
    }

    /// <summary>The text box that holds a window's document.</summary>
    public static TextBox Doc(Form f)
    {
        return All<TextBox>(Get<Control>(f, "axHwpCtrl1")).First();
    }

    public static void Press(Control c, string text)
    {
        All<Button>(c).First(b => b.Text == text).PerformClick();
    }

    public static IEnumerable<T> All<T>(Control c)
    {
        foreach (Control k in c.Controls)
        {
            if (k is T) yield return (T)(object)k;
            foreach (T x in All<T>(k)) yield return x;
        }
    }

    static string text_of(Control c)
    {
        return c.Text + " " + string.Join(" ", c.Controls.Cast<Control>().Select(text_of)).Trim();
    }

    /// <summary>Shows a window and lets it handle its Load and Shown.</summary>
    public static T Show<T>(T f) where T : Form
    {
        f.Show();
        Pump();
        return f;
    }

    public static void Pump()
    {
        for (int i = 0; i < 10; i++) { Application.DoEvents(); Thread.Sleep(10); }
    }

    public static object Call(object o, string name, params object[] args)
    {
        return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
    }

    public static T Get<T>(object o, string name)
    {
        return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    }

    public static void Set(object o, string name, object value)
    {
        o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
    }

    /// <summary>Starts the web stand-in at the setm.ini address, serving a fresh copy of its data.</summary>
    public static webstub.WebServer Web()
    {
        string dir = Path.Combine(Path.GetTempPath(), "scm_web_" + Guid.NewGuid().ToString("N"));
        foreach (string f in Directory.GetFiles("data", "*", SearchOption.AllDirectories))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, f)));
            File.Copy(f, Path.Combine(dir, f));
        }
        WebDir = Path.Combine(dir, "data");
        webstub.WebServer w = new webstub.WebServer(WebDir, new Uri(inicls.IniControl.getIni("setm.ini", "web", "url")).Port);
        w.Start();
        servers.Add(w);
        return w;
    }
}
