/*
 * Runs the program's entry point end to end on a generated score file and checks the table it
 * writes. The program writes out.xls to the current directory, so the test points the process
 * there at a fresh temporary folder and restores the old directory afterwards.
 */
using System;
using System.IO;
using System.Linq;
using PelbeRex.Stats;
using Xunit;

namespace Tests.PelbeRex
{
    /// <summary>
    /// xUnit does not run tests of one collection in parallel, so tests sharing this collection
    /// cannot change the directory at the same time.
    /// </summary>
    [Collection("CurrentDirectory")]
    public class PelbeRexMainTests
    {
        [Fact]
        public void ConsoleProgramWritesQValuesThatFallAsTheScoreRises()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            string input = Path.Combine(dir, "scores.tsv");
            Random random = new Random(1);
            // 30 decoys (True) score in 1..4 and 30 targets (False) in 1..9; "R" keeps each double
            // exact in text.
            var lines = Enumerable.Range(0, 30).Select(i => (1 + random.NextDouble() * 3).ToString("R") + "\tTrue")
                .Concat(Enumerable.Range(0, 30).Select(i => (1 + random.NextDouble() * 8).ToString("R") + "\tFalse"));
            File.WriteAllLines(input, new[] { "score\tdecoy" }.Concat(lines));
            string cwd = Environment.CurrentDirectory;
            try
            {
                Environment.CurrentDirectory = dir;
                // The string array is wrapped in an object array so it is passed as the single
                // args parameter.
                typeof(QValue).Assembly.EntryPoint.Invoke(null, new object[] { new[] { input } });
            }
            finally
            {
                // Restored in finally, so a failing program still leaves the directory unchanged.
                Environment.CurrentDirectory = cwd;
            }

            string[][] rows = File.ReadAllLines(Path.Combine(dir, "out.xls")).Skip(1).Select(l => l.Split('\t')).ToArray();
            // Only the 30 target rows are expected in the output.
            Assert.Equal(30, rows.Length);
            Assert.All(rows, r => Assert.Equal(11, r.Length));
            // Column 0 holds the score and column 7 the q-value.
            var byScore = rows.Select(r => new { score = double.Parse(r[0]), q = double.Parse(r[7]) }).OrderBy(r => r.score).ToArray();
            Assert.All(byScore, r => Assert.InRange(r.q, 0, 1));
            // Q-values must never rise as the score rises.
            for (int i = 1; i < byScore.Length; i++)
                Assert.True(byScore[i].q <= byScore[i - 1].q);
            Assert.True(byScore.Last().q < byScore.First().q);
        }
    }
}
