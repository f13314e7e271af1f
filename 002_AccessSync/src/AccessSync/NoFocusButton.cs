/*
 * Button that never takes input focus and never draws a focus rectangle, so clicking it leaves
 * focus on the control that already had it.
 */
namespace AccessSync
{
    using System.ComponentModel;
    using System.Windows.Forms;

    public class NoFocusButton : Button
    {
        private IContainer components;

        public NoFocusButton()
        {
            this.InitializeComponent();
            // Turning off Selectable keeps the button from gaining focus by click or Tab, and it
            // still raises Click.
            SetStyle(ControlStyles.Selectable, false);
        }

        protected override bool ShowFocusCues => false;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() => components = new Container();
    }
}
