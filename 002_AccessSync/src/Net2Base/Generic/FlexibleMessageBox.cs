using System.Windows.Forms;

namespace Net2Base.Generic
{
    /// <summary>
    /// Message box used by the manager's pages; a caption-less call shows the application name.
    /// </summary>
    public static class FlexibleMessageBox
    {
        public static DialogResult Show(string text)
        {
            return Show(text, Application.ProductName);
        }

        public static DialogResult Show(string text, string caption)
        {
            return Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }
}
