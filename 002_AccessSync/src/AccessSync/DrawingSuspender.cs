using System.Windows.Forms;

namespace AccessSync
{
    /// <summary>
    /// Stops layout while a panel's rows are rebuilt: B suspends, A empties a container, b resumes.
    /// </summary>
    public static class DrawingSuspender
    {
        public static void B(Control control)
        {
            control.SuspendLayout();
        }

        // Removed controls are disposed, so rebuilding a page does not leak window handles.
        public static void A(Control container)
        {
            while (container.Controls.Count > 0)
            {
                Control child = container.Controls[0];
                container.Controls.RemoveAt(0);
                child.Dispose();
            }
        }

        public static void b(Control control)
        {
            control.ResumeLayout(true);
            control.Invalidate(true);
        }
    }
}
