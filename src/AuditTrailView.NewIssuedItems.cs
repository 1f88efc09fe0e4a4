/*
 * Merges foods from three kinds of EBT transactions (a purchase order, a benefit adjustment and a
 * remote issuance) into the caller's Hashtable of cMyIssuedFoodList rows for one reporting period.
 * Each method works the same way. It skips the transaction unless its date falls inside the
 * period, turns the matching child rows into display entries, and then adds only the entries whose
 * PCon_ID is not already among hIssueFoodList's values. hIssueFoodList is the state the three
 * methods share: each one reads it and appends to it, so the order of calls decides which source
 * claims a PCon_ID first.
 */
using System;
using System.Collections;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Layout;

namespace TALMEBEX.FoodBenefitsEBT
{
	public partial class AuditTrailView
	{
        /// <summary>
        /// Adds the purchase order's food lines to hIssueFoodList for any PCon_ID not already
        /// there. A purchase outside the period leaves the list unchanged.
        /// </summary>
        private void BuildPurchaseList_ForNewIssuedItems(cEBTCard card, DateTime startdt, DateTime enddt, Hashtable hIssueFoodList, cARFD4 purchaseOrder)
        {
            // Staging table for new rows, filled during matching and merged at the end. Because of
            // that, entries are compared only with what hIssueFoodList held on entry, not with
            // each other.
            Hashtable hPurchaseFood = new Hashtable();

            ClientList<cMyIssuedFoodList> displayIssuedFoodList = new ClientList<cMyIssuedFoodList>();

            int issueFoodCount = 0;
            bool bFound = false;
            // These are declared once and passed by ref to the lookups, so whatever a callee
            // leaves in them carries into the next child row unless it is overwritten there.
            Guid pconId = Guid.Empty;
            string upc = string.Empty;
            string catSubStr = string.Empty;
            string subCatDesc = string.Empty;
            int subCatNr = 0;
            string subCatName = string.Empty;
            int catNr = 0;
            string catName = string.Empty;
            string upcName = string.Empty;
            string uom = string.Empty;

            // Both bounds are inclusive and compare calendar dates only, so a purchase at any time
            // on enddt's day still counts.
            if (

                purchaseOrder.LocalTxnDtTime.Date >= startdt.Date

                &&

                purchaseOrder.LocalTxnDtTime.Date <= enddt.Date

                )
            {
                // _issueDay must be a valid day of the purchase's month, or the DateTime
                // constructor throws ArgumentOutOfRangeException. For example, 31 fails for a
                // 30-day month.
                DateTime issueDt = new DateTime(purchaseOrder.LocalTxnDtTime.Year, purchaseOrder.LocalTxnDtTime.Month, _issueDay);

                foreach (cARFE2 childPurchasefood in purchaseOrder.cARFE2List)
                {

                    double benefitQuantity = 0;
                    bool excludedIn = false;
                    // Only child rows whose ARFD4_ID points back to this purchase order are used.
                    if (purchaseOrder.ID == childPurchasefood.ARFD4_ID)
                    {

                        decimal units = childPurchasefood.PurchasedUnits;
                        units.ToString("##0.00");
                        // Resolves the detail product into pconId, upc, upcName, uom,
                        // benefitQuantity and excludedIn through ref arguments, using issueDt as
                        // the reference date. Of these, only pconId and uom reach the entry built
                        // below.
                        GetDetailProduct(childPurchasefood.DP_ID, ref pconId, ref upc, ref upcName, issueDt, ref uom, ref benefitQuantity, ref excludedIn, childPurchasefood.DPI_ID);
                        // An empty PCon_ID from the detail product skips the category lookup and shows a
                        // placeholder text instead.
                        if (!pconId.Equals(Guid.Empty))
                            GetCategorySubcategoryByPCON_ID(pconId, ref uom, ref catSubStr, ref catNr, ref catName, ref subCatNr, ref subCatName, upcName, childPurchasefood.DP_ID.Value);
                        else
                            catSubStr = "This detail product is invalid";

                        // Units come straight from PurchasedUnits. The three trailing empty
                        // strings fill fields this list leaves blank.
                        displayIssuedFoodList.Add(new cMyIssuedFoodList(pconId, catSubStr, childPurchasefood.PurchasedUnits, uom, startdt, enddt, catNr, catName, subCatNr, subCatName, "", "", ""));
                    }
                }
            }

            // Walks the staged entries in order and scans hIssueFoodList for the same PCon_ID. For
            // example, if it holds A and this purchase yields A, B, B, then A is skipped and both
            // B rows are added.
            for (issueFoodCount = 0; issueFoodCount <= displayIssuedFoodList.Count - 1; issueFoodCount++)
            {
                bFound = false;

                foreach (cMyIssuedFoodList myEBTDisplayFood in hIssueFoodList.Values)
                {
                    if (displayIssuedFoodList[issueFoodCount].PCon_ID != myEBTDisplayFood.PCon_ID)
                    {
                        bFound = false;
                    }
                    else
                    {
                        bFound = true;
                        break;
                    }
                }


                cMyIssuedFoodList cMyEBTDisplayFood = displayIssuedFoodList[issueFoodCount];
                // The new row copies every displayed field from the staged entry.
                if (bFound == false)
                {
                    cMyIssuedFoodList myList = null;
                    myList = new cMyIssuedFoodList(cMyEBTDisplayFood.PCon_ID, cMyEBTDisplayFood.CategorySubCategoryDesc, cMyEBTDisplayFood.Units, cMyEBTDisplayFood.UOM, cMyEBTDisplayFood.StartDt, cMyEBTDisplayFood.EndDt, cMyEBTDisplayFood.CategoryNr, cMyEBTDisplayFood.CategoryName, cMyEBTDisplayFood.SubCategoryNr, cMyEBTDisplayFood.SubCategoryName, "", "", "");
                    hPurchaseFood.Add(Guid.NewGuid(), myList);
                }
            }
            // Keys are fresh Guids, so Add does not hit a duplicate key, and the Hashtable's
            // enumeration order decides the order in which rows are appended.
            foreach (cMyIssuedFoodList myEBTDisplayFood in hPurchaseFood.Values)
            {
                hIssueFoodList.Add(Guid.NewGuid(), myEBTDisplayFood);
            }
        }

