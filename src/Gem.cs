/*
 * Holds one gem entry's display fields, spins a loading indicator until its texture arrives, and
 * reports its position upward when clicked.
 */
using UnityEngine;

public class Gem : MonoBehaviour
{
    public UITexture genTex;			//宝石图片
    public GameObject loading;			//转菊花
    public UILabel name;				//宝石名字
    public UIButtonMessage bm;			//宝石消息
    public UIDragPanelContents dpc;		//滑动组件
    public int IconId;					//宝石图片id
    public int typeId;					//宝石数据库id
    public int position;				//拥有宝石p位置

    private float LoadingTime;			//转菊花时间
    private GemCompound gemCom;			//宝石合成

    void Start()
    {
    }

    /// <summary>
    /// While genTex has no texture, rotates loading by 25 degrees each time at least 0.04 s has
    /// accumulated; once the texture is set, loading is hidden.
    /// </summary>
    void Update()
    {
        if (loading != null)
        {
            if (genTex.mainTexture == null)
            {
                LoadingTime += Time.deltaTime;
                if (LoadingTime >= 0.04f)
                {
                    if (!loading.activeSelf)
                    {
                        loading.SetActive(true);
                    }
                    LoadingTime = 0;
                    loading.transform.Rotate(new Vector3(0, 0, 25));
                }
            }
            else if (loading.activeSelf) loading.SetActive(false);
        }
    }

    /// <summary>
    /// 对宝石进行赋值
    /// </summary>
    void Init(int pos, int iconid, int typeid)
    {
        position = pos;
        IconId = iconid;
        typeId = typeid;
    }

    void Gem_Click()
    {
        // Sends getTouchId with position to this object and its parents, so a parent script can
        // tell which gem was clicked.
        SendMessageUpwards("getTouchId", position);
    }
}
