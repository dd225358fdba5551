/*
 * Wraps user32 keyboard functions through P/Invoke so a WPF Key can be turned into the character
 * it types under the current keyboard state. Also shows a list of API errors in a single message
 * box.
 */
using RenlaNia.ResponseObjects;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace Obdalix.Utilities
{
    static class Tools
    {
        [DllImport("user32.dll")]
        public static extern int ToUnicode(uint wVirtKey, uint wScanCode, byte[] lpKeyState,
        [Out, MarshalAs(UnmanagedType.LPWStr, SizeConst = 64)]
    System.Text.StringBuilder pwszBuff, int cchBuff, uint wFlags);

        [DllImport("user32.dll")]
        public static extern bool GetKeyboardState(byte[] lpKeyState);

        [DllImport("user32.dll")]
        public static extern uint MapVirtualKey(uint uCode, MapType uMapType);

        /// <summary>
        /// Values for the uMapType argument of MapVirtualKey; GetCharFromKey uses only
        /// MAPVK_VK_TO_VSC.
        /// </summary>
        public enum MapType : uint
        {
            MAPVK_VK_TO_VSC = 0x0,
            MAPVK_VSC_TO_VK = 0x1,
            MAPVK_VK_TO_CHAR = 0x2,
            MAPVK_VSC_TO_VK_EX = 0x3,
        }

        /// <summary>
        /// Converts the WPF Key to a virtual-key code and scan code, and snapshots the whole
        /// keyboard state so held modifiers such as Shift count. ToUnicode then writes the text
        /// into a two-character buffer. A result of -1 or 0 leaves the default space. Any positive
        /// result returns only the first character, so a letter key pressed with Shift held gives
        /// the capital letter.
        /// </summary>
        public static char GetCharFromKey(Key key)
        {
            char ch = ' ';

            int virtualKey = KeyInterop.VirtualKeyFromKey(key);
            byte[] keyboardState = new byte[256];
            GetKeyboardState(keyboardState);

            uint scanCode = MapVirtualKey((uint)virtualKey, MapType.MAPVK_VK_TO_VSC);
            StringBuilder stringBuilder = new StringBuilder(2);

            int result = ToUnicode((uint)virtualKey, scanCode, keyboardState, stringBuilder, stringBuilder.Capacity, 0);
            switch (result)
            {
                case -1:

                case 0:
                    break;
                case 1:
                default:
                    ch = stringBuilder[0];
                    break;
            }
            return ch;
        }

        /// <summary>
        /// Builds one text that starts with "ERROR" and adds each message on its own line, so
        /// errors "A" and "B" give three lines: ERROR, A, B. An empty list still shows the header.
        /// </summary>
        public static void HandleError(List<ErrorResponse> someErrors)
        {
            string anErrorText = "ERROR\n";

            foreach (ErrorResponse error in someErrors)
            {
                anErrorText += error.Message + "\n";
            }
            MessageBox.Show(anErrorText);
        }
    }
}
