using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace ViziProbe
{
    /// <summary>
    /// main window: the brain graph and the controls it reads
    /// </summary>
    public class GUI_form : Form
    {
        /// <summary>
        /// one contact of a probe
        /// </summary>
        public class electrode
        {
            /// <summary>
            /// contact name, the probe name followed by the contact number, e.g. A'12
            /// </summary>
            public string contact;

            /// <summary>
            /// coordinates
            /// </summary>
            public float X, Y, Z;

            /// <summary>
            /// true for the last contact of its probe
            /// </summary>
            public bool isLastInRow;
        }

        /// <summary>
        /// subject with its contacts and activity
        /// </summary>
        public class subject
        {
            /// <summary>
            /// subject ID
            /// </summary>
            public string subjectID;

            /// <summary>
            /// contacts in probe order; the index is the contact index of activity
            /// </summary>
            public List<electrode> elektrody = new List<electrode>();

            /// <summary>
            /// activity [contact, contact or 0, sample]; null while none is loaded
            /// </summary>
            public float[,,] activity;

            /// <summary>
            /// name of the loaded activity file
            /// </summary>
            public string activityFilename;

            /// <summary>
            /// time of the loaded activity
            /// </summary>
            public timeSeries ts = new timeSeries();

            /// <summary>
            /// true when a contact has this index
            /// </summary>
            public bool hasElectrode(int ind)
            {
                return ind >= 0 && ind < elektrody.Count;
            }

            /// <summary>
            /// contact of this index
            /// </summary>
            public electrode getElectrode(int ind)
            {
                return elektrody[ind];
            }
        }

        /// <summary>
        /// time of the loaded activity
        /// </summary>
        public class timeSeries
        {
            /// <summary>
            /// seconds that the loaded activity covers
            /// </summary>
            public double timeLength;
        }

        /// <summary>
        /// for the subject shown, 0 while no activity is loaded, 1 for one row of values per
        /// contact, more for a contact-by-contact matrix
        /// </summary>
        public static int maxLoadedRow;

        /// <summary>
        /// subjects of the loaded subjects file
        /// </summary>
        List<subject> subjects;

        /// <summary>
        /// subject shown
        /// </summary>
        public subject apac;

        /// <summary>
        /// name of the loaded subjects file
        /// </summary>
        public string subjectFilename;

        /// <summary>
        /// time of the activity of the subject shown
        /// </summary>
        public timeSeries ts = new timeSeries();

        /// <summary>
        /// colour bounds used when the graph does not equalize colours
        /// </summary>
        public float minColorVal, maxColorVal;

        /// <summary>
        /// centred, left aligned and centred vertically, right aligned
        /// </summary>
        public StringFormat
            sfc = new StringFormat { Alignment = StringAlignment.Center },
            sflc = new StringFormat { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Center },
            sfr = new StringFormat { Alignment = StringAlignment.Far };

        /// <summary>
        /// init
        /// </summary>
        public GUI_form()
        {
            InitializeComponent();
            graph.jt = new jetColor();
        }

        /// <summary>
        /// index of the first digit of a contact name, -1 when there is none
        /// </summary>
        public static int getFirstNumberPos(string contact)
        {
            return contact.IndexOfAny("0123456789".ToCharArray());
        }

        /// <summary>
        /// probe name: the contact name before its first digit
        /// </summary>
        public static string getElectrodeFromContactName(string contact)
        {
            int numAt = getFirstNumberPos(contact);
            return numAt > -1 ? contact.Substring(0, numAt) : contact;
        }

        /// <summary>
        /// fields of a line split by spaces or tabs; none for a blank line
        /// </summary>
        private static string[] split(string line)
        {
            return line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// number with '.' as decimal point, from line ind of a file
        /// </summary>
        private static float number(string field, int ind)
        {
            float val;
            if (!float.TryParse(field, NumberStyles.Float, CultureInfo.InvariantCulture, out val))
                throw new FormatException("Line " + (ind + 1) + ": '" + field + "' is not a number.");
            return val;
        }

        /// <summary>
        /// contact index from line ind of a file
        /// </summary>
        private static int index(string field, int ind)
        {
            int val;
            if (!int.TryParse(field, NumberStyles.None, CultureInfo.InvariantCulture, out val))
                throw new FormatException("Line " + (ind + 1) + ": '" + field + "' is not a contact index.");
            return val;
        }

        /// <summary>
        /// read a subjects file, one contact a line: subject ID, contact name, X, Y, Z
        /// </summary>
        public static List<subject> readSubjects(string fileName)
        {
            List<subject> result = new List<subject>();
            string[] lines = File.ReadAllLines(fileName);
            for (int ind = 0; ind < lines.Length; ind++)
            {
                string[] f = split(lines[ind]);
                if (f.Length == 0) continue;
                if (f.Length != 5)
                    throw new FormatException("Line " + (ind + 1) + ": expected subject ID, contact name, X, Y and Z.");
                subject pac = result.Find(p => p.subjectID == f[0]);
                if (pac == null)
                {
                    pac = new subject { subjectID = f[0] };
                    result.Add(pac);
                }
                pac.elektrody.Add(new electrode { contact = f[1], X = number(f[2], ind), Y = number(f[3], ind), Z = number(f[4], ind) });
            }
            if (result.Count == 0)
                throw new FormatException("The file holds no contacts.");
            // A contact is the last of its probe when the next one belongs to another probe.
            foreach (subject pac in result)
                for (int ind = 0; ind < pac.elektrody.Count; ind++)
                    pac.elektrody[ind].isLastInRow = ind == pac.elektrody.Count - 1
                        || getElectrodeFromContactName(pac.elektrody[ind + 1].contact) != getElectrodeFromContactName(pac.elektrody[ind].contact);
            return result;
        }

        /// <summary>
        /// read an activity file: the seconds that it covers, then x, y and the samples of each
        /// contact pair; sized [contacts, 1, samples] when every y is 0, else [contacts, contacts,
        /// samples]
        /// </summary>
        public static float[,,] readActivity(string fileName, int contacts, out double seconds, out int maxRow)
        {
            string[] lines = File.ReadAllLines(fileName);
            List<int[]> pairs = new List<int[]>();
            List<float[]> samples = new List<float[]>();
            bool secondsRead = false;
            seconds = 0;
            maxRow = 0;
            for (int ind = 0; ind < lines.Length; ind++)
            {
                string[] f = split(lines[ind]);
                if (f.Length == 0) continue;
                if (!secondsRead)
                {
                    if (f.Length != 1)
                        throw new FormatException("Line " + (ind + 1) + ": expected the seconds that the recording covers.");
                    seconds = number(f[0], ind);
                    secondsRead = true;
                    continue;
                }
                if (f.Length < 3)
                    throw new FormatException("Line " + (ind + 1) + ": expected x, y and the samples.");
                if (samples.Count > 0 && f.Length - 2 != samples[0].Length)
                    throw new FormatException("Line " + (ind + 1) + ": " + (f.Length - 2) + " samples where the first line has " + samples[0].Length + ".");
                int x = index(f[0], ind), y = index(f[1], ind);
                if (y > x)
                    throw new FormatException("Line " + (ind + 1) + ": y is greater than x.");
                float[] vals = new float[f.Length - 2];
                for (int i = 0; i < vals.Length; i++)
                    vals[i] = number(f[i + 2], ind);
                pairs.Add(new int[] { x, y });
                samples.Add(vals);
                if (x + 1 > contacts) contacts = x + 1;
                if (y + 1 > maxRow) maxRow = y + 1;
            }
            if (samples.Count == 0)
                throw new FormatException("The file holds no activity.");
            float[,,] act = new float[contacts, maxRow == 1 ? 1 : contacts, samples[0].Length];
            for (int k = 0; k < pairs.Count; k++)
                for (int i = 0; i < samples[k].Length; i++)
                    act[pairs[k][0], pairs[k][1], i] = samples[k][i];
            return act;
        }

        /// <summary>
        /// open a subjects file and show its first subject
        /// </summary>
        public void openSubjects(string fileName)
        {
            List<subject> read;
            try
            {
                read = readSubjects(fileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Cannot open " + fileName + ":\r\n" + ex.Message, "Open subjects");
                return;
            }
            subjects = read;
            subjectFilename = Path.GetFileName(fileName);
            cbSubject.Items.Clear();
            foreach (subject pac in subjects)
                cbSubject.Items.Add(pac.subjectID);
            cbSubject.SelectedIndex = 0;
        }

        /// <summary>
        /// open an activity file for the subject shown and show the whole recording
        /// </summary>
        public void openActivity(string fileName)
        {
            float[,,] act;
            double seconds;
            int maxRow;
            try
            {
                if (apac == null)
                    throw new InvalidOperationException("Open a subjects file first.");
                act = readActivity(fileName, apac.elektrody.Count, out seconds, out maxRow);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Cannot open " + fileName + ":\r\n" + ex.Message, "Open activity");
                return;
            }
            apac.activity = act;
            apac.activityFilename = Path.GetFileName(fileName);
            apac.ts.timeLength = seconds;
            maxLoadedRow = maxRow;
            nudLeft.Maximum = nudRight.Maximum = act.GetLength(2) - 1;
            nudLeft.Value = 0;
            nudRight.Value = nudRight.Maximum;
            controls_Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// File, Open subjects or Open activity
        /// </summary>
        private void miOpen_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    if (sender == miOpenSubjects)
                        openSubjects(ofd.FileName);
                    else
                        openActivity(ofd.FileName);
                }
        }

        /// <summary>
        /// File, Copy picture
        /// </summary>
        private void miCopy_Click(object sender, EventArgs e)
        {
            graph.copyContentToClipBoard();
        }

        /// <summary>
        /// File, Save picture
        /// </summary>
        private void miSave_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog sfd = new SaveFileDialog { Filter = "PNG image (*.png)|*.png", DefaultExt = "png" })
                if (sfd.ShowDialog(this) == DialogResult.OK)
                    graph.saveContentToPNG(sfd.FileName);
        }

        /// <summary>
        /// show the chosen subject
        /// </summary>
        private void cbSubject_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbSubject.SelectedIndex < 0) return;
            apac = subjects[cbSubject.SelectedIndex];
            // The graph reads the row count and the time of the subject shown.
            ts = apac.ts;
            maxLoadedRow = apac.activity == null ? 0 : apac.activity.GetLength(1);
            lb.Items.Clear();
            foreach (electrode el in apac.elektrody)
                lb.Items.Add(el.contact);
            graph.setPacient(apac);
        }

        /// <summary>
        /// highlight the chosen contact
        /// </summary>
        private void lb_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lb.SelectedIndex >= 0)
                graph.setEl(apac.elektrody[lb.SelectedIndex]);
        }

        /// <summary>
        /// any control that the graph reads was changed: hand the values on and redraw
        /// </summary>
        private void controls_Changed(object sender, EventArgs e)
        {
            graph.aktLeft = (int)nudLeft.Value;
            graph.aktRight = (int)nudRight.Value;
            graph.mode = cbMode.SelectedIndex;
            graph.showAsBipolar = chbBipolar.Checked;
            graph.showBrain = chbBrain.Checked;
            graph.showProbes = chbProbes.Checked;
            graph.showContacts = chbContacts.Checked;
            graph.showGrid = chbGrid.Checked;
            graph.showAct = chbAct.Checked;
            graph.showAlphaProbes = chbAlphaProbes.Checked;
            graph.brainOpacity = (float)nudOpacity.Value;
            graph.legendNumberFormat = tbLNF.Text;
            graph.equalizeColors = chbEqualize.Checked;
            minColorVal = (float)nudMin.Value;
            maxColorVal = (float)nudMax.Value;
            // The brain and its opacity are drawn into the background.
            if (sender == chbBrain || sender == nudOpacity)
                graph.generateBackground();
            graph.Refresh();
        }

        #region windows automatic generated code

        /// <summary>
        /// designer components
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.graph = new ViziProbe.brainGraph();
            this.menu = new System.Windows.Forms.MenuStrip();
            this.miFile = new System.Windows.Forms.ToolStripMenuItem();
            this.miOpenSubjects = new System.Windows.Forms.ToolStripMenuItem();
            this.miOpenActivity = new System.Windows.Forms.ToolStripMenuItem();
            this.miCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.miSave = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlControls = new System.Windows.Forms.FlowLayoutPanel();
            this.lblSubject = new System.Windows.Forms.Label();
            this.cbSubject = new System.Windows.Forms.ComboBox();
            this.lb = new System.Windows.Forms.ListBox();
            this.lblLeft = new System.Windows.Forms.Label();
            this.nudLeft = new System.Windows.Forms.NumericUpDown();
            this.lblRight = new System.Windows.Forms.Label();
            this.nudRight = new System.Windows.Forms.NumericUpDown();
            this.lblMode = new System.Windows.Forms.Label();
            this.cbMode = new System.Windows.Forms.ComboBox();
            this.chbBipolar = new System.Windows.Forms.CheckBox();
            this.chbTA = new System.Windows.Forms.CheckBox();
            this.chbLegend = new System.Windows.Forms.CheckBox();
            this.chbLALF = new System.Windows.Forms.CheckBox();
            this.chbDN = new System.Windows.Forms.CheckBox();
            this.lblLT = new System.Windows.Forms.Label();
            this.tbLT = new System.Windows.Forms.TextBox();
            this.chbBrain = new System.Windows.Forms.CheckBox();
            this.chbProbes = new System.Windows.Forms.CheckBox();
            this.chbContacts = new System.Windows.Forms.CheckBox();
            this.chbGrid = new System.Windows.Forms.CheckBox();
            this.chbAct = new System.Windows.Forms.CheckBox();
            this.chbAlphaProbes = new System.Windows.Forms.CheckBox();
            this.lblOpacity = new System.Windows.Forms.Label();
            this.nudOpacity = new System.Windows.Forms.NumericUpDown();
            this.lblLNF = new System.Windows.Forms.Label();
            this.tbLNF = new System.Windows.Forms.TextBox();
            this.chbEqualize = new System.Windows.Forms.CheckBox();
            this.lblMin = new System.Windows.Forms.Label();
            this.nudMin = new System.Windows.Forms.NumericUpDown();
            this.lblMax = new System.Windows.Forms.Label();
            this.nudMax = new System.Windows.Forms.NumericUpDown();
            this.menu.SuspendLayout();
            this.pnlControls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOpacity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMax)).BeginInit();
            this.SuspendLayout();
            // 
            // graph
            // 
            this.graph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graph.Name = "graph";
            // 
            // menu
            // 
            this.menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miFile});
            this.menu.Name = "menu";
            // 
            // miFile
            // 
            this.miFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miOpenSubjects,
            this.miOpenActivity,
            this.miCopy,
            this.miSave});
            this.miFile.Name = "miFile";
            this.miFile.Text = "&File";
            // 
            // miOpenSubjects
            // 
            this.miOpenSubjects.Name = "miOpenSubjects";
            this.miOpenSubjects.Text = "Open &subjects...";
            this.miOpenSubjects.Click += new System.EventHandler(this.miOpen_Click);
            // 
            // miOpenActivity
            // 
            this.miOpenActivity.Name = "miOpenActivity";
            this.miOpenActivity.Text = "Open &activity...";
            this.miOpenActivity.Click += new System.EventHandler(this.miOpen_Click);
            // 
            // miCopy
            // 
            this.miCopy.Name = "miCopy";
            this.miCopy.Text = "&Copy picture";
            this.miCopy.Click += new System.EventHandler(this.miCopy_Click);
            // 
            // miSave
            // 
            this.miSave.Name = "miSave";
            this.miSave.Text = "Sa&ve picture...";
            this.miSave.Click += new System.EventHandler(this.miSave_Click);
            // 
            // pnlControls
            // 
            this.pnlControls.AutoScroll = true;
            this.pnlControls.Controls.Add(this.lblSubject);
            this.pnlControls.Controls.Add(this.cbSubject);
            this.pnlControls.Controls.Add(this.lb);
            this.pnlControls.Controls.Add(this.lblLeft);
            this.pnlControls.Controls.Add(this.nudLeft);
            this.pnlControls.Controls.Add(this.lblRight);
            this.pnlControls.Controls.Add(this.nudRight);
            this.pnlControls.Controls.Add(this.lblMode);
            this.pnlControls.Controls.Add(this.cbMode);
            this.pnlControls.Controls.Add(this.chbBipolar);
            this.pnlControls.Controls.Add(this.chbTA);
            this.pnlControls.Controls.Add(this.chbLegend);
            this.pnlControls.Controls.Add(this.chbLALF);
            this.pnlControls.Controls.Add(this.chbDN);
            this.pnlControls.Controls.Add(this.lblLT);
            this.pnlControls.Controls.Add(this.tbLT);
            this.pnlControls.Controls.Add(this.chbBrain);
            this.pnlControls.Controls.Add(this.chbProbes);
            this.pnlControls.Controls.Add(this.chbContacts);
            this.pnlControls.Controls.Add(this.chbGrid);
            this.pnlControls.Controls.Add(this.chbAct);
            this.pnlControls.Controls.Add(this.chbAlphaProbes);
            this.pnlControls.Controls.Add(this.lblOpacity);
            this.pnlControls.Controls.Add(this.nudOpacity);
            this.pnlControls.Controls.Add(this.lblLNF);
            this.pnlControls.Controls.Add(this.tbLNF);
            this.pnlControls.Controls.Add(this.chbEqualize);
            this.pnlControls.Controls.Add(this.lblMin);
            this.pnlControls.Controls.Add(this.nudMin);
            this.pnlControls.Controls.Add(this.lblMax);
            this.pnlControls.Controls.Add(this.nudMax);
            this.pnlControls.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlControls.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.pnlControls.Name = "pnlControls";
            this.pnlControls.Size = new System.Drawing.Size(190, 650);
            this.pnlControls.WrapContents = false;
            // 
            // lblSubject
            // 
            this.lblSubject.AutoSize = true;
            this.lblSubject.Name = "lblSubject";
            this.lblSubject.Text = "Subject";
            // 
            // cbSubject
            // 
            this.cbSubject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSubject.Name = "cbSubject";
            this.cbSubject.Size = new System.Drawing.Size(160, 21);
            this.cbSubject.SelectedIndexChanged += new System.EventHandler(this.cbSubject_SelectedIndexChanged);
            // 
            // lb
            // 
            this.lb.Name = "lb";
            this.lb.Size = new System.Drawing.Size(160, 120);
            this.lb.SelectedIndexChanged += new System.EventHandler(this.lb_SelectedIndexChanged);
            // 
            // lblLeft
            // 
            this.lblLeft.AutoSize = true;
            this.lblLeft.Name = "lblLeft";
            this.lblLeft.Text = "First sample";
            // 
            // nudLeft
            // 
            this.nudLeft.Maximum = new decimal(new int[] { 0, 0, 0, 0 });
            this.nudLeft.Name = "nudLeft";
            this.nudLeft.Size = new System.Drawing.Size(160, 20);
            this.nudLeft.ValueChanged += new System.EventHandler(this.controls_Changed);
            // 
            // lblRight
            // 
            this.lblRight.AutoSize = true;
            this.lblRight.Name = "lblRight";
            this.lblRight.Text = "Last sample";
            // 
            // nudRight
            // 
            this.nudRight.Maximum = new decimal(new int[] { 0, 0, 0, 0 });
            this.nudRight.Name = "nudRight";
            this.nudRight.Size = new System.Drawing.Size(160, 20);
            this.nudRight.ValueChanged += new System.EventHandler(this.controls_Changed);
            // 
            // lblMode
            // 
            this.lblMode.AutoSize = true;
            this.lblMode.Name = "lblMode";
            this.lblMode.Text = "Mode";
            // 
            // cbMode
            // 
            this.cbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMode.Items.AddRange(new object[] {
            "sum",
            "negative",
            "positive"});
            this.cbMode.Name = "cbMode";
            this.cbMode.SelectedIndex = 0;
            this.cbMode.Size = new System.Drawing.Size(160, 21);
            this.cbMode.SelectedIndexChanged += new System.EventHandler(this.controls_Changed);
            // 
            // chbBipolar
            // 
            this.chbBipolar.AutoSize = true;
            this.chbBipolar.Name = "chbBipolar";
            this.chbBipolar.Text = "Show as bipolar";
            this.chbBipolar.CheckedChanged += new System.EventHandler(this.controls_Changed);
            // 
            // chbTA
            // 
            this.chbTA.AutoSize = true;
            this.chbTA.Name = "chbTA";
            this.chbTA.Text = "Average over the segment";
            this.chbTA.CheckedChanged += new System.EventHandler(this.controls_Changed);
            // 
            // chbLegend
            // 
            this.chbLegend.AutoSize = true;
            this.chbLegend.Checked = true;
            this.chbLegend.Name = "chbLegend";
            this.chbLegend.Text = "Show legend";
            this.chbLegend.CheckedChanged += new System.EventHandler(this.controls_Changed);
            // 
            // chbLALF
            // 
            this.chbLALF.AutoSize = true;
            this.chbLALF.Name = "chbLALF";
            this.chbLALF.Text = "Legend at full alpha";
            this.chbLALF.CheckedChanged += new System.EventHandler(this.controls_Changed);
            // 
            // chbDN
            // 
            this.chbDN.AutoSize = true;
            this.chbDN.Checked = true;
            this.chbDN.Name = "chbDN";
            this.chbDN.Text = "Numbers on the legend";
            this.chbDN.CheckedChanged += new System.EventHandler(this.controls_Changed);
            // 
            // lblLT
            // 
            this.lblLT.AutoSize = true;
            this.lblLT.Name = "lblLT";
            this.lblLT.Text = "Legend title";
            // 
            // tbLT
            // 
            this.tbLT.Name = "tbLT";
            this.tbLT.Size = new System.Drawing.Size(160, 20);
            this.tbLT.TextChanged += new System.EventHandler(this.controls_Changed);
            // 
            // chbBrain
            // 
            this.chbBrain.AutoSize = true;
            this.chbBrain.Checked = true;
            this.chbBrain.Name = "chbBrain";
            this.chbBrain.Text = "Show brain";
            this.chbBrain.CheckedChanged += new System.EventHandler(this.controls_Changed);
            // 
            // chbProbes
            // 
            this.chbProbes.AutoSize = true;
            this.chbProbes.Checked = true;
            this.chbProbes.Name = "chbProbes";
            this.chbProbes.Text = "Show probes";
            this.chbProbes.CheckedChanged += new System.EventHandler(this.controls_Changed);
            // 
            // chbContacts
            // 
            this.chbContacts.AutoSize = true;
            this.chbContacts.Checked = true;
            this.chbContacts.Name = "chbContacts";
            this.chbContacts.Text = "Show contacts";
            this.chbContacts.CheckedChanged += new System.EventHandler(this.controls_Changed);
            // 
            // chbGrid
            // 
            this.chbGrid.AutoSize = true;
            this.chbGrid.Checked = true;
            this.chbGrid.Name = "chbGrid";
            this.chbGrid.Text = "Show grid";
            this.chbGrid.CheckedChanged += new System.EventHandler(this.controls_Changed);
            // 
            // chbAct
            // 
            this.chbAct.AutoSize = true;
            this.chbAct.Checked = true;
            this.chbAct.Name = "chbAct";
            this.chbAct.Text = "Show activity";
            this.chbAct.CheckedChanged += new System.EventHandler(this.controls_Changed);
            // 
            // chbAlphaProbes
            // 
            this.chbAlphaProbes.AutoSize = true;
            this.chbAlphaProbes.Checked = true;
            this.chbAlphaProbes.Name = "chbAlphaProbes";
            this.chbAlphaProbes.Text = "Probes fade with depth";
            this.chbAlphaProbes.CheckedChanged += new System.EventHandler(this.controls_Changed);
            // 
            // lblOpacity
            // 
            this.lblOpacity.AutoSize = true;
            this.lblOpacity.Name = "lblOpacity";
            this.lblOpacity.Text = "Brain opacity";
            // 
            // nudOpacity
            // 
            this.nudOpacity.DecimalPlaces = 2;
            this.nudOpacity.Increment = new decimal(new int[] { 5, 0, 0, 131072 });
            this.nudOpacity.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudOpacity.Value = new decimal(new int[] { 35, 0, 0, 131072 });
            this.nudOpacity.Name = "nudOpacity";
            this.nudOpacity.Size = new System.Drawing.Size(160, 20);
            this.nudOpacity.ValueChanged += new System.EventHandler(this.controls_Changed);
            // 
            // lblLNF
            // 
            this.lblLNF.AutoSize = true;
            this.lblLNF.Name = "lblLNF";
            this.lblLNF.Text = "Legend number format";
            // 
            // tbLNF
            // 
            this.tbLNF.Name = "tbLNF";
            this.tbLNF.Size = new System.Drawing.Size(160, 20);
            this.tbLNF.Text = "0.0";
            this.tbLNF.TextChanged += new System.EventHandler(this.controls_Changed);
            // 
            // chbEqualize
            // 
            this.chbEqualize.AutoSize = true;
            this.chbEqualize.Checked = true;
            this.chbEqualize.Name = "chbEqualize";
            this.chbEqualize.Text = "Equalize colours";
            this.chbEqualize.CheckedChanged += new System.EventHandler(this.controls_Changed);
            // 
            // lblMin
            // 
            this.lblMin.AutoSize = true;
            this.lblMin.Name = "lblMin";
            this.lblMin.Text = "Colour minimum";
            // 
            // nudMin
            // 
            this.nudMin.DecimalPlaces = 2;
            this.nudMin.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.nudMin.Minimum = new decimal(new int[] { 1000000, 0, 0, -2147483648 });
            this.nudMin.Name = "nudMin";
            this.nudMin.Size = new System.Drawing.Size(160, 20);
            this.nudMin.ValueChanged += new System.EventHandler(this.controls_Changed);
            // 
            // lblMax
            // 
            this.lblMax.AutoSize = true;
            this.lblMax.Name = "lblMax";
            this.lblMax.Text = "Colour maximum";
            // 
            // nudMax
            // 
            this.nudMax.DecimalPlaces = 2;
            this.nudMax.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.nudMax.Minimum = new decimal(new int[] { 1000000, 0, 0, -2147483648 });
            this.nudMax.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudMax.Name = "nudMax";
            this.nudMax.Size = new System.Drawing.Size(160, 20);
            this.nudMax.ValueChanged += new System.EventHandler(this.controls_Changed);
            // 
            // GUI_form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(860, 650);
            this.Controls.Add(this.graph);
            this.Controls.Add(this.pnlControls);
            this.Controls.Add(this.menu);
            this.MainMenuStrip = this.menu;
            this.Name = "GUI_form";
            this.Text = "ViziProbe";
            this.menu.ResumeLayout(false);
            this.menu.PerformLayout();
            this.pnlControls.ResumeLayout(false);
            this.pnlControls.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOpacity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMax)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// the graph
        /// </summary>
        public brainGraph graph;

        /// <summary>
        /// main menu
        /// </summary>
        private MenuStrip menu;

        /// <summary>
        /// File menu and its items
        /// </summary>
        private ToolStripMenuItem miFile, miOpenSubjects, miOpenActivity, miCopy, miSave;

        /// <summary>
        /// panel of the controls
        /// </summary>
        private FlowLayoutPanel pnlControls;

        /// <summary>
        /// labels of the subject choice, the segment bounds and the mode
        /// </summary>
        private Label lblSubject, lblLeft, lblRight, lblMode;

        /// <summary>
        /// subject choice, activation mode: sum, negative, positive
        /// </summary>
        private ComboBox cbSubject, cbMode;

        /// <summary>
        /// first and last sample of the time segment
        /// </summary>
        private NumericUpDown nudLeft, nudRight;

        /// <summary>
        /// show as bipolar
        /// </summary>
        private CheckBox chbBipolar;

        /// <summary>
        /// contacts of apac, in elektrody order
        /// </summary>
        public ListBox lb;

        /// <summary>
        /// average over the time segment, show the legend, legend at full alpha, numbers on the legend
        /// </summary>
        public CheckBox chbTA, chbLegend, chbLALF, chbDN;

        /// <summary>
        /// label of the legend title
        /// </summary>
        private Label lblLT;

        /// <summary>
        /// legend title
        /// </summary>
        public TextBox tbLT;

        /// <summary>
        /// show brain, probes, contacts, grid, activity, probes faded by depth; equalize colours
        /// </summary>
        private CheckBox chbBrain, chbProbes, chbContacts, chbGrid, chbAct, chbAlphaProbes, chbEqualize;

        /// <summary>
        /// labels of the brain opacity, the legend number format and the colour bounds
        /// </summary>
        private Label lblOpacity, lblLNF, lblMin, lblMax;

        /// <summary>
        /// brain opacity, colour bounds used when colours are not equalized
        /// </summary>
        private NumericUpDown nudOpacity, nudMin, nudMax;

        /// <summary>
        /// legend number format
        /// </summary>
        private TextBox tbLNF;

        #endregion
    }
}
