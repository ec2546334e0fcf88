/// <summary>
/// Plain data for one staff card; ItemCode -1 means no work assignment.
/// </summary>
public class StuffBriefClass
{
	public int StuffID;
	public string Name;
    public int STR;
    public int DEX;
    public int INT;
    public int VIT;
	
	public bool Work;
	public int ItemID;
	public int ItemCode = -1;
}
