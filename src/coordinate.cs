/*
 * Holds two static tables that every instance shares: item text colours keyed by text role, filled
 * in Start, and item coordinates keyed by item id, filled by a coroutine. LoadEquipInside starts
 * that coroutine unless coordinates are already loaded. The coroutine fetches a version number
 * from the server and compares it with a cached copy under the app path. When the cache is
 * missing, unreadable or older, it downloads the full list, parses it and writes both files to the
 * cache; otherwise it parses the cached list. Parsed entries go straight into CoordinateDate.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterMsg;
using InterSource;


public class coordinate : MonoBehaviour
{
    //有坐标的物品Id
    public static Dictionary<int, Vector2> CoordinateDate = new Dictionary<int, Vector2>();

    //ItemColor
    public static Dictionary<string,string> I_Color= new Dictionary<string, string>();

	// Use this for initialization
    void Start()
    {

        // Each value is six hex digits. Since the table is static, every Start call rewrites the
        // same entries.
        I_Color["i_name"] = "fedc33";
        I_Color["i_name_upgrade_lv"] = "ffffff";
        I_Color["i_weight"] = "ffffff";
        I_Color["i_flag"] = "ccbb77";
        I_Color["i_sell_price"] = "dc9855";
        I_Color["i_desp"] = "ffff00";
        I_Color["i_need_ok"] = "00ff00";
        I_Color["i_need_fail"] = "ff0000";
        I_Color["i_duration"] = "ffffff";
        I_Color["i_domain_base"] = "87ba55";
        I_Color["i_value_base"] = "ffffff";
        I_Color["i_validate"] = "ffffff";
        I_Color["i_upgrade_star"] = "ffff00";
        I_Color["i_value_add"] = "3386b9";
        I_Color["i_domain_adv"] = "ed6655";
        I_Color["i_value_jiping"] = "3386b9";
        I_Color["i_value_upgrade"] = "87ba55";
        I_Color["i_title_upgrade"] = "ccbb77";
        I_Color["i_title_jiping"] = "ccbb77";
        I_Color["i_title_plus_succ"] = "ffff00";
        I_Color["i_title_plus_fail"] = "aaaaaa";
        I_Color["i_value_plus_succ"] = "ffffff";
        I_Color["i_value_plus_fail"] = "aaaaaa";
        I_Color["i_domain_plus_succ"] = "ffff00";
        I_Color["i_domain_plus_fail"] = "aaaaaa";
        I_Color["i_invalidate"] = "ffffff";
        I_Color["i_power"] = "ff9900";
    }

    //当前模块需要用到静态数据的地方……
    public void LoadEquipInside()
    {
        // The table fills only when the coroutine ends, so a call made during a download passes
        // this check and restarts the download.
        if (CoordinateDate.Count > 0)
        {
            return;
        }
        // Stopping by name first cancels any run already under way on this object, so two runs do
        // not fill the table at once.
        StopCoroutine("NetLoadEquipInside");
        StartCoroutine("NetLoadEquipInside");
    }

    
    IEnumerator NetLoadEquipInside()
    {
        WWW netVerFile = new WWW(StaticData.MAINURL + "data/xml/EquipInside/EquipInsideVer.xml");

        yield return netVerFile;

        bool loadNetData = false;

        if (File.Exists(Global.APP_Path + "/cache/xml/EquipInside/EquipInsideVer.xml"))
        {
            WWW localVerFile = new WWW("file://" + Global.APP_Path + "/cache/xml/EquipInside/EquipInsideVer.xml");

            yield return localVerFile;

            if (localVerFile.error != null)
            {
                loadNetData = true;
            }
            else
            {
                try
                {
                    int netVer = 0;
                    int localVer = 0;

                    // Version text that does not parse counts as 0. The full list is fetched only
                    // when the server number is strictly greater, so equal versions reuse the
                    // cache.
                    int.TryParse(Encoding.UTF8.GetString(netVerFile.bytes), out netVer);
                    int.TryParse(Encoding.UTF8.GetString(localVerFile.bytes), out localVer);

                    if (netVer > localVer)
                        loadNetData = true;
                }
                catch
                {
                    // Any exception while comparing versions forces a fresh download rather than
                    // trusting the cache.
                    loadNetData = true;
                }
            }
        }
        else
        {
            // With no cached version file, the list has to come from the server.
            loadNetData = true;
        }

        if (loadNetData)
        {
            WWW www = new WWW(StaticData.MAINURL + "data/xml/EquipInside/EquipInside.xml");
            
            yield return www;
            if (www.error != null)
            {
                // After a failed download it waits 5 seconds and starts a fresh run, which fetches
                // the version file again, with no limit on retries. Nothing is cached meanwhile.
                yield return new WaitForSeconds(5);
                StartCoroutine("NetLoadEquipInside");
                yield break;
            }
            else
            {
                // Entries are separated by ';' and each is "id#x#y", so "1001#35#-20" gives
                // CoordinateDate[1001] = (35,-20). The loop runs backwards, so for a duplicate id
                // the entry nearest the start of the file wins. An entry without all three parts,
                // such as what follows a last ';', is skipped.
                string[] entries = www.text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                int key = 0;
                int _x = 0;
                int _y = 0;
                for (int i = entries.Length - 1; i >= 0; i--)
                {
                    string[] parts = entries[i].Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length < 3)
                    {
                        continue;
                    }
                    // TryParse writes 0 when a field is not a whole number. Such a field then
                    // gives id 0 or coordinate 0 instead of skipping the entry.
                    int.TryParse(parts[0], out key);
                    int.TryParse(parts[1], out _x);
                    int.TryParse(parts[2], out _y);
                    CoordinateDate[key] = new Vector2(_x, _y);
                }

            }
            // The cache is written only after a successful download, because the error branch
            // leaves the coroutine first. Storing the version file makes the next run reuse this
            // copy until the server number rises.
            Global.WriteBytes(Global.APP_Path + "/cache/xml/EquipInside/EquipInsideVer.xml", netVerFile.bytes);
            Global.WriteBytes(Global.APP_Path + "/cache/xml/EquipInside/EquipInside.xml", www.bytes);
        }
        else
        {
            WWW www = new WWW("file://" + Global.APP_Path + "/cache/xml/EquipInside/EquipInside.xml");

            yield return www;

            if (www.error != null)
            {
                // A failed cache read leaves the table empty, so a later LoadEquipInside call will
                // pass the count check and try again.
                yield break;
            }
            else
            {
                // The cached list is parsed the same way as a downloaded one, so the same
                // duplicate and short-entry rules apply.
                string[] entries = www.text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                int key = 0;
                int _x = 0;
                int _y = 0;
                for (int i = entries.Length - 1; i >= 0; i--)
                {
                    string[] parts = entries[i].Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length < 3)
                    {
                        continue;
                    }
                    int.TryParse(parts[0], out key);
                    int.TryParse(parts[1], out _x);
                    int.TryParse(parts[2], out _y);
                    CoordinateDate[key] = new Vector2(_x, _y);
                }
            }
        }
    }

}
