/*
 * Drives a modal popup that shows an economic unit's remaining benefit balance and collects a
 * reason before issuing. The two injected EBT services supply the data: their setters copy card,
 * family and balance values into this presenter, and the view reads them through the internal
 * properties. Validate checks the reason, the comment and the rounded quantities.
 * SendBalanceToIssueReponse publishes the reason code and comment as a global event. Validation
 * and change checks look only at balance entries whose period starts on the service's current
 * issuance date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.Custom;
using TALMEBEX.CodeController.Interface.BusinessEntities;
using TALMEBEX.CodeController.Interface.Services;
using TALMEBEX.EBTServices.Interface.BusinessEntities.Custom;
using TALMEBEX.EBTServices.Interface.Services;
using TALMEBEX.ErrorMessageController.Interface.BusinessEntities;
using TALMEBEX.ErrorMessageController.Interface.Services;
using TALMEBEX.Infrastructure.Interface;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface.WICExtensions;
using TALMEBEX.Infrastructure.Library.UI;
using TALMEBEX.SecurityController.Interface.Services;
using TALMEBEX.SystemParameterController.Interface.Services;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;

namespace TALMEBEX.FoodBenefitsEBT.Views
{
	public class EUBalanceToIssuePopupPresenter : Presenter<IEUBalanceToIssuePopup>
	{
		#region Private Variables
		private ISystemParameterService _systemParmService;
		private WindowWorkspace _myWorkSpace;
		private ClientList<cCode> _reasonCodeList;
		private ICodeService _codeService;
		private string _cardNumber;
		/// <summary>
		/// These are the agency and clinic of the current benefit family, captured at injection and
		/// passed to the permission lookup in GetSecurityAccess.
		/// </summary>
		private Guid? _laID;
		private Guid? _clinicID;
		private IFoodIssuanceEBTService _issueEBTService;
		private IDistributionPurchaseEBTService _distEBTService;

		private ISecurityService _securityService;
		internal IErrorMessageService _errorService;
		#endregion

		#region Properties
		[ServiceDependency]
		public ISecurityService SecurityService
		{
			get { return _securityService; }
			set { _securityService = value; }
		}

		[ServiceDependency]
		public IErrorMessageService ErrorService
		{
			get { return _errorService; }
			set { _errorService = value; }
		}

		[ServiceDependency]
		public ICodeService CodeService
		{
			set { _codeService = value; }
		}

		[ServiceDependency]
		public ISystemParameterService SysParamService
		{
			set { _systemParmService = value; }
		}

		[ServiceDependency]
		public IFoodIssuanceEBTService IssueEBTService
		{
			// Reads the card, income family and benefit family once, when the service is injected,
			// so later changes on the service are not seen here. Each member is dereferenced, so
			// all of them must already be set on the service.
			set
			{
				_issueEBTService = value;
				_cardNumber = _issueEBTService.MostRecentActiveCard.CardNr.ToString();
				EUNbr = _issueEBTService.CurrentIncomeFamily.EconomicUnitNr.ToString();
				EUName = _issueEBTService.CurrentIncomeFamily.Description;
				IsOnline = _issueEBTService.IsOnline;
				_clinicID = _issueEBTService.CurrentBenefitFamily.ClinicId;
				_laID = _issueEBTService.CurrentBenefitFamily.LocalAgencyId;
			}
		}

		[ServiceDependency]
		public IDistributionPurchaseEBTService DistributionEBTService
		{
			// Keeps the dictionary object returned by the service at injection; the view and
			// Validate both read from it.
			set
			{
				_distEBTService = value;
				EUBalanceToIssueItems = _distEBTService.EUBalanceToIssueItems;
			}
		}

		internal string EUName { get; set; }

		internal string EUNbr { get; set; }

		internal bool IsOnline { get; set; }

		internal bool CanIssueBenefits
		{
			// True only when ItemsToIssue has a period key that starts on the current issuance
			// date; keys are matched by FirstDate alone.
			get { return _distEBTService.ItemsToIssue.Keys.FirstOrDefault(id => id.FirstDate == _issueEBTService.CurrentPeriodIssuanceDate) != null; }
		}

		internal DateTime CurrentPeriodIssuanceDate
		{
			get { return _issueEBTService.CurrentPeriodIssuanceDate; }
		}

		internal string CardNumber
		{
			get
			{
				// For example, "1234567890123456" becomes "12345678-90123456". A longer number
				// keeps only its first 16 characters, and a shorter number or null is returned as
				// it is.
				var cardNr = string.Empty;
				// Format card number .
				if (this._cardNumber != null && this._cardNumber.Length >= 16)
				{
					cardNr = this._cardNumber.Substring(0, 8) + "-" + this._cardNumber.Substring(8, 8);
				}
				else
				{
					cardNr = this._cardNumber;
				}
				return cardNr;
			}
			set { _cardNumber = value; }
		}

		internal Dictionary<IssuanceDates, ClientList<EUBalanceToIssueItem>> EUBalanceToIssueItems { get; set; }

		public ClientList<cCode> ReasonCodeList
		{
			get
			{
				// Loaded on first read and cached, so later reads return the same list.
				if (_reasonCodeList == null)
				{
					_reasonCodeList = _codeService.GetCodeList(195, true, true).cCodeList;
				}
				return _reasonCodeList;
			}
		}

		public bool AllowDirectShip
		{
			get { return _distEBTService.AllowDirectShip; }
		}
		#endregion

		#region Events
		[EventPublication("EUBalanceToIssueReponse", PublicationScope.Global)]
		public event EventHandler<EventArgs<string, string>> EUBalanceToIssueResponse;
		#endregion

		internal IUnitAccess GetSecurityAccess(string viewName, bool inclFamClIdAndLAId)
		{
			// Passing true scopes the permission to the benefit family's agency and clinic
			// captured at injection; false asks without them.
			return inclFamClIdAndLAId
				       ? _securityService.GetUnitPermission("CS", viewName, _laID, _clinicID)
				       : _securityService.GetUnitPermission("CS", viewName);
		}

		internal void SendBalanceToIssueReponse(string reasonCode, string reasonComment)
		{
			// Subscribers get the reason code as the first argument and the comment as the second;
			// with no subscribers nothing is sent.
			EventArgs<string, string> evntArgs = new EventArgs<string, string>(reasonCode, reasonComment);
			if (EUBalanceToIssueResponse != null)
				EUBalanceToIssueResponse(this, evntArgs);
		}

		public void OnCloseView()
		{
			base.CloseView();
		}

		public override void OnViewReady()
		{
			base.OnViewReady();
			// Runs after the base ready handling, and the modal workspace is made closable before
			// the view binds its data.
			_myWorkSpace = (WindowWorkspace) WorkItem.Workspaces.Get("ModalWindows");
			_myWorkSpace.CanClose = true;
			View.BindData();
		}

		internal bool Validate(string reason, string comment)
		{
			var isValid = true;
			// Clears any earlier error. Every check below still runs after one fails, and each
			// failure sends its own error, so the last failing check is the one set last.
			View.SetStatusBarError(null);
			if (string.IsNullOrWhiteSpace(reason))
			{
				isValid = false;
				var errDC = WorkItem.Services.Get<IErrorMessageService>(true).GetErrorMessage(9001);
				errDC.PublicErrorDc = string.Format(errDC.PublicErrorDc, new List<string> { "Reason" }.ToArray());
				View.SetStatusBarError(errDC);
			}

			// A comment is required only when the reason is OTHR.
			if (!string.IsNullOrWhiteSpace(reason) && reason.IsEqual("OTHR") && string.IsNullOrWhiteSpace(comment))
			{
				isValid = false;
				var errDC = WorkItem.Services.Get<IErrorMessageService>(true).GetErrorMessage(9012);
				errDC.PublicErrorDc = string.Format(errDC.PublicErrorDc, new List<string> { "Comment", "Other", "Reason" }.ToArray());
				View.SetStatusBarError(errDC);
			}
			ClientList<EUBalanceToIssueItem> items = null;
			// Only entries for the period starting on the current issuance date are checked; with
			// no such period or no items, the quantity checks are skipped.
			var curIssueDates = EUBalanceToIssueItems.Keys.Where(period => period.FirstDate == CurrentPeriodIssuanceDate).FirstOrDefault();
			if (curIssueDates != null)
			{
				items = EUBalanceToIssueItems[curIssueDates];
			}
			if (items != null && items.Count > 0)
			{
				cErrorMessage errorDC = null;
				List<string> messageArgs = null;
				foreach (EUBalanceToIssueItem item in items)
				{
					// An item fails when its quantity differs from its rounded quantity and its
					// code is QRTR or HALF; other codes pass. QRTR shows the quantity with two
					// decimals and HALF with one, so 2.3 appears as "2.30" and "2.3".
					if (item.QuantityToBeIssued != item.RoundedQuantityToBeIssued)
					{
						switch (item.IssuanceCode)
						{
							case "QRTR":
								isValid = false;
								errorDC = WorkItem.Services.Get<IErrorMessageService>(true).GetErrorMessage(31043);
								messageArgs = new List<string>
											  {
												"Qty",
												item.QuantityToBeIssued.ToString("##0.00") + " for Cat/SubCat " + item.FoodDescriptionShort,
												"Quarter"
											  };
								errorDC.PublicErrorDc = string.Format(errorDC.PublicErrorDc, messageArgs.ToArray());
								View.SetStatusBarError(errorDC);
								break;
							case "HALF":
								if (item.QuantityToBeIssued != item.RoundedQuantityToBeIssued)
								{
									isValid = false;
									errorDC = WorkItem.Services.Get<IErrorMessageService>(true).GetErrorMessage(31043);
									messageArgs = new List<string>
								  			{
											    "Qty", item.QuantityToBeIssued.ToString("##0.0") + " for Cat/SubCat " + item.FoodDescriptionShort,
								   				"Half"
								  			};
									errorDC.PublicErrorDc = string.Format(errorDC.PublicErrorDc, messageArgs.ToArray());
									View.SetStatusBarError(errorDC);
								}
								break;
						}
					}
				}
			}
			return isValid;
		}

		internal bool IsOriginalState(Dictionary<IssuanceDates, ClientList<EUBalanceToIssueItem>> euBalanceToIssueItems)
		{
			var isOriginalState = true;
			// True unless the current period has an item whose quantity to be issued has changed;
			// a dictionary without that period counts as unchanged.
			var curIssueDates = euBalanceToIssueItems.Keys.Where(period => period.FirstDate == CurrentPeriodIssuanceDate).FirstOrDefault();
			if (curIssueDates != null)
			{
				isOriginalState = euBalanceToIssueItems[curIssueDates].Where(item => item.HasQuantityToBeIssuedChanged).FirstOrDefault() == null;
			}
			return isOriginalState;
		}


		internal ClientList<Alert> ValidateItemToIssue()
		{
			// Starts as null and is passed by reference, so the caller gets whatever the service
			// leaves in it, which may still be null.
			ClientList<Alert> alerts = null;
			_distEBTService.ValidateItemsToIssue(ref alerts);
			return alerts;
		}
	}
}
