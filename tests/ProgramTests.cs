using System;
using System.IO;
using Xunit;

namespace SETFONT.Tests
{
    // Every test that swaps the console stays in this class, so none of them run in parallel.
    public class ProgramTests
    {
        private const string Help = "Use this command to set the font of the console\n  Usage: \n    setfont Consolas 0 16\n";

        private static (string output, string error) Run(params string[] args)
        {
            var output = new StringWriter();
            var error = new StringWriter();
            Console.SetOut(output);
            Console.SetError(error);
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
            Assert.Equal(("Usage: \n" + Help, "Error: Wrong arguments \"" + string.Join(" ", args) + "\"\n"), Run(args));
        }
    }
}
