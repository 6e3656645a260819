// Stand-in for XNA 4 (Microsoft.Xna.Framework): the game's window, a WinForms Form. Its key messages
// (its own and, through the key preview, its child controls') become XNA keys for Keyboard.SetKey;
// Shift, Control and Alt are told left from right by the key message's scan code.
using System.Windows.Forms;
using XnaKeys = Microsoft.Xna.Framework.Input.Keys;

namespace Microsoft.Xna.Framework
{
    internal sealed class GameForm : Form
    {
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYUP = 0x0101;
        private const int WM_SYSKEYDOWN = 0x0104;
        private const int WM_SYSKEYUP = 0x0105;

        private const int VK_SHIFT = 0x10;
        private const int VK_CONTROL = 0x11;
        private const int VK_MENU = 0x12;

        // Scan codes in lParam bits 16-23: Windows set 1 codes (right Control/Alt: same code, extended bit 24),
        // or X keycodes under Mono (which sets bit 24 on other keys, so it only counts with the Windows codes).
        private const int ScanRightShiftWindows = 0x36;
        private const int ScanControlWindows = 0x1D;
        private const int ScanAltWindows = 0x38;
        private const int ScanRightShiftX = 62;
        private const int ScanRightControlX = 105;
        private const int ScanRightAltX = 108;

        internal GameForm()
        {
            KeyPreview = true;
            StartPosition = FormStartPosition.CenterScreen;
            BackColor = System.Drawing.Color.Black;
        }

        /// <summary>Every key is the game's: arrows and Tab must not move the focus.</summary>
        protected override bool IsInputKey(Keys keyData)
        {
            return true;
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            return false;
        }

        /// <summary>Key messages sent to the form itself.</summary>
        protected override bool ProcessKeyMessage(ref Message m)
        {
            ReportKey(ref m);
            return base.ProcessKeyMessage(ref m);
        }

        /// <summary>Key messages sent to a child control of the form.</summary>
        protected override bool ProcessKeyPreview(ref Message m)
        {
            ReportKey(ref m);
            return base.ProcessKeyPreview(ref m);
        }

        private static void ReportKey(ref Message m)
        {
            bool isDown = m.Msg == WM_KEYDOWN || m.Msg == WM_SYSKEYDOWN;
            bool isUp = m.Msg == WM_KEYUP || m.Msg == WM_SYSKEYUP;
            if (!isDown && !isUp)
            {
                return;
            }
            long lParam = m.LParam.ToInt64();
            XnaKeys key = ToXnaKey((int)(m.WParam.ToInt64() & 0xFF), (int)((lParam >> 16) & 0xFF), ((lParam >> 24) & 1) != 0);
            if (key != XnaKeys.None)
            {
                Input.Keyboard.SetKey(key, isDown);
            }
        }

        /// <summary>XNA's key values are the virtual-key codes; the generic modifiers become their left or right key.</summary>
        internal static XnaKeys ToXnaKey(int virtualKey, int scanCode, bool isExtended)
        {
            switch (virtualKey)
            {
                case VK_SHIFT:
                    return scanCode == ScanRightShiftWindows || scanCode == ScanRightShiftX ? XnaKeys.RightShift : XnaKeys.LeftShift;
                case VK_CONTROL:
                    return scanCode == ScanRightControlX || (scanCode == ScanControlWindows && isExtended) ? XnaKeys.RightControl : XnaKeys.LeftControl;
                case VK_MENU:
                    return scanCode == ScanRightAltX || (scanCode == ScanAltWindows && isExtended) ? XnaKeys.RightAlt : XnaKeys.LeftAlt;
            }
            if (System.Enum.IsDefined(typeof(XnaKeys), virtualKey))
            {
                return (XnaKeys)virtualKey;
            }
            return XnaKeys.None;
        }
    }
}
