/*
 * Changes and reads the console's font through Win32 console calls in kernel32. Both public
 * methods fetch the standard output handle, size a CONSOLE_FONT_INFO_EX record and pass it by
 * reference to the native calls. SetConsoleFont reads the current font first only to keep its
 * weight, then writes a new face name and cell size. The structs use sequential layout so their
 * fields line up with the native record.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace SETFONT
{
    public static class ConsoleHelper
    {
        private const int STD_OUTPUT_HANDLE = -11;
        static private IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);
        private const int FF_DONTCARE = 0;
        /// <summary>
        /// Length of the face name buffer in chars. The copy below fills at most 31 of them, so the
        /// last slot stays zero and ends the name.
        /// </summary>
        private const int LF_FACESIZE = 32;

        [StructLayout(LayoutKind.Sequential)]
        internal struct COORD
        {
            internal short X;
            internal short Y;

            internal COORD(short x, short y)
            {
                X = x;
                Y = y;
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal unsafe struct CONSOLE_FONT_INFO_EX
        {
            internal uint cbSize;
            internal uint nFont;
            internal COORD dwFontSize;
            internal int FontFamily;
            internal int FontWeight;

            internal fixed char FaceName[LF_FACESIZE];
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr GetStdHandle(int nStdHandle);

        [DllImport("kernel32.dll", EntryPoint = "GetCurrentConsoleFontEx", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern bool GetCurrentConsoleFontEx(IntPtr consoleOutput, bool maximumWindow, ref CONSOLE_FONT_INFO_EX lpConsoleCurrentFontEx);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool SetCurrentConsoleFontEx(IntPtr consoleOutput, bool maximumWindow, ref CONSOLE_FONT_INFO_EX consoleCurrentFontEx);

        public static unsafe bool SetConsoleFont(string fontName, int fontSizeX, int fontSizeY)
        {
            IntPtr consoleHandle = ConsoleHelper.GetStdHandle(STD_OUTPUT_HANDLE);

            if (consoleHandle != INVALID_HANDLE_VALUE)
            {
                CONSOLE_FONT_INFO_EX currentFontInfo = new CONSOLE_FONT_INFO_EX();
                // cbSize must hold the struct's own size before the native call, which uses it to
                // recognise the record.
                currentFontInfo.cbSize = (uint)Marshal.SizeOf(currentFontInfo);
                GetCurrentConsoleFontEx(consoleHandle, false, ref currentFontInfo);

                // Set font
                CONSOLE_FONT_INFO_EX newFontInfo = new CONSOLE_FONT_INFO_EX();
                newFontInfo.cbSize = (uint)Marshal.SizeOf(newFontInfo);
                newFontInfo.FontFamily = FF_DONTCARE;
                IntPtr ptr = new IntPtr(newFontInfo.FaceName);
                // Copies at most 31 chars into the zeroed buffer. A 40-char name keeps its first
                // 31 chars, and slot 31 stays zero so the name is terminated.
                Marshal.Copy(fontName.ToCharArray(), 0, ptr, Math.Min(fontName.Length, LF_FACESIZE - 1));

                // Set font size (height and weight)
                newFontInfo.dwFontSize = new COORD((short)fontSizeX, (short)fontSizeY);
                newFontInfo.FontWeight = currentFontInfo.FontWeight;

                // Returns the native call's success flag. The method also returns false when no
                // valid output handle was obtained.
                return SetCurrentConsoleFontEx(consoleHandle, false, ref newFontInfo);
            }
            return false;
        }

        public static string getConsoleFont()
        {
            IntPtr consoleHandle = ConsoleHelper.GetStdHandle(STD_OUTPUT_HANDLE);

            if (consoleHandle != INVALID_HANDLE_VALUE)
            {
                CONSOLE_FONT_INFO_EX currentFontInfo = new CONSOLE_FONT_INFO_EX();
                currentFontInfo.cbSize = (uint)Marshal.SizeOf(currentFontInfo);
                GetCurrentConsoleFontEx(consoleHandle, false, ref currentFontInfo);
                // Formats width then height, for example "8 : 16". An invalid handle yields an
                // empty string instead.
                return "" + currentFontInfo.dwFontSize.X + " : " + currentFontInfo.dwFontSize.Y;
            }
            return "";
        }
    }
}
