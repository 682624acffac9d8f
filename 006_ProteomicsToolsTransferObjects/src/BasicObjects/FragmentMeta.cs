/*
 * Describes one fragment ion by its ion type, position, charge and neutral-loss mass, plus a
 * string Id. Both filled constructors copy these values and then build Id through
 * getFragmentMetaId. Id is computed only there, so later property sets leave it unchanged. The
 * loss is kept only as its delta mass and turned back into a LossType through the factory when
 * read.
 */
using System;
using ProteomicsTools.Molecule;
using FragLib.TransferObjects;

namespace ProteomicsTools.TransferObjects.BasicObjects
{
    public class FragmentMeta
    {
        private float deltaMassLosstype;
        private ushort fragmentNumber;
        private string shortFragmentId;
        private IonTypes ionType = IonTypes.Unknown;

        /// <summary>
        /// Leaves Id null, Type Unknown and the numeric fields at zero.
        /// </summary>
        public FragmentMeta()
        {
        }

        public FragmentMeta(ushort position, ushort charge, LossType lossType, IonTypes iontype)
        {
            this.Position = position;
            this.Charge = charge;
            this.deltaMassLosstype = lossType.DeltaMass;
            this.ionType = iontype;
            this.shortFragmentId = getFragmentMetaId(iontype.ToString(), position.ToString(), charge, deltaMassLosstype);
        }

        public FragmentMeta(FragmentIon baseIon)
        {
            this.Position = baseIon.Position;
            this.Charge = baseIon.Charge;
            this.deltaMassLosstype = baseIon.LossType.DeltaMass;
            this.ionType = baseIon.Type;
            this.shortFragmentId = getFragmentMetaId(ionType.ToString(), Position.ToString(), Charge, deltaMassLosstype);
        }

        public IonTypes Type { get { return ionType; } set { this.ionType = value; } }
        public ushort Position { get { return this.fragmentNumber; } set { this.fragmentNumber = value; } }
        /// <summary>
        /// Only DeltaMass is stored, so the getter returns whatever LossType the factory maps that
        /// mass to.
        /// </summary>
        public LossType LossType { get { return CommonFragmentLossTypesFactory.getInstance().getLossType(this.deltaMassLosstype); } set { this.deltaMassLosstype = value.DeltaMass; } }
        public ushort Charge { get; set; }
        public string Id { get { return this.shortFragmentId; } set { this.shortFragmentId = value; } }
        public int MetaKey { get; set; }

        /// <summary>
        /// Joins the parts with no separator except "+", so type "y", position "5", charge 1 and
        /// loss 0 give "y510" as "y5+10".
        /// </summary>
        public static string getFragmentMetaId(string type, string position, int charge, float deltaMassLossType)
        {
            return type + position + "+" + charge.ToString() + deltaMassLossType.ToString();
        }
    }
}