        /// <summary>
        /// Adds an adjustment's food rows to hIssueFoodList for any PCon_ID not already there. The
        /// category text is looked up again for each new row.
        /// </summary>
        private void BuildAdjustmentList_ForNewIssuedItems(cEBTCard card, DateTime startdt, DateTime enddt, Hashtable hIssueFoodList, cEBTAdjustmentTransaction adjustment)
        {
            Hashtable hAdjustmentFood = new Hashtable();

            ClientList<cMyIssuedFoodList> displayIssuedFoodList = new ClientList<cMyIssuedFoodList>();

            // TransactionDt.Value throws InvalidOperationException when the adjustment has no
            // transaction date.
            if (


                adjustment.TransactionDt.Value.Date >= startdt.Date

                &&

                adjustment.TransactionDt.Value.Date <= enddt.Date

                )
            {
                foreach (cEBTAdjustmentFood childAdjustmentFood in adjustment.cEBTAdjustmentFoodList)
                {
                    // Only foods whose EBTA_ID matches this adjustment are used.
                    if (

                        adjustment.ID

                        ==


                        childAdjustmentFood.EBTA_ID

                        )
                    {


                        string uom = string.Empty;
                        decimal units = 0;
                        string upcName = string.Empty;
                        int catNr = 0;
                        string catName = string.Empty;
                        int subCatNr = 0;
                        string subCatName = string.Empty;
                        string catSubStr = string.Empty;

                        // A missing quantity is shown as zero units.
                        if (childAdjustmentFood.Quantity != null)
                            units = childAdjustmentFood.Quantity.Value;
                        else
                            units = 0;

                        units.ToString("##0.00");

                        // PCon_ID.Value requires every adjustment food to carry a PCon_ID. The
                        // empty upcName and Guid.Empty mean there is no detail product to look up
                        // here.
                        GetCategorySubcategoryByPCON_ID(childAdjustmentFood.PCon_ID.Value, ref uom, ref catSubStr, ref catNr, ref catName, ref subCatNr, ref subCatName, upcName, Guid.Empty);
                        displayIssuedFoodList.Add(new cMyIssuedFoodList(childAdjustmentFood.PCon_ID, catSubStr, units, uom, startdt, enddt, catNr, catName, subCatNr, subCatName, "", "", ""));
                    }
                }
            }

            int purchaseFoodCount = 0;
            bool bFound = false;

            // Same matching as for purchases: a staged entry is dropped when any existing row has
            // its PCon_ID.
            for (purchaseFoodCount = 0; purchaseFoodCount <= displayIssuedFoodList.Count - 1; purchaseFoodCount++)
            {
                bFound = false;

                foreach (cMyIssuedFoodList myEBTDisplayFood in hIssueFoodList.Values)
                {
                    if (displayIssuedFoodList[purchaseFoodCount].PCon_ID != myEBTDisplayFood.PCon_ID)
                    {
                        bFound = false;
                    }
                    else
                    {
                        bFound = true;
                        break;
                    }
                }


                cMyIssuedFoodList cMyEBTDisplayFood = displayIssuedFoodList[purchaseFoodCount];
                if (bFound == false)
                {
                    string uom = string.Empty;
                    string catSubStr = string.Empty;
                    int catNr = 0;
                    string catName = string.Empty;
                    int subCatNr = 0;
                    string subCatName = string.Empty;

                    string upcName = string.Empty;
                    cMyIssuedFoodList myList = null;
                    // The category, subcategory and uom are resolved afresh from PCon_ID rather
                    // than copied from the staged entry, while the units are kept.
                    GetCategorySubcategoryByPCON_ID(cMyEBTDisplayFood.PCon_ID.Value, ref uom, ref catSubStr, ref catNr, ref catName, ref subCatNr, ref subCatName, upcName, Guid.Empty);
                    string units = Convert.ToString(cMyEBTDisplayFood.Units);
                    myList = new cMyIssuedFoodList(cMyEBTDisplayFood.PCon_ID, catSubStr, cMyEBTDisplayFood.Units, uom, startdt, enddt, catNr, catName, subCatNr, subCatName, "", "", "");

                    hAdjustmentFood.Add(Guid.NewGuid(), myList);
                }
            }
            // Merges the staged rows under new Guid keys after matching is finished.
            foreach (cMyIssuedFoodList myEBTDisplayFood in hAdjustmentFood.Values)
            {
                hIssueFoodList.Add(Guid.NewGuid(), myEBTDisplayFood);
            }
        }

