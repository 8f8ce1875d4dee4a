// Stand-in for the program's image resources: the art is missing, so every image here is a BLANK
// PLACEHOLDER (a 32x32 bitmap filled with one plain colour), not the real picture.
using System.Drawing;

namespace ZENDETRA.Properties
{
    /// <summary>
    /// The images the code names. Blank placeholders for missing art; each is made once and shared.
    /// </summary>
    internal static class Resources
    {
        private static readonly object Sync = new object();
        private static Bitmap _normal;
        private static Bitmap _error;

        /// <summary>State image for a motor without fault (placeholder: plain green).</summary>
        internal static Bitmap normal
        {
            get { lock (Sync) { return _normal ?? (_normal = Blank(Color.LimeGreen)); } }
        }

        /// <summary>State image for a motor fault (placeholder: plain red).</summary>
        internal static Bitmap error
        {
            get { lock (Sync) { return _error ?? (_error = Blank(Color.Red)); } }
        }

        private static Bitmap Blank(Color colour)
        {
            Bitmap bitmap = new Bitmap(32, 32);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(colour);
            }
            return bitmap;
        }
    }
}
