using System;
using System.Windows.Forms;

namespace AccessSync
{
    /// <summary>
    /// Shows the wait cursor while a page is being built or shown; Dispose puts the old cursor back.
    /// </summary>
    public sealed class ActivationScope : IDisposable
    {
        private readonly Cursor m_previous;

        public ActivationScope()
        {
            m_previous = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = m_previous;
        }
    }
}
