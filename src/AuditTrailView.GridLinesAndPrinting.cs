/*
 * Builds fixed-width text rows for tree nodes that list issued food, purchases and balances, and
 * prints the issued-food list with certification lines as a paged report. The lookup helpers fill
 * caller variables from food item, detail product and container lists held by the presenter,
 * loading the view's cached lists on first use. Three row builders each flip their own colour
 * field on every data row, so alternating shading carries over between calls. Printing runs
 * BeginPrint once, then QueryPageSettings and PrintPage for each page. PrintPage resumes from the
 * row cursors that BeginPrint zeroes, so the same data can be printed again.
 */
namespace TALMEBEX.FoodBenefitsEBT
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Microsoft.VisualBasic;

	using TALMEBEX.Infrastructure.Library;
	using TALMEBEX.Infrastructure.Layout;
	using TALMEBEX.Infrastructure.Interface.BusinessEntities;
	using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities;
	using TALMEBEX.FoodBenefitsEBT.Interface.BusinessEntities;
	using TALMEBEX.FoodRuleController.Interface;
	using TALMEBEX.FoodRuleController.Interface.BusinessEntities;

	public partial class AuditTrailView
    {
		#region Class Properties

		/// <summary>
		/// Holds one card transaction: its period, transaction date, type code and card. The
		/// constructor sets those five values and leaves TransactionID null and both flags false
		/// until a caller sets them.
		/// </summary>
		public class cMyCardTransactionsInfo
		{
			public cMyCardTransactionsInfo(DateTime StartDt, DateTime EndDt,
				DateTime TransactionDt, string TransactionType,
				cEBTCard Card)
			{
				_StartDt = StartDt;
				_EndDt = EndDt;
				_TransactionDt = TransactionDt;
				_TransactionTypeCd = TransactionType;
				_card = Card;
			}

			private Guid? _transactionID;
			public Guid? TransactionID
			{
				get { return _transactionID; }
				set { _transactionID = value; }
			}
			private DateTime _StartDt;
			public DateTime StartDt
			{
				get { return _StartDt; }
				set { _StartDt = value; }
			}
			private DateTime _TransactionDt;
			public DateTime TransactionDt
			{
				get { return _TransactionDt; }
				set { _TransactionDt = value; }
			}
			private DateTime _EndDt;
			public DateTime EndDt
			{
				get { return _EndDt; }
				set { _EndDt = value; }
			}
			private string _TransactionTypeCd;
			public string TransactionType
			{
				get { return _TransactionTypeCd; }
				set { _TransactionTypeCd = value; }
			}
			private cEBTCard _card;
			public cEBTCard Card
			{
				get { return _card; }
				set { _card = value; }
			}
			/// <summary>
			/// Both flags start false and change only through their setters.
			/// </summary>
			bool _isTranfer = false;
			public bool IsTranfer
			{
				get { return _isTranfer; }
				set { _isTranfer = value; }
			}
			bool _isCancelled = false;
			public bool IsCancelled
			{
				get { return _isCancelled; }
				set { _isCancelled = value; }
			}
		}

		public partial class cMyIssuedFoodList
		{
			/// <summary>
			/// Backing fields for one issued food line. The print loop reads StartDt, EndDt,
			/// CategoryName, SubCategoryName, Units and UOM from each item.
			/// </summary>
			private Guid? _PCon_ID;
			private string _CategorySubCategoryDesc;
			private decimal _Units;
			private string _UOM;
			private DateTime _StartDt;
			private DateTime _EndDt;
			private Int32 _CategoryNr;
			private string _CategoryName;
			private Int32 _SubCategoryNr;
			private string _SubCategoryName;
			private string _Direct;
			private string _FirstUseDt;
			private string _LastUseDt;
			private string _UPC;
			private string _UPCName;
			private double _ClaimedAmt;
			private double _PaidAmt;

			public cMyIssuedFoodList()
			{
			}


		}
		#endregion

		#region Form Methods
		#region Tree Node Control Methods
		/// <summary>
		/// Returns a tree node whose text is one fixed-width row, so columns line up in monospaced
		/// Courier New. A data row is 35 characters of category, 7 of right-aligned units, one
		/// space and 5 of UOM, making 48. When DirectShipState is set, a Direct column is added on
		/// the end.
		/// </summary>
		private TreeNode GetIssuanceGridLines(bool IsHeader, string Category, string Units, string UOM, string Direct, string FUDT, string LUDT)
		{
			//This is what our return data will be.
			TreeNode newnode = new TreeNode();

			//Build the grid.
			string strBlankChar = Convert.ToString(Convert.ToChar(" "));

			// Header rows use a bold 8-point font and leave the row colour toggle alone, so
			// shading starts from wherever the last data row left it.
			if ((IsHeader))
			{
				newnode.NodeFont = new Font("Courier New", 8, System.Drawing.FontStyle.Bold);
				
				if (_presenter.DirectShipState)
				{
					newnode.Text = "Category / SubCategory".PadRight(35) + "Units".PadLeft(7) + strBlankChar.PadRight(1) + "UOM".PadRight(5) + "Direct".PadRight(7);
				}
				else
				{
					newnode.Text = "Category / SubCategory".PadRight(35) + "Units".PadLeft(7) + strBlankChar.PadRight(1) + "UOM".PadRight(5);
				}
			}	
			else
			{
				// Trimming comes before truncation, so leading spaces do not use up column width.
				// Each of these strings must be non-null on a data row, because Trim is called on
				// them.
				Category = Category.Trim();
				Units = Units.Trim();
				UOM = UOM.Trim();
				Direct = Direct.Trim();

				if (Category.Length > 35)
				{
					Category = Category.Substring(0, (35));
				}
				// Units is cut to 6 characters and then padded left to 7, so at least one space
				// separates it from the category. For example, "12.5" becomes "   12.5".
				if (Units.Length > 6)
				{
					Units = Units.Substring(0, (6));
				}
				if (UOM.Length > 5)
				{
					UOM = UOM.Substring(0, (5));
				}
				if (Direct.Length > (5))
				{
					Direct = Direct.Substring(0, (5));
				}

				// The field keeps its value between calls, so consecutive data rows alternate
				// between LightGray and White, even across separate grids built with this method.
				if (_GridALastColor)
				{
					newnode.BackColor = Color.LightGray;
					_GridALastColor = false;
				}
				else
				{
					newnode.BackColor = Color.White;
					_GridALastColor = true;
				}

				newnode.NodeFont = new Font("Courier New", 9);

				if (_presenter.DirectShipState)
				{
					newnode.Text = Category.PadRight(35) + Units.PadLeft(7) + strBlankChar.PadRight(1) + UOM.PadRight(5) + Direct.PadRight(6);
				}
				else
				{
					newnode.Text = Category.PadRight(35) + Units.PadLeft(7) + strBlankChar.PadRight(1) + UOM.PadRight(5);
				}
			}
			return newnode;
		}

		/// <summary>
		/// Trimming and truncation run before the IsHeader check, so a header call must also pass
		/// non-null Category, Units, UOM, UPC and UPCName. Data rows have widths of 35, 7, 1, 5,
		/// 13, 1 and 25, followed by the claimed and paid amounts, each padded left to 8 with two
		/// spaces between them.
		/// </summary>
		private TreeNode GetPurchaseGrid(bool IsHeader, string Category, string Units, string UOM,
			string UPC, string UPCName, string ClaimedAmt, string PaidAmt)
		{
			TreeNode newnode = new TreeNode();
			string strBlankChar = Convert.ToString(Convert.ToChar(" "));

			Category = Category.Trim();
			Units = Units.Trim();
			UOM = UOM.Trim();
			UPCName = UPCName.Trim();

			if (Category.Length > 35)
			{
				Category = Category.Substring(0, (35));
			}
			if (Units.Length > 6)
			{
				Units = Units.Substring(0, (6));
			}
			if (UOM.Length > 5)
			{
				UOM = UOM.Substring(0, (5));
			}
			if (UPC.Length > 13)
			{
				UPC = UPC.Substring(0, (13));
			}
			if (UPCName.Length > 25)
			{
				UPCName = UPCName.Substring(0, (25));
			}
			ClaimedAmt.PadLeft(5).Substring(0, 5);
			PaidAmt.PadLeft(5).Substring(0, 5);
			
			if (IsHeader)
			{
				newnode.NodeFont = new Font("Courier New", 8, System.Drawing.FontStyle.Bold);
				newnode.Text = "Category / Subcategory".PadRight(35) + "Units".PadLeft(7) + strBlankChar.PadRight(1) + "UOM".PadRight(5) + "UPC/PLU".PadRight(13) + strBlankChar.PadRight(1) + "UPC/PLU Name".PadRight(25) + "Claimed Amt".PadLeft(7) + strBlankChar.PadRight(1) + "Paid Amt".PadLeft(7) + strBlankChar.PadRight(1);
			}
			else
			{
				// This uses its own toggle, separate from the issuance grid, so the two grids
				// shade independently.
				if (_GridBLastColor)
				{
					newnode.BackColor = Color.LightGray;
					_GridBLastColor = false;
				}
				else
				{
					newnode.BackColor = Color.White;
					_GridBLastColor = true;
				}
				newnode.NodeFont = new Font("Courier New", 9);

				newnode.Text = Category.PadRight(35) + Units.PadLeft(7) + strBlankChar.PadRight(1) + UOM.PadRight(5) + UPC.PadRight(13) + strBlankChar.PadRight(1) + UPCName.PadRight(25) + ClaimedAmt.PadLeft(8) + strBlankChar.PadRight(1) + strBlankChar.PadRight(1) + PaidAmt.PadLeft(8);
			}
			return newnode;
		}

		/// <summary>
		/// IsChange only picks the header label. A data row has the same 35/7/1/5 layout as the
		/// issuance grid, without a Direct column.
		/// </summary>
		private TreeNode GetGridBalance(bool IsHeader, bool IsChange, string Category, string Units, string UOM)
		{
			//This is what our return data will be.
			TreeNode newnode = new TreeNode();

			//Build the grid.
			string strBlankChar = Convert.ToString(Convert.ToChar(" "));

			if ((IsHeader))
			{
				newnode.NodeFont = new Font("Courier New", 8, System.Drawing.FontStyle.Bold);
				if ((IsChange))
				{
					newnode.Text = "Category / SubCategory Changes".PadRight(35) + "Units".PadLeft(7) + strBlankChar.PadRight(1) + "UOM".PadRight(6);
				}
				else
				{
					newnode.Text = "Category / SubCategory".PadRight(35) + "Units".PadLeft(7) + strBlankChar.PadRight(1) + "UOM".PadRight(6);
				}
			}
			else
			{
				// Category is trimmed and truncated only when it is non-empty. An empty category
				// still gets padded to 35 spaces below.
				if ((Category.Length > 0))
				{
					Category = Category.Trim();
					if (Category.Length > 35)
					{
						Category = Category.Substring(0, (35));
					}
				}
				Units = Units.Trim();
				UOM = UOM.Trim();
				// Units may keep 7 characters here, unlike 6 in the other grids. A 7-character
				// value such as "1234567" fills its padded width exactly and sits directly against
				// the category text.
				if (Units.Length > 7)
				{
					Units = Units.Substring(0, (7));
				}
				if (UOM.Length > 5)
				{
					UOM = UOM.Substring(0, (5));
				}

				if (_GridBalanceLastColor)
				{
					newnode.BackColor = Color.LightGray;
					_GridBalanceLastColor = false;
				}
				else
				{
					newnode.BackColor = Color.White;
					_GridBalanceLastColor = true;
				}

				newnode.NodeFont = new Font("Courier New", 9);
				newnode.Text = Category.PadRight(35) + Units.PadLeft(7) + strBlankChar.PadRight(1) + UOM.PadRight(5);
			}
			return newnode;
		}
		#endregion


		/// <summary>
		/// Looks up one detail product and writes its UPC, UOM, container id, description, benefit
		/// quantity and exclusion flag into the caller's ref variables. The ref values are changed
		/// only when a match is found; otherwise the caller's values are left as they were.
		/// </summary>
		private void GetDetailProduct(Nullable<Guid> DP_ID, ref Guid PCon_Id, ref string UPC, ref string UPCName, DateTime PurchaseDt, ref string UOM, ref double BenefitQuantity, ref bool ExcludedIn, Nullable<Guid> DPI_ID)
		{
			// The cached list is reloaded from the presenter whenever it is empty, so an empty
			// presenter list leads to a reload on every call.
			if (_detailProducts.Count == 0)
			{
				_detailProducts = _presenter.AllDetailProduct;
			}
			Hashtable parmList = new Hashtable();
			// DP_ID is used when it has a non-empty value. Otherwise DPI_ID is used when it has a
			// non-empty value. If neither qualifies, no ID filter is added.
			if (DP_ID.HasValue && !(DP_ID.Value.Equals(Guid.Empty)))
			{
				parmList.Add("ID", DP_ID);
			}
			else
			{
				if (DPI_ID.HasValue)
				{
					if (!(DPI_ID.Value.Equals(Guid.Empty)))
					{
						parmList.Add("ID", DPI_ID);
					}
				}
			}

			ClientList<cDetailProductReadOnly> newlist = new ClientList<cDetailProductReadOnly>();
			_detailProducts.FindIntheList(parmList, newlist);
			if (newlist != null)
			{
				if (newlist.Count > 0)
				{
					// Only the first match is used.
					cDetailProductReadOnly detailProduct = newlist[0];
					UPC = detailProduct.UPC;
					UOM = detailProduct.UnitofMeasureCd;
					PCon_Id = detailProduct.PCon_ID;
					UPCName = detailProduct.Description;
					// A missing benefit quantity becomes 0 and a missing exclusion flag becomes
					// false, so the caller always gets a definite value on a match.
					if (detailProduct.BenefitQty.HasValue)
					{
						BenefitQuantity = Convert.ToDouble(detailProduct.BenefitQty);
					}
					else
					{
						BenefitQuantity = 0;
					}
					if (detailProduct.ExcludeIn.HasValue)
					{
                        ExcludedIn = detailProduct.ExcludeIn.Value;
					}
					else
					{
						ExcludedIn = false;
					}
				}
			}
		}

		/// <summary>
		/// Fills UOM, the category/subcategory text, and the numbers and names for a container id.
		/// It first looks for a food item with that ContainerID. If there is none, it falls back to
		/// the product container list and the presenter's product description. Nothing is changed
		/// when _foodItems is null.
		/// </summary>
		private void GetCategorySubcategoryByPCON_ID(Guid PCon_ID, ref string UOM, ref string CategorySubCategoryDesc, ref int CategoryNr, ref string CategoryName, ref int SubCategoryNr, ref string SubCategoryName, string UPCName, Guid prodID)
		{
			ClientList<cProdContainerReadOnly> prodContainers = new ClientList<cProdContainerReadOnly>();

			//Need to check what is on container file first because check won't have foodbenefitissue with just the PCONID
			prodContainers = _presenter.ProductContainers;
			
			if (!(_foodItems == null))
			{
				Hashtable parmList = new Hashtable();
				parmList.Add("ContainerID", PCon_ID);
				if (_foodItems.Count == 0)
				{
					_foodItems = _presenter.AllFoodItems;
				}
				ClientList<cFIFoodItem> foodItemlist = new ClientList<cFIFoodItem>();
				_foodItems.FindIntheList(parmList, foodItemlist);
				if (foodItemlist.Count > 0)
				{
					cFIFoodItem foodItem = foodItemlist[0];
					// _PrintLongDc decides between the presenter's long UOM description and the
					// raw container size code. The same choice is made again in the fallback
					// branch.
					if (_PrintLongDc)
					{
						UOM = _presenter.UOM(foodItem.ContainerSizeCd);
					}
					else
					{
						UOM = foodItem.ContainerSizeCd;
					}
					CategorySubCategoryDesc = foodItem.CatSubCategoryDisplayName;
					// The category and subcategory numbers are converted from the food item's
					// fields. A value that Convert.ToInt32 cannot convert throws.
					CategoryNr = Convert.ToInt32(foodItem.CategoryNr);
					CategoryName = foodItem.CategoryName;
					SubCategoryNr = Convert.ToInt32(foodItem.SubcategoryNr);
					SubCategoryName = foodItem.SubCategoryName;
				}
				else
				{
					string UPC = string.Empty;
					string UOMDesc = string.Empty;
					Guid ProductID = Guid.Empty;
					string FIDc = string.Empty;

					//Need to find the UPC name and the subcatetegory name
					Hashtable containerINFO = new Hashtable();
					containerINFO.Add("ID", PCon_ID);
					cProdContainerReadOnly finalContainer = null;
					// Finding the container gives the product id, FIDc and size code. When no
					// container matches, UOM keeps the caller's value and FIDc stays empty.
					prodContainers.FindFirstInTheList(containerINFO, ref finalContainer);
					if (!(finalContainer == null))
					{
						ProductID = finalContainer.Prod_ID;
						FIDc = finalContainer.FIDc;
						if (_PrintLongDc)
						{
							UOM = _presenter.UOM(finalContainer.ContainerSizeCd);
						}
						else
						{
							UOM = finalContainer.ContainerSizeCd;
						}
					}

					// The caller's incoming numbers go to the presenter as strings, and the values
					// that come back are parsed again. This means GetProductDescription must
					// return numeric text.
					string CatNr = CategoryNr.ToString();
					string SubCatNr = SubCategoryNr.ToString();
					_presenter.GetProductDescription(PCon_ID, ref UPC, ref UOMDesc, ref CatNr, ref CategoryName, ref SubCatNr, ref SubCategoryName, ProductID);
					CategoryNr = Convert.ToInt32(CatNr);
					SubCategoryNr = Convert.ToInt32(SubCatNr);
					// The description is built as the category padded to 2 digits, the subcategory
					// padded to 3, and then FIDc. For example, 3, 12 and "ABC" give "03 012 ABC".
					CategorySubCategoryDesc = CatNr.PadLeft(2, '0') + " " + SubCatNr.PadLeft(3, '0') + " " + FIDc;
					// In long mode, a blank UOM takes the presenter's description. In short mode,
					// the UPC text is used only when UOM is exactly empty, so a null or
					// whitespace-only UOM stays as it is.
					if (string.IsNullOrWhiteSpace(UOM))
					{
						if (_PrintLongDc)
						{
							UOM = UOMDesc;
						}
						else if (UOM == "")
						{
							UOM = UPC;
						}
					}
				}
				// A UOM of "p", in any case and with surrounding spaces, is replaced by the
				// presenter's UOM text. This happens in both branches, whatever the _PrintLongDc
				// setting.
				if ((!string.IsNullOrEmpty(UOM)) && (UOM.Trim().ToLower() == "p"))
				{
					UOM = _presenter.UOM(UOM);
				}
			}
		}

		/// <summary>
		/// Returns the display text for a category and subcategory number pair. The food item list
		/// is tried first, then the presenter's category and subcategory lookups. The result is an
		/// empty string when _foodItems is null.
		/// </summary>
		private string GetCategorySubcategoryDescByNumbers(byte CategoryNr, short SubCategoryNr)
		{
			string CategorySubCategoryDesc = string.Empty;
			if ((!(_foodItems == null)))
			{
				
				Hashtable parmList = new Hashtable();
				// The keys are added as byte and short values, matching this method's parameter
				// types.
				parmList.Add("CategoryNr", CategoryNr);
				parmList.Add("SubcategoryNr", SubCategoryNr);
				if (_foodItems.Count == 0)
				{
					_foodItems = _presenter.AllFoodItems;
				}
				ClientList<cFIFoodItem> foodItemlist = new ClientList<cFIFoodItem>();
				_foodItems.FindIntheList(parmList, foodItemlist);
				if (foodItemlist.Count > 0)
				{
					CategorySubCategoryDesc = foodItemlist[0].CatSubCategoryDisplayName;
				}
				else
				{
					cFoodCategoryReadOnly FoodCategory = _presenter.CurrentFoodCategory(CategoryNr);
					if (FoodCategory == null)
					{
						// Fallback text keeps the padded number prefix, so 5 and 7 give "05 007
						// Not Found". A missing subcategory names its category instead.
						CategorySubCategoryDesc = CategoryNr.ToString().PadLeft(2, '0') + " " + SubCategoryNr.ToString().PadLeft(3, '0') + " " + "Not Found";
					}
					else
					{
						cProductReadOnly FoodSubcategory = _presenter.CurrentFoodSubcategory(FoodCategory.ID, SubCategoryNr);
						if (FoodSubcategory == null)
						{
							CategorySubCategoryDesc = CategoryNr.ToString().PadLeft(2, '0') + " " + SubCategoryNr.ToString().PadLeft(3, '0') + " " + "Not Found Subcategory for " + FoodCategory.Name;
						}
						else
						{
							CategorySubCategoryDesc = CategoryNr.ToString().PadLeft(2, '0') + " " + SubCategoryNr.ToString().PadLeft(3, '0') + " " + FoodSubcategory.Name;
						}
					}
				}
			}
			return CategorySubCategoryDesc;
		}

		/// <summary>
		/// Like the lookup by container, but it matches food items by category and subcategory
		/// number. When nothing is found, it builds the text from the presenter's category lookups.
		/// CategoryNr and SubCategoryNr are value parameters, so the numbers written from the food
		/// item stay local to this method.
		/// </summary>
		private void GetCategorySubcategoryByARFE2(Guid PCon_ID, ref string UOM, ref string CategorySubCategoryDesc, int CategoryNr, ref string CategoryName, int SubCategoryNr, ref string SubCategoryName, string UPCName, Guid prodID)
		{
			ClientList<cProdContainerReadOnly> prodContainers = new ClientList<cProdContainerReadOnly>();

			//Need to check what is on container file first because check won't have foodbenefitissue with just the PCONID
			prodContainers = _presenter.ProductContainers;
			
			if (!(_foodItems == null))
			{
				Hashtable parmList = new Hashtable();
				parmList.Add("CategoryNr", CategoryNr);
				parmList.Add("SubcategoryNr", SubCategoryNr);
				if (_foodItems.Count == 0)
				{
					_foodItems = _presenter.AllFoodItems;
				}
				ClientList<cFIFoodItem> foodItemlist = new ClientList<cFIFoodItem>();
				_foodItems.FindIntheList(parmList, foodItemlist);
				if (foodItemlist.Count > 0)
				{
					cFIFoodItem foodItem = foodItemlist[0];
					//The item in foodinfo on container nonadlters.. The foodinfo item can change if it is addd ot packets or chets to non alter state items
					//Need to overwrite with what is on container
					if (_PrintLongDc)
					{
						UOM = _presenter.UOM(foodItem.ContainerSizeCd);
					}
					else
					{
						UOM = foodItem.ContainerSizeCd;
					}
					CategorySubCategoryDesc = foodItem.CatSubCategoryDisplayName;
					CategoryNr = System.Convert.ToInt32(foodItem.CategoryNr);
					CategoryName = foodItem.CategoryName;
					SubCategoryNr = Convert.ToInt32(foodItem.SubcategoryNr);
					SubCategoryName = foodItem.SubCategoryName;
				}
				else
				{
					// The casts to byte and short keep only the low bits of larger values, in an
					// unchecked context. For example, 300 becomes 44 when cast to byte.
					cFoodCategoryReadOnly FoodCategory = _presenter.CurrentFoodCategory((byte)CategoryNr);
					if (FoodCategory == null)
					{
						CategorySubCategoryDesc = CategoryNr.ToString().PadLeft(2, '0') + " " + SubCategoryNr.ToString().PadLeft(3, '0') + " " + "Not Found";
					}
					else
					{
						cProductReadOnly FoodSubcategory = _presenter.CurrentFoodSubcategory(FoodCategory.ID, (short)SubCategoryNr);
						if (FoodSubcategory == null)
						{
							CategorySubCategoryDesc = CategoryNr.ToString().PadLeft(2, '0') + " " + SubCategoryNr.ToString().PadLeft(3, '0') + " " + "Not Found Subcategory for " + FoodCategory.Name;
						}
						else
						{
							CategorySubCategoryDesc = CategoryNr.ToString().PadLeft(2, '0') + " " + SubCategoryNr.ToString().PadLeft(3, '0') + " " + FoodSubcategory.Name;
						}
					}
				}				
			}
			// This check is outside the _foodItems test, so it also applies to the caller's
			// incoming UOM. Here "p" becomes "$$$$" rather than the presenter's UOM text.
			if ((!string.IsNullOrEmpty(UOM)) && (UOM.Trim().ToLower() == "p"))
			{
				UOM = "$$$$";
			}
		}
		#endregion

		#region Form Views
		#region General

		/// <summary>
		/// This resets the row cursors, the page counter and the page total before each print run.
		/// Without the reset, a second print would start after the rows already printed. It also
		/// estimates the page count from fixed row heights.
		/// </summary>
		public void PrintDocument1_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
		{
			double dblTotalHeight = 0;
			double dblPageHeight = 0;

			_foodLineRowPos = 0;
			_partLineRowPos = 0;
			_iCurrentPage = 1;
			_TotalNoOfPages = 0;

			if (_hPrintIssueFoodList.Count > 0 || _participantCertEndLines.Count > 0)
			{
				// Estimated height is _topHeight, plus one header height per date line, plus one
				// row height per food line and per certification line. For example, 100 + 20×2 +
				// 20×35 = 840 against a page height of 1000 gives Math.Ceiling(0.84) = 1 page.
				dblTotalHeight = _topHeight + (_headerHeight * _linesPrintDates + (_rowHeight * _hPrintIssueFoodList.Count) + _rowHeight * _participantCertEndLines.Count);
				// The page height uses DefaultPageSettings, not the margins set in
				// QueryPageSettings.
				dblPageHeight = PrintDocument1.DefaultPageSettings.PaperSize.Height - PrintDocument1.DefaultPageSettings.Margins.Top - PrintDocument1.DefaultPageSettings.Margins.Bottom;

				_TotalNoOfPages = System.Convert.ToInt32(Math.Ceiling(dblTotalHeight / dblPageHeight));

			}
			// This keeps the footer from ever reading "of 0" when there is nothing to print.
			if (_TotalNoOfPages == 0)
			{
				_TotalNoOfPages = 1;
			}
		}

		/// <summary>
		/// Draws one page and records where it stopped in _foodLineRowPos and _partLineRowPos, so
		/// the next call continues from there. Food rows come first, grouped under bold date-range
		/// lines. Certification lines follow once every food row is printed. The row limit is
		/// checked only at the top of each pass, and a date line and its food row both count, so
		/// one pass can go past _rowsPerPage.
		/// </summary>
		public void _printDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			Pen cuttingLine = new Pen(Color.White, 1);
			// The line is drawn in white, so it leaves no visible mark on white paper.
			e.Graphics.DrawLine(cuttingLine, 117, 50, 117, 759);

			string measureText = "Grid";
			Font headerFont = new Font("Tahoma", 10, System.Drawing.FontStyle.Bold);

			SizeF sizef = e.Graphics.MeasureString(measureText, headerFont);
			cuttingLine.Dispose();
			headerFont.Dispose();

			Int16 top = Convert.ToInt16(e.MarginBounds.Top + sizef.Height + 15);
			Int64 nRowCount = 0;

			DrawHeader(e);
			DrawFooter(e, _iCurrentPage);

			// Column x positions and widths: Category at 40 with width 270, Subcategory at 320
			// with width 300, Units centred at 600 with width 60, and UOM at 660 with width 130.
			// The same numbers are used for the headings and the body cells.
			Int16 start = 40;
			Int16 sizeW = 320;
			Int16 cat_sizeW = 600;
			Int16 Met_StartW = 640;
			Int16 sH_Cat = 270;
			Int16 sH_subCat = 300;
			Int16 sH_Met = 60;

			// This is the same y position DrawHeaderText uses, so each body row moves top down
			// before drawing and does not overlap the headings.
			top = Convert.ToInt16(e.MarginBounds.Top + _topHeight);
			
			// Column headings appear only on pages that still have food rows left. Pages with only
			// certification lines get none.
			if (_hPrintIssueFoodList.Count > 0 && _foodLineRowPos < _hPrintIssueFoodList.Count)
			{
				DrawHeaderText(start, sH_Cat, "Category", e, 0);
				DrawHeaderText(sizeW, sH_subCat, "Subcategory", e, 0);
				DrawHeaderText(cat_sizeW, sH_Met, "Units", e, 1);
				DrawHeaderText(Met_StartW + 20, 130, "UOM", e, 0);
			}

			// This is local to each page, so the first food row on a new page repeats its
			// date-range line even when the dates continue from the page before.
			string strLastIssArch = string.Empty;
			if (_hPrintIssueFoodList.Count > 0)
			{
				while ((nRowCount <= _rowsPerPage) && (_foodLineRowPos < _hPrintIssueFoodList.Count))
				{
					cMyIssuedFoodList item = _hPrintIssueFoodList[_foodLineRowPos];

					// Date lines are triggered by a change in start date between consecutive
					// items. Grouping therefore depends on the list being ordered by StartDt.
					if (strLastIssArch != item.StartDt.ToShortDateString())
					{
						top += (Int16)_headerHeight;
						DrawBodyText(start, sH_Cat, top, item.StartDt.ToShortDateString() + " - " + item.EndDt.ToShortDateString(), e, 0, true);
						strLastIssArch = item.StartDt.ToShortDateString();
						nRowCount++;
					}


					top += (Int16)_rowHeight;
					DrawBodyText(start, sH_Cat, top, item.CategoryName, e, 0, false);
					DrawBodyText(sizeW, sH_subCat, top, item.SubCategoryName, e, 0, false);
					DrawBodyText(cat_sizeW, sH_Met, top, Convert.ToString(item.Units), e, 1, false);
					DrawBodyText(Met_StartW + 20, 130, top, item.UOM, e, 0, false);

					_foodLineRowPos++;
					nRowCount++;
				}
				//Print report certification comments at bottom
				while ((nRowCount <= _rowsPerPage) && _foodLineRowPos >= _hPrintIssueFoodList.Count && _partLineRowPos < _participantCertEndLines.Count)
				{
					// A blank spacer row goes before the first certification line, but only when
					// something has already been printed on this page.
					if (_partLineRowPos <= 0 & nRowCount > 0)
					{
						top += (Int16)_rowHeight;
						nRowCount++;
					}
					// This re-check is needed because the spacer may have used the last row slot
					// on the page.
					if (nRowCount <= _rowsPerPage)
					{
						top += (Int16)_rowHeight;
						DrawBodyText(start, cat_sizeW, top, _participantCertEndLines.Values[_partLineRowPos], e, 0, false);

						_partLineRowPos++;
						nRowCount++;
					}
				}
			}
			else if (_hPrintIssueFoodList.Count == 0 && _participantCertEndLines.Count > 0)
			{
				// This branch handles the case with no food lines, using the same spacer and
				// row-limit logic for the certification lines alone.
				while ((nRowCount <= _rowsPerPage) && (_foodLineRowPos >= _hPrintIssueFoodList.Count && _partLineRowPos < _participantCertEndLines.Count))
				{
					if (_partLineRowPos <= 0 & nRowCount > 0)
					{
						top += (Int16)_rowHeight;
						nRowCount++;
					}
					if (nRowCount <= _rowsPerPage)
					{
						top += (Int16)_rowHeight;
						DrawBodyText(start, cat_sizeW, top, _participantCertEndLines.Values[_partLineRowPos], e, 0, false);

						_partLineRowPos++;
						nRowCount++;
					}
				}
			}
			// The increment comes after DrawFooter, so the footer shows the page just drawn.
			_iCurrentPage += 1;
			// Printing continues until the page counter passes the total from BeginPrint and the
			// data runs out. The row positions stay where the last page left them, so if the
			// estimate is too high, the extra pages show only the header and footer.
			e.HasMorePages = _iCurrentPage <= _TotalNoOfPages || _foodLineRowPos < _hPrintIssueFoodList.Count || _partLineRowPos < _participantCertEndLines.Count;
		}

		/// <summary>
		/// Draws one bold 8-point heading in a box 20 units high at margin top plus _topHeight.
		/// nAlign 0, 1 and 2 mean near, centre and far; any other value keeps the StringFormat
		/// default. All GDI objects are disposed before returning.
		/// </summary>
		private void DrawHeaderText(int nStart, Int16 nWidth, string HeaderName, System.Drawing.Printing.PrintPageEventArgs e, Int16 nAlign)
		{
			Int16 rowheight = 20;
			Int16 top = Convert.ToInt16(e.MarginBounds.Top + _topHeight);

			Font prtFont = new Font("Tahoma", 8, FontStyle.Bold);
			SolidBrush psBrush = new SolidBrush(Color.Black);

			RectangleF headerRectangle = new RectangleF(nStart, top, nWidth, rowheight);
			StringFormat psFormat = new StringFormat();

			if (nAlign == 0)
			{
				psFormat.Alignment = System.Drawing.StringAlignment.Near;
			}
			if (nAlign == 1)
			{
				psFormat.Alignment = System.Drawing.StringAlignment.Center;
			}
			if (nAlign == 2)
			{
				psFormat.Alignment = System.Drawing.StringAlignment.Far;
			}
			e.Graphics.DrawString(HeaderName.ToString().Trim(), prtFont, psBrush, headerRectangle, psFormat);
			prtFont.Dispose();
			psBrush.Dispose();
			psFormat.Dispose();
		}

		/// <summary>
		/// Draws one 7-point cell at the given top, bold when isBold. A null value prints as empty,
		/// and all text is trimmed. Alignment codes match DrawHeaderText.
		/// </summary>
		private void DrawBodyText(int nStart, Int16 nWidth, Int16 nTop, string CellValue, System.Drawing.Printing.PrintPageEventArgs e, Int16 nAlign, bool isBold)
		{
			Int16 rowheight = 20;

			Font prtFont = new Font("Tahoma", 7);
			if (isBold)
			{
				// The regular font is disposed before it is replaced, so no font handle is left
				// undisposed.
				prtFont.Dispose();
				prtFont = new Font("Tahoma", 7, FontStyle.Bold);
			}
			SolidBrush psBrush = new SolidBrush(Color.Black);
			RectangleF psRectangle = new RectangleF(nStart, nTop, nWidth, rowheight);
			StringFormat psFormat = new StringFormat();

			if (nAlign == 0)
			{
				psFormat.Alignment = System.Drawing.StringAlignment.Near;
			}
			if (nAlign == 1)
			{
				psFormat.Alignment = System.Drawing.StringAlignment.Center;
			}
			if (nAlign == 2)
			{
				psFormat.Alignment = System.Drawing.StringAlignment.Far;
			}
			if (CellValue == null)
			{
				CellValue = string.Empty;
			}
			e.Graphics.DrawString(CellValue.ToString().Trim(), prtFont, psBrush, psRectangle, psFormat);
			prtFont.Dispose();
			psBrush.Dispose();
			psFormat.Dispose();
		}

		/// <summary>
		/// Centres "Page X of Y" in a box 600 wide at x 450, y 950. Y comes from _TotalNoOfPages,
		/// so BeginPrint must run first. When the presenter has a footer image, it is drawn at 300,
		/// 950 with size 200 by 50.
		/// </summary>
		private void DrawFooter(System.Drawing.Printing.PrintPageEventArgs e, int iCurrentPage)
		{
			Int16 rowheight = (Int16)_rowHeight;
			Int16 top = Convert.ToInt16(e.MarginBounds.Top + 100);

			Font prtFont = new Font("Tahoma", 8, FontStyle.Bold);
			SolidBrush psBrush = new SolidBrush(Color.Black);
			RectangleF psRectangle = new RectangleF();
			StringFormat psFormat = new StringFormat();

			string pagenumber = string.Format("Page {0} of {1}", iCurrentPage.ToString(), _TotalNoOfPages.ToString());
			float prtImgLgt = 200;
			float prtImgHgt = 50;

			psFormat.Alignment = System.Drawing.StringAlignment.Center;
			psRectangle = new RectangleF(450, 950, 600, rowheight);
			e.Graphics.DrawString(pagenumber, prtFont, psBrush, psRectangle, psFormat);
			prtFont.Dispose();


			prtFont = new Font("Tahoma", 10, FontStyle.Bold);

			if ((_presenter.FooterImage != null))
			{
				e.Graphics.DrawImage(_presenter.FooterImage, 300, 950, prtImgLgt, prtImgHgt);
			}
			prtFont.Dispose();
			psBrush.Dispose();
			psFormat.Dispose();
		}

		/// <summary>
		/// Draws the centred report title and today's date, then the presenter's header image at
		/// 40, 20 with size 100 by 75. The images are refreshed through GetUIOutputImages on every
		/// page before HeaderImage is read.
		/// </summary>
		private void DrawHeader(System.Drawing.Printing.PrintPageEventArgs e)
		{
			Int16 rowheight = 20;

			Font prtFont = new Font("Tahoma", 10, FontStyle.Bold);
			SolidBrush psBrush = new SolidBrush(Color.Black);

			StringFormat psFormat = new StringFormat();
			psFormat.Alignment = System.Drawing.StringAlignment.Center;

			float prtImgHgt = 75;
			float prtImgLgt = 100;

			RectangleF psRectangle = new RectangleF();

			psRectangle = new RectangleF(50, 40, 600, rowheight);
			e.Graphics.DrawString("Food Benefit Listing", prtFont, psBrush, psRectangle, psFormat);

			prtFont.Dispose();
			prtFont = new Font("Tahoma", 9, FontStyle.Regular);
			psRectangle = new RectangleF(50, 55, 600, rowheight);
			// The date comes from the UTC clock, so near midnight it can differ from the local
			// calendar date.
			e.Graphics.DrawString(DateTime.UtcNow.Date.ToString("MM/dd/yyyy"), prtFont, psBrush, psRectangle, psFormat);
			prtFont.Dispose();
			psBrush.Dispose();
			psFormat.Dispose();

			_presenter.GetUIOutputImages();

			if ((_presenter.HeaderImage != null))
			{
				e.Graphics.DrawImage(_presenter.HeaderImage, 40, 20, prtImgLgt, prtImgHgt);
			}
		}

		/// <summary>
		/// Sets page margins to top 0, bottom 100, left 0 and right 40, in portrait orientation,
		/// for each page before it is printed. PrintPage then reads e.MarginBounds.
		/// </summary>
		public void _printDocument_QueryPageSettings(object sender, System.Drawing.Printing.QueryPageSettingsEventArgs e)
		{
			e.PageSettings.Margins.Top = 0;
			e.PageSettings.Margins.Bottom = 100;
			e.PageSettings.Margins.Right = 40;
			e.PageSettings.Margins.Left = 0;
			e.PageSettings.Landscape = false;
		}

        #endregion
        #endregion
    }
}
