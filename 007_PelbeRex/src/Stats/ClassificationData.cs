/*
 * Holds scored observations with their Classification. PSMObservation is a class that adds PEP and
 * SValue; Observation is a struct that adds QValue. Constructors that omit these values set them
 * to NaN. Because Observation is a struct, it is copied on assignment. Its ToString joins score,
 * QValue and classification with colons.
 */
namespace PelbeRex.Stats
{
    public class PSMObservation
    {
        public double CScore;
        public double PEP;
        public double SValue;
        public Classification classification;
        public PSMObservation(double cScore, Classification classification)
        {
            CScore = cScore;
            PEP = double.NaN;
            SValue = double.NaN;
            this.classification = classification;
        }

        public PSMObservation(double cScore, double pep, double sValue, Classification classification)
        {
            CScore = cScore;
            PEP = pep;
            SValue = sValue;
            this.classification = classification;
        }
    }

    public struct Observation
    {
        public double CScore;
        public double QValue;
        public Classification classification;
        public Observation(double cScore, Classification classification)
        {
            CScore = cScore;
            QValue = double.NaN;
            this.classification = classification;
        }
        public Observation(double cScore, double qValue, Classification classification)
        {
            CScore = cScore;
            QValue = qValue;
            this.classification = classification;
        }
        public override string ToString()
        {
            return CScore + ":" + QValue + ":" + classification; 
        }
    }
    

}
