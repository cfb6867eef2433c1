/*
 * Three jobs build NGUI panels by hand for gem fusion (GemCompound), equipment compound (ZBHC) and
 * selling, connect with role-compound.json as the default role, then replay taps and print panel
 * state after each one. Each job makes prefab rows under Scene.Prefabs, fills their fields with
 * Scene.Fill and stores the panel on Scene.UI before any frame runs. State is printed by a local
 * print closure that Scene.Taps, or the sell job's own tap loop, calls after every tap. Tex and
 * Shown format a texture's size and an object's active flag. PrintBag lists the main character's
 * bag after the two compound jobs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using InterMsg;

namespace Host
{
    public static partial class Jobs
    {
        static string Tex(UITexture t)
        {
            // A 64 by 32 texture gives "64x32"; an empty mainTexture gives "-".
            return t.mainTexture != null ? t.mainTexture.width + "x" + t.mainTexture.height : "-";
        }

        static string Shown(GameObject o)
        {
            return o.activeSelf ? "shown" : "hidden";
        }

        /// <summary>10: gem fusion. Taps: Gem3/Gem_Click, Lucky_Click, charm=N, Load_Click, Upload_Click, GemCompound_Click, ShowPanel/mPanel(Clone)/Close_Click.</summary>
        [Job("gem-compound")]
        static void GemCompoundJob(Job job)
        {
            // The role file is set before Build and Connect.
            job.DefaultRole("role-compound.json");
            Scene.Build(job);
            Scene.GameRoot.AddComponent<coordinate>();
            Scene.Connect(job);

            GameObject row = Scene.Child(Scene.Prefabs, "GemRow");
            Gem gem = row.AddComponent<Gem>();
            Scene.Fill(gem, row);
            // The row's button sends Gem_Click to the row itself, so the message reaches the Gem
            // on the same object.
            gem.bm.functionName = "Gem_Click";
            gem.bm.target = row;
            GameObject charm = Scene.Child(Scene.Prefabs, "Lucky");
            Lucky lucky = charm.AddComponent<Lucky>();
            Scene.Fill(lucky, charm);
            lucky.bm.functionName = "Lucky_Click";
            GameObject tip = Scene.Child(Scene.Prefabs, "mPanel");
            ShowPanel show = tip.AddComponent<ShowPanel>();
            Scene.Fill(show, tip);
            show.bgSprite.transform.localPosition = new Vector3(0, -20, 0);
            // The tip's background and its Close child send Panel_Click and Close_Click to the tip
            // object, which carries the ShowPanel component.
            UIButtonMessage body = show.bgSprite.gameObject.AddComponent<UIButtonMessage>();
            body.target = tip;
            body.functionName = "Panel_Click";
            UIButtonMessage close = Scene.Child(tip, "Close").AddComponent<UIButtonMessage>();
            close.target = tip;
            close.functionName = "Close_Click";
            // Registered under the chat prefab path so that a Resources load of that path returns
            // this tip object.
            Resources.Register("GameController/Prefab/Chat/mPanel", tip);
            Scene.TopAnchor.transform.localPosition = new Vector3(0, 300, 0);

            GameObject root = Scene.Child(Scene.UIRoot, "GemCompound");
            GemCompound panel = root.AddComponent<GemCompound>();
            panel.GemPref = row;
            panel.LuckyObj = charm;
            // The dictionary gives array sizes to Fill: three CompGemSp slots and two showButton
            // entries, which the print closure reads as CompGemSp[0..2] and showButton[0].
            Scene.Fill(panel, root, new Dictionary<string, int> { { "CompGemSp", 3 }, { "showButton", 2 } });
            panel.GemListPanel.AddComponent<UIPanel>();
            panel.LuckyShowPanel.AddComponent<UIPanel>();
            // The bar starts 545 wide; print reports its current localScale.x.
            panel.bar.transform.localScale = new Vector3(545, 20, 1);
            Scene.UI.gemCompoundPanel = panel;

            // Thirty frames run before the rows are listed.
            Player.Run(30);
            int named = 0;
            foreach (Transform t in panel.GemListPanel.transform)
            {
                Gem g = t.GetComponent<Gem>();
                // Rows with an empty name label are left out of the named count but still counted
                // by childCount, so five rows with two blank print "5 gem rows, 3 named".
                if (g.name.text == "") continue;
                named++;
                job.Print(t.name + " " + g.typeId + " \"" + g.name.text + "\" icon=" + Tex(g.genTex) + " y=" + t.localPosition.y);
            }
            job.Print(panel.GemListPanel.transform.childCount + " gem rows, " + named + " named");
            Scene.PrintRequests(job);
            // Called once below and by Scene.Taps after each tap. Only charms with id above zero
            // are listed, each as id@pos+luck%, so id 7 at pos 2 with luck 10 prints "7@2+10%".
            Action print = () =>
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("rate=").Append(panel.rate.text).Append(" bar=").Append(panel.bar.transform.localScale.x);
                // The cursor shows its local y while active and "hidden" otherwise.
                sb.Append(" cursor=").Append(panel.cursor.activeSelf ? panel.cursor.transform.localPosition.y.ToString() : "hidden");
                sb.Append(" slots=").Append(Tex(panel.CompGemSp[0])).Append(',').Append(Tex(panel.CompGemSp[1])).Append(',').Append(Tex(panel.CompGemSp[2]));
                sb.Append(" charm=").Append(panel.luckyTex.enabled ? Tex(panel.luckyTex) : "off");
                sb.Append(" charms ").Append(Shown(panel.LuckyPanel)).Append(':');
                foreach (Lucky l in panel.lucky) if (l.id > 0) sb.Append(' ').Append(l.id).Append('@').Append(l.pos).Append('+').Append(l.luck).Append('%');
                job.Print(sb.ToString());
                // The tip line appears only while ShowPanel is active and holds an mPanel(Clone)
                // child; "use" or "unload" follows showButton[0]'s active flag, and newlines in
                // the label are escaped so the output stays one line.
                GameObject open = Scene.Find(panel.ShowPanel, "mPanel(Clone)");
                if (panel.ShowPanel.activeSelf && open != null)
                    job.Print("tip " + (panel.showButton[0].activeSelf ? "use" : "unload") + " \"" + open.GetComponent<ShowPanel>().label.text.Replace("\n", "\\n") + "\" icon=" + Tex(open.GetComponent<ShowPanel>().texture));
            };
            print();
            // Before each tap mouse button 0 is released; only "charm=N" taps are handled here, by
            // clicking panel.lucky[N], and returning false leaves every other tap to Scene.Taps.
            Scene.Taps(root, job, 30, tap =>
            {
                Input.ReleaseMouseButton(0);
                if (!tap.StartsWith("charm=")) return false;
                job.Print("> tap charm " + tap.Substring(6));
                // N is parsed from the text after "charm=", so "charm=2" clicks the third charm; a
                // non-number makes int.Parse throw.
                panel.lucky[int.Parse(tap.Substring(6))].bm.OnClick();
                return true;
            }, print);
            // The bag is printed after all taps so the items the compound consumed or produced
            // show up.
            PrintBag(job);
        }

        /// <summary>12: equipment compound. Taps: 0_2001/Gou_Click (rows are named index_compositeId), AutoSelectEquip, Luck_Click, UseLuck1..4, UnloadLuck, HeCheng_Click.</summary>
        [Job("equip-compound")]
        static void EquipCompoundJob(Job job)
        {
            job.DefaultRole("role-compound.json");
            Scene.Build(job);
            Scene.Connect(job);
            Scene.ItemTip();

            GameObject row = Scene.Child(Scene.Prefabs, "EquipRow");
            Scene.Fill(row.AddComponent<EquipItem>(), row);
            GameObject root = Scene.Child(Scene.UIRoot, "ZBHC");
            ZBHC panel = root.AddComponent<ZBHC>();
            panel.EquipPref = row;
            panel.EquipTran = Scene.Child(root, "EquipTran").transform;
            panel.SelectedEffect = Scene.Child(panel.EquipTran.gameObject, "SelectMark");
            panel.AllLuckPanel = Scene.Child(root, "AllLuckPanel");
            // Slot 0 is the result, 1..4 the materials, 5 the charm; each sits on a collider.
            for (int i = 0; i < 6; i++)
            {
                GameObject slot = Scene.Child(root, "Slot" + i);
                slot.AddComponent<BoxCollider>();
                panel.ShowItemTex.Add(Scene.Child(slot, "Icon").AddComponent<UITexture>());
            }
            // Four charm slots named Luck1..Luck4, each with a collider; LuckPostion gets one zero
            // per slot so print can read indices 0..3.
            for (int i = 0; i < 4; i++)
            {
                GameObject slot = Scene.Child(panel.AllLuckPanel, "Luck" + (i + 1));
                slot.AddComponent<BoxCollider>();
                panel.AllLuckTex.Add(Scene.Child(slot, "Icon").AddComponent<UITexture>());
                panel.LuckPostion.Add(0);
            }
            // SendPostion starts with five zeros, one per entry the print closure joins.
            for (int i = 0; i < 5; i++) panel.SendPostion.Add(0);
            Scene.Fill(panel, root);
            Scene.UI.zbhcPanel = panel;

            Action print = () =>
            {
                // Each EquipItem row prints its name, pos, y, icon size and "ticked" while its Gou
                // object is active.
                foreach (Transform t in panel.EquipTran)
                {
                    EquipItem e = t.GetComponent<EquipItem>();
                    if (e != null)
                        job.Print("  " + t.name + " \"" + e.Name.text + "\" pos=" + e.Pos + " y=" + t.localPosition.y + " icon=" + Tex(e.EquipTex) + (e.Gou.activeSelf ? " ticked" : ""));
                }
                StringBuilder sb = new StringBuilder("slots");
                // Six slots, 0 the result, 1..4 materials, 5 the charm; an inactive slot prints
                // "off".
                for (int i = 0; i < 6; i++)
                    sb.Append(' ').Append(i).Append('=').Append(panel.ShowItemTex[i].gameObject.activeSelf ? Tex(panel.ShowItemTex[i]) : "off");
                // Entries equal to int.MaxValue print as "-", so {3, MaxValue, 0, 0, 0} gives
                // "send=3,-,0,0,0".
                sb.Append(" send=").Append(string.Join(",", panel.SendPostion.ConvertAll(p => p == int.MaxValue ? "-" : p.ToString())));
                sb.Append(" rate=").Append(panel.SucessLabel.text).Append(' ').Append(Shown(panel.AddSuccess));
                sb.Append(" luck=").Append(panel.AddSucessLabel.text).Append(" charms ").Append(Shown(panel.AllLuckPanel)).Append(':');
                // A charm is listed as UseLuckN only while the collider on its Luck slot, the
                // icon's parent, is enabled.
                for (int i = 0; i < 4; i++)
                    if (panel.AllLuckTex[i].transform.parent.GetComponent<BoxCollider>().enabled) sb.Append(" UseLuck").Append(i + 1).Append('@').Append(panel.LuckPostion[i]).Append('=').Append(Tex(panel.AllLuckTex[i]));
                job.Print(sb.ToString());
            };
            // Two seconds run before the first print so the panel's requests and replies settle.
            Player.RunSeconds(2);
            Scene.PrintRequests(job);
            print();
            // The tap handler only releases mouse button 0 and returns false, so every tap takes
            // Scene.Taps's default path; after each tap two seconds run, then requests and state
            // print.
            Scene.Taps(root, job, 30, tap => { Input.ReleaseMouseButton(0); return false; }, () => { Player.RunSeconds(2); Scene.PrintRequests(job); print(); });
            PrintBag(job);
        }

        /// <summary>13: selling. Inputs: the bag positions set on the sell panel (default 1 2 3).
        /// Taps are pointer events: press=NAME, drag=DX,DY, wait=SECONDS, release.</summary>
        [Job("sell")]
        static void SellJob(Job job)
        {
            job.DefaultRole("role-compound.json");
            Scene.Build(job);
            Scene.Connect(job);
            Scene.UI.EquipPanelObj = Scene.Panel<EquipPanel>("EquipPanel", Scene.UIRoot);
            GameObject root = Scene.Child(Scene.UIRoot, "NpcShop");
            NpcShopController shop = root.AddComponent<NpcShopController>();
            SellPanel sell = Scene.Panel<SellPanel>("SellPanel", root);
            sell.SellRect = new Vector4(160, -40, 480, 240);
            shop.SellPanelSc = sell;
            shop.SellNumPanelSc = Scene.Panel<SellNumPanel>("SellNumPanel", root);
            GameObject entry = Scene.Child(Scene.Prefabs, "SellItem");
            SellItem item = entry.AddComponent<SellItem>();
            // The entry drags itself through UIDragObject, carries UIDragPanelContents and knows
            // the shop before Fill runs and before it becomes SellItemPref.
            item.DragObject = entry.AddComponent<UIDragObject>();
            item.DragObject.target = entry.transform;
            item.DragObject.Karl_iSDiy = true;
            item.DragPanelContents = entry.AddComponent<UIDragPanelContents>();
            item._NpcShopController = shop;
            Scene.Fill(item, entry);
            sell.SellItemPref = entry;
            // Each input is a bag position, default 1 2 3; CreateItem receives that item with its
            // mZipNum count.
            foreach (string pos in job.Inputs.Count > 0 ? job.Inputs : new List<string> { "1", "2", "3" })
            {
                InterItem it = Global.mInterClient.mMainCharacter.mItems[int.Parse(pos)];
                sell.CreateItem(it, it.mZipNum);
            }
            Action print = () =>
            {
                // Items under ItemList print as "list" and those sitting directly under the sell
                // panel as "lifted", each with its ZipNum text and local position.
                foreach (Transform parent in new[] { sell.ItemList.transform, sell.transform })
                    foreach (Transform c in parent)
                        if (c.GetComponent<SellItem>() != null)
                        {
                            Vector3 p = c.localPosition;
                            job.Print("  " + (parent == sell.transform ? "lifted " : "list ") + c.name + " x" + c.GetComponent<SellItem>().ZipNum.text + " at (" + p.x + "," + p.y + "," + p.z + ")");
                        }
                List<string> marks = new List<string>();
                // Bag marks come from EquipPanelObj.mSellNum, each pair as keyxvalue, e.g. "4x2".
                foreach (KeyValuePair<int, int> m in Scene.UI.EquipPanelObj.mSellNum) marks.Add(m.Key + "x" + m.Value);
                job.Print("sell list " + string.Join(",", sell.SellItemItArr.ConvertAll(s => s.name)) + "; bag marks " + string.Join(" ", marks));
            };
            Player.Step();
            print();
            // pressed holds the object found by the last press= tap; drag and release act on it,
            // so they must follow a press.
            GameObject pressed = null;
            foreach (string tap in job.Taps)
            {
                job.Print("> " + tap);
                // arg is the text after the first '=': "drag=12,-4" gives "12,-4", sent as
                // Vector2(12, -4).
                string arg = tap.Contains("=") ? tap.Substring(tap.IndexOf('=') + 1) : "";
                if (tap.StartsWith("press="))
                {
                    pressed = Scene.Find(sell.gameObject, arg);
                    // OnPress true through SendMessage stands in for a pointer going down on that
                    // object.
                    pressed.SendMessage("OnPress", true);
                }
                else if (tap.StartsWith("drag="))
                    pressed.SendMessage("OnDrag", new Vector2(float.Parse(arg.Split(',')[0]), float.Parse(arg.Split(',')[1])));
                else if (tap.StartsWith("wait="))
                    Player.RunSeconds(float.Parse(arg));
                else if (tap == "release")
                    pressed.SendMessage("OnPress", false);
                // Every tap, including text matching no case, is followed by a step and a print.
                Player.Step();
                print();
            }
        }

        static void PrintBag(Job job)
        {
            List<string> bag = new List<string>();
            // Only positions 0 to 99 are checked; each item prints as pos:typexcount, so 5 of type
            // 2001 at 3 gives "3:2001x5".
            for (int pos = 0; pos < 100; pos++)
                if (Global.mInterClient.mMainCharacter.mItems.TryGetValue(pos, out InterItem it)) bag.Add(pos + ":" + it.mTypeID + "x" + it.mZipNum);
            job.Print("bag " + string.Join(" ", bag));
        }
    }
}
