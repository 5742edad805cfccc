/*
 * Runs the program's entry point in-process with captured console output and checks exit codes and
 * messages: usage when no arguments are given, success for one label, and failure when any label
 * given cannot be read.
 */
using System;
using System.IO;
using Xunit;

namespace LabelV6Converter.Tests
{
    [Collection("Converter state")]
    public class ProgramTests
    {
        static int Run(out string output, params string[] args)
        {
            TextWriter console = Console.Out;
            var captured = new StringWriter();
            Console.SetOut(captured);
            try
            {
                // Main is reached through reflection, and its boxed return value is unboxed as the
                // exit code.
                return (int)typeof(LabelV6Converter).Assembly.EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                // Restoring in finally keeps a throwing entry point from leaving later tests
                // writing into this writer.
                Console.SetOut(console);
                output = captured.ToString();
            }
        }

        [Fact]
        public void PrintsUsageWithoutALabelAndConvertsEachLabelGiven()
        {
            string output;
            Assert.Equal(1, Run(out output));
            Assert.StartsWith("Usage:", output);

            string label = TestLabels.Make("program");
            Assert.Equal(0, Run(out output, label));
            Assert.Contains("Saved to: " + Path.ChangeExtension(label, ".labx"), output);

            Assert.Equal(1, Run(out output, label, Path.Combine(TestLabels.Folder, "absent.lab")));
            // program.labx already exists from the previous run, so this output goes to a numbered
            // name.
            Assert.Contains("Saved to: " + Path.Combine(TestLabels.Folder, "program (1).labx"), output);
            Assert.Contains("Connection issue in reading .lab file", output);
        }
    }
}
