// Stand-in for the handheld's on-screen keyboard panel (Microsoft.WindowsCE.Forms.InputPanel).
// This machine has no such panel, so it is never enabled and never raises EnabledChanged; the
// forms therefore always lay themselves out over the whole window.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel : Component
    {
        public event EventHandler EnabledChanged
        {
            add { }
            remove { }
        }

        public bool Enabled
        {
            get { return false; }
        }

        /// <summary>
        /// The desktop area that the panel leaves uncovered: with no panel, the whole working area.
        /// </summary>
        public Rectangle VisibleDesktop
        {
            get { return Screen.PrimaryScreen.WorkingArea; }
        }
    }
}
