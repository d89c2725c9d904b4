// Stand-in for the maker's word-processor ActiveX control, a host program that can't be had here.
// The document is plain text in a multiline TextBox the user edits; a field N is written
// <FIELD Name="N">text</FIELD>, a picture <PICTURE .../>, any other action <ACTION Name="id" .../>.
// The Print action is the stand-in printer: it appends the document to the file in its FileName item.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace HWPCONTROLLib
{
    public interface DHwpAction
    {
        object CreateSet();
        bool GetDefault(object pset);
        bool Execute(object pset);
    }

    public interface DHwpParameterSet
    {
        void SetItem(string name, object value);
    }
}

namespace AxHWPCONTROLLib
{
    public class AxHwpCtrl : UserControl
    {
        readonly TextBox box = new TextBox { Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };
        string path;

        public AxHwpCtrl()
        {
            Controls.Add(box);
            box.TextChanged += (s, e) => IsModified = 1;
        }

        public int IsModified { get; private set; }

        void set_document(string text)
        {
            box.Text = text;
            box.Select(0, 0);
            IsModified = 0;
        }

        public bool Open(string path)
        {
            if (!File.Exists(path)) return false;
            set_document(File.ReadAllText(path));
            this.path = path;
            return true;
        }

        public void Clear(object option)
        {
            set_document("");
        }

        public bool Save()
        {
            if (path == null) return false;
            File.WriteAllText(path, box.Text);
            IsModified = 0;
            return true;
        }

        /// <summary>
        /// Writes the plain text whatever format and arg say; the real control saves in the named
        /// format.
        /// </summary>
        public bool SaveAs(string path, string format, string arg)
        {
            File.WriteAllText(path, box.Text);
            return true;
        }

        int field_start(string name)
        {
            string tag = "<FIELD Name=\"" + name + "\">";
            int i = box.Text.IndexOf(tag, StringComparison.Ordinal);
            return i < 0 ? -1 : i + tag.Length;
        }

        public bool MoveToField(string name)
        {
            int i = field_start(name);
            if (i < 0) return false;
            box.Select(i, 0);
            return true;
        }

        /// <summary>
        /// Only pos is used, as an offset into the whole text, and id and para are ignored; the
        /// real control picks the kind of move by id.
        /// </summary>
        public bool MovePos(int id, int para, int pos)
        {
            box.Select(Math.Min(pos, box.TextLength), 0);
            return true;
        }

        public bool Run(string id)
        {
            switch (id)
            {
                case "SelectCtrlFront":
                    string t = box.Text;
                    int s = box.SelectionStart;
                    if (s >= t.Length || t[s] != '<') return false;
                    string name = t.Substring(s + 1, t.IndexOfAny(new[] { ' ', '>', '/' }, s + 1) - s - 1);
                    int close = t.IndexOf("</" + name + ">", s, StringComparison.Ordinal);
                    int end = close >= 0 ? close + name.Length + 3 : t.IndexOf("/>", s, StringComparison.Ordinal) + 2;
                    box.Select(s, end - s);
                    return true;
                case "Copy":
                    box.Copy();
                    return true;
                case "Paste":
                    box.Paste();
                    return true;
            }
            return false;
        }

        public void PutFieldText(string name, string text)
        {
            int i = field_start(name);
            if (i < 0) return;
            box.Select(i, box.Text.IndexOf("</FIELD>", i, StringComparison.Ordinal) - i);
            box.SelectedText = text;
        }

        public void InsertPicture(string path, int width, int height)
        {
            box.SelectedText = "<PICTURE File=\"" + path + "\" Width=\"" + width + "\" Height=\"" + height + "\"/>";
        }

        public object CreateAction(string id)
        {
            return new HwpAction { ctrl = this, id = id };
        }

        class HwpAction : HWPCONTROLLib.DHwpAction
        {
            public AxHwpCtrl ctrl;
            public string id;

            public object CreateSet()
            {
                return new HwpParameterSet();
            }

            /// <summary>
            /// Returns true without filling the set, whereas the real control loads the action's
            /// current defaults into it.
            /// </summary>
            public bool GetDefault(object pset)
            {
                return true;
            }

            public bool Execute(object pset)
            {
                Dictionary<string, object> items = ((HwpParameterSet)pset).items;
                if (id == "Print")
                {
                    string file = (string)items["FileName"];
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
                    for (int n = 0; n < Convert.ToInt32(items["NumCopy"]); n++)
                        File.AppendAllText(file, ctrl.box.Text);
                    return true;
                }
                StringBuilder sb = new StringBuilder("<ACTION Name=\"" + id + "\"");
                foreach (KeyValuePair<string, object> kv in items)
                    sb.Append(" " + kv.Key + "=\"" + kv.Value + "\"");
                ctrl.box.SelectedText = sb + "/>";
                return true;
            }
        }

        class HwpParameterSet : HWPCONTROLLib.DHwpParameterSet
        {
            public readonly Dictionary<string, object> items = new Dictionary<string, object>();

            public void SetItem(string name, object value)
            {
                items[name] = value;
            }
        }
    }
}
