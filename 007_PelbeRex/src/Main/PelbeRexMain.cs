/*
 * Reads a tab-separated file of scores and decoy flags, estimates q-values with the decoys as the
 * null distribution, and writes one table row per result index to out.xls in the working
 * directory. Main covers the whole path: it parses each line into an Observation, collects the
 * non-decoy scores as cutoffs, calls QValue.calcQValuesFromNull and then writes the table. The
 * private helpers read and write a comma-separated score/decoy format and build a fixed test set,
 * but Main does not call them.
 */
using PelbeRex.Stats;
using EnvironmentVariables;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace PelbeRex.Main
{
    class PelbeRexMain
    {
        static void Main(string[] args)
        {

            // The first command-line argument names the input; without one, a fixed local path is
            // opened.
            StreamReader sr = new StreamReader(args.Length > 0 ? args[0] : @"C:\Users\analyst\Desktop\Fensatix\telvotro_svn\mPP\Statistics\bin\Release\test_qvalue.tsv");
            List<double> cutoffs = new List<double>();
            // This first read discards the header row, so the loop starts at the first data line.
            string line = sr.ReadLine();
            List<Observation> dataset = new List<Observation>();
            while ((line = sr.ReadLine()) != null)
            {
                // Column 0 holds the score and column 1 the decoy flag; bool.Parse accepts True or
                // False in any case and throws on any other text.
                string[] parts = line.Split((char)'\t');
                double cscore = EnvironmentVariables.Util.SafeParse(parts[0]);
                bool isDecoy = bool.Parse(parts[1]);
                // cutoffs keeps only non-decoy scores in file order, so it is shorter than dataset
                // whenever decoys are present.
                if (!isDecoy) cutoffs.Add(cscore);
                Observation o = new Observation(cscore, isDecoy ? Classification.Decoy : Classification.NoDecoy);
                dataset.Add(o);
            }

            sr.Close();

            FDRResult exp = QValue.calcQValuesFromNull(dataset);
            StreamWriter sw = new StreamWriter("out.xls");
            // I. output result
            sw.WriteLine("cutoff\tpvalue\tTP\tFP\tTN\tFN\tFDR\tqvalue\tsens\tsvalue\tFPR");
            // Row i pairs cutoffs[i] with the i-th entry of every result array, and qValues sets
            // the loop length.
            for (int i = 0; i < exp.qValues.Length; i++)
            {
                sw.WriteLine(cutoffs[i] + "\t"
                    + exp.pValues[i] + "\t"
                    + exp.tp[i] + "\t"
                    + exp.fp[i] + "\t"
                    + exp.tn[i] + "\t"
                    + exp.fn[i] + "\t"
                    + exp.fdr[i] + "\t"
                    + exp.qValues[i] + "\t"
                    + exp.sensitivity[i] + "\t"
                    + exp.sValues[i] + "\t"
                    + exp.fpr[i]
                    );
            }
            sw.Close();

        }

        /// <summary>
        /// Writes one line per observation as score, stored QValue and decoy flag, separated by
        /// commas and ended by a bare newline.
        /// </summary>
        private static void writeExperimentDataToFile(List<Observation> dataset, string filePath)
        {
            StringBuilder sb = new StringBuilder();
            foreach (Observation observation in dataset)
            {
                bool isDecoy = observation.classification == Classification.Decoy;

                sb.Append(observation.CScore)
                    .Append(",")
                    .Append(observation.QValue)
                    .Append(",")
                    .Append(isDecoy)
                    .Append("\n");
            }
            System.IO.File.WriteAllText(filePath, sb.ToString());
        }

        //Reads Cscore,DecoyBool csv file
        private static List<Observation> getExperimentDataFromFile(string filePath)
        {
            // A missing file is reported on standard error and yields an empty list instead of an
            // exception.
            if (!File.Exists(filePath))
            {
                Console.Error.WriteLine("File does not exist:" + filePath);
                return new List<Observation>();
            }

            List<Observation> observations = new List<Observation>();
            foreach (string line in File.ReadLines(filePath))
            {
                //check for empty string
                if (line.Any())
                {
                    string[] dataLine = line.Split(',');
                    double score = double.NaN;
                    // Lines whose first field fails to parse are reported and skipped, so the
                    // result can be shorter than the file.
                    if (!Util.TrySafeParse(dataLine[0], false, out score))
                    {
                        Console.Error.WriteLine("Could not parse line:" + line);
                    }
                    else
                    {
                        // Any second field containing True, ignoring case, marks a decoy, and a
                        // missing second field means non-decoy, so "4.2,TRUE" is Decoy and "4.2"
                        // is NoDecoy.
                        Classification trueFalse = dataLine.Length > 1 && dataLine[1].IndexOf("True", StringComparison.OrdinalIgnoreCase) >= 0 ? Classification.Decoy : Classification.NoDecoy;
                        observations.Add(new Observation(score, trueFalse));
                    }

                }
            }

            return observations;
        }

        private static List<Observation> getDummyExperimentData()
        {
            // Eight decoys score between 1 and 7; twelve non-decoys follow, eight between 25 and
            // 35 and four between 2.4 and 7.2 that overlap the decoy range.
            List<Observation> data = new List<Observation>()
            {
                new Observation( 1, Classification.Decoy ),
                new Observation( 3, Classification.Decoy ),
                new Observation( 6, Classification.Decoy ),
                new Observation( 1, Classification.Decoy ),
                new Observation( 5, Classification.Decoy ),
                new Observation( 7, Classification.Decoy ),
                new Observation( 2, Classification.Decoy ),
                new Observation( 3, Classification.Decoy ),
                new Observation( 30, Classification.NoDecoy ),
                new Observation( 35, Classification.NoDecoy ),
                new Observation( 28, Classification.NoDecoy ),
                new Observation( 25, Classification.NoDecoy ),
                new Observation( 32, Classification.NoDecoy ),
                new Observation( 30, Classification.NoDecoy ),
                new Observation( 31, Classification.NoDecoy ),
                new Observation( 27, Classification.NoDecoy ),
                new Observation( 2.4, Classification.NoDecoy ),
                new Observation( 7.2, Classification.NoDecoy ),
                new Observation( 3.3, Classification.NoDecoy ),
                new Observation( 4, Classification.NoDecoy )
            };
            return data;
        }
    }
}
