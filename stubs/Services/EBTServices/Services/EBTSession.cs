// Stand-in state for the EBT services: the EBT host and card session that the EBT service stand-ins share.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities;
using TALMEBEX.ClinicServicesDataModule.Interface.Services;
using TALMEBEX.EBTServices.Interface.BusinessEntities.Custom;
using TALMEBEX.FoodRuleController.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;
using TALMEBEX.Services.Stubs;

namespace TALMEBEX.EBTServices.Services
{
    /// <summary>
    /// The session with the EBT host and the card: the benefits waiting to be issued, the
    /// issuances selected and unselected, the items to issue and to transfer, the items read
    /// from the card and the card's read state, all worked out from the data file.
    /// </summary>
    public class EBTSession
    {
        #region Fields

        private readonly StandInData _data;
        private readonly IClinicServicesDataModuleService _clinicService;

        #endregion

        #region Constructor

        /// <summary>
        /// Starts the session over the data: the issuances the file marks new are the benefits
        /// waiting to be issued, taken out of the participants until an initialization adds them.
        /// </summary>
        public EBTSession(StandInData data, IClinicServicesDataModuleService clinicService)
        {
            this._data = data;
            this._clinicService = clinicService;
            this.Host = data.EBTHost ?? new EBTHostData();
            foreach (cParticipant part in data.BenefitFamily.cParticipantList)
            {
                this.BenefitsToIssue.AddRange(part.cParticipantEBTIssuanceList.FindAll(issuance => issuance.isNew));
                part.cParticipantEBTIssuanceList.RemoveAll(issuance => issuance.isNew);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The host's and the card's own state.
        /// </summary>
        public EBTHostData Host { get; private set; }

        /// <summary>
        /// The family of the session.
        /// </summary>
        public cBenefitFamily Family
        {
            get { return this._data.BenefitFamily; }
        }

        /// <summary>
        /// The signed-in staff person.
        /// </summary>
        public Guid StfpID
        {
            get { return this._data.SignedInStfpID; }
        }

        /// <summary>
        /// The economic unit worked on (the clinic services' current one); the family's first
        /// active unit until one is chosen.
        /// </summary>
        public cIncomeFamily CurrentIncomeFamily
        {
            get
            {
                if (this._clinicService.CurrentIncomeFamily == null)
                {
                    ClientList<cIncomeFamily> units = this.Family.cIncomeFamilyList;
                    this._clinicService.CurrentIncomeFamily = units.FirstOrDefault(unit => unit.StatusDescription == "Active") ?? units.FirstOrDefault();
                }
                return this._clinicService.CurrentIncomeFamily;
            }
            set { this._clinicService.CurrentIncomeFamily = value; }
        }

        /// <summary>
        /// The participants of the current economic unit.
        /// </summary>
        public IEnumerable<cParticipant> UnitParticipants
        {
            get
            {
                cIncomeFamily unit = this.CurrentIncomeFamily;
                return this.Family.cParticipantList.Where(part => unit != null && part.CurrentParticipantIncFamily != null && part.CurrentParticipantIncFamily.IncF_ID == unit.ID);
            }
        }

        /// <summary>
        /// The unit's most recent card (the one in use), or null.
        /// </summary>
        public cEBTCard ActiveCard
        {
            get { return this.CurrentIncomeFamily == null ? null : this.CurrentIncomeFamily.CurrentActiveCard; }
        }

        /// <summary>
        /// The unit's latest hot card, or null.
        /// </summary>
        public cEBTCard HotCard
        {
            get { return this.CurrentIncomeFamily == null ? null : this.CurrentIncomeFamily.CurrentHotCard; }
        }

        /// <summary>
        /// True when EBT.EBTDeliveryMethod is "Online" (host based); else smart card (offline).
        /// </summary>
        public bool IsOnline
        {
            get { return string.Equals(this.Parameter("EBT.EBTDeliveryMethod"), "Online", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// First day of the issuance period today falls in: the 1st, or with a rolling cycle
        /// (FI.FoodIssuanceCycle) the family's floating day.
        /// </summary>
        public DateTime CurrentPeriodIssuanceDate
        {
            get
            {
                DateTime today = DateTime.Today;
                int day = this.IsYes("FI.FoodIssuanceCycle", "Rolling") && this.Family.FamilyFloatingDayToUse > 0 ? this.Family.FamilyFloatingDayToUse : 1;
                DateTime start = new DateTime(today.Year, today.Month, Math.Min(day, DateTime.DaysInMonth(today.Year, today.Month)));
                return start > today ? start.AddMonths(-1) : start;
            }
        }

        /// <summary>
        /// Benefits waiting to be issued (not yet on a card).
        /// </summary>
        public ClientList<cParticipantEBTIssuance> BenefitsToIssue { get; } = new ClientList<cParticipantEBTIssuance>();

        /// <summary>
        /// Issuances selected to be written.
        /// </summary>
        public ClientList<cParticipantEBTIssuance> NewIssuances { get; } = new ClientList<cParticipantEBTIssuance>();

        /// <summary>
        /// Issuances unselected (to be removed).
        /// </summary>
        public ClientList<cParticipantEBTIssuance> DeletedIssuances { get; } = new ClientList<cParticipantEBTIssuance>();

        /// <summary>
        /// Items to issue by period: the balance each period will hold.
        /// </summary>
        public Dictionary<IssuanceDates, ClientList<IssuanceItem>> ItemsToIssue { get; } = new Dictionary<IssuanceDates, ClientList<IssuanceItem>>();

        /// <summary>
        /// The economic unit's balance to issue by period, over the items to issue.
        /// </summary>
        public Dictionary<IssuanceDates, ClientList<EUBalanceToIssueItem>> EUBalanceToIssueItems { get; } = new Dictionary<IssuanceDates, ClientList<EUBalanceToIssueItem>>();

        /// <summary>
        /// Items to move from the hot card to its replacement, by period, as last worked out.
        /// </summary>
        public Dictionary<IssuanceDates, ClientList<IssuanceItem>> ItemsToTransfer { get; } = new Dictionary<IssuanceDates, ClientList<IssuanceItem>>();

        /// <summary>
        /// Items read from the card, by period.
        /// </summary>
        public Dictionary<IssuanceDates, ClientList<IssuanceItem>> ItemsOnCard { get; } = new Dictionary<IssuanceDates, ClientList<IssuanceItem>>();

        /// <summary>
        /// True once the card has been read.
        /// </summary>
        public bool CardRead { get; set; }

        /// <summary>
        /// True when the last initialization reloaded from the card: periods read from the card
        /// whose balance is off are then worked out too, without a selection.
        /// </summary>
        public bool ReloadFromCard { get; set; }

        /// <summary>
        /// Benefits on the card after the last read or write.
        /// </summary>
        public List<BenefitsData> LatestBenefits { get; } = new List<BenefitsData>();

        #endregion

        #region Methods

        /// <summary>
        /// The trimmed text of the system parameter, or null.
        /// </summary>
        public string Parameter(string name)
        {
            var parameter = this._data.SystemParameters.Find(item => item.Name == name);
            return parameter == null || parameter.CharacterValue == null ? null : parameter.CharacterValue.Trim();
        }

        /// <summary>
        /// The integer value of the system parameter (0 when it has none).
        /// </summary>
        public int IntegerParameter(string name)
        {
            var parameter = this._data.SystemParameters.Find(item => item.Name == name);
            return parameter == null ? 0 : parameter.IntegerValue.GetValueOrDefault();
        }

        /// <summary>
        /// True when the system parameter reads the value ("Y" counts as "Yes").
        /// </summary>
        public bool IsYes(string name, string value = "Yes")
        {
            string text = this.Parameter(name) ?? string.Empty;
            return string.Equals(text, value, StringComparison.OrdinalIgnoreCase) || (value == "Yes" && string.Equals(text, "Y", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The periods the card holds issued food for.
        /// </summary>
        public List<IssuanceDates> CardPeriods(cEBTCard card)
        {
            return card.cEBTIssuanceList.SelectMany(issuance => issuance.cEBTIssuedFoodList)
                .Select(food => new IssuanceDates(food.FirstUseDt.Date, food.LastUseDt.Date)).Distinct().ToList();
        }

        /// <summary>
        /// What the card holds for the period: issued food plus adjustments less purchases.
        /// </summary>
        public ClientList<IssuanceItem> CardBalance(cEBTCard card, IssuanceDates period)
        {
            ClientList<IssuanceItem> items = new ClientList<IssuanceItem>();
            foreach (cEBTIssuedFood food in card.cEBTIssuanceList.SelectMany(issuance => issuance.cEBTIssuedFoodList).Where(food => food.FirstUseDt.Date == period.FirstDate))
            {
                Add(items, this.FoodOf(food.PCon_ID), food.Quantity);
            }
            foreach (cEBTAdjustmentFood food in card.cEBTAdjustmentTransactionList.SelectMany(adjustment => adjustment.cEBTAdjustmentFoodList).Where(food => food.FirstUseDt.HasValue && food.FirstUseDt.Value.Date == period.FirstDate))
            {
                Add(items, this.FoodOf(food.PCon_ID), food.Quantity ?? 0);
            }
            foreach (IssuanceItem purchase in this.Purchases(card, period))
            {
                Add(items, purchase, -purchase.Quantity);
            }
            return items;
        }

        /// <summary>
        /// Works out, in date order, the items to issue and the balance to issue of every period with a selected
        /// or unselected issuance (and, after a reload from the card, of every period read from
        /// the card whose balance is off): the food packages in effect (issued and not
        /// unselected, or selected) less purchases and returned formula.
        /// </summary>
        public void Refresh()
        {
            this.ItemsToIssue.Clear();
            this.EUBalanceToIssueItems.Clear();
            cEBTCard card = this.ActiveCard;
            IEnumerable<IssuanceDates> periods = this.NewIssuances.Concat(this.DeletedIssuances)
                .Where(issuance => issuance.FirstUseDt.HasValue && issuance.LastUseDt.HasValue)
                .Select(issuance => new IssuanceDates(issuance.FirstUseDtDate.Value, issuance.LastUseDtDate.Value)).Distinct().ToList();
            foreach (IssuanceDates period in (this.ReloadFromCard ? periods.Union(this.ItemsOnCard.Keys) : periods).OrderBy(dates => dates.FirstDate).ToList())
            {
                ClientList<IssuanceItem> package = new ClientList<IssuanceItem>();
                ClientList<IssuanceItem> returned = new ClientList<IssuanceItem>();
                List<IssuanceItem> directShip = new List<IssuanceItem>();
                foreach (cParticipant part in this.UnitParticipants)
                {
                    foreach (cParticipantEBTIssuance issuance in part.cParticipantEBTIssuanceList.Where(item => item.FirstUseDtDate == period.FirstDate &&
                        (this.NewIssuances.Contains(item) || (!item.isNew && !this.DeletedIssuances.Contains(item)))))
                    {
                        issuance.FoodItems.ForEach(food => Add(package, new IssuanceItem { Category = food.CategoryNr, SubCategory = food.SubCategoryNr, Description = food.Description, UOM = food.UOM }, food.Quantity));
                        directShip.AddRange(issuance.FoodItems.Where(food => food.DirectShipIn).Select(food => new IssuanceItem { Category = food.CategoryNr, SubCategory = food.SubCategoryNr }));
                    }
                    part.cReturnedFormulaList.Where(formula => formula.FirstUseDtToUse.Date == period.FirstDate).ToList()
                        .ForEach(formula => Add(returned, this.FoodOf(formula.PCon_ID), formula.Quantity ?? 0));
                }
                ClientList<IssuanceItem> purchased = card == null ? new ClientList<IssuanceItem>() : this.Purchases(card, period);
                ClientList<IssuanceItem> onCard = card == null ? new ClientList<IssuanceItem>() : this.CardBalance(card, period);
                ClientList<IssuanceItem> items = new ClientList<IssuanceItem>();
                ClientList<EUBalanceToIssueItem> balances = new ClientList<EUBalanceToIssueItem>();
                foreach (IssuanceItem food in package.Union(onCard))
                {
                    decimal b2i = Math.Max(0, Quantity(package, food) - Quantity(purchased, food) - Quantity(returned, food));
                    IssuanceItem item = new IssuanceItem { Category = food.Category, SubCategory = food.SubCategory, Description = food.Description, UOM = food.UOM, Quantity = b2i, NewQuantity = b2i };
                    string shortText = string.Format("{0:00}/{1:000}", food.Category, food.SubCategory);
                    items.Add(item);
                    balances.Add(new EUBalanceToIssueItem(item)
                    {
                        FoodDescription = shortText + " " + food.Description,
                        FoodDescriptionShort = shortText,
                        IssuanceCode = this._data.Products.Where(product => this.FoodOf(product).Equals(food)).Select(product => product.IssuanceCd).FirstOrDefault(),
                        UOM = food.UOM,
                        FoodPackageQuantity = Quantity(package, food),
                        ReturnedFormulaQuantity = Quantity(returned, food),
                        PurchasedQuantity = Quantity(purchased, food),
                        CBCQuantity = Quantity(onCard, food),
                        CurrentBalance = Quantity(onCard, food),
                        B2IQuantity = b2i,
                        DirectShip = directShip.Contains(food),
                        UndistributedQuantity = b2i - Quantity(onCard, food)
                    });
                }
                if (!periods.Contains(period) && balances.All(balance => balance.QuantityToBeIssued == balance.CurrentBalance))
                {
                    continue;
                }
                this.ItemsToIssue[period] = items;
                this.EUBalanceToIssueItems[period] = balances;
            }
        }

        /// <summary>
        /// True when the item of the period's balance to issue ships directly.
        /// </summary>
        public bool IsDirectShip(IssuanceDates period, IssuanceItem item)
        {
            ClientList<EUBalanceToIssueItem> balances;
            return this.EUBalanceToIssueItems.TryGetValue(period, out balances) && balances.Any(balance => balance.BaseItem == item && balance.DirectShip);
        }

        /// <summary>
        /// Saves the family through the clinic services, as the EBT host records an issuance;
        /// benefits still new (not issued) are left out.
        /// </summary>
        public void SaveFamily()
        {
            this.RemoveAllNewIssuances();
            this._clinicService.SaveBenefitFamily();
        }

        /// <summary>
        /// Takes the new (not issued) issuances out of the participants.
        /// </summary>
        public void RemoveAllNewIssuances()
        {
            this.Family.cParticipantList.ForEach(part => part.cParticipantEBTIssuanceList.RemoveAll(issuance => issuance.isNew));
        }

        /// <summary>
        /// Periods of the hot card, not yet over, that its replacement (the active card) does
        /// not hold yet.
        /// </summary>
        public List<IssuanceDates> PendingTransferDates()
        {
            cEBTCard active = this.ActiveCard;
            cEBTCard hot = this.HotCard;
            if (active == null || hot == null || active == hot || !active.IsAReplacementCard)
            {
                return new List<IssuanceDates>();
            }
            List<IssuanceDates> onActive = this.CardPeriods(active);
            return this.CardPeriods(hot).Where(period => period.LastDate >= DateTime.Today && !onActive.Contains(period)).OrderBy(period => period.FirstDate).ToList();
        }

        /// <summary>
        /// Works out the items to transfer: the hot card's balance of each pending period.
        /// </summary>
        public void RefreshTransfers()
        {
            this.ItemsToTransfer.Clear();
            foreach (IssuanceDates period in this.PendingTransferDates())
            {
                this.ItemsToTransfer[period] = this.CardBalance(this.HotCard, period);
            }
        }

        /// <summary>
        /// Reads the periods of the card back into the items on the card, and the benefits of the
        /// receipt from them.
        /// </summary>
        public void ReadBack(cEBTCard card, IEnumerable<IssuanceDates> periods)
        {
            this.ItemsOnCard.Clear();
            this.LatestBenefits.Clear();
            foreach (IssuanceDates period in periods.ToList())
            {
                this.ItemsOnCard[period] = this.CardBalance(card, period);
                this.LatestBenefits.AddRange(this.ItemsOnCard[period].Select(item => new BenefitsData { FirstUseDt = period.FirstDate, LastUseDt = period.LastDate, FoodDescription = item.Description, Quantity = item.Quantity, UOM = item.UOM }));
            }
            this.CardRead = true;
        }

        /// <summary>
        /// The items on the card as the card-contents XML kept with a card transaction.
        /// </summary>
        public string CardContentsXml(cEBTCard card)
        {
            return new XElement("CardContents", new XAttribute("CardNr", card.CardNr),
                this.ItemsOnCard.OrderBy(pair => pair.Key.FirstDate).Select(pair => new XElement("Period",
                    new XAttribute("FirstUseDt", pair.Key.FirstDate.ToString("yyyy-MM-dd")), new XAttribute("LastUseDt", pair.Key.LastDate.ToString("yyyy-MM-dd")),
                    pair.Value.Select(item => new XElement("Food", new XAttribute("Category", item.Category), new XAttribute("SubCategory", item.SubCategory),
                        new XAttribute("Description", item.Description ?? string.Empty), new XAttribute("Quantity", item.Quantity.ToString(CultureInfo.InvariantCulture)), new XAttribute("UOM", item.UOM ?? string.Empty)))))).ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// The food of a product container, by the food rules.
        /// </summary>
        public IssuanceItem FoodOf(Guid? containerId)
        {
            cProdContainerReadOnly container = this._data.Containers.Find(item => item.ID == containerId);
            return this.FoodOf(container == null ? null : this._data.Products.Find(product => product.ID == container.Prod_ID));
        }

        /// <summary>
        /// The first product container of the item's food, by the food rules, or null.
        /// </summary>
        public Guid? ContainerOf(IssuanceItem item)
        {
            cProductReadOnly product = this._data.Products.Find(candidate => this.FoodOf(candidate).Equals(item));
            cProdContainerReadOnly container = product == null ? null : this._data.Containers.Find(candidate => candidate.Prod_ID == product.ID);
            return container == null ? (Guid?)null : container.ID;
        }

        /// <summary>
        /// Quantity of the food in the items (0 when absent).
        /// </summary>
        public static decimal Quantity(ClientList<IssuanceItem> items, IssuanceItem food)
        {
            IssuanceItem found = items.Find(item => item.Equals(food));
            return found == null ? 0 : found.Quantity;
        }

        private IssuanceItem FoodOf(cProductReadOnly product)
        {
            if (product == null)
            {
                return new IssuanceItem();
            }
            cFoodCategoryReadOnly category = this._data.FoodCategories.Find(item => item.ID == product.FC_ID);
            return new IssuanceItem { Category = category == null ? 0 : category.CategoryNr, SubCategory = product.SubCategoryNr, Description = product.Name, UOM = product.UOMCd };
        }

        private ClientList<IssuanceItem> Purchases(cEBTCard card, IssuanceDates period)
        {
            ClientList<IssuanceItem> items = new ClientList<IssuanceItem>();
            foreach (cARFD4 purchase in card.cARFD4List.Where(item => item.LocalTxnDtTime.Date >= period.FirstDate && item.LocalTxnDtTime.Date <= period.LastDate))
            {
                foreach (cARFE2 food in purchase.cARFE2List)
                {
                    IssuanceItem item = this.FoodOf(this._data.Products.Find(product => this.FoodOf(product).Equals(new IssuanceItem { Category = food.CategoryNr, SubCategory = food.SubCategoryNr })));
                    Add(items, new IssuanceItem { Category = food.CategoryNr, SubCategory = food.SubCategoryNr, Description = item.Description, UOM = item.UOM }, food.PurchasedUnits);
                }
            }
            return items;
        }

        private static void Add(ClientList<IssuanceItem> items, IssuanceItem food, decimal quantity)
        {
            IssuanceItem item = items.Find(candidate => candidate.Equals(food));
            if (item == null)
            {
                item = new IssuanceItem { Category = food.Category, SubCategory = food.SubCategory, Description = food.Description, UOM = food.UOM };
                items.Add(item);
            }
            item.Quantity += quantity;
            item.NewQuantity += quantity;
        }

        #endregion
    }
}
