/*
 * Draws a Windows Forms control with four square panels: three projections of electrode contacts
 * over brain images (xz as A, yz as B, xy as C) and a panel D of activity cells.
 * generateBackground, through genVars, lays out the panels, rescales the shared pans and scale,
 * and renders the static bitmap; it runs at construction and on each resize. Each paint runs
 * prepareMaxMinAct for the colour range, then colours the cells from sums over samples
 * aktLeft..aktRight and joins or marks the matching contacts. After that it draws probe shafts, a
 * legend and origin crosses. getCoords is the one mapping from 3D positions to pixels, used by
 * painting, click selection and tooltips, and the mouse handlers depend on progForm, which paint
 * takes from ParentForm.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace ViziProbe
{
    /// <summary>
    /// graph of the brain, and brain activation
    /// </summary>
    public class brainGraph : UserControl
    {

        /// <summary>
        /// electrode to be highlighted
        /// </summary>
        GUI_form.electrode ael;

        /// <summary>
        /// subject description shown under the graph
        /// </summary>
        public string subjDesc = "-";

        /// <summary>
        /// scale of the brain
        /// </summary>
        public float scale = 2.2f;

        /// <summary>
        /// XY rect, XZ rect, YZ rect, activation rect
        /// </summary>
        private Rectangle xyRect, yzRect, xzRect, actRect;

        /// <summary>
        /// xPan in BG
        /// </summary>
        private float xPan = 249;

        /// <summary>
        /// yPan and zPan in BG
        /// </summary>
        private float yPan = 209.9f, zPan = 281;

        /// <summary>
        /// y scale in BG
        /// </summary>
        public float yScale = -1.2f;

        /// <summary>
        /// rect width
        /// </summary>
        private int rectW = 500;

        /// <summary>
        /// lefRect, topRect, rectSpacing
        /// </summary>
        private int leftR = 10, topR = 10, spaceR = 10;

        /// <summary>
        /// first and last index of the displayed time segment
        /// </summary>
        public int aktLeft = -1, aktRight = -1;

        /// <summary>
        /// line width for probes
        /// </summary>
        public float actLineWidth = 2;

        /// <summary>
        /// mode for showing activation - 0 sum, 1 negative part, 2 positive part.
        /// </summary>
        public int mode;

        /// <summary>
        /// img of brain and grid
        /// </summary>
        Bitmap background;

        /// <summary>
        /// List of loaded subjects
        /// </summary>
        public List<GUI_form.subject> pacienti;

        public jetColor jt;

        /// <summary>
        /// showAsBipolar
        /// </summary>
        public bool showAsBipolar;

        /// <summary>
        /// maximal and minimal summed activation, maximal count of nonzero activations, maximal positive sum, minimal negative sum
        /// </summary>
        public float maxAct, minAct, maxTotalAct, maxUpAct, minDownAct;

	/// <summary>
	/// parent program form
	/// </summary>
	GUI_form progForm;
	


        /// <summary>
        /// legend font
        /// </summary>
        Font legendFont;

        /// <summary>
        /// designer components
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// tooltip showing contact names
        /// </summary>
        private ToolTip toolTipObject;

        /// <summary>
        /// text the tooltip shows, empty while it is hidden
        /// </summary>
        private string lastToolTipText = "";

	#region window variables

	/// <summary>
	/// show components
	/// </summary>
	public bool
	    showBrain = true,
	    showProbes = true,
	    showContacts = true,
	    showGrid = true,
	    showAct = true,
	    equalizeColors = true;

	/// <summary>
	/// show alpha channel probes
	/// </summary>
	public bool
	    showAlphaProbes = true;

	/// <summary>
	/// opacity of the brain, color of info, and format of legend numbers
	/// </summary>
	 public float
	    brainOpacity = .35f;
	System.Drawing.Color
	    infoCol = Color.Wheat;
	/// <summary>
	/// Numeric format string for the legend's range numbers; "0.0" prints one decimal, so 8 appears
	/// as 8.0.
	/// </summary>
	public string
	    legendNumberFormat = "0.0";


	#endregion

	/// <summary>
	/// init
	/// </summary>
	public brainGraph()
        {
            // Must run first: it creates the tooltip and wires the paint, mouse and resize
            // handlers that the rest of the class relies on.
            InitializeComponent();
            // Painting happens only in the Paint handler and goes through an off-screen buffer, so
            // the full redraw done on each right-drag move does not flicker.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            // Also runs genVars, which rescales pans and scale from the 500 px reference size to
            // the designer size: height 626 gives rectW 293, shift 500/293 ≈ 1.71 and scale 2.2 /
            // 1.71 ≈ 1.29.
            generateBackground();
            // Used only by the legend's range numbers and max/min labels.
            legendFont = new Font(FontFamily.GenericSansSerif, 8f);
        }

        /// <summary>
        /// generate aux variables
        /// </summary>
        public void genVars()
        {
            // The previous panel size is the reference for rescaling; the field starts at 500, the
            // size the initial pans and scale are tuned for.
            var oldRectW = rectW;
            // Two panels are stacked in the height, each with topR above and below: height 626
            // gives 313 - 20 = 293.
            rectW = (Height / 2) - (2 * topR);

            // Dividing by old/new size keeps the drawing proportional to the panels: shrinking 500
            // to 250 gives shift 2, so xPan 249 becomes 124.5 and scale 2.2 becomes 1.1.
            // generateBackground only calls this after checking the new size is at least 1.
            float shift = (float)oldRectW / rectW;
            xPan /= shift;
            yPan /= shift;
            zPan /= shift;
            scale /= shift;

            // A 2x2 grid of rectW squares spaced by spaceR: xz (A) top left, yz (B) top right, xy
            // (C) bottom left, activity (D) bottom right; it depends only on the height, not on
            // the control's width.
            xyRect = new Rectangle(leftR, topR + rectW + spaceR, rectW, rectW);
            yzRect = new Rectangle(leftR + rectW + spaceR, topR, rectW, rectW);
            xzRect = new Rectangle(leftR, topR, rectW, rectW);
            actRect = new Rectangle(leftR + rectW + spaceR, topR + rectW + spaceR, rectW, rectW);
        }

        /// <summary>
        /// generate background of the picture
        /// </summary>
        public void generateBackground()
        {
            // A control too small for the panels, e.g. in a minimized window, keeps its last
            // layout and background: the pans cannot be rescaled to a panel of no size, and a
            // bitmap needs a width and height of at least 1.
            if (Width < 1 || (Height / 2) - (2 * topR) < 1) return;
            // The panel rectangles drawn into below come from genVars, so it must run before
            // drawing.
            genVars();
            // The old bitmap is released since a new one replaces it on every resize.
            if (background != null) background.Dispose();
            // Covers the whole control and is drawn at 0,0 at the start of each paint.
            background = new Bitmap(Width, Height);
            Graphics gb = Graphics.FromImage(background);

            gb.SmoothingMode = SmoothingMode.AntiAlias;
            gb.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

            // Each brain image is stretched to fill its panel, so the images do not move with
            // panning; with showBrain off the panels are plain white.
            if (showBrain)
            {
                gb.DrawImage(Properties.Resources.top, xyRect);
                gb.DrawImage(Properties.Resources.front, xzRect);
                gb.DrawImage(Properties.Resources.left, yzRect);
            }
            else
            {
                gb.FillRectangle(Brushes.White, xyRect);
                gb.FillRectangle(Brushes.White, xzRect);
                gb.FillRectangle(Brushes.White, yzRect);
            }

            // A white veil over the whole bitmap with alpha 255 - brainOpacity*255 pales the
            // brain: 0.35 gives (int)89.25 = 89 and alpha 166; at 1 or above no veil is drawn, and
            // a negative value would give alpha above 255, which Color.FromArgb rejects with an
            // exception.
            if (brainOpacity < 1)
            {
                Color opCol = Color.FromArgb(255 - (int)(brainOpacity * 255), 255, 255, 255);
                SolidBrush opBr = new SolidBrush(opCol);
                gb.FillRectangle(opBr, 0, 0, background.Width, background.Height);
                opBr.Dispose();
            }

            // Filled after the veil so the activity panel is pure white.
            gb.FillRectangle(Brushes.White, actRect);

            // Borders and the letters A to D are drawn after the veil so they stay at full
            // strength, each letter 8 px in from the left and 40 px above the panel's bottom.
            Font labelFont = new Font("Arial", 22);
            gb.DrawRectangle(Pens.Black, xyRect);
            gb.DrawString("C", labelFont, Brushes.Black, xyRect.Location.X + 8, xyRect.Bottom - 40);
            gb.DrawRectangle(Pens.Black, yzRect);
            gb.DrawString("B", labelFont, Brushes.Black, yzRect.Location.X + 8, yzRect.Bottom - 40);
            gb.DrawRectangle(Pens.Black, xzRect);
            gb.DrawString("A", labelFont, Brushes.Black, xzRect.Location.X + 8, xzRect.Bottom - 40);
            gb.DrawRectangle(Pens.Black, actRect);
            gb.DrawString("D", labelFont, Brushes.Black, actRect.Location.X + 8, actRect.Bottom - 40);

            // Only the drawing objects are released; the bitmap is kept until the next
            // regeneration.
            labelFont.Dispose();
            gb.Dispose();
        }

        /// <summary>
        /// update display
        /// </summary>
        public void setEl(GUI_form.electrode el)
        {
            // Stored for highlighting both in the activity cells and among the contacts; Refresh
            // repaints right away.
            ael = el;
            Refresh();
        }
        /// <summary>
        /// update display
        /// </summary>
        public void setPacient(GUI_form.subject iPac)
        {
            // Replaces the whole list with this one subject, so subjects shown before are dropped
            // from every part of the drawing.
            pacienti = new List<GUI_form.subject>();
            pacienti.Add(iPac);
            Refresh();
        }
        
        /// <summary>
        /// return coordinates of contacts
        /// </summary>
        private PointF[] getCoords(float x, float y, float z)
        {

            // Index 0 is the xy panel (C), 1 the yz panel (B), 2 the xz panel (A); getDepths, the
            // probe loop and the mouse handlers rely on this order. With scale 2.2, xyRect.Left 10
            // and xPan 249, x = 10 gives X = 22 + 10 + 249 = 281.
            PointF[] arr = new PointF[3];
            arr[0].X = x * scale + xyRect.Left + xPan;
            // y is multiplied by yScale, -1.2 by default, which flips its direction and stretches
            // it 1.2 times against x and z.
            arr[0].Y = y * scale * yScale + xyRect.Top + yPan;


            // yPan places y vertically in xy and horizontally in yz; likewise xPan serves xy and
            // xz and zPan serves yz and xz, so each pan moves two panels. z is negated because
            // screen Y grows downward.
            arr[1].X = y * scale * yScale + yzRect.Left + yPan;
            arr[1].Y = -z * scale + yzRect.Top + zPan;

            arr[2].X = x * scale + xzRect.Left + xPan;
            arr[2].Y = -z * scale + xzRect.Top + zPan;

            return arr;
        }

        /// <summary>
        /// get depths for each axis
        /// </summary>
        private float[] getDepths(float x, float y, float z)
        {
            // Per panel, the coordinate along that panel's missing axis, in getCoords order: -z
            // for xy, x for yz, y for xz; the probe loop turns it into opacity.
            float[] depths = new float[3];
            depths[0] = -z;
            depths[1] = x;
            depths[2] = y;
            return depths;
        }

        /// <summary>
        /// make screenshot
        /// </summary>
        public void copyContentToClipBoard()
        {
            // DrawToBitmap renders the control at its full current size into the image.
            Bitmap image = new Bitmap(Width, Height);

            DrawToBitmap(image, new Rectangle(0, 0, Width, Height));

            // Passing true keeps the image on the clipboard after the program exits.
            Clipboard.SetDataObject(image, true);
        }

        /// <summary>
        /// save scrteenshot
        /// </summary>
        public void saveContentToPNG(string fname)
        {
            // Same capture as the clipboard copy, written to fname and then released.
            Bitmap image = new Bitmap(Width, Height);

            DrawToBitmap(image, new Rectangle(0, 0, Width, Height));
            image.Save(fname);
            image.Dispose();
        }

        /// <summary>
        /// for maximum and minimum clamping, compute maximal and minimal activation
        /// </summary>
        public void prepareMaxMinAct()
        {
            // All extremes start at 0, so maxAct and maxUpAct never drop below 0, minAct and
            // minDownAct never rise above it, and the colour range always includes zero; with no
            // subjects, no activity, showAct off or aktLeft negative they all stay 0.
            maxAct = 0;
            minAct = 0;
            maxTotalAct = 0;
            maxUpAct = 0;
            minDownAct = 0;
            if (pacienti != null)
            {
                foreach (GUI_form.subject pac in pacienti)
                {
                    if (pac.activity != null && showAct)
                    {
                        // The field itself is clamped to the last sample index, so paint, which
                        // calls this first, uses the clamped value too: with 100 samples an
                        // aktRight of 150 becomes 99.
                        if (aktRight >= pac.activity.GetLength(2))
                            aktRight = pac.activity.GetLength(2) - 1;

                        // A negative aktLeft means no segment is selected and nothing is scanned.
                        if (aktLeft >= 0)
                            for (float x = 0; x < pac.activity.GetLength(0); x++)
                            {
                                // Only the lower triangle (y <= x, diagonal included) is read,
                                // matching the drawn matrix; single-row activity has row 0 only.
                                for (float y = 0; y <= x && y < pac.activity.GetLength(1); y++)
                                {
                                    // Only pairs where hasElectrode is true for both indices
                                    // count, the same pairs paint draws.
                                    if (pac.hasElectrode((int)x) && pac.hasElectrode((int)y))
                                    {

                                        // Samples 2, -1, 0 in the segment give sum 1, sumUp 2,
                                        // sumDown -1 and numActivation 2, since zeros are not
                                        // counted.
                                        float sum = 0, sumDown = 0, sumUp = 0, numActivation = 0;
                                        for (int i = aktLeft; i <= aktRight; i++)
                                        {
                                            float curAct = pac.activity[(int)x, (int)y, i];
                                            sum += curAct;
                                            if (curAct != 0)
                                                numActivation++;

                                            if (curAct > 0) sumUp += curAct;
                                            if (curAct < 0) sumDown += curAct;
                                        }
                                        // Extremes are taken over raw sums; paint passes the
                                        // resulting range through doAVG afterwards so it matches
                                        // averaged cells.
                                        if (sum > maxAct) maxAct = sum;
                                        if (sum < minAct) minAct = sum;

                                        if (numActivation > maxTotalAct) maxTotalAct = numActivation;
                                        if (sumUp > maxUpAct) maxUpAct = sumUp;
                                        if (sumDown < minDownAct) minDownAct = sumDown;
                                    }

                                }
                            }
                    }
                }
            }
        }

        /// <summary>
        /// precompute precent
        /// </summary>
        private float precomputePlace(float sum, float min, float max)
        {
            // Linear place of sum inside min..max: range -10..10 with sum 5 gives 15/20 = 0.75;
            // sums outside the range give places below 0 or above 1, and when min equals max the
            // float division yields NaN or infinity instead of throwing.
            float dist = max - min;
            return (sum - min) / dist;
        }

        /// <summary>
        /// inverse
        /// </summary>
        private float precomputePlaceInv(float place, float min, float max)
        {
            // Undoes precomputePlace: place 0.75 in -10..10 gives 0.75 * 20 - 10 = 5.
            return place * (max - min) + min;
        }

        /// <summary>
        /// average data if average option is used
        /// </summary>
        private float doAVG(float sumPrecomp)
        {
            // Until a paint has found the parent GUI_form, values pass through unchanged.
            if (progForm == null)
                return sumPrecomp;
            // The divisor is the sample count aktRight - aktLeft + 1 of the segment, floored at
            // 1 for a segment whose first sample is after its last; segment 10..19 gives 10.
            float den = aktRight - aktLeft + 1;
            if (den < 1) den = 1;
            // Only with the form's chbTA box checked is a sum turned into a per-sample mean; cell
            // sums and the colour range both go through here, so they stay in the same units.
            if (progForm.chbTA.Checked)
                return sumPrecomp / den;
            return sumPrecomp;
        }

        /// <summary>
        /// redraw
        /// </summary>
        private void brainGraph_Paint(object sender, PaintEventArgs e)
        {
            // Any exception while drawing is caught and shown as a message in the control instead
            // of leaving the paint handler.
            try
            {
                // Looked up on every paint; doAVG, the legend and both mouse handlers read
                // progForm, which stays null until a paint has run inside a GUI_form.
                if (this.ParentForm is GUI_form)
                    progForm = (GUI_form)this.ParentForm;
                
                //find min and max
                prepareMaxMinAct();

                // Mode 0, and any mode other than 1 or 2, uses the extremes of the full sums.
                float tmpMinAct = minAct, tmpMaxAct = maxAct;
                // Modes 1 and 2 colour cells by the negative or the positive part, so the colour
                // range is that part's, from its extreme to zero.
                if (mode == 1) { tmpMinAct = minDownAct; tmpMaxAct = 0; }
                if (mode == 2) { tmpMinAct = 0; tmpMaxAct = maxUpAct; }


                // The range is averaged like each cell, so with averaging on, -10..10 over a
                // 10-sample segment becomes -1..1.
                tmpMinAct = doAVG(tmpMinAct);
                tmpMaxAct = doAVG(tmpMaxAct);
                // With equalizeColors off, the form's fixed minColorVal and maxColorVal replace
                // the computed range; this path needs progForm to be set.
                if (!equalizeColors)
                {
                    tmpMinAct = progForm.minColorVal;
                    tmpMaxAct = progForm.maxColorVal;
                }

                // Rebuilt on each paint, so any value written to subjDesc from outside is replaced
                // here.
                if (pacienti != null && progForm != null)
                    subjDesc = "Subject file:" + progForm.subjectFilename + " | Subject No:" + progForm.apac.subjectID;
                else subjDesc = "No subject";
                if (progForm != null && progForm.apac != null)
                    subjDesc += " | Activity file:" + progForm.apac.activityFilename;

                // -1 marks that no timing is known; otherwise seconds per sample is total time
                // over sample count, so 10 s over 1000 samples gives 0.01 s.
                float data_n = -1, time_s = -1, secondsPerSample = -1;
                if (progForm!=null && progForm.apac!=null && progForm.apac.activity != null)
                {
                    data_n = progForm.apac.activity.GetLength(2);
                    time_s = (float)progForm.ts.timeLength;
                    secondsPerSample = time_s / data_n;
                }



                // Sample indices are shown 1-based times secondsPerSample, so at 0.01 s per sample
                // the segment 99..199 reads <1.0:2.0>; the condition checks the last subject in
                // pacienti while the timing comes from progForm.apac.
                if (showAct && pacienti!=null && pacienti[pacienti.Count - 1].activity != null)
                    subjDesc += " | Displayed time segment <" + ((aktLeft + 1) * secondsPerSample).ToString("0.0") + ":" + ((aktRight + 1) * secondsPerSample).ToString("0.0") + "> secs";
                Graphics g = e.Graphics;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                // The static bitmap goes first; everything below is drawn over it.
                g.DrawImage(background, 0, 0);

                // The description sits just below panel C.
                g.DrawString(subjDesc, SystemFonts.DefaultFont, Brushes.Black, xyRect.Left - 2, xyRect.Bottom + 4);
                float r = 3;
                PointF[] prevCoords = new PointF[3];
                PointF[] curCoords = new PointF[3];

                // prevName and curName carry the shaft prefix between consecutive contacts; posun
                // and posunAvgAlias hold the start position and alias of the header group being
                // collected, with posun 0 meaning no group yet; lastDone marks that the right-hand
                // labels have begun.
                string prevName = "";
                string curName = "";
                string curAlias = "";
                string posunAvgAlias = "";
                bool lastDone = false;
                float posun = 0;

                //activity
                if (pacienti != null)
                {

                    foreach (GUI_form.subject pac in pacienti)
                    {
                        // Matrix branch, used when GUI_form.maxLoadedRow is above 1: activity[x,
                        // y, t] is drawn as the lower triangle of a square grid, with x as column
                        // and y as row.
                        if (pac.activity != null && showAct && GUI_form.maxLoadedRow > 1)
                        {
                            int margin = 20;
                            // Cells share the panel minus a 20 px margin on each side: a 293 px
                            // panel with 40 channels gives 253 / 40 = 6.325 px per cell.
                            float cella = (actRect.Width - margin * 2) / (float)pac.activity.GetLength(0);//probes
                            if (aktLeft >= 0)
                                for (float x = 0; x < pac.activity.GetLength(0); x++)
                                {
                                    for (float y = 0; y <= x; y++)
                                    {
                                        float x1 = x * cella + actRect.Left + margin,
                                            y1 = y * cella + actRect.Top + margin;
                                        // Top-row cells build the column headers: consecutive
                                        // channels with the same electrode alias form a group, and
                                        // when the alias changes or the last column is reached, a
                                        // line is drawn above the row from the group's start to
                                        // this cell, with the previous alias written at its
                                        // middle.
                                        if (y == 0 && !lastDone)
                                        {

                                            curAlias = "";
                                            if (pac.hasElectrode((int)x))
                                                curAlias = GUI_form.getElectrodeFromContactName(pac.getElectrode((int)x).contact);
                                            if (!curAlias.Equals(posunAvgAlias) || x == pac.activity.GetLength(0) - 1)
                                            {
                                                float start = posun, end = x1;
                                                float avg = (start + end) / 2;
                                                if (posun != 0) // skipping the first one
                                                {
                                                    g.DrawLine(Pens.Black, start + 1, y1 - 3, end - 1, y1 - 3);
                                                    g.DrawString(posunAvgAlias, SystemFonts.DefaultFont, Brushes.Black, avg, y1 - 18, progForm.sfc);
                                                }
                                                posun = x1;
                                            }
                                            posunAvgAlias = curAlias;
                                            // At the last column posun is cleared so the labels
                                            // down the right side start a fresh group.
                                            if (x == pac.activity.GetLength(0) - 1) posun = 0;
                                        }
                                        else
                                            if (x == pac.activity.GetLength(0) - 1)
                                            {
                                                lastDone = true;
                                                string aliasAktualny = "";
                                                if (pac.hasElectrode((int)y))
                                                    aliasAktualny = GUI_form.getElectrodeFromContactName(pac.getElectrode((int)y).contact);
                                                if (!aliasAktualny.Equals(posunAvgAlias))
                                                {
                                                    float start = posun, end = y1;
                                                    float avg = (start + end) / 2;
                                                    if (posun != 0) // skipping the first one
                                                    {
                                                        g.DrawLine(Pens.Black, x1 + 3, start + 1, x1 + 3, end - 1);
                                                        g.DrawString(posunAvgAlias, SystemFonts.DefaultFont, Brushes.Black, x1 + 6, avg, progForm.sflc);
                                                    }
                                                    posun = y1;
                                                }
                                                posunAvgAlias = aliasAktualny;

                                            }


                                        // In bipolar view a pair is skipped entirely, grid outline
                                        // included, when either contact is marked isLastInRow.
                                        if (pac.hasElectrode((int)x) && pac.hasElectrode((int)y))
                                        {
                                            if (showAsBipolar && pac.getElectrode((int)x).isLastInRow) { continue; }
                                            if (showAsBipolar && pac.getElectrode((int)y).isLastInRow) { continue; }
                                            // Same per-pair sums as in prepareMaxMinAct, so cells
                                            // line up with the computed range.
                                            float sum = 0, sumDown = 0, sumUp = 0, numActivation = 0;
                                            for (int i = aktLeft; i <= aktRight; i++)
                                            {
                                                float curAct = pac.activity[(int)x, (int)y, i];
                                                sum += curAct;
                                                if (curAct != 0)
                                                numActivation++;
                                                if (curAct > 0) sumUp += curAct;
                                                if (curAct < 0) sumDown += curAct;
                                            }
                                            GUI_form.electrode pozX = pac.getElectrode((int)x), pozY = pac.getElectrode((int)y);
                                            // The black highlight is painted under the cell; a
                                            // cell with any non-zero sample then gets an opaque
                                            // fill of the same size over it, so the highlight
                                            // stays visible only on empty cells.
                                            if (ael == pozX || ael == pozY)
                                                g.FillRectangle(Brushes.Black, x1 + 1, y1 + 1, cella - 2, cella - 2);

                                            float sumPrecomp = 0;
                                            // Cells whose samples are all zero get no colour and
                                            // no lines, only a grey outline when showGrid is on.
                                            if (numActivation > 0)
                                            {
                                                int alpha = 25;
                                                Color myCol = Color.Black;

                                                // Mode picks which sum is coloured: 1 the negative
                                                // part, 2 the positive part, while 0 and any other
                                                // mode, such as 3, keep the total.
                                                switch (mode)
                                                {
                                                    case 0: break; //sum = sum
                                                    case 1: //negative
                                                        sum = sumDown; break;
                                                    case 2: //positive
                                                        sum = sumUp; break;

                                                }
                                                sum = doAVG(sum);
                                                // The place is relative to the shown range, so with
                                                // range -1..1 a sum of 0 gives 0.5, and jt.getColor
                                                // supplies the colour for that place.
                                                sumPrecomp = precomputePlace(sum, tmpMinAct, tmpMaxAct);
                                                myCol = jt.getColor(sumPrecomp);
                                                if (alpha > 255) alpha = 255;
                                                if (alpha < 0) alpha = 0;

                                                SolidBrush brus = new SolidBrush(Color.FromArgb(alpha, myCol));
                                                SolidBrush brus2 = new SolidBrush(Color.FromArgb(255, myCol));
                                                // Modes 0 to 2 swap the alpha 25 brush for an opaque
                                                // one; in mode 3 the connecting lines stay
                                                // translucent while the cell fill from brus2 is
                                                // always opaque.
                                                if (mode == 0 || mode == 1 || mode == 2)
                                                {
                                                    brus.Dispose();
                                                    brus = new SolidBrush(myCol);
                                                }
                                                if (numActivation > 0)
                                                    g.FillRectangle(brus2, x1, y1, cella, cella);
                                                // Both electrodes are projected into all three
                                                // panels and joined by a line of width actLineWidth
                                                // in each; modes 0 and 3 always draw it, other
                                                // positive modes only when the chosen part is
                                                // non-zero.
                                                PointF[] rozX = getCoords(pozX.X, pozX.Y, pozX.Z);
                                                PointF[] rozY = getCoords(pozY.X, pozY.Y, pozY.Z);
                                                Pen pero = new Pen(brus, actLineWidth);
                                                if (mode == 0 || mode > 0 && sum != 0 || mode == 3)
                                                    for (int i = 0; i < 3; i++)
                                                        g.DrawLine(pero, rozX[i], rozY[i]);
                                                pero.Dispose();
                                                brus.Dispose();
                                                brus2.Dispose();
                                            }
                                            else
                                             if (showGrid)
                                                g.DrawRectangle(Pens.Gainsboro, x1, y1, cella, cella);
                                        }
                                    }
                                }
                        }
                        else if (pac.activity != null && showAct && GUI_form.maxLoadedRow == 1)
                        {
                            // Row branch, used when maxLoadedRow is 1: one cell per channel from
                            // activity[x, 0, t], in a single row 40 px below the panel's top.
                            int margin = 20;
                            // Both operands are int, so cells are whole pixels and the margin is
                            // not taken out: 293 / 40 gives 7, and a channel count above the width
                            // gives 0; zero channels would throw DivideByZeroException, caught by
                            // the paint's handler.
                            float cella = actRect.Width / pac.activity.GetLength(0);//probes
                            if (aktLeft >= 0)
                                for (float x = 0; x < pac.activity.GetLength(0); x++)
                                {
                                    // Channels without an electrode are skipped, leaving a gap in
                                    // the row.
                                    if (pac.hasElectrode((int)x))
                                    {

                                        float x1 = x * cella + actRect.Left + margin,
                                            y1 = 0 * cella + actRect.Top + margin + 20;

                                        curAlias = "";
                                        if (pac.hasElectrode((int)x))
                                            curAlias = GUI_form.getElectrodeFromContactName(pac.getElectrode((int)x).contact);
                                        // Grouping as in the matrix headers, but a boundary is
                                        // also made at a channel whose next index has no
                                        // electrode.
                                        if (!curAlias.Equals(posunAvgAlias) || !pac.hasElectrode((int)x + 1))
                                        {
                                            float start = posun, end = x1;
                                            float avg = (start + end) / 2;
                                            if (posun != 0) // skipping the first one
                                            {
                                                g.DrawLine(Pens.Black, start + 1, y1 - 3, end - 1, y1 - 3);
                                                g.DrawString(posunAvgAlias, SystemFonts.DefaultFont, Brushes.Black, avg, y1 - 18, progForm.sfc);
                                            }
                                            posun = x1;
                                        }
                                        posunAvgAlias = curAlias;
                                        if (x == pac.activity.GetLength(0) - 1) posun = 0;



                                        // Sums read row 0 only, matching prepareMaxMinAct's
                                        // handling of single-row activity.
                                        float sum = 0, sumDown = 0, sumUp = 0, numActivation = 0;
                                        for (int i = aktLeft; i <= aktRight; i++)
                                        {
                                            float curAct = pac.activity[(int)x, 0, i];
                                            sum += curAct;
                                            if (curAct != 0)
                                                numActivation++;
                                            if (curAct > 0) sumUp += curAct;
                                            if (curAct < 0) sumDown += curAct;
                                        }
                                        GUI_form.electrode pozX = pac.getElectrode((int)x);
                                        // Highlight under the cell as in the matrix, so it too
                                        // shows only when the cell stays empty.
                                        if (ael == pozX)
                                            g.FillRectangle(Brushes.Black, x1 + 1, y1 + 1, cella - 2, cella - 2);

                                        float sumPrecomp = 0;
                                        if (numActivation > 0)
                                        {
                                            int alpha = 25;
                                            Color myCol = Color.Black;

                                            switch (mode)
                                            {
                                                case 0: break; //sum = sum
                                                case 1: //negative
                                                    sum = sumDown; break;
                                                case 2: //positive
                                                    sum = sumUp; break;

                                            }
                                            sum = doAVG(sum);
                                            sumPrecomp = precomputePlace(sum, tmpMinAct, tmpMaxAct);
                                            myCol = jt.getColor(sumPrecomp);
                                            if (alpha > 255) alpha = 255;
                                            if (alpha < 0) alpha = 0;

                                            SolidBrush brus = new SolidBrush(Color.FromArgb(alpha, myCol));
                                            SolidBrush brus2 = new SolidBrush(Color.FromArgb(255, myCol));
                                            if (mode == 0 || mode == 1 || mode == 2)
                                            {
                                                brus.Dispose();
                                                brus = new SolidBrush(myCol);
                                            }
                                            if (numActivation > 0)
                                                g.FillRectangle(brus2, x1, y1, cella, cella);
                                            PointF[] rozX = getCoords(pozX.X, pozX.Y, pozX.Z);
                                            Pen pero = new Pen(brus, actLineWidth);
                                            // Instead of lines between pairs, the channel's
                                            // contact gets a filled dot of radius actLineWidth, at
                                            // least 2 px, in each of the three panels.
                                            int dotRadius = (int)actLineWidth;
                                            if (dotRadius < 2) dotRadius = 2;
                                            if (mode == 0 || mode > 0 && sum != 0 || mode == 3)
                                                for (int i = 0; i < 3; i++)
                                                    g.FillEllipse(brus, rozX[i].X - dotRadius, rozX[i].Y - dotRadius, 2 * dotRadius, 2 * dotRadius);
                                            pero.Dispose();
                                            brus.Dispose();
                                            brus2.Dispose();
                                        }
                                        else
                                             if (showGrid)
                                            g.DrawRectangle(Pens.Black, x1, y1, cella, cella);
                                    }
                                }
                        }

                    }
                }

                //probes
                {
                    // first is reset for every subject, so no shaft line joins the last contact of
                    // one subject to the first of the next.
                    bool first = true;

                    if (pacienti != null)
                        foreach (GUI_form.subject pac in pacienti)
                        {
                            first = true;

                            for (int ind = 0; ind < pac.elektrody.Count; ind++)
                            {
                                GUI_form.electrode el = pac.elektrody[ind];
                                // Skipped contacts do not update prevCoords, so the shaft line
                                // runs on to the next contact that is drawn.
                                if (showAsBipolar && el.isLastInRow) { continue; }
                                // Substring(0, numAt) keeps the part before the position
                                // getFirstNumberPos returns; with -1 the full contact name is the
                                // shaft name.
                                int numAt = GUI_form.getFirstNumberPos(el.contact);
                                prevName = curName;
                                curName = el.contact;
                                if (numAt > -1)
                                    curName = el.contact.Substring(0, numAt);
                                // Keeps the previous contact's points; getCoords returns a new
                                // array on each call, so prevCoords is not overwritten.
                                prevCoords = curCoords;
                                curCoords = getCoords(el.X, el.Y, el.Z);
                                float[] depths = getDepths(el.X, el.Y, el.Z);
                                for (int i = 0; i < 3; i++)
                                {
                                    PointF f = curCoords[i];
                                    float depth = depths[i];
                                    float r1 = r + depth * 0.01f;
                                    if (r1 < 1) r1 = 1;
                                    r1 = 1;
                                    // r1 ends as 1, so each contact is a 2x2 px outline on its
                                    // projected point whatever its depth.
                                    Rectangle contactRect = new Rectangle((int)(f.X - r1), (int)(f.Y - r1), (int)r1 * 2, (int)r1 * 2);
                                    // Opacity follows depth: 128 + 3 * depth clamped to 50..255,
                                    // so depth -20 gives 68 and depth 50 gives 278, clamped to
                                    // 255; a NaN depth gives full opacity.
                                    float alpha = 128 + depth * 3;
                                    if (alpha < 50) alpha = 50;
                                    if (alpha > 255) alpha = 255;
                                    if (Single.IsNaN(alpha)) alpha = 255;
                                    Color clr = Color.FromArgb((int)alpha, 0, 0, 0);
                                    if (!showAlphaProbes) clr = Color.Black;
                                    Pen probePen = new Pen(clr, 1);
                                    // Points that project to NaN get no outline.
                                    if (!Single.IsNaN(f.X) && !Single.IsNaN(f.Y) && showContacts)
                                        g.DrawRectangle(probePen, contactRect);
                                    // A shaft segment joins this contact to the previous one in
                                    // the same panel only when both share the shaft name.
                                    if (curName.Equals(prevName) && !first && showProbes)
                                        g.DrawLine(probePen, f.X, f.Y, prevCoords[i].X, prevCoords[i].Y);
                                    probePen.Dispose();
                                    // The highlighted electrode gets a filled black square and a
                                    // yellow-green circle of radius 4 in all three panels.
                                    if (ael == el)
                                    {
                                        g.FillRectangle(Brushes.Black, contactRect);
                                        int highlightR = 4;
                                        g.FillEllipse(Brushes.YellowGreen, f.X - highlightR, f.Y - highlightR, 2 * highlightR, 2 * highlightR);
                                        g.DrawEllipse(Pens.Black, f.X - highlightR, f.Y - highlightR, 2 * highlightR, 2 * highlightR);
                                    }
                                }
                                first = false;
                            }
                        }
                }


                // Drawn only when the form's chbLegend is checked, its current subject has
                // activity and showAct is on.
                if (progForm != null && progForm.chbLegend.Checked && progForm.apac != null && progForm.apac.activity != null && showAct)
                {
                    // Ten swatches of 120 / 10 = 12 px with 2 px gaps, each 20 px wide, so the
                    // column is 138 px tall.
                    float _w = 20, _h = 120, numCol = 10;
                    
                    float swatchHeight = _h / numCol, vzdial=2;
                    float margin = 5;
                    for (int windows = 3; windows < 4; windows++)
                    {
                        // The column starts 180 px above panel D's bottom and 15 px in from its
                        // left, which leaves its last swatch 42 px above the bottom.
                        float _y = actRect.Bottom - _h - margin - 55, _x = actRect.Left + 15;
                        switch (windows)
                        {
                            case 0: _y = xyRect.Top + margin; _x = xyRect.Right - _w - margin; break;
                            case 1: _y = yzRect.Top + margin; _x = yzRect.Right - _w - margin; break;
                            case 2: _y = xzRect.Top + margin; _x = xzRect.Right - _w - margin; break;
                        }


                        // Optional title from the form's tbLT box, 16 px above the first swatch.
                        if (progForm.tbLT.Text != null && progForm.tbLT.Text.Length > 0)
                            g.DrawString(progForm.tbLT.Text, SystemFonts.DefaultFont, Brushes.Black, _x - 2, _y - 16);

                        float distSum = tmpMaxAct - tmpMinAct;
                        for (float i = 0; i < numCol; i++)
                        {
                            float ymin = _y + i * (swatchHeight + vzdial);
                            // Swatch i shows place 1 - i/10, from 1 at the top to 0.1 at the
                            // bottom; with range -10..10 swatch 0 is labelled 8.0 to 10.0 and
                            // swatch 9 is labelled -10.0 to -8.0, each coloured at the upper end
                            // of its range.
                            float place = 1 - i / numCol;
                            Color cl = jt.getColor(place);
                            // With chbLALF unchecked the swatches are drawn slightly translucent,
                            // alpha 200.
                            if (!progForm.chbLALF.Checked)
                                cl = Color.FromArgb(200, cl);
                            SolidBrush brus = new SolidBrush(cl);
                            g.FillRectangle(brus, _x, ymin, _w, swatchHeight);
                            brus.Dispose();
                            // Range numbers appear only when the form's chbDN box is checked,
                            // written to the right of the swatch.
                            if (progForm.chbDN.Checked)
                            {
                                float place2 = tmpMinAct + place * distSum;
                                float placemin = place2 - distSum / numCol;
                                if (windows < 3)
                                    g.DrawString(placemin.ToString(legendNumberFormat) + " to " + place2.ToString(legendNumberFormat), legendFont, Brushes.Black, _x - 5, ymin, progForm.sfr);
                                else
                                    g.DrawString(placemin.ToString(legendNumberFormat) + " to " + place2.ToString(legendNumberFormat), legendFont, Brushes.Black, _x + _w + 5, ymin);
                            }


                            // The top and bottom swatches carry max and min in white, centred on
                            // the swatch.
                            string add = "";
                            if (i == 0) add = "max";
                            if (i == numCol - 1) add = "min";
                            if (i == 0 || i == numCol - 1)
                                if (windows < 3)
                                    g.DrawString(add, legendFont, Brushes.White, _x + _w / 2, ymin, progForm.sfc);
                                else
                                    g.DrawString(add, legendFont, Brushes.White, _x + _w / 2, ymin, progForm.sfc);
                        }
                    }
                }


                {
                    // A 4 px cross marks where (0,0,0) projects in each panel, so it moves along
                    // with panning.
                    float siz = 2f;
                    PointF[] zero = getCoords(0, 0, 0);
                    foreach (PointF orig in zero)
                    {
                        g.DrawLine(Pens.Black, orig.X - siz, orig.Y, orig.X + siz, orig.Y);
                        g.DrawLine(Pens.Black, orig.X, orig.Y - siz, orig.X, orig.Y + siz);
                    }
                }
            }
            catch (Exception ex)
            {
                // The message begins at the centre of the control and replaces nothing else
                // already drawn in this paint.
                e.Graphics.DrawString("An error occured during rendering:\r\n " + ex.Message, SystemFonts.DefaultFont, Brushes.Black, Width / 2, Height / 2);
            }
        }

        /// <summary>
        /// update screen
        /// </summary>
        private void brainGraph_Resize(object sender, EventArgs e)
        {
            // Layout and bitmap are rebuilt for the new size before repainting; sizes too small
            // for the panels keep the previous layout.
            generateBackground();
            Refresh();
        }

        /// <summary>
        /// click handler, no action
        /// </summary>
        private void brainGraph_MouseClick(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// process click
        /// </summary>
        private void brainGraph_MouseDown(object sender, MouseEventArgs e)
        {
            // A left click picks the contact whose projected point, in any of the three panels, is
            // nearest the cursor, with no distance limit; this needs progForm set by an earlier
            // paint.
            if (e.Button == MouseButtons.Left && progForm.apac!=null)
            {
                // 100000 px starts the search above any distance on screen.
                float minDist = 100000;
                int minind = -1;
                for (int ind = 0; ind < progForm.apac.elektrody.Count; ind++)
                {
                    GUI_form.electrode el = progForm.apac.elektrody[ind];
                    if (showAsBipolar && el.isLastInRow) { continue; }
                    PointF[] arr = getCoords(el.X, el.Y, el.Z);
                    for (int i = 0; i < 3; i++)
                    {
                        PointF f = arr[i];
                        float dx = f.X - e.X;
                        float dy = f.Y - e.Y;
                        float dist = (float)Math.Sqrt(dx * dx + dy * dy);
                        if (dist < minDist)
                        {
                            minDist = dist;
                            minind = ind;
                            // ael follows each nearer point found, so it ends as the nearest
                            // contact.
                            ael = el;
                        }
                    }
                }
                // Selects in progForm.lb the entry whose index equals the electrode's index in
                // elektrody.
                if (minind >= 0)
                    progForm.lb.SetSelected(minind, true);
            }
        }

        /// <summary>
        /// show tooltip with the nearest contact, pan the views with the right button
        /// </summary>
        private void brainGraph_MouseMove(object sender, MouseEventArgs e)
        {
            // Does nothing until a paint has set progForm.
            if (progForm == null) return;
            // With no button held, the nearest projected contact within 25 px gets a tooltip with
            // its contact name; farther away, the tooltip is hidden.
            if (e.Button == MouseButtons.None && progForm.apac != null)
            {
                float minDist = 100000;
                int minind = -1;
                float maxDist = 25;
                float X = 0;
                float Y = 0;


                for (int ind = 0; ind < progForm.apac.elektrody.Count; ind++)
                {
                    GUI_form.electrode el = progForm.apac.elektrody[ind];
                    if (showAsBipolar && el.isLastInRow) { continue; }
                    PointF[] arr = getCoords(el.X, el.Y, el.Z);
                    for (int i = 0; i < 3; i++)
                    {
                        PointF f = arr[i];
                        float dx = f.X - e.X;
                        float dy = f.Y - e.Y;
                        float dist = (float)Math.Sqrt(dx * dx + dy * dy);
                        if (dist < minDist)
                        {
                            minDist = dist;
                            minind = ind;
                            X = f.X;
                            Y = f.Y;

                        }
                    }
                }
                if (minind >= 0 && minDist < maxDist)
                {
                    string s = progForm.apac.elektrody[minind].contact;

                    // Showing the contact that is already shown is skipped.
                    if (s.Equals(lastToolTipText))
                        return;

                    // The text width is measured so the tooltip is centred on the contact, 30 px
                    // above it.
                    Graphics g = CreateGraphics();
                    SizeF v = g.MeasureString(s, SystemFonts.DefaultFont);
                    g.Dispose();
                    toolTipObject.Show(s, this, (int)(X - v.Width / 2), (int)Y - 30);
                    lastToolTipText = s;
                }
                else
                {
                    // Cleared so the same contact shows its tooltip again when the cursor comes
                    // back.
                    lastToolTipText = "";
                    if (toolTipObject.Active)
                        toolTipObject.Hide(this);
                }
            }
            // Right-drag moves the origin of the panel under the cursor to the cursor; since each
            // pan is shared by two panels, dragging in xz also shifts xy sideways and yz
            // vertically.
            if (e.Button == MouseButtons.Right)
            {
                if (xzRect.Contains(e.Location))
                {
                    xPan = e.X - xzRect.Left;
                    zPan = e.Y - xzRect.Top;

                }
                if (xyRect.Contains(e.Location))
                {
                    xPan = e.X - xyRect.Left;
                    yPan = e.Y - xyRect.Top;
                }
                if (yzRect.Contains(e.Location))
                {
                    yPan = e.X - yzRect.Left;
                    zPan = e.Y - yzRect.Top;
                }
                // Only contacts, lines and origin marks move; the background bitmap does not
                // depend on the pans and is not rebuilt.
                Refresh();
            }

        }

        private void toolTipObject_Draw(object sender, DrawToolTipEventArgs e)
        {
            // The tooltip is owner-drawn, so this handler has to paint its background, border and
            // text.
            e.DrawBackground();
            e.DrawBorder();
            e.DrawText();
        }


        #region windows automatic generated code


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the tooltip, so it is released together with the control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTipObject = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // toolTipObject
            // 
            this.toolTipObject.OwnerDraw = true;
            this.toolTipObject.Draw += new System.Windows.Forms.DrawToolTipEventHandler(this.toolTipObject_Draw);
            // 
            // brainGraph
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Name = "brainGraph";
            this.Size = new System.Drawing.Size(967, 626);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.brainGraph_Paint);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.brainGraph_MouseClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.brainGraph_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.brainGraph_MouseMove);
            this.Resize += new System.EventHandler(this.brainGraph_Resize);
            this.ResumeLayout(false);

        }


        #endregion

        #endregion
    }
}
