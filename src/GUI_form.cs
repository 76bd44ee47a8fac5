using System;
using System.Collections.Generic;
using System.Drawing;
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
        /// 0 while no activity is loaded, 1 for one row of values per contact, more for a
        /// contact-by-contact matrix
        /// </summary>
        public static int maxLoadedRow;

        /// <summary>
        /// subject shown
        /// </summary>
        public subject apac;

        /// <summary>
        /// name of the loaded subjects file
        /// </summary>
        public string subjectFilename;

        /// <summary>
        /// time of the loaded activity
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
        /// any control that the graph reads was changed: hand the values on and redraw
        /// </summary>
        private void controls_Changed(object sender, EventArgs e)
        {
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
            this.pnlControls = new System.Windows.Forms.FlowLayoutPanel();
            this.lb = new System.Windows.Forms.ListBox();
            this.chbTA = new System.Windows.Forms.CheckBox();
            this.chbLegend = new System.Windows.Forms.CheckBox();
            this.chbLALF = new System.Windows.Forms.CheckBox();
            this.chbDN = new System.Windows.Forms.CheckBox();
            this.lblLT = new System.Windows.Forms.Label();
            this.tbLT = new System.Windows.Forms.TextBox();
            this.pnlControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // graph
            // 
            this.graph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graph.Name = "graph";
            // 
            // pnlControls
            // 
            this.pnlControls.AutoScroll = true;
            this.pnlControls.Controls.Add(this.lb);
            this.pnlControls.Controls.Add(this.chbTA);
            this.pnlControls.Controls.Add(this.chbLegend);
            this.pnlControls.Controls.Add(this.chbLALF);
            this.pnlControls.Controls.Add(this.chbDN);
            this.pnlControls.Controls.Add(this.lblLT);
            this.pnlControls.Controls.Add(this.tbLT);
            this.pnlControls.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlControls.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.pnlControls.Name = "pnlControls";
            this.pnlControls.Size = new System.Drawing.Size(190, 650);
            this.pnlControls.WrapContents = false;
            // 
            // lb
            // 
            this.lb.Name = "lb";
            this.lb.Size = new System.Drawing.Size(160, 160);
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
            // GUI_form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(860, 650);
            this.Controls.Add(this.graph);
            this.Controls.Add(this.pnlControls);
            this.Name = "GUI_form";
            this.Text = "ViziProbe";
            this.pnlControls.ResumeLayout(false);
            this.pnlControls.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// the graph
        /// </summary>
        public brainGraph graph;

        /// <summary>
        /// panel of the controls
        /// </summary>
        private FlowLayoutPanel pnlControls;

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

        #endregion
    }
}
