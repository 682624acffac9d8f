/*
 * A labelled pair of text boxes for entering a numeric lower and upper bound. Each keystroke is
 * checked against a regex chosen by ValueType. Each accepted edit restarts a countdown timer.
 * Validation runs when the countdown ends or when either box loses focus. Validation parses each
 * box, checks it against MinimumValue and MaximumValue, sets the border style and stores each
 * passing value as the last valid bound. It then raises SelectionChanged with both stored bounds,
 * which are also what the Min/MaxValueSelected getters return.
 */
using EnvironmentVariables;
using System;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace GuiTemplates
{
    public class RangeSpecifierTextBoxTemplate : UserControl
    {
        public enum ValueTypes
        {
            INT, FLOAT
        }

        /// <summary>
        /// Raised after validation when at least one box is valid. The pair is (lower, upper) taken
        /// from the last valid values, so a box that is currently invalid contributes its previous
        /// valid value, or null.
        /// </summary>
        public event EventHandler<Pair<double?, double?>> SelectionChanged;

        ValueTypes valueType = ValueTypes.FLOAT;
        bool allowEmpty = true;

        double? allowedMax = null;
        double? allowedMin = null;

        /// <summary>
        /// Hold the last values that passed both parsing and the range check. An invalid entry
        /// leaves these untouched, while an accepted empty box sets its bound to null.
        /// </summary>
        double? lastValidLower = null;
        double? lastValidUpper = null;

        /// <summary>
        /// Debounce timer whose Tag holds the number of ticks still to wait before validating.
        /// </summary>
        Timer delayTimer = new Timer();

        private System.ComponentModel.IContainer components = null;
        private RadLabel labelBox;
        private RadTextBox lowerBoundTextBox;
        private RadLabel seperatorLabel;
        private RadTextBox upperBoundTextBox;

        public RangeSpecifierTextBoxTemplate()
        {
            InitializeComponent();
            lowerBoundTextBox.TextChanging += textChanging;
            upperBoundTextBox.TextChanging += textChanging;
            lowerBoundTextBox.LostFocus += LowerBoundTextBox_LostFocus;
            upperBoundTextBox.LostFocus += UpperBoundTextBox_LostFocus;

            // With a 100 ms interval and a count of 5, validation runs on the sixth tick after the
            // count was last reset, about 600 ms after the last accepted edit.
            delayTimer.Interval = 100;
            delayTimer.Tag = 5;
            delayTimer.Tick += DelayTimer_Tick;
        }

        /// <summary>
        /// Writes the numbers as text only; the stored bounds and border styles change once
        /// validation next runs.
        /// </summary>
        public void setSelection(double currentLower, double currentUpper)
        {
            lowerBoundTextBox.Text = currentLower.ToString();
            upperBoundTextBox.Text = currentUpper.ToString();
        }

        private void UpperBoundTextBox_LostFocus(object sender, EventArgs e)
        {
            validateNewValues();
        }

        private void LowerBoundTextBox_LostFocus(object sender, EventArgs e)
        {
            validateNewValues();
        }

        private void DelayTimer_Tick(object sender, EventArgs e)
        {
            // Counts Tag down 5, 4, 3, 2, 1, 0, and only the tick that finds 0 stops the timer and
            // validates. A later edit must call startDelayTimer to start the countdown again.
            int t = (int)delayTimer.Tag;
            if (t == 0)
            {
                delayTimer.Stop();
                validateNewValues();
            }
            else
            {
                delayTimer.Tag = t - 1;
            }
        }

        private void startDelayTimer()
        {
            // Resetting the count on each accepted edit keeps pushing validation back while the
            // user is still typing.
            delayTimer.Tag = 5;
            delayTimer.Start();
        }

        /// <summary>
        /// Checks both boxes on every call, whichever one triggered it.
        /// </summary>
        private void validateNewValues()
        {
            double? lower, upper;
            bool upperValid = false;
            bool lowerValid = false;

            // Example: with MinimumValue 0 and MaximumValue 10, text "12" parses but fails the
            // range check, so the lower border turns red and lastValidLower keeps its previous
            // value.
            if (isValidValue(lowerBoundTextBox.Text, out lower) && isWithinAllowedRange(lower))
            {
                lowerValid = true;
                lastValidLower = lower;
            }

            if (isValidValue(upperBoundTextBox.Text, out upper) && isWithinAllowedRange(upper))
            {
                upperValid = true;
                lastValidUpper = upper;
            }
            setVisualStyle(lowerBoundTextBox, lowerValid);
            setVisualStyle(upperBoundTextBox, upperValid);
            // When both boxes fail, no event is raised.
            if (upperValid || lowerValid)
            {
                OnSelectionChanged();
            }
        }

        private void setVisualStyle(RadTextBox textBox, bool isValid)
        {
            if (isValid)
            {
                // Valid boxes get a 1 px light border, invalid ones a 2 px red border.
                textBox.TextBoxElement.Border.ForeColor = TemplateColors.BORDER_LIGHT;
                textBox.TextBoxElement.Border.Width = 1;
            }
            else
            {
                textBox.TextBoxElement.Border.ForeColor = TemplateColors.TELVOTRO_RED;
                textBox.TextBoxElement.Border.Width = 2;
            }
        }

        private void OnSelectionChanged()
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, new Pair<double?, double?>(lastValidLower, lastValidUpper));
            }
        }

        /// <summary>
        /// The getter returns the last validated bound, not the box's text, so a value set here
        /// appears in the getter only after validateNewValues runs. Setting null clears the box.
        /// </summary>
        public double? MinValueSelected
        {
            get
            {
                return lastValidLower;
            }
            set
            {
                String newText = value == null ? "" : value.ToString();
                lowerBoundTextBox.Text = newText;
            }
        }

        public double? MaxValueSelected
        {
            get
            {
                return lastValidUpper;
            }
            set
            {
                String newText = value == null ? "" : value.ToString();
                upperBoundTextBox.Text = newText;
            }
        }

        private void textChanging(object sender, Telerik.WinControls.TextChangingEventArgs e)
        {
            // When the would-be text does not match the regex for the current ValueType, the
            // change is cancelled and the keystroke is dropped. Only accepted edits restart the
            // countdown.
            if ((valueType == ValueTypes.FLOAT ? Util.FLOAT_REGEX : Util.INT_REGEX).IsMatch(e.NewValue))
            {
                startDelayTimer();
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// determines if the given text is a valid value based on the current
        /// settings of valuetype, allowEmpty, etc.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="value">set to the parsed value if the test is valid.</param>
        /// <returns></returns>
        private bool isValidValue(String text, out double? value)
        {
            // value stays null on every path that returns false and on the empty-text path.
            value = null;
            // Empty or null text counts as valid exactly when AllowEmpty is set, and yields a null
            // value.
            if (String.IsNullOrEmpty(text))
            {
                return allowEmpty;
            }

            if (ValueType == ValueTypes.FLOAT)
            {
                double val;
                if (Util.TrySafeParse(text, false, out val))
                {
                    value = val;
                    return true;
                }
            }
            else if (valueType == ValueTypes.INT)
            {
                int val;
                // INT mode parses with int.TryParse and widens the result to double, so "7" yields
                // 7.0 and "7.5" is rejected.
                if (int.TryParse(text, out val))
                {
                    value = val;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// determines if the given value is within the current
        /// range set via <see cref="MaximumValue"/> and <see cref="MinimumValue"/>
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool isWithinAllowedRange(double? value)
        {
            // A null value, which comes from an accepted empty box, passes only when AllowEmpty is
            // set.
            if (value == null)
            {
                return allowEmpty;
            }
            // Both limits are inclusive and each is skipped when null: with MinimumValue 0 and no
            // maximum, 0 and 1e9 pass while -0.1 fails.
            return (allowedMin == null || value >= allowedMin) &&
                    (allowedMax == null || value <= allowedMax);
        }

        public ValueTypes ValueType
        {
            get
            {
                return valueType;
            }
            set
            {
                valueType = value;
            }
        }

        public bool AllowEmpty
        {
            get
            {
                return allowEmpty;
            }
            set
            {
                allowEmpty = value;
            }
        }

        public double? MaximumValue
        {
            get
            {
                return allowedMax;
            }
            set
            {
                allowedMax = value;
            }
        }

        public double? MinimumValue
        {
            get
            {
                return allowedMin;
            }
            set
            {
                allowedMin = value;
            }
        }

        /// <summary>
        /// Text and LabelText both read and write the caption label beside the boxes, not the text
        /// boxes.
        /// </summary>
        public String Text
        {
            get
            {
                return labelBox.Text;
            }
            set
            {
                labelBox.Text = value;
            }
        }

        public String LabelText
        {
            get
            {
                return this.Text;
            }
            set
            {
                this.Text = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The timer is created outside the components container, so it is disposed separately
            // here.
            if (disposing)
                delayTimer.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelBox = new Telerik.WinControls.UI.RadLabel();
            this.lowerBoundTextBox = new Telerik.WinControls.UI.RadTextBox();
            this.seperatorLabel = new Telerik.WinControls.UI.RadLabel();
            this.upperBoundTextBox = new Telerik.WinControls.UI.RadTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.labelBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lowerBoundTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seperatorLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upperBoundTextBox)).BeginInit();
            this.SuspendLayout();
            // 
            // labelBox
            // 
            this.labelBox.Location = new System.Drawing.Point(0, 0);
            this.labelBox.Name = "labelBox";
            this.labelBox.Size = new System.Drawing.Size(129, 18);
            this.labelBox.TabIndex = 0;
            this.labelBox.Text = "This is a fairly long name";
            // 
            // lowerBoundTextBox
            // 
            this.lowerBoundTextBox.Location = new System.Drawing.Point(187, 0);
            this.lowerBoundTextBox.Name = "lowerBoundTextBox";
            this.lowerBoundTextBox.Size = new System.Drawing.Size(100, 20);
            this.lowerBoundTextBox.TabIndex = 1;
            // 
            // seperatorLabel
            // 
            this.seperatorLabel.AutoSize = false;
            this.seperatorLabel.Location = new System.Drawing.Point(286, 1);
            this.seperatorLabel.Name = "seperatorLabel";
            this.seperatorLabel.Size = new System.Drawing.Size(28, 18);
            this.seperatorLabel.TabIndex = 1;
            this.seperatorLabel.Text = "-";
            this.seperatorLabel.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // upperBoundTextBox
            // 
            this.upperBoundTextBox.Location = new System.Drawing.Point(314, 0);
            this.upperBoundTextBox.Name = "upperBoundTextBox";
            this.upperBoundTextBox.Size = new System.Drawing.Size(100, 20);
            this.upperBoundTextBox.TabIndex = 2;
            // 
            // RangeSpecifierTextBoxTemplate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lowerBoundTextBox);
            this.Controls.Add(this.upperBoundTextBox);
            this.Controls.Add(this.seperatorLabel);
            this.Controls.Add(this.labelBox);
            this.Name = "RangeSpecifierTextBoxTemplate";
            this.Size = new System.Drawing.Size(414, 21);
            ((System.ComponentModel.ISupportInitialize)(this.labelBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lowerBoundTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seperatorLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upperBoundTextBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
