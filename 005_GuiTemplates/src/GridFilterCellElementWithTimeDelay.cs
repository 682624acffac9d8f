/*
 * Filter-row cell that can hold back applying a typed filter value. When an editor is attached, it
 * uses reflection to unhook the base cell's own ValueChanged handler and hooks its own handler
 * instead, which reads a delay in milliseconds from the grid's Tag. With a positive delay, each
 * change restarts one timer and the value reaches the filter only on its tick; otherwise the value
 * is applied at once. Removing the editor stops and drops the timer.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;

namespace GuiTemplates {

	/// <summary>
	/// Telerik optimized... 
	/// See https://www.telerik.com/forums/how-to-apply-a-delay-on-the-gridviewfilterecellelement-keystroke-events
	/// </summary>
	public class GridFilterCellElementWithTimeDelay : GridFilterCellElement {
		/// <summary>
		/// Created on the first delayed change and reused afterwards; set to null when the editor
		/// is removed.
		/// </summary>
		private Timer autoFilterTimer;
		private int delay = 0;

		public GridFilterCellElementWithTimeDelay(GridViewDataColumn column, GridRowElement row)
			: base(column, row) {
		}

		public override bool IsCompatible(GridViewColumn data, object context) {
			return context is GridViewFilteringRowInfo;
		}

		public override void AddEditor(IInputEditor editor) {
			base.AddEditor(editor);
			EventInfo valueChanged = editor.GetType().GetEvent("ValueChanged");
			// Builds a delegate equal to the one the base class subscribed, so RemoveEventHandler
			// can find and remove it; otherwise both handlers would apply the value.
			MethodInfo valueChangedMI = typeof(GridFilterCellElement).GetMethod("Editor_ValueChanged", BindingFlags.NonPublic | BindingFlags.Instance);
			Delegate valueChangedD = Delegate.CreateDelegate(typeof(System.EventHandler), this, valueChangedMI);
			valueChanged.RemoveEventHandler(editor, valueChangedD);
			editor.ValueChanged += Editor_ValueChanged;
		}

		public override void RemoveEditor(IInputEditor editor) {
			if (this.autoFilterTimer != null) {
				this.autoFilterTimer.Stop();
				this.autoFilterTimer.Tick -= Timer_Tick;
				this.autoFilterTimer = null;
			}
			editor.ValueChanged -= Editor_ValueChanged;
			base.RemoveEditor(editor);
		}

		private void Editor_ValueChanged(object sender, EventArgs e) {
			//Important checks!
			if (GridControl != null && GridControl.Tag != null) {
				// Tag must hold a boxed int. If Tag later becomes null, the last delay read is
				// still used.
				this.delay = (int)GridControl.Tag;
			}
			if (this.delay > 0) {
				ValueChangedWithDelayCore();
			} else {
				ValueChangedCore();
			}
		}

		private void ValueChangedWithDelayCore() {
			// Stopping and starting again restarts the countdown, so only the last value of a
			// quick burst is applied. Example: with a 500 ms delay and keys at 0, 200 and 400 ms,
			// the filter updates at about 900 ms.
			if (this.autoFilterTimer != null) {
				this.autoFilterTimer.Stop();
			} else {
				this.autoFilterTimer = new Timer();
			}
			this.autoFilterTimer.Tick -= Timer_Tick;
			this.autoFilterTimer.Interval = this.delay;
			this.autoFilterTimer.Tick += Timer_Tick;
			this.autoFilterTimer.Start();
		}

		private void ValueChangedCore() {
			if (this.FilteringRowInfo != null) {
				// Calls the non-public SuspendUpdate and ResumeUpdate by reflection around a
				// synchronization dispatch that encloses the value assignment.
				typeof(GridViewFilteringRowInfo).GetMethod("SuspendUpdate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this.FilteringRowInfo, null);
				this.ViewTemplate.MasterTemplate.SynchronizationService.BeginDispatch();
				this.Value = ((GridDataCellElement)this).Editor.Value;
				this.ViewTemplate.MasterTemplate.SynchronizationService.EndDispatch(true);
				typeof(GridViewFilteringRowInfo).GetMethod("ResumeUpdate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this.FilteringRowInfo, null);
			}
		}

		private void Timer_Tick(object sender, EventArgs e) {
			this.autoFilterTimer.Tick -= Timer_Tick;
			ValueChangedCore();
		}
	}
}
