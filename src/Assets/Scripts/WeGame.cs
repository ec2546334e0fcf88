using rail;

// The other half of WeGame (Platform.cs): the player's WeGame id.
public partial class WeGame
{
    public string GetPlayerID()
    {
        return rail_api.RailFactory().RailPlayer().GetRailID().id_.ToString();
    }
}
