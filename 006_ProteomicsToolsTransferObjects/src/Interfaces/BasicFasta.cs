/*
 * Serves peptide sequences from a fixed protein array, indexed by each peptide's ProteinIndex; no
 * peptide is reported as a decoy.
 */
using ProteomicsTools.TransferObjects.Digest;

namespace ProteomicsTools.TransferObjects.Interfaces
{
    public class BasicFasta : IFasta
    {
        private IProtein[] proteins;

        public BasicFasta(IProtein[] proteins)
        {
            this.proteins = proteins;
        }

        public IProtein[] Proteins
        {
            get { return proteins; }
        }

        /// <summary>
        /// Returns null when ProteinIndex is outside the array instead of throwing.
        /// </summary>
        public PeptideStringSequence getPeptideSequence(DigestPeptide peptide)
        {
            if (peptide.ProteinIndex >= 0 && peptide.ProteinIndex < Proteins.Length)
            {
                return new PeptideStringSequence(Proteins[peptide.ProteinIndex], peptide.Offset, peptide.Length);
            }

            return null;
        }

        public bool isDecoy(DigestPeptide peptide)
        {
            return false;
        }

        public void ShuffleProteins()
        {

        }
    }
}
