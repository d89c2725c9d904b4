namespace dravalio.schoolmaster.scm_design
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;
        private AxHWPCONTROLLib.AxHwpCtrl axHwpCtrl1;
        private ColorDialog colorDialog1;
        private PictureBox pictureBox_back;
        private NumericUpDown numericUpDown_ga;
        private NumericUpDown numericUpDown_se;
        private Button button9;
        private Button button10;
        private Button button12;
        private Button button134;
        private Button button13;
        private Button button3;
        private Button button11;
        private Button button2;
        private Button button135;
        private Button button136;
        private Button button155;
        private Button button8;
        private Button button_hb;
        private Button button_bg_d;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.axHwpCtrl1 = new AxHWPCONTROLLib.AxHwpCtrl();
            this.colorDialog1 = new ColorDialog();
            this.pictureBox_back = new PictureBox();
            this.SuspendLayout();

            this.button9 = add_button("새로 만들기", 8, 8, 90, this.button9_Click);
            this.button10 = add_button("불러오기", 100, 8, 80, this.button10_Click);
            this.button12 = add_button("다른 이름으로 저장", 182, 8, 130, this.button12_Click);
            this.button134 = add_button("견본 고르기", 314, 8, 90, this.button134_Click);
            this.button13 = add_button("공유방", 406, 8, 70, this.button13_Click);
            this.button3 = add_button("인쇄하기", 478, 8, 80, this.button3_Click);
            this.button11 = add_button("웹 인쇄", 560, 8, 70, null);
            this.button11.MouseEnter += new EventHandler(this.button11_MouseEnter);
            this.button2 = add_button("도움말", 632, 8, 70, this.button2_Click);
            this.button135 = add_button("세로 쓰기", 8, 40, 80, this.button135_Click);
            this.button136 = add_button("가로 쓰기", 90, 40, 80, this.button136_Click);
            this.button155 = add_button("★", 180, 40, 30, this.button155_Click);
            add_button("♥", 212, 40, 30, this.button155_Click);
            add_button("※", 244, 40, 30, this.button155_Click);
            add_button("◆", 276, 40, 30, this.button155_Click);

            this.axHwpCtrl1.Location = new Point(8, 76);
            this.axHwpCtrl1.Size = new Size(560, 610);
            this.axHwpCtrl1.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;

            this.pictureBox_back.Location = new Point(580, 76);
            this.pictureBox_back.Size = new Size(110, 110);
            this.pictureBox_back.BorderStyle = BorderStyle.FixedSingle;
            this.pictureBox_back.BackgroundImageLayout = ImageLayout.Center;
            this.pictureBox_back.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.button8 = add_button("배경색", 700, 76, 100, this.button8_Click);
            this.button_hb = add_button("배경 그림 돌리기", 700, 108, 100, this.button_hb_Click);
            this.button_bg_d = add_button("배경 그림 삭제", 700, 140, 100, this.button_bg_d_Click);
            this.numericUpDown_ga = add_number(700, 172);
            this.numericUpDown_se = add_number(760, 172);

            this.Controls.Add(this.axHwpCtrl1);
            this.Controls.Add(this.pictureBox_back);
            this.ClientSize = new Size(890, 700);
            this.Name = "Form1";
            this.Text = "환경 꾸미기";
            this.Load += new EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
        }

        private Button add_button(string text, int x, int y, int width, EventHandler click)
        {
            Button b = new Button { Text = text, Location = new Point(x, y), Size = new Size(width, 28) };
            if (click != null)
                b.Click += click;
            if (x >= 580)
                b.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Controls.Add(b);
            return b;
        }

        /// <summary>A size box in units of 10 pixels.</summary>
        private NumericUpDown add_number(int x, int y)
        {
            NumericUpDown n = new NumericUpDown { Minimum = 1, Maximum = 200, Location = new Point(x, y), Width = 56, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            n.ValueChanged += new EventHandler(this.num_ValueChanged);
            this.Controls.Add(n);
            return n;
        }
    }
}
