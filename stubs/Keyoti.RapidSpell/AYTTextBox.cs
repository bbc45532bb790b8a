/*
 * Stand-in for Keyoti RapidSpell's AYTTextBox, the as-you-type spell-check text box that
 * MemoTextBox derives from. It is a plain multi-line TextBox; no spell checking is rebuilt.
 */
using System.Windows.Forms;

namespace Keyoti.RapidSpell
{
    public class AYTTextBox : TextBox
    {
        public AYTTextBox()
        {
            Multiline = true;
        }
    }
}
