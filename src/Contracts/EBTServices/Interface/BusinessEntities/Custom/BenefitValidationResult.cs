namespace TALMEBEX.EBTServices.Interface.BusinessEntities.Custom
{
    /// <summary>
    /// Result of checking an economic unit for benefits not yet sent to the card.
    /// </summary>
    public enum BenefitValidationResult
    {
        /// <summary>Nothing pending.</summary>
        OK,

        /// <summary>The economic unit has no food packages.</summary>
        NoPackages,

        /// <summary>Food benefits (FB) are pending.</summary>
        FBBenefitsPending,

        /// <summary>MD benefits are pending.</summary>
        MDBenefitsPending,

        /// <summary>A VA removal of benefits is pending.</summary>
        VARemoveBenefitsPending,

        /// <summary>VA benefits are pending.</summary>
        VABenefitsPending
    }
}
