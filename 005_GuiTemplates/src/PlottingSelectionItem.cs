/*
 * Abstract base for the values held by PlottingDropDownList: subclasses supply the display name,
 * which ToString also returns, and the panel to show for a selected object. A selected flag is set
 * by AfterAddingToUI and cleared by Unselect, and each then calls an overridable hook so
 * subclasses can react.
 */
using System;
using Telerik.WinControls.UI;
using EnvironmentVariables;

namespace GuiTemplates {
    public abstract class PlottingSelectionItem {
        private bool selected, enabled;
        public PlottingSelectionItem() {
        }
        public void Unselect() {
            selected = false;
            doUnselect();
        }
        internal void AfterAddingToUI() {
            selected = true;
            afterAddingToUI();
        }
        protected virtual void doUnselect() {
        }
        protected virtual void afterAddingToUI() {
        }
        public abstract RadPanel getPanel(object selectedObject);
        public abstract string getName();
        public override string ToString() {
            return getName();
        }
        /// <summary>
        /// The base returns Invalid; PlottingDropDownList adds the item only when its current
        /// version compares at least this high.
        /// </summary>
        public virtual SoftwareVersionType MinimumSoftwareVersion {
            get {
                return SoftwareVersionType.Invalid;
            }
        }
        public bool IsCurrentlySelected {
            get {
                return selected;
            }
        }
        public virtual bool showItem(Object selectedObject) {
            return true;
        }
        public virtual string getGroup() {
            return null;
        }
        public virtual void abort() {
        }
    }
}
