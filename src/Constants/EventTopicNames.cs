/*
 * Inherits the shared event topic names and adds one topic, for a participant detail popup.
 */
using System;

namespace TALMEBEX.FoodBenefitsEBT.Constants
{
    public class EventTopicNames : TALMEBEX.Infrastructure.Interface.Constants.EventTopicNames
    {
        public EventTopicNames() : base()
        {

        }
        public const String ParticipantDetailPopup = "ParticipantDetailPopup";
    }
}
