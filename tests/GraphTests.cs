using System.Drawing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ViziProbe.Tests
{
    public class GraphTests
    {
        /// <summary>
        /// what the graph shows, drawn through its own paint handler
        /// </summary>
        static Bitmap picture(GUI_form form)
        {
            Bitmap bmp = new Bitmap(form.graph.Width, form.graph.Height);
            form.graph.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
            return bmp;
        }

        [Fact]
        public void StartShowsFourEmptyPanels()
        {
            using (GUI_form form = new GUI_form())
            {
                form.Show();
                Bitmap bmp = picture(form);
                int rectW = form.graph.Height / 2 - 20;
                // Panel A's frame at its top left corner, white inside, and the gap between A and B
                // grey.
                Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(10, 10).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(10 + rectW / 4, 10 + rectW / 4).ToArgb());
                Assert.NotEqual(Color.White.ToArgb(), bmp.GetPixel(10 + rectW + 5, 20).ToArgb());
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
            Assert.Equal(Color.FromArgb(0, 0, 127).ToArgb(), low.ToArgb());
            Assert.Equal(Color.FromArgb(127, 0, 0).ToArgb(), high.ToArgb());
            Assert.Equal(Color.FromArgb(127, 255, 127).ToArgb(), jt.getColor(0.5f).ToArgb());
            Assert.Equal(low, jt.getColor(-3));
            Assert.Equal(low, jt.getColor(float.NegativeInfinity));
            Assert.Equal(low, jt.getColor(float.NaN));
            Assert.Equal(high, jt.getColor(7));
            Assert.Equal(high, jt.getColor(float.PositiveInfinity));
        }

        [Theory]
        [InlineData("A'12", 2, "A'")]
        [InlineData("B3", 1, "B")]
        [InlineData("REF", -1, "REF")]
        [InlineData("7", 0, "")]
        public void ContactNameSplitsAtFirstDigit(string contact, int pos, string probe)
        {
            Assert.Equal(pos, GUI_form.getFirstNumberPos(contact));
            Assert.Equal(probe, GUI_form.getElectrodeFromContactName(contact));
        }
    }
}
