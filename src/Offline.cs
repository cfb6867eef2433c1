/*
 * Shows the offline-experience reward panel. Init parses a server string into the offline
 * duration, a countdown before the reward is destroyed, the current experience, and two claim
 * options, single and double. Each option has its own experience text, cost and end point for its
 * preview bar. Init fills the labels and sets every base bar to the current experience ratio. It
 * then starts three coroutines that run in parallel: one ticks the countdown and, at zero, alerts
 * and sends message 15105, and two animate the single and double preview bars. The countdown start
 * is shared across openings through the static LittleMap.OffDeadTime.
 */
using UnityEngine;
using System.Collections;
using InterMsg;

public class Offline : MonoBehaviour
{
    public LittleMap mlittleMap;
    public UILabel LabelHour;
    public UILabel LabelMinute;
    public UILabel LabelExp;
    public UILabel LabelYuanBao;
    public UISlider SliderExp;
    public UISlider SliderExp2;
    public UISlider SliderExp3;
    public GameObject LevelUpTitle;
    public UILabel LevelUpTitleLevel;
    public UILabel LabelExpDouble;
    public UILabel LabelYuanBaoDouble;
    public UISlider SliderExpDouble;
    public UISlider SliderExpDouble2;
    public UISlider SliderExpDouble3;
    public GameObject LevelUpTitleDouble;
    public UILabel LevelUpTitleLevelDouble;
    public UILabel Label_Minute;
    public UILabel Label_Second;

    /// <summary>
    /// ExpNow divided by ExpMax gives the fraction where every base bar starts.
    /// </summary>
    private uint ExpNow;                
    private uint ExpMax;                
    /// <summary>
    /// NextExp divided by NextExpMax gives the fraction where the single-claim bar ends; the Double
    /// fields hold the same values for the double claim.
    /// </summary>
    private uint NextExp;                
    private uint NextExpMax;             
    /// <summary>
    /// Levels gained by the claim; above zero, the bar fills completely and then continues on the
    /// third slider.
    /// </summary>
    private int LevelUpNum;     
    private uint NextExpDouble;
    private uint NextExpMaxDouble;
    private int LevelUpNumDouble;
    /// <summary>
    /// Offline duration in seconds, shown as hours and minutes.
    /// </summary>
    private int OffTime;
    /// <summary>
    /// Seconds left, counted down once per tick by TimeHander.
    /// </summary>
    private int DeadTime;           //销毁时间
    private float OverSliderValue;
    private float OverSliderValueDouble;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void Init(string msg)
    {
        // Only the text before the first '?' is used. It splits on ';' into "offline#dead",
        // "expNow#expMax" and two '#'-joined option groups of five comma fields each. A missing
        // part throws IndexOutOfRangeException, and a field that fails TryParse becomes 0.
        string[] StrArr = msg.Split(new char[] { '?' }, System.StringSplitOptions.RemoveEmptyEntries);
        StrArr = StrArr[0].Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
        string[] StrArr2 = StrArr[0].Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
        int.TryParse(StrArr2[0], out OffTime);//离线时间
        int.TryParse(StrArr2[1], out DeadTime);//毁灭时间
        //与服务器同步
        if (LittleMap.OffDeadTime == 0)
        {
           DeadTime = DeadTime - Global.mInterClient.mMainCharacter.mLoadtime;
        }
        else
        {
            DeadTime = LittleMap.OffDeadTime;
        }
        if (LittleMap.OffDeadTime==0)
        {
            LittleMap.OffDeadTime = DeadTime;
        }
       
        StrArr2 = StrArr[1].Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
        uint.TryParse(StrArr2[0], out ExpNow);
        uint.TryParse(StrArr2[1], out ExpMax);
        StrArr = StrArr[2].Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
        StrArr2 = StrArr[0].Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
        LabelExp.text = StrArr2[0];
        LabelYuanBao.text = "（花费" + StrArr2[1] + "元宝）";
        uint.TryParse(StrArr2[2], out NextExp);
        uint.TryParse(StrArr2[3], out NextExpMax);
        int.TryParse(StrArr2[4], out LevelUpNum);
        // For example, NextExp 300 of NextExpMax 1000 gives 0.3; a zero NextExpMax makes the float
        // division give NaN or infinity.
        OverSliderValue = (float)NextExp / (float)NextExpMax;
        LevelUpTitleLevel.text = LevelUpNum.ToString();
        StrArr2 = StrArr[1].Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
        LabelExpDouble.text = StrArr2[0];
        LabelYuanBaoDouble.text = "（花费" + StrArr2[1] + "元宝）";
        uint.TryParse(StrArr2[2], out NextExpDouble);
        uint.TryParse(StrArr2[3], out NextExpMaxDouble);
        int.TryParse(StrArr2[4], out LevelUpNumDouble);
        OverSliderValueDouble = (float)NextExpDouble / (float)NextExpMaxDouble;
        LevelUpTitleLevelDouble.text = LevelUpNumDouble.ToString();
        SetOffTime();
        // Bar 2 grows from this start, while bar 3 starts empty and is only used for the part past
        // a level-up.
        SliderExp.sliderValue = (float)ExpNow / (float)ExpMax;
        SliderExp2.sliderValue = (float)ExpNow / (float)ExpMax;
        SliderExp3.sliderValue = 0;
        SliderExpDouble.sliderValue = (float)ExpNow / (float)ExpMax;
        SliderExpDouble2.sliderValue = (float)ExpNow / (float)ExpMax;
        SliderExpDouble3.sliderValue = 0;
        StartCoroutine(TimeHander());
        StartCoroutine(AddExpHander());
        StartCoroutine(AddExpDoubleHander());
        // mGetSiHuo is set to 1 unless it already holds 2 or 3.
        if (mlittleMap.mGetSiHuo != 2 && mlittleMap.mGetSiHuo != 3)
        {
            mlittleMap.mGetSiHuo = 1;
        }
    }

