/*
 * Tests run the program's entry point by reflection with stdout and stderr redirected to string
 * writers, then compare both streams with the expected help, error and usage text. Font tests
 * check the result through ConsoleHelper and through a font file whose path the constructor puts
 * in CONSOLE_FONT_FILE before each test.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

namespace SETFONT.Tests
{
    // Every test that swaps the console or sets its font stays in this class, so none of them run in parallel.
    public class ProgramTests
    {
        // The stand-in console's font file (stubs/kernel32.c), one for these tests alone.
        private static readonly string FontFile = Path.Combine(AppContext.BaseDirectory, "console-font");

        /// <summary>
        /// Calls libc setenv so the variable sits in the native process environment; overwrite 1
        /// replaces any earlier value.
        /// </summary>
        [DllImport("libc", EntryPoint = "setenv")]
        private static extern int SetEnvironmentVariable(string name, string value, int overwrite);

        public ProgramTests()
        {
            SetEnvironmentVariable("CONSOLE_FONT_FILE", FontFile, 1);
        }

        private const string Help = "Use this command to set the font of the console\n  Usage: \n    setfont Consolas 0 16\n";

        private static (string output, string error) Run(params string[] args)
        {
            var output = new StringWriter();
            var error = new StringWriter();
            Console.SetOut(output);
            Console.SetError(error);
            // The string array is wrapped in an object array so it reaches Main as its single
            // parameter.
            typeof(Program).Assembly.EntryPoint!.Invoke(null, new object[] { args });
            return (output.ToString(), error.ToString());
        }

        [Theory]
        [InlineData("/?")]
        [InlineData("/help")]
        public void HelpAlonePrintsTheHelpOnStdout(string help)
        {
            Assert.Equal((Help, ""), Run(help));
        }

        [Fact]
        public void NoArgumentsPrintsTheErrorAndTheHelp()
        {
            Assert.Equal((Help, "No arguments found. Command usage: \n"), Run());
        }

        [Theory]
        [InlineData("Consolas", "16")]
        [InlineData("Consolas", "x", "16")]
        [InlineData("Consolas", "0", "y")]
        [InlineData("Consolas", "-1", "16")]
        public void WrongArgumentsPrintTheErrorAndTheUsage(params string[] args)
        {
            // For "Consolas x 16" stderr must be "Error: Wrong arguments \"Consolas x 16\"\n", and
            // stdout the help after "Usage: \n".
            Assert.Equal(("Usage: \n" + Help, "Error: Wrong arguments \"" + string.Join(" ", args) + "\"\n"), Run(args));
        }

        [Fact]
        public void SetsTheConsoleFont()
        {
            Assert.Equal(("", ""), Run("Lucida Console", "10", "20"));
            // The font reads back as "width : height".
            Assert.Equal("10 : 20", ConsoleHelper.getConsoleFont());
        }

        [Fact]
        public void KeepsTheWeightAndCutsALongFaceName()
        {
            File.WriteAllText(FontFile, "8 16 0 700 Consolas\n");
            ConsoleHelper.SetConsoleFont(new string('a', 40), 0, 16);
            // Width and height become 0 and 16, weight 700 stays, and the 40-character face name
            // is cut to 31.
            Assert.Equal("0 16 0 700 " + new string('a', 31) + "\n", File.ReadAllText(FontFile));
        }
    }
}
