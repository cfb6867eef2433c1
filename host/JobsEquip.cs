using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using InterSource;

namespace Host
{
    public static partial class Jobs
    {
        /// <summary>9: the polishing panel over the role's worn items: wash, pray, confirm.</summary>
        [Job("polish")]
        static void Polish(Job job)
        {
            EquipScene(job);
            EquipPolished panel = Scene.Panel<EquipPolished>("EquipPolished", Scene.UIRoot, new Dictionary<string, int> { { "polishLabel", 5 } });
            panel.Item_Shader = new Shader { name = "Unlit/Transparent Colored" };
            EquipRows(panel.gameObject, out panel.equipButton, out panel.equipLab, out panel.equipTex);
            panel.introSp.SetActive(false);
            Scene.UI.equipPolishedPanel = panel;
            Player.Run(4);
            Scene.Dump(panel.gameObject, job);
            Scene.Taps(panel.gameObject, job, 5, null, () => job.Print(
                "  labels: " + string.Join(" | ", panel.polishLabel.Select(l => l.text.Replace("\n", "\\n")))
                + "  cursor: " + Cursor(panel.cursor) + "  intro: " + (panel.introSp.activeSelf ? "shown" : "hidden")));
            PrintErrors(job);
        }

        /// <summary>11: the gem inlay panel: worn items' sockets, the bag's gems, inlay and destroy.</summary>
        [Job("gem-inlay")]
        static void GemInlay(Job job)
        {
            EquipScene(job);
            Scene.ItemTip();
            // The chat detail prefab, loaded by the panel through Resources.
            GameObject detail = new GameObject("mPanel");
            Scene.Fill(detail.AddComponent<ShowPanel>(), detail);
            Resources.Register("GameController/Prefab/Chat/mPanel", detail);

            GemStoneInlay panel = Scene.Panel<GemStoneInlay>("GemStoneInlay", Scene.UIRoot,
                new Dictionary<string, int> { { "EWGtex", 4 }, { "ShowSp", 2 }, { "Effect", 3 } });
            panel.Item_Shader = new Shader { name = "Unlit/Transparent Colored" };
            EquipRows(panel.gameObject, out panel.equipButton, out panel.equipLab, out panel.equipTex);
            UnityEngine.Object.Destroy(panel.ShowPref);
            panel.ShowPref = null;
            UnityEngine.Object.Destroy(panel.gemPref);
            panel.gemPref = GemCell();
            foreach (UISprite glow in panel.Effect)
            {
                glow.spriteName = "guang_b";
            }
            // The detail box holds the put-in / take-off buttons and their caption.
            panel.ShowSp[0].transform.parent = panel.introducePanel.transform;
            panel.ShowSp[1].transform.parent = panel.introducePanel.transform;
            panel.Label2.transform.parent = panel.introducePanel.transform;
            panel.EffectIntro.transform.parent = panel.bg.transform;
            Scene.UI.gemStoneInlayPanel = panel;
            Player.Run(4);
            Scene.Dump(panel.gameObject, job);
            Scene.Taps(panel.gameObject, job, 5, CellTap(job, panel.geminback), () => InlayState(panel, job));
            job.Print("glows:");
            string last = null;
            for (int frame = 0; frame < 35; frame++)
            {
                Player.Step();
                string glows = string.Join(" ", panel.Effect.Select(e => e.spriteName));
                if (glows != last) job.Print(string.Format("  t={0:0.00}s {1}", Time.time, glows));
                last = glows;
            }
            PrintErrors(job);
        }

        static void InlayState(GemStoneInlay panel, Job job)
        {
            // The placeholder icons are blank PNGs as wide as their icon id.
            job.Print("  cursor: " + Cursor(panel.cursor)
                + "  sockets: " + string.Join(" ", panel.EWGtex.Select(t => t.mainTexture == null ? "-" : t.mainTexture.width.ToString()))
                + "  detail: " + (panel.introducePanel.activeSelf ? "\"" + panel.Label2.text + "\"" : "closed")
                + "  tip: " + (Scene.UI.itemTipPanel.gameObject.activeSelf ? Scene.UI.itemTipPanel.mTypeID.ToString() : "closed"));
            job.Print("  bag: " + string.Join(" ", panel.geminback.Take(10).Select(g =>
                (g.gemId == 0 ? "-" : g.gemId + "x" + g.Num.text) + (g.boxCollider.enabled ? "" : "(off)"))));
        }

        /// <summary>"cellN" taps bag cell N's own button, which NGUI reaches only with its collider on.</summary>
        static Func<string, bool> CellTap(Job job, List<GemInBack> cells)
        {
            return tap =>
            {
                int n;
                if (!tap.StartsWith("cell") || !int.TryParse(tap.Substring(4), out n)) return false;
                job.Print("> tap cell" + n);
                if (cells[n].boxCollider.enabled) cells[n].bm.OnClick();
                else job.Print("  (collider off: not tapped)");
                return true;
            };
        }

        static string Cursor(GameObject cursor)
        {
            return cursor.activeSelf ? "y=" + cursor.transform.localPosition.y : "hidden";
        }

        /// <summary>The role for these jobs (role-equip.json unless --role), the scene and the client.</summary>
        static void EquipScene(Job job)
        {
            job.DefaultRole("role-equip.json");
            Scene.Build(job);
            Scene.UIRoot.AddComponent<Scene.UiLog>().mJob = job;
            Scene.Connect(job);
            Scene.PrintRequests(job);
        }

        /// <summary>
        /// The twelve equipment rows as the panels' prefabs hold them, 70 units apart: each row a
        /// button (UIButtonMessage to the panel, no handler until the panel names one) holding its
        /// name label and icon.
        /// </summary>
        static void EquipRows(GameObject panel, out UIButtonMessage[] buttons, out UILabel[] labels, out UITexture[] icons)
        {
            buttons = new UIButtonMessage[12];
            labels = new UILabel[12];
            icons = new UITexture[12];
            for (int i = 0; i < 12; i++)
            {
                GameObject row = Scene.Child(panel, "row" + i);
                row.transform.localPosition = new Vector3(0, -70 * i, 0);
                row.AddComponent<BoxCollider>();
                buttons[i] = row.AddComponent<UIButtonMessage>();
                buttons[i].target = panel;
                buttons[i].functionName = string.Empty;
                labels[i] = Scene.Child(row, "equipLab").AddComponent<UILabel>();
                icons[i] = Scene.Child(row, "equipTex").AddComponent<UITexture>();
            }
        }

        /// <summary>The bag cell prefab: GemInBack with its collider, button and drag contents on
        /// the cell, the icon, the hidden spinner and the count below it.</summary>
        static GameObject GemCell()
        {
            GameObject cell = new GameObject("GemInBack");
            GemInBack gem = cell.AddComponent<GemInBack>();
            gem.boxCollider = cell.AddComponent<BoxCollider>();
            gem.bm = cell.AddComponent<UIButtonMessage>();
            gem.bm.functionName = "GemInBack_Click";
            gem.dpc = cell.AddComponent<UIDragPanelContents>();
            gem.gemSp = Scene.Child(cell, "gemSp").AddComponent<UITexture>();
            gem.loading = Scene.Child(cell, "loading");
            gem.loading.AddComponent<UISprite>().spriteName = "loading";
            gem.loading.SetActive(false);
            gem.Num = Scene.Child(cell, "Num").AddComponent<UILabel>();
            return cell;
        }

        static void PrintErrors(Job job)
        {
            Scene.PrintRequests(job);
            foreach (Exception e in Player.Errors) job.Print("error: " + e.Message);
        }
    }
}
