using System.Windows.Forms;

namespace AccessSync
{
    /// <summary>
    /// Stops layout while a panel's rows are rebuilt: Suspend stops it, ClearControls empties a
    /// container, Resume starts it again.
    /// </summary>
    public static class DrawingSuspender
    {
        public static void Suspend(Control control)
        {
            control.SuspendLayout();
        }

        // Removed controls are disposed, so rebuilding a page does not leak window handles.
        public static void ClearControls(Control container)
        {
            while (container.Controls.Count > 0)
            {
                Control child = container.Controls[0];
                container.Controls.RemoveAt(0);
                child.Dispose();
            }
        }

        public static void Resume(Control control)
        {
            control.ResumeLayout(true);
            control.Invalidate(true);
        }
    }
}
