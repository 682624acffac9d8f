using System;
using System.Linq;
using ProteomicsTools.Molecule;

namespace ProteomicsTools.TransferObjects.SearchEngine.Modification
{
    /// <summary>
    /// Serializable so the peak can be kept in a saved project. Only Key and
    /// TotalChemicalFormulaString are needed to rebuild the formula and mass.
    /// </summary>
    [Serializable]
    public class ModificationDiagnosticPeakType
    {
        private string AddChemicalFormula;
        private string SubtractChemicalFormula;
        public string TotalChemicalFormulaString;
        public ChemicalFormula totalChemicalFormula;
        public double? mass;

        /// <summary>
        /// The net formula is the add formula minus the subtract formula. Its monoisotopic mass is
        /// stored as DeltaMass right away, so the lazy paths are not used for objects built here.
        /// </summary>
        public ModificationDiagnosticPeakType(string Key, string addChemicalFormula, string subtractChemicalFormula)
        {
            this.Key = Key;
            AddChemicalFormula = addChemicalFormula;
            SubtractChemicalFormula = subtractChemicalFormula;
            ChemicalFormula form = new ChemicalFormula(AddChemicalFormula);
            form.subtract(SubtractChemicalFormula);
            TotalChemicalFormulaString = form.CLPPIDString;
            DeltaMass = form.getMonoisotopicMass();
            TotalChemicalFormula = form;
        }

        public ChemicalFormula TotalChemicalFormula
        {
            get
            {
                // The parsed formula is rebuilt from the string on first access, e.g. after
                // deserialisation or copying. It stays null when the string is null or empty.
                if (totalChemicalFormula == null && !string.IsNullOrEmpty(TotalChemicalFormulaString))
                {
                    totalChemicalFormula = new ChemicalFormula(TotalChemicalFormulaString);
                }
                return totalChemicalFormula;
            }
            set { totalChemicalFormula = value; }
        }

        /// <summary>
        /// Nothing is computed here; DeltaMass and TotalChemicalFormula are derived from the string
        /// on first access.
        /// </summary>
        public ModificationDiagnosticPeakType(string Key, string totalChemicalFormula)
        {
            this.Key = Key;
            TotalChemicalFormulaString = totalChemicalFormula;
        }

        //Used to copy since the DP's from the Modification list will be used, and these DP's contain
        //more info than we want to save.  
        public ModificationDiagnosticPeakType(ModificationDiagnosticPeakType dp)
        {
            // Mass and the parsed formula are not copied. The copy derives them again from the
            // formula string when first read.
            Key = dp.Key;
            TotalChemicalFormulaString = dp.TotalChemicalFormulaString;
        }

        /// <summary>
        /// The key by which this peak is known in the saved project.  Default is the Name if all else fails
        /// </summary>
        public string Key { get; set; }


        /// <summary>
        /// the mass change caused by this modification.  With lazy loading.
        /// </summary>
        public double? DeltaMass
        {
            get
            {

                // The mass is parsed and cached once. A value set through the setter is returned
                // as is and is not checked against the formula string.
                if (!mass.HasValue)
                {
                    ChemicalFormula Form = new ChemicalFormula(TotalChemicalFormulaString);
                    if (Form != null)
                    {
                        mass = Form.getMonoisotopicMass();
                    }
                }
                return mass;
            }
            set
            {
                mass = value;
            }
        }
    }
}
