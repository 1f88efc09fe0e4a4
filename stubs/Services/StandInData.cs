// Stand-in state: what the clinic database, the code and message tables, the permissions server
// and sign-in would answer, read from one XML data file (see README, "The data file").
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities;
using TALMEBEX.CodeController.Interface.BusinessEntities;
using TALMEBEX.ErrorMessageController.Interface.BusinessEntities;
using TALMEBEX.FoodRuleController.Interface.BusinessEntities;
using TALMEBEX.HotCardReasonsController.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;
using TALMEBEX.SystemParameterController.Interface.BusinessEntities;
using TALMEBEX.UserController.Interface.BusinessEntities;

namespace TALMEBEX.Services.Stubs
{
    /// <summary>
    /// The whole state behind the stand-in services, as the data file holds it.
    /// </summary>
    [XmlRoot("StandInData")]
    public class StandInData
    {
        #region Properties

        /// <summary>
        /// The data loaded last; the sign-in stand-in, which callers create themselves, reads it.
        /// </summary>
        [XmlIgnore]
        public static StandInData Current { get; private set; }

        /// <summary>
        /// The day the file's dates were written for: on loading, every date moves by as many
        /// months as lie between that day and today, so that the file's current issuance period
        /// is this month's.
        /// </summary>
        public DateTime? AsOf { get; set; }

        /// <summary>
        /// The benefit family of the session.
        /// </summary>
        public cBenefitFamily BenefitFamily { get; set; }

        /// <summary>
        /// The income determination of the session.
        /// </summary>
        public cIncomeDeterm CurrentIncomeDetermination { get; set; }

        /// <summary>
        /// The food items that benefits are made of.
        /// </summary>
        public ClientList<cFIFoodItem> FIFoodItems { get; set; }

        /// <summary>
        /// The code lists, by code type number.
        /// </summary>
        public ClientList<cCodeType> CodeLists { get; set; }

        /// <summary>
        /// The messages, by number.
        /// </summary>
        public ClientList<cErrorMessage> ErrorMessages { get; set; }

        /// <summary>
        /// The system parameters, by name (the EBT settings among them).
        /// </summary>
        public ClientList<cSystemParameter> SystemParameters { get; set; }

        /// <summary>
        /// The signed-in user's permissions, by unit name.
        /// </summary>
        public ClientList<UnitAccess> Permissions { get; set; }

        /// <summary>
        /// The staff, by ID.
        /// </summary>
        public ClientList<cStaffPerson> Staff { get; set; }

        /// <summary>
        /// The staff person ID of the signed-in user.
        /// </summary>
        public Guid SignedInStfpID { get; set; }

        /// <summary>
        /// The session ID of the signed-in user.
        /// </summary>
        public Guid SessionID { get; set; }

        /// <summary>
        /// The signed-in user's clinic and local agency.
        /// </summary>
        public cUserApplicationSettings UserSettings { get; set; }

        /// <summary>
        /// The clinics' names as the local agency service gives them ("LA-clinic name").
        /// </summary>
        public ClientList<ClinicName> Clinics { get; set; }

        /// <summary>
        /// The food rules: categories.
        /// </summary>
        public ClientList<cFoodCategoryReadOnly> FoodCategories { get; set; }

        /// <summary>
        /// The food rules: products (subcategories).
        /// </summary>
        public ClientList<cProductReadOnly> Products { get; set; }

        /// <summary>
        /// The food rules: product containers.
        /// </summary>
        public ClientList<cProdContainerReadOnly> Containers { get; set; }

        /// <summary>
        /// The food rules: detail products (UPCs).
        /// </summary>
        public ClientList<cDetailProductReadOnly> DetailProducts { get; set; }

        /// <summary>
        /// The hot-card reasons.
        /// </summary>
        public ClientList<cHotCardReasonReadOnly> HotCardReasons { get; set; }

        /// <summary>
        /// What the EBT host and the card hold beyond the family's own records.
        /// </summary>
        public EBTHostData EBTHost { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the data file and makes it the current data.
        /// </summary>
        public static StandInData Load(string path)
        {
            using (FileStream file = File.OpenRead(path))
            {
                Current = (StandInData)new XmlSerializer(typeof(StandInData)).Deserialize(file);
            }
            if (Current.AsOf.HasValue)
            {
                DateTime asOf = Current.AsOf.Value;
                ShiftDates(Current, (DateTime.Today.Year - asOf.Year) * 12 + DateTime.Today.Month - asOf.Month, new HashSet<object>());
            }
            return Current;
        }

        private static DateTime MoveDate(DateTime date, int months)
        {
            // The last day of a month stays the last day of the month it moves to.
            DateTime moved = date.AddMonths(months);
            return date.Day == DateTime.DaysInMonth(date.Year, date.Month) ? moved.AddDays(DateTime.DaysInMonth(moved.Year, moved.Month) - moved.Day) : moved;
        }

        private static void ShiftDates(object value, int months, HashSet<object> seen)
        {
            if (value == null || value is string || value.GetType().IsValueType || !seen.Add(value))
            {
                return;
            }

            if (value is IEnumerable)
            {
                foreach (object item in (IEnumerable)value)
                {
                    ShiftDates(item, months, seen);
                }
                return;
            }

            foreach (PropertyInfo property in value.GetType().GetProperties())
            {
                if (!property.CanRead || !property.CanWrite || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }

                object propertyValue = property.GetValue(value, null);
                if (propertyValue is DateTime)
                {
                    property.SetValue(value, MoveDate((DateTime)propertyValue, months), null);
                }
                else if (propertyValue is DateTimeOffset)
                {
                    DateTimeOffset date = (DateTimeOffset)propertyValue;
                    property.SetValue(value, new DateTimeOffset(MoveDate(date.DateTime, months), date.Offset), null);
                }
                else
                {
                    ShiftDates(propertyValue, months, seen);
                }
            }
        }

        #endregion
    }
}
