using System;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace GuiTemplates {

	/// <summary>
	/// RadTextbox with a tickable time delay.
	/// </summary>
	public class TextBoxWithTimeDelay : RadTextBox {

		/// <summary>
		/// Constructs a new text box.
		/// </summary>
		public TextBoxWithTimeDelay() : this(800) {

		}

		/// <summary>
		/// A Windows Forms timer ticks on the UI thread, so the delayed TextChanged is raised there
		/// too.
		/// </summary>
		private Timer timer = new Timer();
		private uint delay = 800;
		private bool enableDelay = true;

		/// <summary>
		/// Constructs a textBox with a sub second delay.
		/// </summary>
		public TextBoxWithTimeDelay(uint delayInMS, string nullText = "Search...") {
			this.delay = delayInMS;
			timer.Tag = delay;
			// The countdown runs in 100 ms steps. Example: with a delay of 800, TextChanged fires
			// on the ninth tick, about 900 ms after the last keystroke.
			timer.Interval = 100;
			timer.Tick += Timer_Tick;
			NullText = nullText;
		}

		private void Timer_Tick(object sender, EventArgs e) {
			if ((int)timer.Tag <= 0) {
				timer.Stop();
				base.OnTextChanged(new EventArgs());
			} else {
				timer.Tag = (int)timer.Tag - timer.Interval;
			}
		}

		/// <summary>
		/// Time delay.
		/// </summary>
		public uint Delay {
			get {
				return delay;
			}
			set {
				delay = value;
			}
		}

		/// <summary>
		/// Toggle the text change delay off and on again. Default is on.
		/// </summary>
		public bool EnableDelay {
			get {
				return enableDelay;
			}
			set {
				enableDelay = value;
			}
		}
		
		/// <summary>
		/// Time delay in milli seconds.
		/// </summary>
		public uint DelayInMS {
			get {
				return delay;
			}
			set {
				delay = value;
			}
		}

		/// <summary>
		/// See https://www.telerik.com/forums/how-do-i-create-a-simple-timer-on-a-radtextbox-to-prevent-the-rapid-firing-of-textchanged-event
		/// </summary>
		protected override void OnTextChanged(EventArgs e) {
			if (enableDelay) {
				// Each keystroke resets the countdown, so TextChanged fires once, after typing
				// pauses. A changed Delay takes effect from the next keystroke.
				timer.Tag = (int)delay;
				timer.Start();
			} else {
				base.OnTextChanged(e);
			}
		}

		public override string ThemeClassName {
			get {
				// Reports the RadTextBox theme class, so themes made for RadTextBox also style
				// this subclass.
				return "Telerik.WinControls.UI.RadTextBox";
			}
			set {
				base.ThemeClassName = value;
			}
		}
	}
}
