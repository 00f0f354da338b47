/*
 * Exercises the program end to end by laying out files in a temp directory and scripting the
 * program's console answers through Run. Each test then checks the rewritten destination files and
 * the printed text. Dispose removes the directory afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace MassTextDuplicaor.Tests
{
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own empty directory.
        /// </summary>
        private readonly string dir = Directory.CreateTempSubdirectory().FullName;

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private string Write(string name, string text)
        {
            var path = Path.Combine(dir, name);
            // Makes parent folders so names like "src/Alpha.cs" can be written.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        // Types the answers into the program as it starts and returns what it printed.
        private static string Run(params string[] answers)
        {
            var output = new StringWriter();
            // Each answer becomes one input line, and the final newline ends the last answer.
            Console.SetIn(new StringReader(string.Join("\n", answers) + "\n"));
            Console.SetOut(output);
            Assembly.Load("MassTextDuplicaor").EntryPoint.Invoke(null, new object[] { new string[0] });
            return output.ToString();
        }

        [Fact]
        public void FillsEveryMarkerWithACopyPerFile()
        {
            Write("src/Alpha.cs", "");
            Write("src/Beta.Gen.cs", "");
            Write("src/Gamma", "");
            var template = Write("template.txt", "class #{classname} { }");
            var dest = Write("dest.txt", "head\n#{body}\nmid #{body} tail");

            // Answers go in prompt order: source folder, destination, template, marker name, then
            // whether to run again.
            Run(Path.Combine(dir, "src"), dest, template, "body", "N");

            // "Beta.Gen.cs" must yield "Beta", so only the name before the first dot is expected.
            var copies = new[] { "class Alpha { }\n", "class Beta { }\n", "class Gamma { }\n" };
            var text = File.ReadAllText(dest);
            // Skips the five characters of "head\n" and then sorts the copies, since their order
            // is not checked.
            var joined = text.Substring(5, copies.Sum(c => c.Length));
            Assert.Equal(copies, joined.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l + "\n").OrderBy(l => l));
            // Both markers receive the same block.
            Assert.Equal("head\n" + joined + "\nmid " + joined + " tail", text);
        }

        [Fact]
        public void MissingMarkerLeavesFileAndYRunsAnotherCycle()
        {
            var source = Path.GetDirectoryName(Write("src/One.txt", ""));
            var template = Write("template.txt", "#{classname}");
            var plain = Write("plain.txt", "no marker");
            var dest = Write("dest.txt", "[#{body}]");

            // The "Y" answer starts a second cycle that reuses the same source and template
            // against dest.
            var output = Run(source, plain, template, "body", "Y", source, dest, template, "body", "N");

            Assert.Contains("#{body} was not found. Ending cycle...", output);
            Assert.Equal("no marker", File.ReadAllText(plain));
            Assert.Equal("[One\n]", File.ReadAllText(dest));
        }
    }
}
