using System;
using System.Globalization;

namespace TALMEBEX.EBTServices.Interface.BusinessEntities.Custom
{
    /// <summary>
    /// One food row of the economic unit's balance to issue for a period: the amounts that make up
    /// the balance and the editable quantity to be issued, kept in the base item's new quantity.
    /// </summary>
    public class EUBalanceToIssueItem
    {
        #region Fields

        private decimal _originalQuantityToBeIssued;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the row for the given item; its new quantity is the original quantity to be
        /// issued.
        /// </summary>
        public EUBalanceToIssueItem(IssuanceItem baseItem)
        {
            this.BaseItem = baseItem;
            this._originalQuantityToBeIssued = baseItem.NewQuantity;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The item to issue; its NewQuantity is the quantity to be issued.
        /// </summary>
        public IssuanceItem BaseItem { get; private set; }

        /// <summary>
        /// Issuance unit code: "QRTR" (quarters), "HALF" (halves), "TENS" (tenths), "HUND"
        /// (hundredths); anything else means whole units.
        /// </summary>
        public string IssuanceCode { get; set; }

        /// <summary>
        /// Category/subcategory and description of the food.
        /// </summary>
        public string FoodDescription { get; set; }

        /// <summary>
        /// Short food text (category/subcategory) used in messages.
        /// </summary>
        public string FoodDescriptionShort { get; set; }

        /// <summary>
        /// Unit of measure.
        /// </summary>
        public string UOM { get; set; }

        /// <summary>
        /// Quantity prescribed by the food packages.
        /// </summary>
        public decimal FoodPackageQuantity { get; set; }

        /// <summary>
        /// Quantity returned as formula.
        /// </summary>
        public decimal ReturnedFormulaQuantity { get; set; }

        /// <summary>
        /// Current balance on the card (available balance online).
        /// </summary>
        public decimal CBCQuantity { get; set; }

        /// <summary>
        /// Balance still to issue.
        /// </summary>
        public decimal B2IQuantity { get; set; }

        /// <summary>
        /// Quantity not yet distributed.
        /// </summary>
        public decimal UndistributedQuantity { get; set; }

        /// <summary>
        /// True for a direct-ship food.
        /// </summary>
        public bool DirectShip { get; set; }

        /// <summary>
        /// Quantity already purchased.
        /// </summary>
        public decimal PurchasedQuantity { get; set; }

        /// <summary>
        /// Current balance of the period.
        /// </summary>
        public decimal CurrentBalance { get; set; }

        /// <summary>
        /// Quantity to be issued (the base item's new quantity).
        /// </summary>
        public decimal QuantityToBeIssued
        {
            get { return this.BaseItem.NewQuantity; }
            set { this.BaseItem.NewQuantity = value; }
        }

        /// <summary>
        /// Quantity to be issued as text, with the decimals its issuance code allows; setting text
        /// that is not a number throws FormatException.
        /// </summary>
        public string QuantityToBeIssuedText
        {
            get { return this.QuantityToBeIssued.ToString(this.QuantityFormat, CultureInfo.CurrentCulture); }
            set { this.QuantityToBeIssued = decimal.Parse(value, NumberStyles.Number, CultureInfo.CurrentCulture); }
        }

        /// <summary>
        /// Quantity to be issued rounded to the step its issuance code names: a quarter for
        /// "QRTR", a half for "HALF", a tenth for "TENS", a hundredth for "HUND", else a whole.
        /// </summary>
        public decimal RoundedQuantityToBeIssued
        {
            get
            {
                decimal steps = this.StepsPerUnit;
                return Math.Round(this.QuantityToBeIssued * steps, MidpointRounding.AwayFromZero) / steps;
            }
        }

        /// <summary>
        /// True when the quantity to be issued differs from the original.
        /// </summary>
        public bool HasQuantityToBeIssuedChanged
        {
            get { return this.QuantityToBeIssued != this._originalQuantityToBeIssued; }
        }

        /// <summary>
        /// True when a balance held now would be emptied (nothing is to be issued).
        /// </summary>
        public bool HasAllBeenRemoved
        {
            get { return this.CurrentBalance > 0 && this.QuantityToBeIssued == 0; }
        }

        private decimal StepsPerUnit
        {
            get
            {
                switch (this.IssuanceCode)
                {
                    case "QRTR":
                        return 4m;
                    case "HALF":
                        return 2m;
                    case "TENS":
                        return 10m;
                    case "HUND":
                        return 100m;
                    default:
                        return 1m;
                }
            }
        }

        private string QuantityFormat
        {
            get
            {
                switch (this.IssuanceCode)
                {
                    case "QRTR":
                    case "HUND":
                        return "##0.00";
                    case "HALF":
                    case "TENS":
                        return "##0.0";
                    default:
                        return "##0";
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Puts the quantity to be issued back to its original value.
        /// </summary>
        public void RevertQuantityToOriginal()
        {
            this.QuantityToBeIssued = this._originalQuantityToBeIssued;
        }

        #endregion
    }
}
