using System.Drawing;
using System.Windows.Forms;

namespace AccessSync
{
    /// <summary>
    /// Shortens a label text with an ellipsis so it fits a given width.
    /// </summary>
    public static class TextFormatter
    {
        private const string Ellipsis = "...";

        /// <param name="font">Font to measure with; null means the label's own font.</param>
        public static string FitToWidth(Label label, string text, int width, object font)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text ?? "";
            }
            Font measureFont = font as Font ?? label.Font;
            if (TextRenderer.MeasureText(text, measureFont).Width <= width)
            {
                return text;
            }
            for (int length = text.Length - 1; length > 0; length--)
            {
                string shortened = text.Substring(0, length) + Ellipsis;
                if (TextRenderer.MeasureText(shortened, measureFont).Width <= width)
                {
                    return shortened;
                }
            }
            return Ellipsis;
        }
    }
}
