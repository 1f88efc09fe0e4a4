namespace TALMEBEX.FoodBenefitsEBT
{
	using TALMEBEX.Infrastructure.Interface;
	using TALMEBEX.Infrastructure.Layout;
	using Microsoft.Practices.CompositeUI.EventBroker;
	using Microsoft.Practices.CompositeUI.SmartParts;
	using Microsoft.Practices.ObjectBuilder;
	using Microsoft.VisualBasic.CompilerServices;
	using System;
	using System.IO;
	using System.Runtime.CompilerServices;
	using System.Windows.Forms;
	using System.Xml;

	[SmartPart]
	[DesignerGenerated]
	public partial class CardContentsXML : BaseClass_Simple_Popup, ICardContentsXML
	{
        /// <summary>
        /// presenter property
        /// </summary>
        /// <remarks>This smart part has a single presenter that is constructed using dependency injection</remarks>
        private CardContentsXMLPresenter _presenter;

		/// <summary>
		/// Write-only; the value is kept until BindData formats it into the text box.
		/// </summary>
		public string CardXML
		{
			set
			{
				this._cardxml = Conversions.ToString(value);
			}
		}

		private string _cardxml { get; set; }

		public CardContentsXML() {
			// Creates designer controls
			this.InitializeComponent();
            // Not a top level window so it can be hosted as a smart part
            this.TopLevel = false;
        }

		[CreateNew()]
		public CardContentsXMLPresenter Presenter
		{
			set
			{
				this._presenter = value;
				// Set the Presenter's view (which will be this form)
				this._presenter.View = this;
			}
		}

		protected override void OnLoad(System.EventArgs e)
		{
			this._presenter.OnViewReady();
			base.OnLoad(e);
		}

		public void BindData()
		{
			this.LoadXML();
		}

		private void LoadXML()
		{
			// Null skips formatting and leaves the box as it is; text that is not well-formed XML
			// makes LoadXml throw.
			if (this._cardxml != null)
			{
				StringWriter sw = new StringWriter();
				XmlTextWriter xtw = new XmlTextWriter(sw);
				xtw.Formatting = System.Xml.Formatting.Indented;

				XmlDocument xdoc = new XmlDocument();
				// No resolver, so DTDs and external entities in the card data are not fetched.
				xdoc.XmlResolver = null;
				xdoc.LoadXml(this._cardxml);
				xdoc.WriteTo(xtw);
				// Flush so the indented text reaches the StringWriter before it is read.
				xtw.Flush();

				this.CardXMLValue.Text = sw.ToString();
			}
		}

		public void btnClose_Click(object sender, EventArgs e)
		{
			this._presenter.OnCloseView();
		}
	}
}
