/*
 * Exercises a shown GUI_form end to end by loading the example files from the data folder, setting
 * its controls, and reading back what the graph paints. Pictures are captured through the graph's
 * own drawing into a bitmap, and tests compare them by counting differing or coloured pixels, not
 * by exact images. openForm must run before openActivity, since activity is loaded for the subject
 * already open. Tests run one at a time, and GUI_form.maxLoadedRow is static, so its value is
 * shared by every form.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ViziProbe.Tests
{
    public class GraphTests
    {
        /// <summary>
        /// what the graph shows, drawn through its own paint handler
        /// </summary>
        internal static Bitmap picture(GUI_form form)
        {
            // The bitmap takes the graph's current size, so the graph must have a non-zero area
            // here; a zero-sized Bitmap throws.
            Bitmap bmp = new Bitmap(form.graph.Width, form.graph.Height);
            form.graph.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
            return bmp;
        }

        /// <summary>
        /// a file of the example data
        /// </summary>
        internal static string data(string name)
        {
            // Climbs four folders from the test output directory to reach the data folder, so this
            // depends on the build putting output that deep.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "data", name);
        }

        /// <summary>
        /// count of the pixels inside panel D (bottom right) that are neither grey nor black nor
        /// white: the coloured cells
        /// </summary>
        internal static int colouredInD(Bitmap bmp, int rectW)
        {
            int n = 0;
            // Panel D is the lower right square, from 20 + rectW to 20 + 2 * rectW on both axes.
            // With a graph 600 high, rectW is 280 and x and y run from 300 to 579.
            for (int x = 20 + rectW; x < 20 + 2 * rectW; x++)
                for (int y = 20 + rectW; y < 20 + 2 * rectW; y++)
                {
                    Color c = bmp.GetPixel(x, y);
                    // Black, white and greys have equal channels, so any unequal channel counts.
                    // Jet colours, even the ends such as (0, 0, 127), always have unequal
                    // channels.
                    if (c.R != c.G || c.G != c.B) n++;
                }
            return n;
        }

        /// <summary>
        /// count of the pixels that differ between two pictures
        /// </summary>
        internal static int changed(Bitmap a, Bitmap b)
        {
            // b must be at least as large as a, or GetPixel throws for pixels outside it.
            int n = 0;
            for (int x = 0; x < a.Width; x++)
                for (int y = 0; y < a.Height; y++)
                    if (a.GetPixel(x, y) != b.GetPixel(x, y)) n++;
            return n;
        }

        /// <summary>
        /// the form with the example subjects open, as File, Open subjects does it
        /// </summary>
        internal static GUI_form openForm()
        {
            GUI_form form = new GUI_form();
            form.Show();
            form.openSubjects(data("subjects.txt"));
            return form;
        }

        /// <summary>
        /// where a contact stands in view A: the centre of its highlight, selected from the list
        /// </summary>
        internal static Point contactAt(GUI_form form, int ind)
        {
            // Selecting from the list makes the graph highlight that contact in YellowGreen, which
            // is what the scan below finds.
            form.lb.SelectedIndex = ind;
            Bitmap bmp = picture(form);
            int sx = 0, sy = 0, n = 0;
            // Only the top left quarter, view A, is searched. The centre is the integer mean of
            // the matching pixels: pixels at (100, 50) and (103, 52) give (101, 51).
            for (int x = 0; x < bmp.Width / 2; x++)
                for (int y = 0; y < bmp.Height / 2; y++)
                    if (bmp.GetPixel(x, y).ToArgb() == Color.YellowGreen.ToArgb()) { sx += x; sy += y; n++; }
            Assert.True(n > 0);
            return new Point(sx / n, sy / n);
        }

        /// <summary>
        /// a mouse event on the graph, as Windows Forms raises it
        /// </summary>
        internal static void mouse(GUI_form form, string handler, MouseButtons button, int x, int y)
        {
            // The protected handler is looked up on Control, and Invoke dispatches virtually, so
            // the graph's own override runs. A press is one click; a plain move has no button and
            // zero clicks.
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form.graph, new object[] { new MouseEventArgs(button, button == MouseButtons.None ? 0 : 1, x, y, 0) });
        }

        [Fact]
        public void HoveringAContactAgainShowsItsNameAgain()
        {
            using (GUI_form form = openForm())
            {
                Point at = contactAt(form, 2);
                // The tooltip is private to brainGraph, so reflection reads it; Popup is raised
                // each time the tip is about to show.
                ToolTip tip = (ToolTip)typeof(brainGraph).GetField("toolTipObject", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form.graph);
                int shown = 0;
                tip.Popup += (s, e) => shown++;
                mouse(form, "OnMouseMove", MouseButtons.None, at.X, at.Y);
                Assert.Equal(1, shown);
                // Moving 100 pixels off the contact and back must raise a second popup, not keep
                // the first one as already shown.
                mouse(form, "OnMouseMove", MouseButtons.None, at.X, at.Y + 100);
                mouse(form, "OnMouseMove", MouseButtons.None, at.X, at.Y);
                Assert.Equal(2, shown);
            }
        }

        [Fact]
        public void StartShowsFourEmptyPanels()
        {
            using (GUI_form form = new GUI_form())
            {
                form.Show();
                Bitmap bmp = picture(form);
                // The same panel size formula the graph layout is expected to use.
                int rectW = form.graph.Height / 2 - 20;
                // Panel A's frame at its top left corner, white inside, and the gap between A and B
                // grey.
                Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(10, 10).ToArgb());
                // A quarter of the panel in from its corner lies inside panel A, away from the
                // frame.
                Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(10 + rectW / 4, 10 + rectW / 4).ToArgb());
                // Five pixels past panel A's right edge falls in the gap before panel B.
                Assert.NotEqual(Color.White.ToArgb(), bmp.GetPixel(10 + rectW + 5, 20).ToArgb());
            }
        }

        [Fact]
        public void ShrinkingTheWindowToNothingAndBackKeepsThePicture()
        {
            using (GUI_form form = openForm())
            {
                Bitmap before = picture(form);
                Size size = form.ClientSize;
                // A zero client area must take the graph to zero area too; picture is only called
                // once the size is restored.
                form.ClientSize = new Size(0, 0);
                Assert.Equal(0, form.graph.Width * form.graph.Height);
                form.ClientSize = size;
                // After the size is restored, the redraw must match the earlier picture pixel for
                // pixel.
                Assert.Equal(0, changed(before, picture(form)));
            }
        }
    }

    public class LoadingTests
    {
        [Fact]
        public void OpenSubjectsDrawsTheFirstSubjectsProbes()
        {
            using (GUI_form form = new GUI_form())
            {
                form.Show();
                Bitmap before = GraphTests.picture(form);
                form.openSubjects(GraphTests.data("subjects.txt"));
                // The first subject of the example file is opened, with its ten contacts listed in
                // file order.
                Assert.Equal("S01", form.apac.subjectID);
                Assert.Equal(10, form.lb.Items.Count);
                Assert.Equal("B'1", form.lb.Items[4]);
                // One flag per contact, with only indices 3, 6 and 9 expected true.
                Assert.Equal(new[] { false, false, false, true, false, false, true, false, false, true },
                    form.apac.elektrody.ConvertAll(el => el.isLastInRow).ToArray());
                // More than 50 changed pixels shows the probes were drawn over the empty panels.
                Assert.True(GraphTests.changed(before, GraphTests.picture(form)) > 50);
            }
        }

        [Fact]
        public void MatrixActivityColoursTheMatrixAndFollowsSegmentAndMode()
        {
            using (GUI_form form = GraphTests.openForm())
            {
                form.openActivity(GraphTests.data("activity_matrix.txt"));
                // The example matrix gives 10 by 10 by 12 activity over 6 seconds, and the segment
                // first spans all samples, 0 to 11.
                Assert.Equal(8, GUI_form.maxLoadedRow);
                Assert.Equal(new[] { 10, 10, 12 }, new[] { form.apac.activity.GetLength(0), form.apac.activity.GetLength(1), form.apac.activity.GetLength(2) });
                Assert.Equal(6, form.ts.timeLength);
                Assert.Equal(0, form.graph.aktLeft);
                Assert.Equal(11, form.graph.aktRight);
                int rectW = form.graph.Height / 2 - 20;
                Bitmap whole = GraphTests.picture(form);
                Assert.True(GraphTests.colouredInD(whole, rectW) > 100);
                Assert.Contains("<0.5:6.0> secs", form.graph.subjDesc);

                NumericUpDown nudRight = (NumericUpDown)form.Controls.Find("nudRight", true)[0];
                // Setting the right bound must move the segment end at once, and the picture must
                // then differ from the whole segment.
                nudRight.Value = 2;
                Assert.Equal(2, form.graph.aktRight);
                Bitmap segment = GraphTests.picture(form);
                ComboBox cbMode = (ComboBox)form.Controls.Find("cbMode", true)[0];
                // Each mode change redraws, so the picture for mode 1 must differ from mode 0 over
                // the same segment.
                cbMode.SelectedIndex = 1;
                Assert.Equal(1, form.graph.mode);
                Bitmap negative = GraphTests.picture(form);
                Assert.True(GraphTests.changed(whole, segment) > 50);
                Assert.True(GraphTests.changed(segment, negative) > 50);
            }
        }

        [Fact]
        public void PartModesColourByTheRangeOfThatPart()
        {
            // Pair 1-0 sums to 0 from +4 and -4, pair 2-1 to 2 from +1 and +1.
            string file = Path.GetTempFileName();
            // A two-sample, 6-second file with only two pairs, so the other cells stay uncoloured.
            File.WriteAllText(file, "6\n1 0 4 -4\n2 1 1 1\n");
            using (GUI_form form = GraphTests.openForm())
            {
                form.openActivity(file);
                // The file is removed once loaded, so every redraw below works from the loaded
                // data.
                File.Delete(file);
                ComboBox cbMode = (ComboBox)form.Controls.Find("cbMode", true)[0];
                int rectW = form.graph.Height / 2 - 20;
                // Panel D's matrix starts at rectW + 40 and has ten cells per side. With rectW
                // 280, cella is 24 and cell(1, 0) is sampled at (356, 332).
                float cella = (rectW - 40) / 10f;
                Func<int, int, int> cell = (x, y) => GraphTests.picture(form).GetPixel(
                    (int)(rectW + 40 + (x + 0.5f) * cella), (int)(rectW + 40 + (y + 0.5f) * cella)).ToArgb();
                cbMode.SelectedIndex = 1;
                // Mode 1 puts pair 1-0 at the low end and pair 2-1 at the high end.
                Assert.Equal(form.graph.jt.getColor(0).ToArgb(), cell(1, 0));
                Assert.Equal(form.graph.jt.getColor(1).ToArgb(), cell(2, 1));
                cbMode.SelectedIndex = 2;
                // Mode 2 puts pair 1-0 at the high end and pair 2-1 at the middle.
                Assert.Equal(form.graph.jt.getColor(1).ToArgb(), cell(1, 0));
                Assert.Equal(form.graph.jt.getColor(0.5f).ToArgb(), cell(2, 1));
            }
        }

        [Fact]
        public void EachSubjectIsDrawnWithItsOwnActivity()
        {
            using (GUI_form form = GraphTests.openForm())
            {
                form.openActivity(GraphTests.data("activity_row.txt"));
                Bitmap first = GraphTests.picture(form);
                ComboBox cbSubject = (ComboBox)form.Controls.Find("cbSubject", true)[0];
                // Loading the matrix while the second subject is selected must leave the first
                // subject's row activity in place.
                cbSubject.SelectedIndex = 1;
                form.openActivity(GraphTests.data("activity_matrix.txt"));
                cbSubject.SelectedIndex = 0;
                // Going back to the first subject must redraw exactly its earlier picture.
                Assert.Equal(0, GraphTests.changed(first, GraphTests.picture(form)));
            }
        }

        [Fact]
        public void SingleRowActivityColoursOneRow()
        {
            using (GUI_form form = GraphTests.openForm())
            {
                form.openActivity(GraphTests.data("activity_row.txt"));
                // A single-row file loads with a second dimension of 1 but must still colour panel
                // D and give a non-zero maximum.
                Assert.Equal(1, GUI_form.maxLoadedRow);
                Assert.Equal(1, form.apac.activity.GetLength(1));
                Assert.True(GraphTests.colouredInD(GraphTests.picture(form), form.graph.Height / 2 - 20) > 100);
                Assert.NotEqual(0f, form.graph.maxAct);
            }
        }

        [Fact]
        public void ListAndClickSelectTheSameContact()
        {
            using (GUI_form form = GraphTests.openForm())
            {
                Point at = GraphTests.contactAt(form, 5);
                // Moving the selection away first means the click, not the earlier selection, must
                // set index 5.
                form.lb.SelectedIndex = 0;
                GraphTests.mouse(form, "OnMouseDown", MouseButtons.Left, at.X, at.Y);
                Assert.Equal(5, form.lb.SelectedIndex);
            }
        }

        [Theory]
        [InlineData("subjects", "S01 A1 1 2\n", "Line 1")]
        [InlineData("subjects", "S01 A1 1 2 3\nS01 A2 1 x 3\n", "Line 2")]
        [InlineData("subjects", "\n\n", "no contacts")]
        [InlineData("activity", "6\n1 0 1 2\n\n2 1 1 2 3\n", "Line 4")]
        [InlineData("activity", "6\n0 1 1 2\n", "y is greater")]
        [InlineData("activity", "6 1\n0 0 1\n", "Line 1")]
        [InlineData("activity", "6\n-1 0 1\n", "Line 2")]
        [InlineData("activity", "6\n", "no activity")]
        public void MalformedFilesAreRefusedWithTheReason(string kind, string text, string reason)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, text);
            double seconds;
            int maxRow;
            // Record.Exception returns null when nothing throws, which fails the type check below.
            Exception ex = kind == "subjects"
                ? Record.Exception(() => GUI_form.readSubjects(file))
                : Record.Exception(() => GUI_form.readActivity(file, 2, out seconds, out maxRow));
            // The file is deleted before the asserts, so a failing case leaves no temporary file.
            File.Delete(file);
            Assert.IsType<FormatException>(ex);
            Assert.Contains(reason, ex.Message);
        }
    }

    public class OptionsTests
    {
        [Fact]
        public void EachOptionChangesThePicture()
        {
            using (GUI_form form = GraphTests.openForm())
            {
                form.openActivity(GraphTests.data("activity_matrix.txt"));
                form.lb.SelectedIndex = 0;
                Bitmap last = GraphTests.picture(form);
                // showBrain alone draws nothing else over the blank placeholder brain images.
                ((CheckBox)form.Controls.Find("chbBrain", true)[0]).Checked = false;
                Assert.False(form.graph.showBrain);
                // Each control is changed in turn, and each must change the picture from the one
                // before by more than 10 pixels. Check boxes are flipped, numeric boxes set to 1,
                // and text boxes given "0.000".
                foreach (string name in new[] { "chbBipolar", "chbAlphaProbes", "chbProbes", "chbContacts", "chbGrid", "nudOpacity", "tbLNF", "chbAct" })
                {
                    Control c = form.Controls.Find(name, true)[0];
                    if (c is CheckBox) ((CheckBox)c).Checked = !((CheckBox)c).Checked;
                    if (c is NumericUpDown) ((NumericUpDown)c).Value = 1;
                    if (c is TextBox) c.Text = "0.000";
                    Bitmap now = GraphTests.picture(form);
                    Assert.True(GraphTests.changed(last, now) > 10, name);
                    last = now;
                }
            }
        }

        [Fact]
        public void UnequalizedColoursTakeTheTypedBounds()
        {
            using (GUI_form form = GraphTests.openForm())
            {
                form.openActivity(GraphTests.data("activity_matrix.txt"));
                Bitmap equalized = GraphTests.picture(form);
                ((NumericUpDown)form.Controls.Find("nudMin", true)[0]).Value = -5;
                ((NumericUpDown)form.Controls.Find("nudMax", true)[0]).Value = 15;
                // While equalizing is on, the typed bounds must not change the picture.
                Assert.True(GraphTests.changed(equalized, GraphTests.picture(form)) == 0);
                ((CheckBox)form.Controls.Find("chbEqualize", true)[0]).Checked = false;
                // Turning equalizing off makes the form take the typed bounds as its colour range.
                Assert.Equal(-5, form.minColorVal);
                Assert.Equal(15, form.maxColorVal);
                Assert.True(GraphTests.changed(equalized, GraphTests.picture(form)) > 50);
            }
        }

        [Fact]
        public void SavedPictureShowsTheGraph()
        {
            using (GUI_form form = GraphTests.openForm())
            {
                form.openActivity(GraphTests.data("activity_matrix.txt"));
                Bitmap shown = GraphTests.picture(form);
                string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
                form.graph.saveContentToPNG(file);
                // The Bitmap holds the file open until it is disposed, so the delete comes after
                // the using block.
                using (Bitmap saved = new Bitmap(file))
                    Assert.Equal(0, GraphTests.changed(shown, saved));
                File.Delete(file);
            }
        }
    }

    public class FormRulesTests
    {
        [Fact]
        public void JetColorEndsAndPastThem()
        {
            jetColor jt = new jetColor();
            Color low = jt.getColor(0), high = jt.getColor(1);
            // At 0 only blue is non-zero: 1.5 - |0 - 1| = 0.5, and (int)(0.5 * 255) is 127. Red at
            // 1 works out the same way.
            Assert.Equal(Color.FromArgb(0, 0, 127).ToArgb(), low.ToArgb());
            Assert.Equal(Color.FromArgb(127, 0, 0).ToArgb(), high.ToArgb());
            // At 0.5 green is 1.5 clipped to 1, giving 255, while red and blue are 0.5, giving
            // 127.
            Assert.Equal(Color.FromArgb(127, 255, 127).ToArgb(), jt.getColor(0.5f).ToArgb());
            // Values past either end, infinities and NaN fall back to the end colours.
            Assert.Equal(low, jt.getColor(-3));
            Assert.Equal(low, jt.getColor(float.NegativeInfinity));
            Assert.Equal(low, jt.getColor(float.NaN));
            Assert.Equal(high, jt.getColor(7));
            Assert.Equal(high, jt.getColor(float.PositiveInfinity));
        }

        [Theory]
        [InlineData("A'12", 2, "A'")]
        [InlineData("REF", -1, "REF")]
        public void ContactNameSplitsAtFirstDigit(string contact, int pos, string probe)
        {
            // The digit search starts at index 0, so "A'12" splits at 2. "REF" has no digit,
            // giving -1 and keeping the whole name as the probe.
            Assert.Equal(pos, GUI_form.getFirstNumberPos(contact));
            Assert.Equal(probe, GUI_form.getElectrodeFromContactName(contact));
        }
    }
}
