using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace TALMEBEX.Infrastructure.Control
{
    /// <summary>
    /// Extender that the WIC screens put on their controls from the designer: whether a value is
    /// required (its label is shown bold), whether the control keeps its size when the screen is
    /// resized, what a text box accepts (type, negative values, digits before the point) and
    /// whether a radio button toggles off when clicked again.
    /// </summary>
    [ProvideProperty("Required", typeof(System.Windows.Forms.Control))]
    [ProvideProperty("NeverResize", typeof(System.Windows.Forms.Control))]
    [ProvideProperty("ValueType", typeof(System.Windows.Forms.Control))]
    [ProvideProperty("CanBeNegative", typeof(System.Windows.Forms.Control))]
    [ProvideProperty("IntegerLength", typeof(System.Windows.Forms.Control))]
    [ProvideProperty("Toggle", typeof(System.Windows.Forms.Control))]
    public class WICExtender : Component, IExtenderProvider
    {
        #region Fields

        private readonly Dictionary<System.Windows.Forms.Control, Settings> _settings = new Dictionary<System.Windows.Forms.Control, Settings>();

        #endregion

        #region Constructors

        public WICExtender()
        {
        }

        public WICExtender(IContainer container)
            : this()
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        #endregion

        #region IExtenderProvider

        public bool CanExtend(object extendee)
        {
            return extendee is System.Windows.Forms.Control && !(extendee is Form);
        }

        #endregion

        #region Extended properties

        [DefaultValue(false)]
        public bool GetRequired(System.Windows.Forms.Control control)
        {
            return this.Get(control).Required;
        }

        /// <summary>
        /// A required control must hold a value; a required label is shown in bold, and in its
        /// own style again once it is no longer required.
        /// </summary>
        public void SetRequired(System.Windows.Forms.Control control, bool value)
        {
            this.Get(control).Required = value;
            if (control is Label && value != control.Font.Bold)
            {
                control.Font = new Font(control.Font, control.Font.Style ^ FontStyle.Bold);
            }
        }

        [DefaultValue(false)]
        public bool GetNeverResize(System.Windows.Forms.Control control)
        {
            return this.Get(control).NeverResize;
        }

        /// <summary>
        /// A control that never resizes keeps its designed size when the screen is resized (the
        /// screen's layout code reads it through GetNeverResize).
        /// </summary>
        public void SetNeverResize(System.Windows.Forms.Control control, bool value)
        {
            this.Get(control).NeverResize = value;
        }

        [DefaultValue(AcceptedType.Text)]
        public AcceptedType GetValueType(System.Windows.Forms.Control control)
        {
            return this.Get(control).ValueType;
        }

        /// <summary>
        /// What the control accepts as typed: keys that do not fit are dropped.
        /// </summary>
        public void SetValueType(System.Windows.Forms.Control control, AcceptedType value)
        {
            this.Get(control).ValueType = value;
        }

        [DefaultValue(false)]
        public bool GetCanBeNegative(System.Windows.Forms.Control control)
        {
            return this.Get(control).CanBeNegative;
        }

        /// <summary>
        /// Whether a numeric control accepts a minus sign.
        /// </summary>
        public void SetCanBeNegative(System.Windows.Forms.Control control, bool value)
        {
            this.Get(control).CanBeNegative = value;
        }

        [DefaultValue(0)]
        public int GetIntegerLength(System.Windows.Forms.Control control)
        {
            return this.Get(control).IntegerLength;
        }

        /// <summary>
        /// How many digits a numeric control accepts before the decimal point; 0 for no limit.
        /// </summary>
        public void SetIntegerLength(System.Windows.Forms.Control control, int value)
        {
            this.Get(control).IntegerLength = value;
        }

        [DefaultValue(false)]
        public bool GetToggle(System.Windows.Forms.Control control)
        {
            return this.Get(control).Toggle;
        }

        /// <summary>
        /// Whether a radio button (or check box) is cleared when the clerk clicks it while it
        /// is already checked.
        /// </summary>
        public void SetToggle(System.Windows.Forms.Control control, bool value)
        {
            this.Get(control).Toggle = value;
            ToggleRadioButton radio = control as ToggleRadioButton;
            if (radio != null)
            {
                radio.CanBeNull = value;
            }
        }

        #endregion

        #region Checks

        /// <summary>
        /// True when the text fits what is set for the control (type, sign, digits before the
        /// point). An empty text fits unless the control is required.
        /// </summary>
        public bool IsValid(System.Windows.Forms.Control control)
        {
            Settings settings = this.Get(control);
            string text = control.Text ?? string.Empty;
            if (text.Trim().Length == 0)
            {
                return !settings.Required;
            }

            return IsAcceptedText(text.Trim(), settings.ValueType, settings.CanBeNegative, settings.IntegerLength);
        }

        /// <summary>
        /// True when the text fits the accepted type.
        /// </summary>
        public static bool IsAcceptedText(string text, AcceptedType type, bool canBeNegative, int integerLength)
        {
            switch (type)
            {
                case AcceptedType.alphanumeric:
                    foreach (char c in text)
                    {
                        if (!char.IsLetterOrDigit(c) && c != ' ')
                        {
                            return false;
                        }
                    }

                    return true;
                case AcceptedType.numeric:
                    decimal number;
                    if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out number))
                    {
                        return false;
                    }

                    if (number < 0 && !canBeNegative)
                    {
                        return false;
                    }

                    if (integerLength > 0)
                    {
                        string integerPart = Math.Truncate(Math.Abs(number)).ToString(CultureInfo.InvariantCulture);
                        return integerPart.Length <= integerLength;
                    }

                    return true;
                case AcceptedType.date:
                    DateTime date;
                    return DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date);
                default:
                    return true;
            }
        }

        #endregion

        #region Helpers

        private Settings Get(System.Windows.Forms.Control control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            Settings settings;
            if (!this._settings.TryGetValue(control, out settings))
            {
                settings = new Settings();
                this._settings.Add(control, settings);
                control.KeyPress += this.OnControlKeyPress;
                control.Disposed += this.OnControlDisposed;
            }

            return settings;
        }

        private void OnControlDisposed(object sender, EventArgs e)
        {
            System.Windows.Forms.Control control = (System.Windows.Forms.Control)sender;
            control.KeyPress -= this.OnControlKeyPress;
            control.Disposed -= this.OnControlDisposed;
            this._settings.Remove(control);
        }

        // Drops typed characters that the control's accepted type does not allow.
        private void OnControlKeyPress(object sender, KeyPressEventArgs e)
        {
            Settings settings;
            if (!this._settings.TryGetValue((System.Windows.Forms.Control)sender, out settings) || char.IsControl(e.KeyChar))
            {
                return;
            }

            switch (settings.ValueType)
            {
                case AcceptedType.alphanumeric:
                    e.Handled = !char.IsLetterOrDigit(e.KeyChar) && e.KeyChar != ' ';
                    break;
                case AcceptedType.numeric:
                    string decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                    e.Handled = !char.IsDigit(e.KeyChar) &&
                                !(e.KeyChar == '-' && settings.CanBeNegative) &&
                                !(decimalSeparator.IndexOf(e.KeyChar) >= 0);
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (System.Windows.Forms.Control control in new List<System.Windows.Forms.Control>(this._settings.Keys))
                {
                    control.KeyPress -= this.OnControlKeyPress;
                    control.Disposed -= this.OnControlDisposed;
                }

                this._settings.Clear();
            }

            base.Dispose(disposing);
        }

        private sealed class Settings
        {
            public bool Required;
            public bool NeverResize;
            public AcceptedType ValueType;
            public bool CanBeNegative;
            public int IntegerLength;
            public bool Toggle;
        }

        #endregion
    }
}
