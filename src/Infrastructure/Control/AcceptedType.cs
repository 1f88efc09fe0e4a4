namespace TALMEBEX.Infrastructure.Control
{
    /// <summary>
    /// What an input control accepts (see WICExtender.SetValueType and WICComboBox.Type).
    /// </summary>
    public enum AcceptedType
    {
        /// <summary>Any text.</summary>
        Text = 0,

        /// <summary>Any typed characters; the control's own parsing decides what it takes.</summary>
        alpha,

        /// <summary>Digits only (a sign and a decimal point as the extender allows).</summary>
        numeric,

        /// <summary>Letters and digits.</summary>
        alphanumeric,

        /// <summary>A date.</summary>
        date
    }
}
