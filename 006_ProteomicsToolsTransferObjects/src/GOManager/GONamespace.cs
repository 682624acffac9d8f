namespace ProteomicsTools.TransferObjects.GOManager
{
    /// <summary>
    /// The three GO sub-ontologies, named as in the "namespace:" lines of an .obo file.
    /// </summary>
    public enum GONamespace
    {
        unknown,
        biological_process,
        molecular_function,
        cellular_component
    }

    public class ManagedGeneAnnotationFile
    {
        public static GONamespace parseNamespace(string value)
        {
            GONamespace result;
            return System.Enum.TryParse(value.Trim(), out result) ? result : GONamespace.unknown;
        }
    }

    public class Synonym
    {
    }
}
