/*
 * A Label whose width is set from outside and whose height is recomputed to fit its wrapped text
 * after each resize and each text change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AccessSync
{
    public class AutoHeightLabel : Label
    {
        public AutoHeightLabel()
            : base()
        {
            // With AutoSize off the width stays as laid out, and only AdjustHeight changes the
            // height.
            AutoSize = false;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            AdjustHeight();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            AdjustHeight();
        }

        protected virtual void AdjustHeight()
        {
            // A proposed height of 0 leaves the height open, so the text is measured as wrapped to
            // the current width.
            var size = GetPreferredSize(new Size(Width, 0));
            // Setting Height raises OnResize again, which computes the same height and so ends the
            // cycle.
            Height = size.Height;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [DefaultValue(false)]
        public override bool AutoSize
        {
            get { return base.AutoSize; }
            set { base.AutoSize = value; }
        }
    }
}