        /// <summary>
        /// Adds a remote issuance's adjustment foods to hIssueFoodList for any PCon_ID not already
        /// there. The date used against the period depends on the issuance's status.
        /// </summary>
        private void BuildAdjustmentList_ForNewRemoteIssuedItems(cEBTCard card, DateTime startdt, DateTime enddt, Hashtable hIssueFoodList, cEBTRemoteIssuance adjustment)
        {
            Hashtable hAdjustmentFood = new Hashtable();

            ClientList<cMyIssuedFoodList> displayIssuedFoodList = new ClientList<cMyIssuedFoodList>();

            DateTime transactionDt = new DateTime();


            // NOTS uses the issue date. AVAL uses the sent-available date and CANC uses the cancel
            // date, each falling back to the issue date when null. Any other status also uses the
            // issue date.
            if (adjustment.StatusCd == "NOTS")
            {
                transactionDt = adjustment.IssueDt.DateTime;
            }
            else if (adjustment.StatusCd == "AVAL")
            {
                if (adjustment.SentAvailableDt != null)
                {
                    transactionDt = adjustment.SentAvailableDt.Value.DateTime;
                }
                else
                {
                    transactionDt = adjustment.IssueDt.DateTime;
                }
            }
            else if (adjustment.StatusCd == "CANC")
            {
                if (adjustment.CancelDt != null)
                {
                    transactionDt = adjustment.CancelDt.Value.DateTime;
                }
                else
                {
                    transactionDt = adjustment.IssueDt.DateTime;
                }
            }
            else
            {
                transactionDt = adjustment.IssueDt.DateTime;
            }
            // Moving back one minute places a time before 00:01 on the previous day. For example,
            // 00:00:30 becomes 23:59:30 of the day before and is judged against that date.
            transactionDt = transactionDt.AddMinutes(-1);

            if (

                transactionDt.Date >= startdt.Date

                &&

                transactionDt.Date <= enddt.Date

                )
            {
                foreach (cEBTRemoteIssuedFood childAdjustmentFood in adjustment.cEBTRemoteIssuedFoodList)
                {
                    // Only rows with record type ADJU are included, whatever else the issuance
                    // holds.
                    if (

                        childAdjustmentFood.RecordTypeCd == "ADJU"

                        )
                    {

                        string uom = string.Empty;
                        decimal units = 0;
                        string upcName = string.Empty;
                        int catNr = 0;
                        string catName = string.Empty;
                        int subCatNr = 0;
                        string subCatName = string.Empty;
                        string catSubStr = string.Empty;

                        // Quantity is assigned without a null check here, unlike the adjustment
                        // path.
                        units = childAdjustmentFood.Quantity;
                        var formattedUnits = units.ToString("##0.00");

                        GetCategorySubcategoryByPCON_ID(childAdjustmentFood.PCon_ID.Value, ref uom, ref catSubStr, ref catNr, ref catName, ref subCatNr, ref subCatName, upcName, Guid.Empty);

                        // The entry keeps the raw Quantity as its units.
                        displayIssuedFoodList.Add(new cMyIssuedFoodList(childAdjustmentFood.PCon_ID.Value, catSubStr, childAdjustmentFood.Quantity, uom, startdt, enddt, catNr, catName, subCatNr, subCatName, "", "", ""));
                        
                    }
                }
            }

            int purchaseFoodCount = 0;
            bool bFound = false;

            // Same PCon_ID matching against the rows present when the method began.
            for (purchaseFoodCount = 0; purchaseFoodCount <= displayIssuedFoodList.Count - 1; purchaseFoodCount++)
            {
                bFound = false;

                foreach (cMyIssuedFoodList myEBTDisplayFood in hIssueFoodList.Values)
                {
                    if (displayIssuedFoodList[purchaseFoodCount].PCon_ID != myEBTDisplayFood.PCon_ID)
                    {
                        bFound = false;
                    }
                    else
                    {
                        bFound = true;
                        break;
                    }
                }


                cMyIssuedFoodList cMyEBTDisplayFood = displayIssuedFoodList[purchaseFoodCount];
                if (bFound == false)
                {
                    string uom = string.Empty;
                    string catSubStr = string.Empty;
                    int catNr = 0;
                    string catName = string.Empty;
                    int subCatNr = 0;
                    string subCatName = string.Empty;

                    string upcName = string.Empty;
                    cMyIssuedFoodList myList = null;
                    // Category details are looked up again by PCon_ID for each row that is added.
                    GetCategorySubcategoryByPCON_ID(cMyEBTDisplayFood.PCon_ID.Value, ref uom, ref catSubStr, ref catNr, ref catName, ref subCatNr, ref subCatName, upcName, Guid.Empty);
                    string units = Convert.ToString(cMyEBTDisplayFood.Units);
                    myList = new cMyIssuedFoodList(cMyEBTDisplayFood.PCon_ID, catSubStr, cMyEBTDisplayFood.Units, uom, startdt, enddt, catNr, catName, subCatNr, subCatName, "", "", "");

                    hAdjustmentFood.Add(Guid.NewGuid(), myList);
                }
            }
            // New rows join hIssueFoodList under fresh Guid keys.
            foreach (cMyIssuedFoodList myEBTDisplayFood in hAdjustmentFood.Values)
            {
                hIssueFoodList.Add(Guid.NewGuid(), myEBTDisplayFood);
            }
        }
    }
}
