/*
 * A lazily created single instance turns the comma-separated config.LOGIN_IPS into IpAddr entries.
 */
using System.Collections.Generic;

/// <summary>
/// Reads the account server addresses from the settings.
/// </summary>
public class Initializer
{
    private static Initializer mInstance;

    public static Initializer GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new Initializer();
        }
        return mInstance;
    }

    public IpAddr[] GetAllIps()
    {
        List<IpAddr> ips = new List<IpAddr>();
        foreach (string ip in config.LOGIN_IPS.Split(','))
        {
            // Blank and whitespace-only entries, such as from "a,,b" or a trailing comma, are
            // skipped; each kept one is trimmed.
            if (ip.Trim().Length > 0)
            {
                ips.Add(new IpAddr(ip.Trim()));
            }
        }
        return ips.ToArray();
    }
}
