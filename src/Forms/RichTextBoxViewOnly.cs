using System.Windows.Forms;

namespace GrassTrack.Forms
{
    /// <summary>
    /// A RichTextBox that only shows its text.
    /// </summary>
    class RichTextBoxViewOnly : RichTextBox
    {
        public RichTextBoxViewOnly()
        {
            ReadOnly = true;
            TabStop = false;
        }
    }
}
