/*
 * Stand-in for Keyoti RapidSpell's AYTTextBox, the as-you-type spell-check text box that
 * MemoTextBox derives from. It is a plain multi-line TextBox with the one member MemoTextBox calls
 * beyond TextBox; no spell checking is rebuilt.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Keyoti.RapidSpell
{
    public class AYTTextBox : TextBox
    {
        public AYTTextBox()
        {
            Multiline = true;
        }

        /// <summary>
        /// Position of the character at index, as the text box itself gives it.
        /// </summary>
        public Point GetPosFromCharIndex(int index)
        {
            return GetPositionFromCharIndex(index);
        }
    }
}
