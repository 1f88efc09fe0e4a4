// Stand-in data: what the EBT host and the card hold beyond the family's own records.
namespace TALMEBEX.Services.Stubs
{
    /// <summary>
    /// The EBT host's and the card's state, as the data file holds it.
    /// </summary>
    public class EBTHostData
    {
    }
}