    /// <summary>
    /// Each frame advances SliderExp2 by 0.022, so a full bar takes about 46 frames. With no
    /// level-up it stops at OverSliderValue: from 0.5 to 0.8 takes 14 frames. With level-ups it
    /// waits for SliderExp2 to reach 1, then shows LevelUpTitle and fills SliderExp3 from 0 up to
    /// OverSliderValue.
    /// </summary>
    IEnumerator AddExpHander()
    {
        bool filling = true;
        while (filling)
        {
            SliderExp2.sliderValue += 0.022f;
            if (LevelUpNum <= 0)
            {
                if (SliderExp2.sliderValue >= OverSliderValue)
                {
                    SliderExp2.sliderValue = OverSliderValue;
                    filling = false;
                }
            }
            else
            {
                if (SliderExp2.sliderValue >= 1)
                {
                    SliderExp3.sliderValue += 0.022f;
                    if (!LevelUpTitle.activeSelf)
                    {
                        LevelUpTitle.SetActive(true);
                    }
                    if (SliderExp3.sliderValue >= OverSliderValue)
                    {
                        SliderExp3.sliderValue = OverSliderValue;
                        filling = false;
                    }
                }
            }
            // Yielding a non-instruction value resumes the loop on the next frame.
            yield return false;
        }
    }
    /// <summary>
    /// Mirrors AddExpHander for the double-claim bars, title and end point.
    /// </summary>
    IEnumerator AddExpDoubleHander()
    {
        bool filling = true;
        while (filling)
        {
            SliderExpDouble2.sliderValue += 0.022f;
            if (LevelUpNumDouble <= 0)
            {
                if (SliderExpDouble2.sliderValue >= OverSliderValueDouble)
                {
                    SliderExpDouble2.sliderValue = OverSliderValueDouble;
                    filling = false;
                }
            }
            else
            {
                if (SliderExpDouble2.sliderValue >= 1)
                {
                    SliderExpDouble3.sliderValue += 0.022f;
                    if (!LevelUpTitleDouble.activeSelf)
                    {
                        LevelUpTitleDouble.SetActive(true);
                    }
                    if (SliderExpDouble3.sliderValue >= OverSliderValueDouble)
                    {
                        SliderExpDouble3.sliderValue = OverSliderValueDouble;
                        filling = false;
                    }
                }
            }
            yield return false;
        }
    }
    /// <summary>
    /// Converts OffTime seconds to zero-padded hours and minutes, for example 3725 gives "01" and
    /// "02". Hours are not capped, so 36000 gives "10".
    /// </summary>
    void SetOffTime()
    {
        int OffHour = OffTime / 60 / 60;
        LabelHour.text = OffHour > 9 ? OffHour.ToString() : "0" + OffHour.ToString();
        if (OffTime < 60)
        {
            OffHour = 0;
            LabelHour.text = "00";
        }
        int OffMinute = (OffTime - OffHour * 60 * 60) / 60;
        LabelMinute.text = OffMinute > 9 ? OffMinute.ToString() : "0" + OffMinute.ToString();
    }
    /// <summary>
    /// The first display and wait come before any check, so a DeadTime already at or below zero
    /// alerts once after a tick and never enters the loop.
    /// </summary>
    IEnumerator TimeHander()
    {

        SetDeadTime();
        // WaitForSeconds counts scaled time, so multiplying by timeScale keeps each tick near one
        // real second.
        yield return new WaitForSeconds(1 * Time.timeScale);
        if (DeadTime <= 0)
        {
            //离线报废
            Global.Alert("对不起，离线经验已销毁，请珍惜下次领取时间！");
            InterSource.Msgparam Msg = new InterSource.Msgparam();
            Msg.msgType = 15105;
            Global.mUIReceive.SendMessage("uiToui", Msg);
        }
        while (DeadTime > 0)
        {
            // Decrementing before the display and check makes the alert fire exactly once, on the
            // tick that reaches 0.
            DeadTime--;
            SetDeadTime();
            if (DeadTime <= 0)
            {
                //离线报废
                Global.Alert("对不起，离线经验已销毁，请珍惜下次领取时间！");
                InterSource.Msgparam Msg = new InterSource.Msgparam();
                Msg.msgType = 15105;
                Global.mUIReceive.SendMessage("uiToui", Msg);
            }
            yield return new WaitForSeconds(1 * Time.timeScale);
        }
        yield return false;
    }

    /// <summary>
    /// Splits DeadTime into zero-padded minutes and seconds, for example 125 gives "02" and "05".
    /// Minutes do not roll over into hours, so 6000 gives "100" and "00".
    /// </summary>
    private void SetDeadTime()
    {
        int DeadMinute = DeadTime / 60;
        Label_Minute.text = DeadMinute > 9 ? DeadMinute.ToString() : "0" + DeadMinute.ToString();
        if (DeadTime < 60)
        {
            DeadMinute = 0;
            Label_Minute.text = "00";
        }
        int DeadSecond = DeadTime - DeadMinute * 60;
        Label_Second.text = DeadSecond > 9 ? DeadSecond.ToString() : "0" + DeadSecond.ToString();
    }

    /// <summary>
    /// 领取经验
    /// </summary>
    void AddExp()
    {
        // "lxgj" with argument "1" requests the single claim; AddExpDouble sends "2" for the
        // double claim.
        Global.mInterClient.IconTalk("lxgj", string.Empty, "1");
    }
    void AddExpDouble()
    {
        Global.mInterClient.IconTalk("lxgj", string.Empty, "2");
    }
    /// <summary>
    /// 点击音效
    /// </summary>
    void ClickSound()
    {
        Global.OpenCloseSound();
    }
}
