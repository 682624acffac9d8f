using System;
using System.Linq;

namespace ProteomicsTools.TransferObjects.SearchEngine
{
    public class DecoyGenerator
    {
        private char[] specialAA;

        public DecoyGenerator(char[] specialAA)
        {
            this.specialAA = specialAA;
        }
        public DecoyGenerator()
        {
            specialAA = null;
        }
        /// <summary>
        /// With no special residues, the decoy is a plain inner reversal. Otherwise special
        /// residues are then shifted one place toward the start.
        /// </summary>
        public string GenerateDecoyProtein(string originalSequence)
        {
            if (specialAA == null || specialAA.Length == 0)
            {
                return GenerateSimpleDecoy(originalSequence);
            }
            else
            {
                return GenerateDecoyWithSpecialAA(originalSequence);
            }
        }
        private string GenerateSimpleDecoy(string originalSequence)
        {
            return inverseSequence(originalSequence);
        }

        /// <summary>
        /// exchange special AA simply between neighboring amino acids
        /// </summary>
        /// <param name="originalSequence"></param>
        /// <returns></returns>
        private string GenerateDecoyWithSpecialAA(string originalSequence)
        {
            //Inverse sequence but keep first and last amino acid
            string invertedSequence = inverseSequence(originalSequence);

            //exchange special AA
            return exchangeSpecialAA(invertedSequence);
        }

        /// <summary>
        /// The first and last residues stay in place, e.g. "MABCK" gives "MCBAK". Needs at least
        /// two characters, or Substring throws.
        /// </summary>
        private string inverseSequence(string sequence)
        {
            //shortten protein and inverse AA sequence
            char[] chars = sequence.Substring(1,sequence.Length-2).ToCharArray();
            Array.Reverse(chars);

            //connect first AA, inverted sequence and last AA together and transform in string
            string ret = sequence[0].ToString() + new string(chars)+ sequence[sequence.Length-1].ToString();
            return ret;
        }

        /// <summary>
        /// Each special residue swaps with the non-special residue before it, e.g. "MCPAK" with P
        /// special gives "MPCAK". Length is kept. Index 0 is never moved, even if special.
        /// </summary>
        private string exchangeSpecialAA(string sequence)
        {
            string retVal = "";
            char currentAA = sequence[0];
            for (int i = 1; i < sequence.Length; i++) {
                if (specialAA.Contains(sequence[i])) {
                    retVal = retVal + sequence[i].ToString(); //insert special AA
                }
                else {
                    retVal = retVal + currentAA.ToString(); //store previous current AA
                    currentAA = sequence[i]; //copy AA into current
                }
            }
            // Emits the last held non-special residue, which no later residue has pushed out.
            retVal = retVal + currentAA.ToString();
            return retVal;
        }

    }
}
