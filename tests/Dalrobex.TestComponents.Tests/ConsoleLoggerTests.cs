/*
 * Checks that both console loggers, built with log id run-7, write one line per level in a fixed
 * format and keep nothing to retrieve.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Dalrobex.Components.DatabaseLogger;
using Dalrobex.TestComponents.Components.Logger;
using Xunit;

// Tests capture the console, which every logger writes to, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dalrobex.TestComponents.Tests
{
    public class ConsoleLoggerTests
    {
        [Theory]
        [InlineData(typeof(ConsoleLogger))]
        [InlineData(typeof(WasmConsoleLogger))]
        public async Task WritesOneLinePerLevelAndStoresNothing(Type loggerType)
        {
            // Activator calls the constructor taking one string, so each logger type must have
            // one.
            var logger = (ILogger) Activator.CreateInstance(loggerType, "run-7");
            var output = new StringWriter();
            var original = Console.Out;
            // Console.Out is restored in finally, so a failing log call cannot leave later tests
            // writing into this StringWriter.
            Console.SetOut(output);
            try
            {
                logger.Detail("d");
                logger.Info("i");
                logger.Success("s");
                logger.Warning("w");
                logger.Error("e");
            }
            finally
            {
                Console.SetOut(original);
            }

            // RemoveEmptyEntries drops the empty piece after the last newline.
            var lines = output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
            // A line like "Info-12:34:56-run-7> i" reduces to "Info-i"; warnings and errors are
            // expected with upper-case labels.
            Assert.Equal(new[] {"Detail-d", "Info-i", "Success-s", "WARNING-w", "ERROR-e"},
                Array.ConvertAll(lines, l => Regex.Replace(l, @"^(\w+)-\d\d:\d\d:\d\d-run-7> (\w)$", "$1-$2")));
            Assert.Empty(await logger.RetrieveLogsAsync());
        }
    }
}
