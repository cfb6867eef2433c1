/// <summary>
/// One account server address, "host:port".
/// </summary>
public class IpAddr
{
    public string Ip;

    public IpAddr(string ip)
    {
        Ip = ip;
    }

    public override string ToString()
    {
        return Ip;
    }
}
