/// <summary>
/// One serializable news row: a code, a facility number and Des.
/// </summary>
[System.Serializable]
public class NewsData
{

    public NewsData()
    {
    }
    public virtual int Code { get; set; }
    public virtual int FacilityNum { get; set; }
    public virtual int Des { get; set; }

}
