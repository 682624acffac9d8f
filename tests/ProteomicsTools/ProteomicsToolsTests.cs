/*
 * Tests cover the ProteomicsTools code for decoy proteins, header parsing and Gene Ontology files.
 * A ParsingRule built from a rule text with '#'-delimited tokens splits FASTA headers into keyword
 * fields, counts what it missed, and must survive text and byte round trips. GeneOntology tests
 * write a small OBO text to a fresh temporary folder. They then check terms, is_a and part_of
 * links, definition references, loading with only the header read, rewriting the username into the
 * file and replacing the file on update.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ProteomicsTools.TransferObjects.GOManager;
using ProteomicsTools.TransferObjects.Parsing;
using ProteomicsTools.TransferObjects.SearchEngine;
using Xunit;

namespace Tests.ProteomicsTools
{
    public class ProteomicsToolsTests
    {
        /// <summary>
        /// Between the '#' marks, the bracketed keywords alternate with literal split texts such as
        /// "|" and " OS=", which end each field.
        /// </summary>
        private const string RuleText = ">sp|#[acc]#|#[entry]# #[desc]# OS=#[os]";
        private const string Header = ">sp|P02768|ALBU_HUMAN Serum albumin OS=Homo sapiens";
        private static readonly HashSet<string> Keywords = new HashSet<string> { "acc", "entry", "desc", "os" };

        [Theory]
        [InlineData(null, "MABCDK", "MDCBAK")]
        // After the inner reversal "MELPKK", the special P moves before the residue that precedes it.
        [InlineData("P", "MKPLEK", "MEPLKK")]
        public void DecoyReversesTheInnerSequenceAndMovesSpecialResidues(string special, string protein, string decoy)
        {
            // With no special residues the ends stay in place and the inner part reverses, so
            // MABCDK keeps M and K and ABCD becomes DCBA, giving MDCBAK.
            DecoyGenerator generator = special == null ? new DecoyGenerator() : new DecoyGenerator(special.ToCharArray());
            Assert.Equal(decoy, generator.GenerateDecoyProtein(protein));
        }

        [Fact]
        public void RuleParsesAFastaHeaderIntoItsFields()
        {
            ParsingRule rule = ParsingRule.generate(RuleText, Keywords, '#');
            // missed counts the split texts not found plus the keywords left empty.
            Dictionary<string, string> fields = rule.Parse(Header, out int missed);

            Assert.Equal(0, missed);
            Assert.Equal("P02768", fields["acc"]);
            Assert.Equal("ALBU_HUMAN", fields["entry"]);
            Assert.Equal("Serum albumin", fields["desc"]);
            Assert.Equal("Homo sapiens", fields["os"]);
        }

        [Fact]
        public void MissingSplitTextCountsAsMissedAndLeavesLaterFieldsEmpty()
        {
            ParsingRule rule = ParsingRule.generate(RuleText, Keywords, '#');
            Dictionary<string, string> fields = rule.Parse(">sp|P02768|ALBU_HUMAN", out int missed);

            // Two split texts not found and two keywords left empty.
            Assert.Equal(4, missed);
            // The fields before the first missing split text keep their values, and every field
            // after it is the empty string.
            Assert.Equal("P02768", fields["acc"]);
            Assert.Equal("ALBU_HUMAN", fields["entry"]);
            Assert.Equal("", fields["desc"]);
            Assert.Equal("", fields["os"]);

            // A missing prefix counts as missed, and the first field starts at the beginning.
            fields = rule.Parse("P02768|ALBU_HUMAN Serum albumin OS=Homo sapiens", out missed);
            Assert.Equal(1, missed);
            Assert.Equal("P02768", fields["acc"]);
        }

        [Fact]
        public void KeywordsWithoutSplitShareTheTextAndSeparatorKeywordsSplitIntoLists()
        {
            // "acc" and "gene" have no split text between them, so both get the same "P1".
            // "[tags][;]" is listed as a keyword whose ';' splits its text into a list.
            ParsingRule rule = ParsingRule.generate("[acc]#[gene]#|#[tags][;]", new HashSet<string> { "acc", "gene", "[tags][;]" }, '#', "", true);
            Dictionary<string, List<string>> fields = rule.ParseWithSeparators("P1|a;b;c");

            Assert.Equal(new[] { "P1" }, fields["acc"]);
            Assert.Equal(new[] { "P1" }, fields["gene"]);
            Assert.Equal(new[] { "a", "b", "c" }, fields["tags"]);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void RuleSurvivesTextAndByteRoundTrip(bool viaBytes)
        {
            ParsingRule rule = ParsingRule.generate(RuleText, Keywords, '#', "uniprot");
            // The same checks run for the parsable string and for the bytes, so both
            // serialisations keep the name, the rule and the parsing.
            ParsingRule back = viaBytes ? ParsingRule.ParseBytes(rule.ToByte()) : ParsingRule.ParseString(rule.getParsableString());

            Assert.Equal("uniprot", back.RuleName);
            // The rule string rebuilt from the round trip ends with one more '#' than the text it
            // was generated from.
            Assert.Equal(RuleText + "#", back.getRuleString('#'));
            Assert.Equal("Serum albumin", back.Parse(Header)["desc"]);
        }

        /// <summary>
        /// The Typedef stanza is not a term, and the third term links to the root by both is_a and
        /// part_of.
        /// </summary>
        private const string Obo = @"format-version: 1.2
date: 01:02:2020 10:00

[Term]
id: GO:0008150
name: biological_process
namespace: biological_process
def: ""Any process."" [GOC:go_curators]

[Term]
id: GO:0009987
name: cellular process
namespace: biological_process
def: ""A process at the level of the cell."" [GOC:go_curators, PMID:123]
is_a: GO:0008150 ! biological_process

[Term]
id: GO:0044237
name: cellular metabolic process
namespace: biological_process
is_a: GO:0009987 ! cellular process
relationship: part_of GO:0008150 ! biological_process

[Typedef]
id: part_of
name: part of
";

        private static string WriteObo(string text)
        {
            // A unique folder lets every test use the same file name. The username tests rely on
            // that name, "mini".
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, "mini.obo");
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void OntologyReadsTermsRelationsAndRoots()
        {
            GeneOntology go = new GeneOntology(WriteObo(Obo), false);

            // Three terms are counted, so the Typedef stanza is left out.
            Assert.Equal(3, go.getAllTerms().Count);
            GOTerm cellular = go.getTermById("GO:0009987");
            Assert.Equal("cellular process", cellular.Name);
            Assert.Equal(GONamespace.biological_process, cellular.NameSpace);
            Assert.Equal("A process at the level of the cell.", cellular.Def.Description);
            Assert.Same(go.BioProcRoot, cellular.getParents_IsA().Single().getTerm());
            Assert.Equal("GO:0044237", cellular.getChildren_IsA().Single().getTerm().Id);
            Assert.Same(go.BioProcRoot, go.getTermById("GO:0044237").getParents_PartOf().Single().getTerm());
            // Only is_a links are counted: the root reaches cellular process at distance 1 and
            // cellular metabolic process at distance 2.
            Assert.Equal(1, go.BioProcRoot.countNeighboursUpToDistanceK_IsA(1));
            Assert.Equal(2, go.BioProcRoot.countNeighboursUpToDistanceK_IsA(2));
            Assert.False(go.tryGetTermById("part_of", out GOTerm none));
        }

        [Theory]
        [InlineData("GO:0008150", "GOC", "go_curators")]
        [InlineData("GO:0009987", "PMID", "123")]
        public void DefinitionKeepsEveryReference(string id, string db, string reference)
        {
            GeneOntology go = new GeneOntology(WriteObo(Obo), false);
            Assert.Equal(new[] { reference }, go.getTermById(id).Def.References[db]);
        }

        [Fact]
        public void HeaderOnlyLoadReadsTermsOnUseAndUsernameIsRewrittenInTheFile()
        {
            string path = WriteObo(Obo);
            // With true, only the header is read up front, yet getTermById still returns the full
            // term.
            GeneOntology go = new GeneOntology(path, true);

            // Without the custom line the username is the file name.
            Assert.Equal("mini", go.getGoUsername());
            Assert.Equal("cellular process", go.getTermById("GO:0009987").Name);

            Assert.True(go.setGoUsername("bob"));
            Assert.Equal("bob", new GeneOntology(path, true).getGoUsername());
            // After the username is written to the file, a full load still finds all three terms.
            Assert.Equal(3, new GeneOntology(path, false).getAllTerms().Count);
        }

        [Theory]
        [InlineData("02:02:2020 10:00", true)]
        [InlineData("01:01:2020 10:00", false)]
        public void UpdateReplacesTheFileOnlyWithANewerDownload(string date, bool replaced)
        {
            string path = WriteObo(Obo);
            GeneOntology go = new GeneOntology(path, false);
            go.setGoUsername("bob");
            string download = "format-version: 1.2\ndate: " + date + "\n\n[Term]\nid: GO:0000001\nname: new term\n";

            // In the test cases, 02:02:2020 counts as newer than the stored 01:02:2020 and
            // 01:01:2020 does not, so only the first replaces the file.
            Assert.Equal(replaced, go.TryUpdate(new MemoryStream(Encoding.UTF8.GetBytes(download))));

            GeneOntology reread = new GeneOntology(path, false);
            Assert.Equal(replaced, reread.tryGetTermById("GO:0000001", out GOTerm term));
            // The username set earlier is read back whether or not the file was replaced.
            Assert.Equal("bob", reread.getGoUsername());
            Assert.False(File.Exists(path + "tmp"));
        }
    }
}
