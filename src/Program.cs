/*
 * Command-line entry point that takes a font name, width and height, validates them, and asks
 * ConsoleHelper to apply the font. It prints usage text on help requests or bad input.
 */
using System;
using System.Linq;

namespace SETFONT
{
    public class Program
    {
        static void Main(string[] args)
        {
            // Help is shown only with one or three arguments, so "/? 1 2" shows help while "/? 1"
            // reports wrong arguments.
            if ((args.Length == 1 || args.Length == 3) && (args[0] == "/help" || args[0] == "/?"))
            {
                renderHelp();
                return;
            }

            if (args.Length == 3)
            {
                findCommand(args);
            }
            else
            {
                if (args.Length > 0)
                    renderWrongArgs(string.Join(" ", args));
                else
                    renderNoArgs();
            }
        }

        private static void findCommand(string[] args)
        {
            int fontWidth = 0;
            int fontHeight = 0;

            // Width and height must both parse as integers and be non-negative. Zero is accepted,
            // as in the usage example, and any failure echoes the whole argument line back.
            if (!Int32.TryParse(args[1], out fontWidth))
            {
                renderWrongArgs(String.Join(" ", args));
                return;
            }

            if (!Int32.TryParse(args[2], out fontHeight))
            {
                renderWrongArgs(String.Join(" ", args));
                return;
            }

            if (fontWidth < 0 || fontHeight < 0)
            {
                renderWrongArgs(String.Join(" ", args));
                return;
            }

            // A false result from the native call is reported on standard error along with the
            // original arguments.
            if (!ConsoleHelper.SetConsoleFont(args[0], fontWidth, fontHeight))
                Console.Error.WriteLine("Error: Could not set the font \"" + String.Join(" ", args) + "\"");
        }

        private static void renderNoArgs()
        {
            Console.Error.WriteLine("No arguments found. Command usage: ");
            renderHelp();
        }

        private static void renderWrongArgs(string args)
        {
            Console.Error.WriteLine("Error: Wrong arguments \"" + args + "\"");
            Console.WriteLine("Usage: ");
            renderHelp();
        }

        private static void renderHelp()
        {
            Console.WriteLine("Use this command to set the font of the console");
            Console.WriteLine("  Usage: " );
            Console.WriteLine("    setfont Consolas 0 16");
        }
    }
}
